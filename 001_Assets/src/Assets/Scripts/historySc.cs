/*
 * Keeps a bounded undo stack of histStep entries. addE pushes an edit and records its action code
 * on the controller, checkLim drops the oldest entry past ten, and undo applies the newest entry
 * and removes it. Start must run before addE because it creates the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class historySc : MonoBehaviour
{
	public LevelController Controller;

	public Transform lev;

	public List<histStep> history;

	public virtual void Start()
	{
		history = new List<histStep>();
		lev = transform;
		lev.name = "Lev";
	}

	public virtual string lastT()
	{
		// Throws when the history is empty.
		return history[history.Count - 1].trans[0].name;
	}

	public virtual void addE(List<Transform> os, int a, string[] d, Vector3[] v)
	{
		history.Add(new histStep(os, a, d, v, lev));
		Controller.curAction = a;
		checkLim();
	}

	public virtual void addE(List<Transform> n, List<int> t, int a, string[] d, Vector3[] v)
	{
		// Goes through the constructor with an empty list, then replaces its transforms and codes
		// with the caller's lists, which are not reclassified.
		history.Add(new histStep(new List<Transform>(), a, d, v, lev));
		history[history.Count - 1].trans = n;
		history[history.Count - 1].tTy = t;
		Controller.curAction = a;
		checkLim();
	}

	public virtual void checkLim()
	{
		if (history.Count > 10)
		{
			history.RemoveAt(0);
		}
	}

	public virtual void undo()
	{
		if (history.Count > 0)
		{
			history[history.Count - 1].undo(Controller);
			history.RemoveAt(history.Count - 1);
		}
	}

	public virtual void Main()
	{
	}
}
