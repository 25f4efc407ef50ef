/*
 * Switches between a pair of renderers shown together and an optional third shown alone. makeStat
 * shows stat1 and stat2 and hides nonStatic, makeNon does the reverse, and setS chooses by flag.
 * nonStatic may be null, but stat1 and stat2 are used unchecked.
 */
using UnityEngine;
using System;

[Serializable]
public class staticGraphic : MonoBehaviour
{
	public Renderer nonStatic;
	public Renderer stat1;
	public Renderer stat2;

	public virtual void makeStat ()
	{
		if (nonStatic!=null) {
			nonStatic.enabled = false;
		}
		stat1.enabled = true;
		stat2.enabled = true;
	}

	public virtual void makeNon ()
	{
		if (nonStatic!=null) {
			nonStatic.enabled = true;
		}
		stat1.enabled = false;
		stat2.enabled = false;
	}

	public virtual void setS (bool b)
	{
		if (b) {
			makeStat();
		} else {
			makeNon();
		}
	}

	public virtual void Main ()
	{
	}

}
