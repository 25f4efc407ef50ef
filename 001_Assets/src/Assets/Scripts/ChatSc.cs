/*
 * Shows a rich-text message panel that types its text out a character at a time and animates
 * between a header-only strip and an open box. send() measures the text, sets the size deltas
 * dW/dH and the travel dY, queues the text and starts show(). Update() counts down timer to call
 * postMsg(), eases wTween/hTween/posTween, and rebuilds headerBox, msgBox and okBox every frame
 * for OnGUI() to draw. The header and Okay buttons call show() or hide(). While the full panel is
 * open, Controller.gameMode is set to -2, and hide() restores it to 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public partial class ChatSc : MonoBehaviour
{
	public List<String> incoming;

	public GUIContent messages;

	public LevelController Controller;

	/// <summary>
	/// Seconds until postMsg() reveals the next step of text; it only counts down while still is
	/// true.
	/// </summary>
	public double timer;

	public float oldTime;

	public String typer;

	public String hist;

	/// <summary>
	/// Index into the joined incoming text of the next character to reveal.
	/// </summary>
	public int point;

	public bool closeItalics;

	public bool editHide;

	public bool display;

	public bool displayText;

	public bool hide2;

	public bool msg_incoming;

	public bool msg_waiting;

	/// <summary>
	/// The three tweens are 0..1 progress values; width and height scale dW and dH, and position
	/// scales dY.
	/// </summary>
	public float wTween;

	public float hTween;

	public float posTween;

	public double ang;

	public bool grow;

	public bool still;

	/// <summary>
	/// Size and travel deltas added on top of starth/startw and screenDimV.y.
	/// </summary>
	public int dH;

	public int dW;

	public int dY;

	public int starth;

	public int startw;

	public int minW;

	/// <summary>
	/// x is the horizontal centre (half the screen width); y is the header's top when the animation
	/// starts.
	/// </summary>
	public Vector2 screenDimV;

	public int fSize;

	public bool full;

	public float glow_ang;

	public Color col;

	public GUISkin skin;

	public Rect headerBox;

	public Rect msgBox;

	public Rect okBox;

	public ChatSc()
	{
		typer = String.Empty;
		hist = String.Empty;
		col = Color.white;
	}

	public virtual void Start()
	{
		if (messages == null)
		{
			messages = new GUIContent(String.Empty);
		}
		if (incoming == null)
		{
			incoming = new List<String>();
		}
		oldTime = Time.timeSinceLevelLoad;
		closeItalics = false;
		displayText = true;
		full = true;
		minW = 200;
		// 1.2 * sin(asin(5/6)) = 1, so the position tween starts at rest.
		ang = Mathf.Asin(5f / 6f);
		headerBox = new Rect(10f, Screen.height - 30, 20f, 140f);
		msgBox = new Rect(30f, Screen.height - 150, 410f, 140f);
		posTween = 1f;
		hTween = 1f;
		wTween = 1f;
		still = true;
	}

	public virtual void Update()
	{
		float d;
		if (Time.timeScale > 0f)
		{
			// Dividing by timeScale undoes slow motion, so the panel runs in real time; while
			// paused it uses a fixed 0.02.
			d = Time.deltaTime / Time.timeScale;
		}
		else
		{
			d = 0.02f;
		}
		if (still)
		{
			timer -= d;
		}
		glow_ang += d * 1.5f;
		if (glow_ang >= Mathf.PI * 2f)
		{
			glow_ang -= Mathf.PI * 2f;
		}
		if (timer <= 0.0 && incoming.Count > 0)
		{
			timer = 0.0;
			postMsg();
		}
		if (!still)
		{
			if (dY == 0)
			{
				posTween = 1f;
			}
			if (grow)
			{
				if (dH == 0)
				{
					hTween = 1f;
				}
				if (dW == 0)
				{
					wTween = 1f;
				}
				// Growing raises height first and starts width only once height passes 0.8;
				// shrinking reverses this below.
				if (hTween > 0.8f && wTween < 1f)
				{
					wTween = simpleTween(wTween, true);
					if (wTween >= 1f)
					{
						displayText = true;
						if (full)
						{
							Controller.pb.switchMode(0);
						}
					}
				}
				if (hTween < 1f)
				{
					hTween = simpleTween(hTween, true);
				}
			}
			else
			{
				if (dH == 0)
				{
					hTween = 0f;
				}
				if (dW == 0)
				{
					wTween = 0f;
				}
				if (wTween > 0f)
				{
					wTween = simpleTween(wTween, false);
				}
				if (wTween < 0.2f && hTween > 0f)
				{
					hTween = simpleTween(hTween, false);
					if (hTween <= 0f)
					{
						display = false;
					}
				}
			}
			if (posTween < 1f)
			{
				ang += d * 6f;
				if (ang >= Mathf.PI * 2f)
				{
					ang -= Mathf.PI * 2f;
				}
				// After show(), ang starts where 1.2*sin gives -1 (y = screenDimV.y). It dips to
				// -1.2, overshooting 10% of dY backwards, then rises and clamps at 1 (y =
				// screenDimV.y + dY). This is about π radians, or roughly 0.5 s at 6 rad/s.
				posTween = 1.2f * Mathf.Sin((float)ang);
				if (posTween >= 1f)
				{
					posTween = 1f;
				}
			}
			if (grow && posTween == 1f && hTween == 1f && wTween == 1f)
			{
				still = true;
				displayText = true;
			}
			else if (!grow && posTween == 1f && hTween == 0f && wTween == 0f)
			{
				still = true;
			}
		}
		// At wTween 0 the width is minW+startw, and at 1 it adds the full dW; height works the
		// same way from starth.
		int w = (int)(minW + startw + wTween * dW);
		int h = (int)(starth + hTween * dH);
		Vector2 pos = new Vector2(screenDimV.x - w / 2f, screenDimV.y + 0.5f * (dY + posTween * dY));
		headerBox = new Rect(pos.x, pos.y, w, 30f);
		msgBox = new Rect(pos.x, pos.y + 30f, w, h);
		if (full)
		{
			okBox = new Rect(pos.x + 0.5f * w - 40f, pos.y + 30f + h + 5f, 80f, 25f);
		}
		// Rebuilt each frame from typer, with a bold " |" cursor while text is still arriving and
		// a closing tag when closeItalics marks an unclosed opening tag.
		if (typer.Length > 0)
		{
			messages.text = "<size=" + fSize + ">" + typer;
			if (msg_incoming)
			{
				messages.text += "<b> |</b>";
			}
			if (closeItalics)
			{
				messages.text += "</b></size>";
			}
			else
			{
				messages.text += "</size>";
			}
		}
	}

	/// <summary>
	/// Steps once per call, not per second. Upward, 0 becomes 0.02 and is multiplied by 1.2,
	/// reaching 1 after 22 calls. Downward it multiplies by 0.8 and reaches 0 after 21 calls.
	/// </summary>
	public virtual float simpleTween(float t, bool up)
	{
		if (up)
		{
			if (t == 0f)
			{
				t = 0.02f;
			}
			t *= 1.2f;
			if (t > 0.99f)
			{
				t = 1f;
			}
		}
		else
		{
			t *= 4f / 5f;
			if (t < 0.01f)
			{
				t = 0f;
			}
		}
		return t;
	}

	/// <summary>
	/// Each '*'-separated part becomes one entry with leading spaces removed. The start delay is
	/// set only when the queue was empty, so appending does not restart typing.
	/// </summary>
	public virtual void queueMsg(String m)
	{
		string[] parts = m.Split("*".ToCharArray());
		if (incoming.Count == 0)
		{
			timer = 0.00999999977648258 + 0.0249999994039536 * UnityEngine.Random.value;
		}
		for (int i = 0; i < parts.Length; i++)
		{
			incoming.Add(parts[i].TrimStart(" ".ToCharArray()));
		}
		msg_incoming = true;
	}

	/// <summary>
	/// Rejoins the whole queue on every call and reads it at point. Any run of complete tags is
	/// copied in one step, so typer never ends in half a tag; then one visible character follows.
	/// At the end, the queue is emptied and msg_waiting is set.
	/// </summary>
	public virtual void postMsg()
	{
		String m = String.Join("\n\n", incoming.ToArray());
		while (point < m.Length && m[point] == '<' && m.IndexOf('>', point) > point)
		{
			String tag = m.Substring(point, m.IndexOf('>', point) - point + 1);
			if (tag == "<b>" || tag == "<i>")
			{
				closeItalics = true;
			}
			else if (tag == "</b>" || tag == "</i>")
			{
				closeItalics = false;
			}
			typer += tag;
			point += tag.Length;
		}
		if (point < m.Length)
		{
			typer += m[point];
			point++;
		}
		timer = 0.00999999977648258 + 0.0249999994039536 * UnityEngine.Random.value;
		if (point >= m.Length)
		{
			incoming.Clear();
			point = 0;
			msg_incoming = false;
			msg_waiting = true;
		}
	}

	/// <summary>
	/// The size grows with the smaller screen side to the 0.7 power; for 1080 that is 3 + 132.8/5,
	/// which rounds to 30.
	/// </summary>
	public virtual int calcFontSize()
	{
		return Mathf.RoundToInt(3f + Mathf.Pow(Mathf.Min(Screen.width, Screen.height), 0.7f) / 5f);
	}

	/// <summary>
	/// Strips &lt;i&gt; tags and turns "* " into blank lines, so only a bare '*' still splits
	/// entries in queueMsg.
	/// </summary>
	public virtual void send(String m, bool big)
	{
		m = m.Replace("<i>", String.Empty);
		m = m.Replace("</i>", String.Empty);
		m = m.Replace("* ", "\n\n");
		screenDimV = new Vector2(Screen.width * 0.5f, headerBox.y);
		fSize = calcFontSize();
		messages.text = "<size=" + fSize + ">" + m + "</size>";
		if (big)
		{
			if (display)
			{
				startw += dW;
				starth += dH;
				hTween = 0f;
				wTween = 0f;
			}
			else
			{
				startw = 0;
				starth = 0;
			}
			// Starts at 40% of screen width and narrows by 10% while the text is shorter than 120,
			// so short messages get a compact box.
			dW = (int)(0.8f * screenDimV.x);
			dH = (int)(skin.label.CalcHeight(messages, dW - 20) + 5f);
			while (dH < 120 && dW > minW)
			{
				dW = (int)(dW * 0.9f);
				dH = (int)(skin.label.CalcHeight(messages, dW - 20) + 5f);
			}
			dW -= minW + startw;
			dH -= starth;
			full = true;
			hist = String.Empty;
		}
		else
		{
			full = false;
			// The small panel narrows until it is at most 475 wide. hist keeps the earlier text so
			// the header button can reopen it in full.
			dW = (int)screenDimV.x;
			dH = (int)(skin.label.CalcHeight(messages, dW - 20) + 30f);
			while (dW > 475)
			{
				dW = (int)(dW * 0.9f);
				dH = (int)(skin.label.CalcHeight(messages, dW - 20) + 30f);
			}
			dW -= minW;
			if (incoming.Count > 0)
			{
				hist = incoming[0];
			}
			else
			{
				hist = typer.TrimEnd();
			}
		}
		messages.text = String.Empty;
		clear();
		if (m.Length > 0)
		{
			queueMsg(m);
			StartCoroutine(show());
		}
		else
		{
			display = false;
			hide();
		}
	}

	public virtual void clear()
	{
		incoming.Clear();
		timer = 0f;
		typer = String.Empty;
		point = 0;
		closeItalics = false;
	}

	/// <summary>
	/// If a stored hist exists and a small panel is open, or the full panel is closed, the panel
	/// reopens with hist fully typed. The controller is restarted first when coming from the small
	/// panel, and -2 is set after one frame.
	/// </summary>
	public virtual IEnumerator show()
	{
		screenDimV.y = headerBox.y;
		if (Controller.gameMode == 0)
		{
			full = true;
			Controller.gameMode = -2;
		}
		if (hist != string.Empty && ((!full && display) || (full && !display)))
		{
			if (!full)
			{
				StartCoroutine(Controller.restart());
				yield return null;
				Controller.gameMode = -2;
			}
			clear();
			typer = hist;
			msg_incoming = false;
			messages.text = "<size=" + fSize + ">" + typer + "</size>";
			full = true;
			dW = (int)(1.3f * screenDimV.x);
			dH = (int)(skin.label.CalcHeight(messages, dW - 20) + 5f);
			while (dH < 120 && dW > minW)
			{
				dW = (int)(dW * 0.9f);
				dH = (int)(skin.label.CalcHeight(messages, dW - 20) + 5f);
			}
			dW -= minW;
		}
		if (full)
		{
			// Full mode centres the box vertically, and small mode sits 10 pixels above the
			// bottom.
			dY = (int)(Screen.height / 2f - (starth + dH) / 2f - screenDimV.y);
		}
		else
		{
			dY = (int)(Screen.height - dH - screenDimV.y - 10f);
		}
		ang = Mathf.Asin(-5f / 6f);
		ang = -Mathf.PI - ang;
		posTween = 0f;
		msg_waiting = false;
		display = true;
		grow = true;
		still = false;
		displayText = false;
	}

	public virtual void hide()
	{
		if (Controller.gameMode == -2)
		{
			Controller.gameMode = 0;
		}
		screenDimV.y = headerBox.y;
		// Moves back down until only the 30-pixel header is left on screen.
		dY = (int)(Screen.height - 30f - screenDimV.y);
		// Folds the base size into the deltas because startw/starth are zeroed below, so shrinking
		// starts from the full current size.
		dW += startw;
		dH += starth;
		ang = Mathf.Asin(-5f / 6f);
		ang = -Mathf.PI - ang;
		posTween = 0f;
		grow = false;
		still = false;
		displayText = false;
		if (full && incoming.Count > 0)
		{
			insta();
		}
		starth = 0;
		startw = 0;
		if (Controller.gameMode != 1)
		{
			Controller.pb.switchMode(0);
		}
	}

	/// <summary>
	/// The first call finishes typing and the next one hides the panel.
	/// </summary>
	public virtual void hideFinish()
	{
		if (msg_incoming)
		{
			insta();
		}
		else
		{
			hide();
		}
	}

	/// <summary>
	/// incoming still holds the whole message, because postMsg reads it from the start, so
	/// rebuilding typer from it gives the complete text.
	/// </summary>
	public virtual void insta()
	{
		if (msg_incoming)
		{
			typer = String.Empty;
			for (int i = 0; i < incoming.Count; i++)
			{
				typer += incoming[i] + "\n\n";
			}
			typer = typer.TrimEnd();
			msg_waiting = false;
			msg_incoming = false;
			closeItalics = false;
			incoming.Clear();
		}
	}

	public virtual void OnGUI()
	{
		GUI.skin = skin;
		// The header button is live only when the panel is not animating. The text and the Okay
		// button appear only after growth ends, and Okay waits until typing is done.
		if (editHide || Controller.gameMode == 1 || Controller.gameMode == -3 || !Controller.showGUI)
		{
			return;
		}
		if (display || typer.Length > 0 || incoming.Count > 0)
		{
			GUI.Label(headerBox, "Read Me", GUI.skin.customStyles[0]);
			if (still && Controller.gameMode != 1 && GUI.Button(headerBox, String.Empty, GUI.skin.customStyles[1]))
			{
				if (full)
				{
					if (display)
					{
						hide();
					}
					else
					{
						StartCoroutine(show());
					}
				}
				else
				{
					StartCoroutine(show());
				}
			}
		}
		if (!display)
		{
			return;
		}
		if (displayText)
		{
			GUI.Label(msgBox, messages.text);
			if (!msg_incoming && full && GUI.Button(okBox, "Okay"))
			{
				hide();
			}
		}
		else
		{
			GUI.Box(msgBox, String.Empty);
		}
	}

	/// <summary>
	/// When the panel is closed, only the header counts as a hit.
	/// </summary>
	public virtual bool mouseHit(Vector2 m)
	{
		bool result;
		if (display && !editHide)
		{
			bool hit = rContainsSc(headerBox, m);
			if (!hit)
			{
				hit = rContainsSc(msgBox, m);
			}
			result = hit;
		}
		else
		{
			result = rContainsSc(headerBox, m);
		}
		return result;
	}

	/// <summary>
	/// Inclusive on all four edges.
	/// </summary>
	public virtual bool rContainsSc(Rect r, Vector2 pt)
	{
		bool inside = pt.x >= r.left;
		if (inside)
		{
			inside = pt.x <= r.left + r.width;
		}
		if (inside)
		{
			inside = pt.y >= r.top;
		}
		if (inside)
		{
			inside = pt.y <= r.top + r.height;
		}
		return inside;
	}

	public virtual void outline(Vector2 pos, Vector2 size, String text, GUIStyle back, GUIStyle front)
	{
		// Eight back copies offset 2 pixels in each 45° direction form an outline under the front
		// text.
		for (int i = 0; i < 8; i++)
		{
			GUI.Label(new Rect(pos.x + 2f * Mathf.Cos(i * 45f * Mathf.Deg2Rad), pos.y + 2f * Mathf.Sin(i * 45f * Mathf.Deg2Rad), size.x, size.y), text, back);
		}
		GUI.Label(new Rect(pos.x, pos.y, size.x, size.y), text, front);
	}

	public virtual void outlineSm(Vector2 pos, Vector2 size, String text, GUIStyle back, GUIStyle front)
	{
		// Three back copies at 22.5°, 45° and 67.5°, 1 pixel away, all fall down and to the right,
		// forming a small shadow.
		for (int i = 1; i < 4; i++)
		{
			GUI.Label(new Rect(pos.x + 1f * Mathf.Cos(i * 22.5f * Mathf.Deg2Rad), pos.y + 1f * Mathf.Sin(i * 22.5f * Mathf.Deg2Rad), size.x, size.y), text, back);
		}
		GUI.Label(new Rect(pos.x, pos.y, size.x, size.y), text, front);
	}
}
