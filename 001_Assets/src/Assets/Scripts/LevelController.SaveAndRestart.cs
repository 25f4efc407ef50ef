/*
 * Saves the edited level to local files, uploads it to a server and resets play state. saveLevel
 * closes windows, calls startGame (which in edit mode records object data first) and waits for
 * restart, then turns the sorted objects into newline-separated lines. It deletes the old files on
 * a rename, and either asks for overwrite confirmation or writes the level file plus a brief/hints
 * text file. Its action argument then returns to the menu (1) or uploads via submitPass (2).
 * passtoServer posts a new level when id is negative and stores the returned id, otherwise it
 * posts an update. startGame rebuilds the planet and moon lists, resets counters and tool cursors,
 * and resume sets the time scale.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class LevelController : MonoBehaviour
{
	public virtual IEnumerator passtoServer()
	{
		Debug.Log("hii");
		// A negative id means the server has not given this level an id yet, so it is submitted as
		// new; otherwise the existing id is updated.
		if (id < 0)
		{
			string salt = "YOUR_LEVEL_HASH_SALT";
			string url = "http://levels.example/scripts/submitLevel.php";
			string hash = md5functions.Md5Sum(levName + designerName + salt);
			string data = levData;
			string path = Application.dataPath + "/uData/Text/World" + curWorld + "/" + levName;
			string text = File.ReadAllText(path);
			// Newlines in the level data are replaced with '>' before sending; the update branch
			// does the same to the file it reads.
			data = data.Replace("\n", ">");
			WWWForm form = new WWWForm();
			form.AddField("name", levName);
			form.AddField("designer", designerName);
			form.AddField("text", text);
			form.AddField("hash", hash);
			form.AddField("data", data);
			form.AddField("tool", tool.ToString());
			WWW www = new WWW(url, form);
			yield return www;
			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.Log("Error: " + www.error);
			}
			else
			{
				int nid;
				// The reply becomes the new id only if it parses as an integer; saveLevel(0) then
				// re-saves locally, and action 0 neither leaves the scene nor uploads again.
				if (int.TryParse(www.text.Trim(), out nid))
				{
					id = nid;
					Debug.Log("Success! ID is: " + id);
					StartCoroutine(saveLevel(0));
				}
				else
				{
					Debug.Log(www.text);
				}
				StartCoroutine(Passed.refresh());
			}
		}
		else
		{
			string salt = "YOUR_LEVEL_HASH_SALT";
			string url = "http://levels.example/scripts/updateLevel.php";
			string hash = md5functions.Md5Sum(levName + designerName + salt);
			string path = Application.dataPath + "/uData/Levels/World" + curWorld + "/" + levName;
			string data = File.ReadAllText(path);
			path = Application.dataPath + "/uData/Text/World" + curWorld + "/" + levName;
			string text = File.ReadAllText(path);
			data = data.Replace("\n", ">");
			WWWForm form = new WWWForm();
			form.AddField("name", levName);
			form.AddField("designer", designerName);
			form.AddField("text", text);
			form.AddField("hash", hash);
			form.AddField("data", data);
			form.AddField("id", id);
			WWW www = new WWW(url, form);
			yield return www;
			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.Log("Error: " + www.error);
			}
			else
			{
				Debug.Log(www.text);
				StartCoroutine(Passed.refresh());
			}
		}
	}

	public virtual IEnumerator saveLevel(int action)
	{
		closeWindows();
		startGame();
		// Blocks until restart has reached clearLevel and started loadLevel.
		yield return StartCoroutine(restart());
		string data = string.Empty;
		bool started = false;
		try
		{
			// Each entry from sortObj becomes one line of space-joined fields. A null entry, or
			// one with fewer than three fields, still adds a separator but no text, e.g.
			// ["a","b","c"] then null gives "a b c\n".
			foreach (string[] entry in sortObj(objects))
			{
				if (started)
				{
					data += "\n";
				}
				else
				{
					started = true;
				}
				if (entry != null && entry.Length > 2)
				{
					data += string.Join(" ", entry);
				}
			}
			// On a rename to a name with no file yet, the old level file is deleted, and its text
			// file is deleted only if that level file existed.
			if (oldLevName != levName && !File.Exists(Application.dataPath + "/uData/Levels/World" + curWorld + "/" + levName))
			{
				string oldPath = Application.dataPath + "/uData/Levels/World" + curWorld + "/" + oldLevName;
				if (File.Exists(oldPath))
				{
					File.Delete(oldPath);
					oldPath = Application.dataPath + "/uData/Text/World" + curWorld + "/" + oldLevName;
					File.Delete(oldPath);
				}
			}
			string path = Application.dataPath + "/uData/Levels/World" + curWorld + "/" + levName;
			// Saving under a new name that already has a file writes nothing; the confirmation
			// window opens and the data waits in levData.
			if (File.Exists(path) && oldLevName != levName)
			{
				closeWindows();
				confirmOverWin = true;
				confWinRect = new Rect(Screen.width / 2f - 100, Screen.height / 2f - 50, 200, 100);
				levData = data;
			}
			else
			{
				File.WriteAllText(path, data);
				levData = data;
				path = Application.dataPath + "/uData/Text/World" + curWorld + "/" + levName;
				File.WriteAllText(path, brief + "~" + hints[0] + "~" + hints[1]);
				oldLevName = levName;
			}
		}
		catch (Exception e)
		{
			// Any exception ends the coroutine here, so the action step below is skipped.
			errorStr = e.Message;
			yield break;
		}
		// Action 0 only saves, and neither other action runs while an overwrite confirmation is
		// pending.
		if (action == 1 && !confirmOverWin)
		{
			Application.LoadLevel("MenuNew");
		}
		else if (action == 2 && !confirmOverWin)
		{
			submitPass();
		}
	}

	public virtual IEnumerator restart()
	{
		Debug.Log("Restarting");
		loading = true;
		Time.timeScale = 0;
		yield return StartCoroutine(waitForEnd());
		Debug.Log("End has Ended");
		cam.transform.position = new Vector3(0, 0, cam.transform.position.z);
		cam.GetComponent<CamScript>().targetPt(new Vector3(0, 0, cam.transform.position.z));
		inputBuffer = 0.1f;
		chatter.hide();
		tutor.hDisplay = false;
		if (!credits)
		{
			top.show();
			bot.show();
		}
		clearLevel();
		StartCoroutine(loadLevel());
	}

	public virtual IEnumerator waitForEnd()
	{
		yield return null;
	}

	public virtual void submitPass()
	{
		StartCoroutine(passtoServer());
	}

	public virtual void startGame()
	{
		// Object data is recorded only in edit mode with gameMode 0, using codes 0 planet, 1 moon,
		// 2 collectible and 3 for this controller.
		if (gameMode == 0 && (edit || Passed.edit))
		{
			foreach (GameObject g in GameObject.FindGameObjectsWithTag("Planet")) updateObjData(g.transform, 0);
			foreach (GameObject g in GameObject.FindGameObjectsWithTag("Moon")) updateObjData(g.transform, 1);
			foreach (GameObject g in GameObject.FindGameObjectsWithTag("Collectible")) updateObjData(g.transform, 2);
			updateObjData(transform, 3);
		}
		pList = new List<PlanetScript>();
		mList = new List<MoonScript>();
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("Planet"))
		{
			pList.Add((PlanetScript)g.GetComponent(typeof(PlanetScript)));
			g.rigidbody.WakeUp();
		}
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("Moon"))
		{
			MoonScript m = (MoonScript)g.GetComponent(typeof(MoonScript));
			m.Omass = g.rigidbody.mass;
			mList.Add(m);
			g.rigidbody.WakeUp();
		}
		moonLen = mList.Count;
		time = timeLim;
		golds = 0;
		endCondition = 0;
		ending = false;
		// A non-positive speed falls back to two thirds, which resume uses as the time scale.
		if (timeSpd <= 0) timeSpd = 0.6666667f;
		// The previous cursor and ghost are destroyed on each start, so repeated starts leave one
		// of each at most.
		if (cursor != null) Destroy(cursor.gameObject);
		if (tool == 14)
		{
			cursor = (Transform)Instantiate(porCur);
			portalCur pc = (portalCur)cursor.GetComponent(typeof(portalCur));
			pc.Controller = this;
			pc.cam = cam;
		}
		else if (tool == 15)
		{
			cursor = (Transform)Instantiate(redCur);
			redirCur rc = (redirCur)cursor.GetComponent(typeof(redirCur));
			rc.Controller = this;
			rc.cam = cam;
		}
		if (wGhost != null) Destroy(wGhost.gameObject);
		if (tool == 9) wGhost = (Transform)Instantiate(valHold);
		if (tool == 12)
		{
			foreach (MoonScript m in mList) if (m.selectable) m.shield = (Transform)Instantiate(shield);
			foreach (PlanetScript p in pList) if (p.selectable) p.shield = (Transform)Instantiate(shield);
		}
		resume();
	}

	public virtual void pause()
	{
		gameMode = 2;
		Time.timeScale = 0;
		Screen.lockCursor = false;
		pb.switchMode(2);
		top.show();
		bot.show();
	}

	public virtual void resume()
	{
		gameMode = 1;
		Time.timeScale = timeSpd;
		// The cursor is locked only for tools 4, 9 and 13.
		Screen.lockCursor = tool == 4 || tool == 9 || tool == 13;
		if (!credits)
		{
			pb.switchMode(1);
			top.hide();
			bot.hide();
		}
	}
}
