/*
 * Runs a step-by-step tutorial overlay loaded from a text file chosen by world and level. load
 * fills parallel lists indexed by pos, one entry per step: rectangles and strings for up to two
 * captions, the event code that ends the step, a record for ar and an animation code. enter
 * positions the captions and passes the step's record to ar, Update animates the captions each
 * frame, and OnGUI draws them as outlined labels. A matching @event call runs leave, which calls
 * ar.leave and advances pos; passing the last step destroys the game object. The file also
 * declares the ControlState enum.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

[Serializable]
public class tutScript : MonoBehaviour
{
    public Material mat;
    public List<int> switchOn;
    /// <summary>
    /// Index of the current step into every per-step list.
    /// </summary>
    public int pos;
    /// <summary>
    /// Time limit for the automatic event 3 in Update; the constructor's -5 leaves it off.
    /// </summary>
    public int time;
    public List<string> texts;
    /// <summary>
    /// Per step, the first caption's target x,y in x and y and its label width and height in z and
    /// w.
    /// </summary>
    public List<Vector4> txtR;
    public List<string> text2;
    public List<Vector4> txtR2;
    /// <summary>
    /// Per step, six floats: two points in 0-1 and 2-3, a kind in 4 (0 none, 1 point, 2 dragFrom)
    /// and an integer in 5 passed as ar's third argument.
    /// </summary>
    public List<float[]> arr;
    /// <summary>
    /// Per step, x codes the first caption and y the second: the units digit picks the entry motion
    /// and the tens digit the idle motion, so 11 means slide in, then oscillate.
    /// </summary>
    public List<Vector2> anim;
    public Vector2 curText;
    public Vector2 curText2;
    public bool entering;
    public bool reached;
    public tutAr ar;
    public GUISkin gSkin;
    public int buffer;
    public bool nullstart;
    public LevelController Controller;

    public tutScript()
    {
        time = -5;
    }

    public virtual void OnGUI()
    {
        GUI.skin = gSkin;
        GUI.depth = 10;
        if (!entering || pos >= texts.Count) return;
        if (pos < texts.Count && texts[pos] != null)
        {
            // World point to screen, then flip y because GUI rectangles measure from the top while
            // screen points measure from the bottom.
            Vector2 vector = (Vector2)Camera.main.WorldToScreenPoint(new Vector2(curText.x, curText.y));
            vector = new Vector2(vector.x, Screen.height - vector.y);
            // Eight copies offset 2 pixels at 45-degree steps draw an outline in style 8 before
            // the style 9 label goes on top.
            for (int i = 0; i < 8; i++)
                GUI.Label(new Rect(vector.x + 2 * Mathf.Cos(i * (Mathf.PI / 4)), vector.y + 2 * Mathf.Sin(i * (Mathf.PI / 4)), txtR[pos].z, txtR[pos].w), texts[pos], GUI.skin.customStyles[8]);
            GUI.Label(new Rect(vector.x, vector.y, txtR[pos].z, txtR[pos].w), texts[pos], GUI.skin.customStyles[9]);
        }
        if (pos < text2.Count && text2[pos] != null)
        {
            Vector2 vector1 = (Vector2)Camera.main.WorldToScreenPoint(new Vector2(curText2.x, curText2.y));
            vector1 = new Vector2(vector1.x, Screen.height - vector1.y);
            for (int j = 0; j < 8; j++)
                GUI.Label(new Rect(vector1.x + 2 * Mathf.Cos(j * (Mathf.PI / 4)), vector1.y + 2 * Mathf.Sin(j * (Mathf.PI / 4)), txtR2[pos].z, txtR2[pos].w), text2[pos], GUI.skin.customStyles[8]);
            GUI.Label(new Rect(vector1.x, vector1.y, txtR2[pos].z, txtR2[pos].w), text2[pos], GUI.skin.customStyles[9]);
        }
    }

    public virtual void Update()
    {
        Vector3 position = transform.position;
        // Pins the object to z = -6 every frame.
        position.z = -6;
        transform.position = position;
        // Fires event 3 every frame while a positive time is set and Controller.time has not
        // passed it.
        if (time > 0 && !(Controller.time > time)) @event(3);
        if (buffer > 0) buffer -= 1;
        if (!entering)
        {
            // Idle motion runs only once reached is set; tens digit 1 moves the caption up to one
            // unit above and below its target, following the cosine of controller time.
            if (!reached) return;
            int v1 = Mathf.FloorToInt(anim[pos].x / 10);
            if (v1 == 1) curText = new Vector2(txtR[pos].x, txtR[pos].y) + Mathf.Cos(Controller.time) * new Vector2(0, 1);
            // The second caption is optional; steps past the end of txtR2 skip it.
            if (pos >= txtR2.Count) return;
            int v2 = Mathf.FloorToInt(anim[pos].y / 10);
            if (v2 == 0) return;
            if (v2 == 1) curText2 = new Vector2(txtR2[pos].x, txtR2[pos].y) + Mathf.Cos(Controller.time) * new Vector2(0, 1);
        }
        else
        {
            // Units digit 1 closes 20% of the remaining gap in y per frame and snaps once within
            // 0.5; from 100 toward 0 it goes 80, 64, 51.2 and so on.
            float enter1 = anim[pos].x % 10;
            if (enter1 == 0)
            {
            }
            else if (enter1 == 1) { curText.y = curText.y + (txtR[pos].y - curText.y) * 0.2f; if (Mathf.Abs(txtR[pos].y - curText.y) < 0.5f) curText.y = txtR[pos].y; }
            if (pos >= txtR2.Count) return ;
            float enter2 = anim[pos].y % 10;
            if (enter2 == 0)
            {
            }
            else if (enter2 == 1) { curText2.y = curText2.y + (txtR2[pos].y - curText2.y) * 0.2f; if (Mathf.Abs(txtR2[pos].y - curText2.y) < 0.5f) curText2.y = txtR2[pos].y; }
        }
    }

    public virtual void switchTex()
    {
        pos++;
        // After the final step the whole game object is destroyed, not only this component.
        if (pos >= texts.Count) { Destroy(gameObject); return; }
        enter();
    }

    public virtual void @event(int i)
    {
        // Ignored while buffer is running or when the code differs from this step's switchOn
        // entry.
        if (buffer <= 0 && i == switchOn[pos])
        {
            leave();
            buffer = 20;
        }
    }

    public virtual void leave()
    {
        entering = false;
        reached = false;
        // ar.leave runs before switchTex, whose enter may call ar.point or ar.dragFrom for the
        // next step.
        ar.leave();
        switchTex();
    }

    public virtual void enter()
    {
        entering = true;
        if (pos >= texts.Count) return;
        // Entry code 0 places the caption at its target; code 1 starts it at Screen.height plus
        // its height so Update can ease it toward the target.
        if ((anim[pos].x % 10)==0)
        {
            if (texts[pos] != null) curText = new Vector2(txtR[pos].x, txtR[pos].y);
        }
        else if ((anim[pos].x % 10)==1) if (texts[pos] != null) curText = new Vector2(txtR[pos].x, Screen.height + txtR[pos].w);
        if (pos < text2.Count)
            if ((anim[pos].y % 10)==0)
            {
                if (text2[pos] != null) curText2 = new Vector2(txtR2[pos].x, txtR2[pos].y);
            }
            else if ((anim[pos].y % 10)==1) if (text2[pos] != null) curText2 = new Vector2(txtR2[pos].x, Screen.height + txtR2[pos].w);
        // The ar record is optional per step; a missing record or kind 0 leaves ar untouched.
        if (pos >= arr.Count) return;
        var v = arr[pos][4];
        if (v == 0) return;
        if (v == 1) ar.point(new Vector2(arr[pos][0], arr[pos][1]), new Vector2(arr[pos][2], arr[pos][3]), (int)arr[pos][5]);
        else if (v == 2) ar.dragFrom(new Vector2(arr[pos][0], arr[pos][1]), new Vector2(arr[pos][2], arr[pos][3]), (int)arr[pos][5]);
    }

    public virtual void load(int w, int lv)
    {
        txtR = new List<Vector4>();
        txtR2 = new List<Vector4>();
        texts = new List<string>();
        text2 = new List<string>();
        arr = new List<float[]>();
        anim = new List<Vector2>();
        switchOn = new List<int>();
        string path = Application.dataPath + "/uData/Tutorial/" + w + "/" + lv + "/";
        // Without this file only this component is destroyed, leaving the game object; for world
        // 2, level 5 the file is uData/Tutorial/2/5/Text.txt under the data path.
        if (File.Exists(path + "Text.txt"))
        {
            string contents = File.ReadAllText(path + "Text.txt");
            // Seven newline-separated lines in fixed order: first caption rects, second caption
            // rects, switch codes, tab-separated first texts, tab-separated second texts, ar
            // records, animation pairs; a file with fewer lines throws on indexing.
            string[] arr1 = contents.Split("\n".ToCharArray());
            string[] arr2 = arr1[0].Split(" ".ToCharArray());
            int i;
            for (i = 0; i < arr2.Length; i++)
            {
                // Each space-separated entry is x,y,width,height, parsed with the invariant
                // culture so a dot is the decimal separator in any locale.
                string[] arr3 = arr2[i].Split(",".ToCharArray());
                txtR.Add(new Vector4(float.Parse(arr3[0], CultureInfo.InvariantCulture), float.Parse(arr3[1], CultureInfo.InvariantCulture), float.Parse(arr3[2], CultureInfo.InvariantCulture), float.Parse(arr3[3], CultureInfo.InvariantCulture)));
            }
            arr2 = arr1[1].Split(" ".ToCharArray());
            for (i = 0; i < arr2.Length; i++)
            {
                string[] arr3 = arr2[i].Split(",".ToCharArray());
                txtR2.Add(new Vector4(float.Parse(arr3[0], CultureInfo.InvariantCulture), float.Parse(arr3[1], CultureInfo.InvariantCulture), float.Parse(arr3[2], CultureInfo.InvariantCulture), float.Parse(arr3[3], CultureInfo.InvariantCulture)));
            }
            arr2 = arr1[2].Split(" ".ToCharArray());
            for (i = 0; i < arr2.Length; i++) switchOn.Add(int.Parse(arr2[i]));
            arr2 = arr1[3].Split("\t".ToCharArray());
            foreach (var v in arr2) texts.Add(v);
            arr2 = arr1[4].Split("\t".ToCharArray());
            foreach (var v2 in arr2) text2.Add(v2);
            arr2 = arr1[5].Split(" ".ToCharArray());
            for (i = 0; i < arr2.Length; i++)
            {
                string[] arr3 = arr2[i].Split(",".ToCharArray());
                var arr4 = new float[6];
                int j;
                for (j = 0; j < 6; j++) arr4[j] = float.Parse(arr3[j], CultureInfo.InvariantCulture);
                arr.Add(arr4);
            }
            arr2 = arr1[6].Split(" ".ToCharArray());
            foreach (var v3 in arr2)
            {
                string[] arr5 = v3.Split(",".ToCharArray());
                anim.Add(new Vector2(int.Parse(arr5[0]), int.Parse(arr5[1])));
            }
            pos = 0;
            enter();
        }
        else Destroy(this);
    }

    /// <summary>
    /// Orders two textures by name with string.CompareTo, matching the Comparison&lt;Texture2D&gt;
    /// shape that List.Sort accepts.
    /// </summary>
    public virtual int CompareListByName(Texture2D i1, Texture2D i2)
    {
        return i1.name.CompareTo(i2.name);
    }

    public virtual void OnDestroy()
    {
        // Destroys the material referenced by mat along with this component.
        Destroy(mat);
    }

    public virtual void Main()
    {
    }
}

/// <summary>
/// Seven serializable states numbered 0 to 6.
/// </summary>
[Serializable]
public enum ControlState
{
    WaitingForFirstTouch = 0,
    WaitingForSecondTouch = 1,
    MovingCharacter = 2,
    WaitingForMovement = 3,
    ZoomingCamera = 4,
    RotatingCamera = 5,
    WaitingForNoFingers = 6,
}
