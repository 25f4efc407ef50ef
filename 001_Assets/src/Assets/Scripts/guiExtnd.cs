/*
 * Immediate-mode dropdown drawn by popDownMenu, so it must be called during an OnGUI pass each
 * frame. vals and opts are parallel arrays indexed by vari, so getVal returns the value paired
 * with the option on the button. show switches between a closed button and an open scrolling list,
 * and opening this menu closes every menu passed to setSiblings, so only one of them is open at a
 * time.
 */
using System;
using UnityEngine;

[Serializable]
public class guiExtnd : MonoBehaviour
{
	public bool show;

	public int[] vals;

	public string[] opts;

	public Vector2 pos;

	public Vector2 scroll;

	public string label;

	public int vari;

	public int h;

	public Texture2D uAr;

	public Texture2D dAr;

	public bool side;

	public guiExtnd[] sibs;

	public virtual void setT(Texture2D u, Texture2D d)
	{
		uAr = u;
		dAr = d;
	}

	public virtual void Start()
	{
		// A height left at 0 defaults to 100.
		show = false;
		scroll = Vector2.zero;
		if (h == 0)
		{
			h = 100;
		}
	}

	public virtual void setVars(Vector2 p, int[] vs, string[] os, string l)
	{
		pos = p;
		vals = vs;
		opts = os;
		label = l;
		// New options reset the selection to the first entry.
		vari = 0;
	}

	public virtual void popDownMenu(Vector2 pos1)
	{
		pos = pos1;
		popDownMenu();
	}

	public virtual void popDownMenu()
	{
		int x = 0;
		int y = 0;
		if (label.Length > 0)
		{
			// Label width assumes 7 pixels per character: "Tool" is 33 pixels wide and the button
			// starts 38 pixels right of pos.
			GUI.Label(new Rect(pos.x, pos.y + 3f, 7 * label.Length + 5, 25f), label);
			x = (int)(pos.x + 7 * label.Length + 10);
		}
		else
		{
			x = (int)pos.x;
		}
		y = (int)pos.y;
		if (show)
		{
			if (GUI.Button(new Rect(x, y, 100f, 25f), opts[vari]))
			{
				show = false;
			}
			if (GUI.Button(new Rect(x + 102, y, 18f, 25f), uAr))
			{
				show = false;
			}
			int num3 = 0;
			if (side)
			{
				x += 125;
			}
			else
			{
				y += 25;
			}
			// The current option is left out of the list, so content height is (opts.Length - 1) *
			// 25 and the viewport is capped at h; side puts the list 125 pixels right instead of
			// 25 below.
			scroll = GUI.BeginScrollView(new Rect(x, y, 120f, Mathf.Min(h, (opts.Length - 1) * 25)), scroll, new Rect(0f, 0f, 100f, (opts.Length - 1) * 25));
			x = 0;
			y = 0;
			int num4 = 0;
			string[] array = opts;
			int length = array.Length;
			while (num4 < length)
			{
				// num3 keeps the true option index while y advances only for drawn buttons, so a
				// click stores the right index.
				if (num3 != vari)
				{
					if (GUI.Button(new Rect(x, y, 100f, 25f), array[num4]))
					{
						vari = num3;
						show = false;
					}
					y += 25;
				}
				num3++;
				num4++;
			}
			GUI.EndScrollView();
		}
		else
		{
			if (GUI.Button(new Rect(x, y, 100f, 25f), opts[vari]))
			{
				show = true;
				if (sibs != null)
				{
					int num5 = 0;
					guiExtnd[] array2 = sibs;
					int length2 = array2.Length;
					while (num5 < length2)
					{
						array2[num5].show = false;
						num5++;
					}
				}
			}
			if (!GUI.Button(new Rect(x + 102, y, 18f, 25f), dAr))
			{
				return;
			}
			show = true;
			if (sibs != null)
			{
				int num6 = 0;
				guiExtnd[] array3 = sibs;
				int length3 = array3.Length;
				while (num6 < length3)
				{
					array3[num6].show = false;
					num6++;
				}
			}
		}
	}

	public virtual void hide()
	{
		show = false;
	}

	public virtual int getVal()
	{
		return vals[vari];
	}

	public virtual void select(int i)
	{
		vari = i;
	}

	public virtual void selectVal(int i)
	{
		// With duplicate values the last match wins; no match leaves vari unchanged.
		for (int j = 0; j < vals.Length; j++)
		{
			if (i == vals[j])
			{
				vari = j;
			}
		}
	}

	public virtual void setSiblings(guiExtnd[] s)
	{
		sibs = s;
	}

	public virtual Rect getR()
	{
		int x = 0;
		if (label.Length > 0)
		{
			x = (int)(pos.x + 7 * label.Length + 10);
		}
		else
		{
			x = (int)pos.x;
		}
		// The open height is a fixed 100, whatever h is.
		return (!show) ? new Rect(x, pos.y, 120f, 25f) : new Rect(x, pos.y, 120f, 100f);
	}

	public virtual void setH(int i)
	{
		h = i;
	}

	public virtual void Main()
	{
	}
}
