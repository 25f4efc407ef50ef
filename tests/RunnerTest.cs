using System;
using Player;
using UnityEngine;

// Shared by the tests that drive one runner: its log, its commands, and what the scene holds.
public abstract class RunnerTest : IDisposable
{
	protected Runner r;
	protected string log = "";

	public virtual void Dispose() { r?.Dispose(); }

	// Runs the commands and returns what they printed, keeping it in the log too.
	protected string Do(params string[] commands) { string s = ""; foreach (string c in commands) s += r.Do(c); log += s; return s; }

	protected static Transform Body(string name) { return GameObject.Find(name).transform; }
	protected static LevelController LC { get { return (LevelController)UnityEngine.Object.FindObjectOfType(typeof(LevelController)); } }
}
