/*
 * Copies the level objects currently selected in the editor and pastes them at the mouse position,
 * in one of two modes. copyObjs keeps one object's text fields in copyObj/copyType/cSubTy/copyVec,
 * or a multi-selection's field arrays in copyLs with their mean position in centerPos. Each mode
 * clears the other's buffer, so pasteObjs uses whichever is filled. Pasting rebuilds each object's
 * text line with new coordinates and hands it to addPlanet, addMoon or addCollect.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;

public partial class LevelController : MonoBehaviour
{
	public virtual void copyObjs()
	{
		// Single-object copy applies only when nothing is multi-selected; it stores every field
		// except the leading type and position fields.
		if (infoObj != null && mSelList.Count <= 0)
		{
			copyLs.Clear();
			switch (ioType)
			{
				case 0:
					updateObjData(infoObj,ioType);
					PlanetScript planetScript = (PlanetScript)infoObj.GetComponent(typeof(PlanetScript));
					string[] statP = objects[planetScript.objId];
					// Indices 0 to 2 stay null, so Join gives empty entries, and Trim removes the
					// leading spaces they leave.
					string[] tempP = new string[statP.Length];
					for ( int i2 = 0; i2 < statP.Length; i2++)
					{
						if (i2 > 2)
						{
							tempP[i2] = statP[i2];
						}
					}
					copyObj = string.Join(" ",tempP);
					copyObj = copyObj.Trim();
					copyType = 0;
					break;
				case 1:
					updateObjData (infoObj, ioType);
					MoonScript moonScript = (MoonScript)infoObj.GetComponent (typeof(MoonScript));
					string[] statM = objects [moonScript.objId];
					string[] tempM = new string[statM.Length];
					for (int i2 = 0; i2 < statM.Length; i2++) {
						if (i2 > 2) {
							tempM [i2] = statM [i2];
						}
					}
					copyObj = string.Join (" ", tempM);
					copyObj = copyObj.Trim ();
					copyType = 1;
					break;
				case 2:
					// When the selection is an exit, its partner's data is copied instead, so
					// paste always rebuilds from the non-exit side.
					CollectScript collect = (CollectScript)infoObj.GetComponent (typeof(CollectScript));
					if (collect.amExit) {
                        collect = (CollectScript)collect.exit.GetComponent(typeof(CollectScript));
						updateObjData (collect.exit, 2);
					} else {
						updateObjData (infoObj, ioType);
					}
					string[] stat = objects [collect.objId];
					string[] temp = new string[stat.Length];
					for (int i2 = 0; i2 < stat.Length; i2++) {
						// For subtypes 5 and 7, fields from index 10 onward are dropped because
						// paste rebuilds that second position from copyVec.
						if (i2 < 10 || (collect.type != 5 && collect.type != 7)) {
							if (i2 > 3) {
								temp [i2] = stat [i2];
							}
						}
					}
					cSubTy = stat[1];
					copyObj = string.Join (" ", temp);
					copyObj = copyObj.Trim ();
					// Both branches store a position difference toward collect.exit, which paste
					// adds to the click point to place the second position.
					if (collect.type == 5 || collect.type == 7) {
                        if (collect.amExit)
                        {
                            copyVec = -(infoObj.position - collect.exit.position);
                        } else
                        {
                            copyVec = collect.exit.position - collect.transform.position;
                        }
					}
					copyType = 2;
					break;
			}
		} else if (mSelList.Count > 0) {
			copyObj = null;
			copyLs = new List<string[]>();
			centerPos = Vector3.zero;
			int type = 0;
			foreach(Transform selected in mSelList){
				Transform obj = selected;
				if ((MoonScript)obj.GetComponent (typeof(MoonScript)) != null) {
					type = 1;
					updateObjData (obj, type);
					copyLs.Add (objects [((MoonScript)obj.GetComponent (typeof(MoonScript))).objId]);
				} else if ((PlanetScript)obj.GetComponent (typeof(PlanetScript)) != null) {
					type = 0;
					updateObjData (obj, type);
					copyLs.Add (objects [((PlanetScript)obj.GetComponent (typeof(PlanetScript))).objId]);
				} else {
					type = 2;
					CollectScript collect = (CollectScript)obj.GetComponent (typeof(CollectScript));
					// An exit is skipped if its partner is also selected, so a pair is added once;
					// otherwise the partner stands in for it.
					if (collect.amExit) {
						if (mSelList.Contains (collect.exit)) {
							continue;
						}
						obj = collect.exit;
					}
					updateObjData (obj, type);
					copyLs.Add (objects [((CollectScript)obj.GetComponent (typeof(CollectScript))).objId]);
				}
				centerPos += (Vector2)obj.position;
			}
			// centerPos averages only the entries actually added, so skipped exits do not pull the
			// center.
			centerPos /= copyLs.Count;
		}
	}
	public virtual void pasteObjs()
	{
        // A non-empty copyObj means the last copy was a single object; copyObjs nulls it in multi
        // mode.
        if (copyObj != null && copyObj != string.Empty && validClick())
        {
            // Uses the camera's negated z as depth, giving the point on the z = 0 plane when the
            // camera sits at negative z.
            Vector2 pos = cam.ScreenToWorldPoint(
                    new Vector3(
                            Input.mousePosition.x,
                            Input.mousePosition.y,
                            -cam.transform.position.z));
            switch (copyType)
            {
				case 0:
					// Example: copyObj "a b c" pasted at (1.5, -2) gives "0 1.5 -2 a b c".
					string objPlanet = "0 " + pos.x.ToString(CultureInfo.InvariantCulture) + " " + pos.y.ToString(CultureInfo.InvariantCulture) + " " + copyObj;
					addPlanet (objPlanet,true);
					break;
				case 1:
					string objMoon = "1 " + pos.x.ToString(CultureInfo.InvariantCulture) + " " + pos.y.ToString(CultureInfo.InvariantCulture) + " " + copyObj;
					addMoon (objMoon,true);
					break;
				case 2:
					// Collectibles keep their subtype as field 1, so position starts at index 2.
					string objCollect = "2 " + cSubTy + " " + pos.x.ToString(CultureInfo.InvariantCulture) + " " + pos.y.ToString(CultureInfo.InvariantCulture) + " " + copyObj;
					if (cSubTy == "5" || cSubTy == "7") {
						pos += copyVec;
						objCollect += " " + pos.x.ToString(CultureInfo.InvariantCulture) + " " + pos.y.ToString(CultureInfo.InvariantCulture);
					}
					addCollect (objCollect,true);
					break;
            }
		} else if (copyLs.Count > 0 && validClick ()) {
            Vector2 pos = cam.ScreenToWorldPoint(
                    new Vector3(
                            Input.mousePosition.x,
                            Input.mousePosition.y,
                            -cam.transform.position.z));
			Vector2 v = Vector2.zero;
			int t = 0;
			// The pasted objects form the new multi-selection: after each add, the current infoObj
			// is appended to mSelList.
			clearMSel();
			foreach(string[] data in copyLs){
				t = int.Parse (data [0]);
				if (t < 2) {
					// Keeps each object's offset from the group center. Example: centerPos (2,2),
					// stored (3,1), click (10,10) gives (11,9).
					v = pos + new Vector2 (float.Parse (data [1], CultureInfo.InvariantCulture), float.Parse (data [2], CultureInfo.InvariantCulture)) - centerPos;
					string s = data [0] + " " + v.x.ToString(CultureInfo.InvariantCulture) + " " + v.y.ToString(CultureInfo.InvariantCulture) + " ";
					for (int i2 = 3; i2 < data.Length; i2++) {
						s += data [i2] + " ";
					}
					s.TrimEnd ();
					if (t == 0) {
						addPlanet (s,true);
						mSelList.Add (infoObj);
					} else {
						addMoon (s,true);
						mSelList.Add (infoObj);
					}
				} else {
					v = pos + new Vector2 (float.Parse (data [2], CultureInfo.InvariantCulture), float.Parse (data [3], CultureInfo.InvariantCulture)) - centerPos;
					string s = data [0] + " " + data [1] + " " + v.x.ToString(CultureInfo.InvariantCulture) + " " + v.y.ToString(CultureInfo.InvariantCulture) + " ";
					// The subtype is parsed as a float and floored before comparison.
					int ty = Mathf.FloorToInt(float.Parse(data[1], CultureInfo.InvariantCulture));
					for (int i2 = 4; i2 < data.Length; i2++) {
						if (i2 >= 10 && (ty == 5 || ty == 7)) {
							continue;
						}
						s += data [i2] + " ";
					}
					s.TrimEnd ();
					if (ty == 5 || ty == 7) {
						// The second position is the new first position plus the stored offset
						// between the two points. Example: stored points (3,1) and (5,4), new
						// first point (11,9), gives (13,12).
						v = v + new Vector2 (float.Parse (data [10], CultureInfo.InvariantCulture), float.Parse (data [11], CultureInfo.InvariantCulture)) - new Vector2 (float.Parse (data [2], CultureInfo.InvariantCulture), float.Parse (data [3], CultureInfo.InvariantCulture));
						s += v.x.ToString(CultureInfo.InvariantCulture) + " " + v.y.ToString(CultureInfo.InvariantCulture);
					}
					addCollect (s,true);
					mSelList.Add (infoObj);
				}
			}
		}
	}
}
