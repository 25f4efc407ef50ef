using System;
using Player;
using UnityEngine;

// Shared by the tests that drive one runner: its log, its commands, and what the scene holds.
public abstract class RunnerTest : IDisposable
{
	protected Runner r;
	protected string log = "";

	/// <summary>
	/// Some tests never create a runner.
	/// </summary>
	public virtual void Dispose() { r?.Dispose(); }

	// Runs the commands and returns what they printed, keeping it in the log too.
	protected string Do(params string[] commands) { string s = ""; foreach (string c in commands) s += r.Do(c); log += s; return s; }

	protected static Transform Body(string name) { return GameObject.Find(name).transform; }
	protected static LevelController LC { get { return (LevelController)UnityEngine.Object.FindObjectOfType(typeof(LevelController)); } }

	// Runs the steps as on a machine whose locale writes decimals with a comma (de-DE), then puts the locale back.
	protected static void OnCommaLocale(Action steps)
	{
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		// The finally restores the culture even when an assertion throws.
		try { steps(); }
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
	}

	// Runs 200 frames, one at a time: each named body (names split by spaces) comes within .5 of its point (one of its drawn trajectory line).
	protected void Passes(string names, params Vector3[] at)
	{
		string[] n = names.Split(' ');
		float[] near = new float[at.Length];
		// Starts far above any real distance, so the first frame sets it.
		for (int i = 0; i < at.Length; i++) near[i] = 1e9f;
		for (int f = 0; f < 200; f++)
		{
			Do("frames 1");
			// Names and points pair by index, so there must be at least as many names as points.
			for (int i = 0; i < at.Length; i++) near[i] = Math.Min(near[i], (Body(n[i]).position - at[i]).magnitude);
		}
		for (int i = 0; i < at.Length; i++) Xunit.Assert.True(near[i] < .5f, n[i] + " misses its drawn path at " + at[i] + " by " + near[i]);
	}
}
