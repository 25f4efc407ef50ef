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
		if (id < 0)
		{
			string salt = "YOUR_LEVEL_HASH_SALT";
			string url = "http://levels.example/scripts/submitLevel.php";
			string hash = md5functions.Md5Sum(levName + designerName + salt);
			string data = levData;
			string path = Application.dataPath + "/uData/Text/World" + curWorld + "/" + levName;
			string text = File.ReadAllText(path);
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
				if (int.TryParse(www.text.Trim(), out id))
				{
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
		yield return StartCoroutine(restart());
		string data = string.Empty;
		bool started = false;
		try
		{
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
				string[] parts = entry;
				if (parts != null && parts.Length > 2)
				{
					data += string.Join(" ", parts);
				}
			}
			if (oldLevName != levName)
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
			errorStr = e.Message;
		}
		if (action == 1)
		{
			Application.LoadLevel("MenuNew");
		}
		else if (action == 2)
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
}
