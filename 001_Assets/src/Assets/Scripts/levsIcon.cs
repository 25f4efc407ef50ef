/*
 * Manages one tile in the level grid. loadInfo(w, l) checks the unlock rules, then finds the level
 * file whose name starts with the two-digit level number and reads gold from the matching save
 * file. A locked or missing level clears the name and moves the tile 70 units up, out of the grid.
 */
using System;
using UnityEngine;
using System.IO;

[System.Serializable]
public class levsIcon : MonoBehaviour // levsIcon
{
	public virtual void loadInfo(int w, int l)
	{
		levNum = l;
		if (availableLevel(w))
		{
			// The button id is 100 plus the level number.
			hit.id = 100 + l;
			string path;
			string day;
			DirectoryInfo dir;
			FileInfo[] info;
			path = Application.dataPath + "/uData/Levels/World" + w.ToString();
			dir = new DirectoryInfo(path);
			info = dir.GetFiles(levNum.ToString("0#") + "*");
			if (info.Length > 0)
			{
				levelName = info[0].Name;
				show();
				path = Application.dataPath + "/uData/Saves/World" + w.ToString() + "/" + levelName;
				if (File.Exists(path))
				{
					beaten = true;
					day = File.ReadAllText(path);
					gold = int.Parse(day.Substring(0, 1));
				}
				else
				{
					beaten = false;
					gold = 0;
				}
				setVisuals();
			}
			else
			{
				levelName = string.Empty;
				hide();
			}
		}
		else
		{
			levelName = string.Empty;
			hide();
		}
	}
	
	public virtual bool availableLevel(int w)
	{
		int cm;
		int m;
		if (ps.admin)
			return true;
		// A world index with no later entry in saveData counts as open.
		if (ps.saveData.Length <= w + 1)
			return true;
		else
		{
			// The hundreds part counts cleared levels and the remainder counts extras. For
			// example, 1530 opens levels 1-15 and, since m/10 = 3, levels 16-18.
			cm = ps.saveData[w] / 100;
			m = ps.saveData[w] % 100;
			if (levNum <= cm + 2 && levNum <= 15)
				return true;
			else if (cm >= 15 && levNum - 15 <= m / 10)
				return true;
		}
		return false;
	}
	
	public virtual void setVisuals()
	{
		int i;
		i = 0;
		// The texture index runs from 0 to 5: challenge adds 3, beaten adds 1, and three or more
		// gold adds 1.
		if (challenge)
			i = i + 3;
		if (beaten)
			i = i + 1;
		if (gold >= 3)
			i = i + 1;
		icon.material.mainTexture = texs[i];
		// One marker is shown per gold, up to 5.
		for (i = 0; i < 5; i++)
			golds[i].renderer.enabled = i < gold;
		lnum.text = levNum.ToString();
	}
	
	public virtual void show()
	{
		transform.localPosition = pos;
	}
	
	public virtual void hide()
	{
		transform.localPosition = pos + new Vector3(0, 70, 0);
	}
	
	public PassScript ps;
	public levSelWin lw;
	public int levNum;
	public bool beaten;
	public bool challenge;
	public int gold;
	public string levelName;
	public TextMesh lnum;
	public buttonSc hit;
	public Vector3 pos;
	public Renderer icon;
	public Texture2D[] texs;
	public Transform[] golds;
}
