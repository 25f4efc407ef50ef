/*
 * Part of LevelController that draws the level editor's IMGUI windows and tracks them with boolean
 * flags: closeWindows clears the flags and openWindows reports whether any of them is still set.
 * Each window callback takes an id and draws buttons that change these flags or the shared unlock
 * counter, set Passed.menu from curWorld before leaving for the menu scene, or write the level and
 * its text to files under Application.dataPath. loadInfoObjStr fills the position, velocity and
 * scale strings for one selected object, or sorts a multi-selection into an ioType code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public partial class LevelController : MonoBehaviour
{
    public virtual void closeWindows()
    {
        tyWin = false;
        pWin = false;
        fieldWin = false;
        hintWin = false;
        infoWin = false;
        texWin = false;
        exitWin = false;
        confirmOverWin = false;
        showLevelOpts = false;
        // Only drag mode 3 is reset with the windows; other drag modes stay as they are.
        if (dragMode == 3) dragMode = 0;
    }

    public virtual bool openWindows()
    {
        // showLevelOpts and unlockWin are not checked here, so they alone never make this return
        // true.
        bool open = tyWin;
        if (!open) open = pWin;
        if (!open) open = fieldWin;
        if (!open) open = hintWin;
        if (!open) open = infoWin;
        if (!open) open = texWin;
        if (!open) open = exitWin;
        if (!open) open = confirmOverWin;
        return open;
    }

    public virtual void unlockWindow(int id)
    {
        GUI.Box(new Rect(5, 25, 590, 270), string.Empty);
        // unlock 1 shows unWorld and 2 or more shows unEnd, and each "Yay!" removes what was
        // shown: 3 shows unEnd, then 1 shows unWorld, then 0 closes the window on the next draw.
        if (unlock <= 0)
        {
            unlockWin = false;
        }
        else if (unlock == 1)
        {
            GUI.Label(new Rect(25, 30, 550, 256), unWorld, GUI.skin.customStyles[10]);
            if (GUI.Button(new Rect(260, 260, 80, 25), "Yay!")) unlock--;
        }
        else if (unlock >= 2)
        {
            GUI.Label(new Rect(25, 30, 550, 256), unEnd, GUI.skin.customStyles[10]);
            if (GUI.Button(new Rect(260, 260, 80, 25), "Yay!")) unlock -= 2;
        }
    }

    public virtual void exitWindow(int id)
    {
        // "No" leaves without saving; a curWorld above 10 leaves Passed.menu as it was.
        if (GUI.Button(new Rect(120, 60, 60, 25), "No"))
        {
            if (curWorld < 9)
            {
                Passed.menu = 1;
            }
            else if (curWorld == 9)
            {
                Passed.menu = 2;
            }
            else if (curWorld == 10)
            {
                Passed.menu = 3;
            }

            Application.LoadLevel("MenuNew");
        }

        if (GUI.Button(new Rect(20, 60, 60, 25), "Yes"))
        {
            if (curWorld < 9)
            {
                Passed.menu = 1;
            }
            else if (curWorld == 9)
            {
                Passed.menu = 2;
            }
            else if (curWorld == 10)
            {
                Passed.menu = 3;
            }

            // Sets the same menu value as "No" but starts saveLevel instead of loading the menu
            // scene here.
            StartCoroutine(saveLevel(1));
        }

        if (GUI.Button(new Rect(60, 30, 80, 25), "Cancel")) exitWin = false;
    }

    public virtual void confirmWindow(int id)
    {
        if (GUI.Button(new Rect(120, 30, 60, 25), "No")) confirmOverWin = false;
        if (GUI.Button(new Rect(20, 30, 60, 25), "Yes"))
        {
            // Overwrites both files of levName in the current world's folder; hints needs at least
            // two entries, and the text is joined with "~".
            string path = Application.dataPath + "/uData/Levels/World" + curWorld.ToString() + "/" + levName;
            System.IO.File.WriteAllText(path, levData);
            path = Application.dataPath + "/uData/Text/World" + curWorld.ToString() + "/" + levName;
            System.IO.File.WriteAllText(path, brief + "~" + hints[0] + "~" + hints[1]);
            oldLevName = levName;
            confirmOverWin = false;
        }
    }

    public virtual void loadInfoObjStr()
    {
        // Single-object details are loaded only when no multi-selection exists.
        if (infoObj != null && mSelList.Count <= 0)
        {
            switch (ioType)
            {
                case 0:
                {
                    PlanetScript planetScript = (PlanetScript)infoObj.GetComponent(typeof(PlanetScript));
                    posX = planetScript.target.x.ToString();
                    posY = planetScript.target.y.ToString();
                    break;
                }

                case 1:
                {
                    MoonScript moonScript = (MoonScript)infoObj.GetComponent(typeof(MoonScript));
                    posX = moonScript.target.x.ToString();
                    posY = moonScript.target.y.ToString();
                    break;
                }

                case 2:
                {
                    CollectScript collectScript = (CollectScript)infoObj.GetComponent(typeof(CollectScript));
                    posX = collectScript.target.x.ToString();
                    posY = collectScript.target.y.ToString();
                    if (collectScript.type == 4 || collectScript.type == 6)
                    {
                        // Angle of the boost vector in degrees: a boost of (0, 1) gives 90.
                        colAgStr = (Mathf.Atan2(collectScript.boost.y, collectScript.boost.x) * Mathf.Rad2Deg).ToString();
                    }

                    break;
                }
            }

            // Read for any ioType, so infoObj needs a rigidbody even when the switch matched no
            // case.
            velX = infoObj.rigidbody.velocity.x.ToString();
            velY = infoObj.rigidbody.velocity.y.ToString();
            colScStr = infoObj.localScale.x.ToString();
        }
        else if (mSelList.Count > 0)
        {
            // The first recognised object sets 3, 4 or 5 by its component, and any later object of
            // another kind makes it 6: planet, planet gives 3; planet, moon gives 6. Objects with
            // none of these components change nothing.
            ioType = -1;
            foreach (Transform t in mSelList)
            {
                if (t.GetComponent(typeof(PlanetScript)) != null)
                {
                    if (ioType < 0)
                        ioType = 3;
                    else if (ioType != 3) ioType = 6;
                }
                else if (t.GetComponent(typeof(MoonScript)) != null)
                {
                    if (ioType < 0)
                        ioType = 4;
                    else if (ioType != 4) ioType = 6;
                }
                else if (t.GetComponent(typeof(CollectScript)) != null)
                {
                    if (ioType < 0)
                        ioType = 5;
                    else if (ioType != 5) ioType = 6;
                }

                // ccmass is set on each pass where every recognised object so far is a
                // collectable.
                if (ioType == 5) ccmass = 0.0002f;
                velX = string.Empty;
                velY = string.Empty;
            }
        }
    }
}
