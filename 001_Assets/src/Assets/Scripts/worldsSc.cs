/*
 * Moves this object and the camera's orthographic size together to frame one planet of a set, or a
 * wide view of them all. gotoW, focus and hide compute a target position and size and call
 * startTween, which records start, middle and end values; Update then advances tween from 0 to 1
 * in unscaled time and writes both each frame. focus lifts every other planet 1000 units up and
 * shows only the chosen info panel, and unfocus puts them back before moving on. cur holds the
 * framed index, and gotoW(-1) gives the wide view.
 */
using System;
using UnityEngine;

[Serializable]
public class worldsSc : MonoBehaviour
{
    public Vector3 end;
    public Vector3 mid;
    public Vector3 old;
    public float endSc;
    public float midSc;
    public float oldSc;
    public int cur;
    public Camera cam;
    public bool focused;
    public buttonSc sun;
    public Transform[] planets;
    public pInfo[] planetInfo;
    public string[] pNames;
    public TextMesh nameT;
    public bool tweening;
    public float tween;
    public float ang;
    /// <summary>
    /// Picks the size curve: 2 for a quadratic curve through midSc, 1.1 for a cubic ease-in,
    /// anything else for a cubic ease-out; it is reset to 2 when a tween ends.
    /// </summary>
    public float speedMult;

    public virtual void Start()
    {
        nameT.text = string.Empty;
        // Start and gotoW loop over nine info panels, so planetInfo needs at least nine entries.
        for (int i = 0; i < 9; i++) planetInfo[i].hide();
    }

    public virtual void Update()
    {
        if (!tweening) return;
        float delta;
        // Dividing out timeScale makes tweens run in real time when the game is slowed; at
        // timeScale 0 it steps 0.02 per frame instead.
        if (UnityEngine.Time.timeScale <= 0) delta = 0.02f;
        else delta = Time.deltaTime / Time.timeScale;
        tween += delta * speedMult;
        if (tween >= 1)
        {
            tween = 1;
            tweening = false;
            speedMult = 2;
        }
        // Quadratic Bézier from old through mid to end; because startTween puts mid halfway, this
        // reduces to straight linear motion.
        transform.position = (1 - tween) * ((1 - tween) * old + tween * mid) + tween * ((1 - tween) * mid + tween * end);
        // With oldSc 10, midSc 50 and endSc 20, at tween 0.5 the size is 0.25·10 + 0.5·50 +
        // 0.25·20 = 32.5, so midSc pulls the zoom out between the two ends.
        if (speedMult == 2) cam.orthographicSize = (1 - tween) * ((1 - tween) * oldSc + tween * midSc) + tween * ((1 - tween) * midSc + tween * endSc);
        else if (speedMult == 1.1f) cam.orthographicSize = (endSc - oldSc) * (tween * tween * tween) + oldSc;
        else cam.orthographicSize = (endSc - oldSc) * ((tween - 1) * (tween - 1) * (tween - 1) + 1) + oldSc;
    }

    public virtual void startTween(Vector3 pos, float sc, float mids)
    {
        old = transform.localPosition;
        end = pos;
        // The midpoint keeps the position path straight; only the size gets a separate middle
        // value.
        mid = (old + end) / 2.0f;
        oldSc = cam.orthographicSize;
        endSc = sc;
        midSc = mids;
        tweening = true;
        tween = 0;
        ang = Mathf.Asin(-1);
    }

    public virtual void focus(int w)
    {
        focused = true;
        cur = w;
        for (int i = 0; i < planets.Length; i++)
            if (i != w)
            {
                Vector3 p = planets[i].transform.localPosition;
                p.y = p.y + 1000;
                planets[i].transform.localPosition = p;
                planetInfo[i].hide();
            }
            else
            {
                Vector3 p = planets[i].transform.localPosition;
                p.y = 0;
                planets[i].transform.localPosition = p;
                planetInfo[i].show();
                planetInfo[i].hideClick();
                planetInfo[i].transform.localScale = Vector3.one * 0.83f;
            }
        // Target size is 1.5 times the planet's scale; the midway size averages it with the
        // current size.
        var wscale = planets[w].transform.localScale.x * 1.5f;
        var cScale = (cam.orthographicSize + wscale) / 2f;
        // Pixels per world unit at the target size, since orthographic size is half the visible
        // height; with pixelHeight 600 and size 3 this is 100, so an 800-pixel width shows 8
        // units.
        var zoom = 0.5f * (cam.pixelHeight / wscale);
        // Cancels the planet's local x and replaces it with half the visible width less 1.3 times
        // the planet's scale.
        var endPos = (-planets[w].transform.localPosition.x + 0.5f * (cam.pixelWidth / zoom) - planets[w].transform.localScale.x * 1.3f) * new Vector3(1, 0, 0);
        startTween(endPos, wscale, cScale);
    }

    public virtual void unfocus(int w)
    {
        focused = false;
        for (int i = 0; i < planets.Length; i++)
        {
            Vector3 p = planets[i].transform.localPosition;
            p.y = 0;
            planets[i].transform.localPosition = p;
            // Restores each panel's own stored scale sc, undoing the fixed 0.83 set by focus.
            planetInfo[i].transform.localScale = Vector3.one * planetInfo[i].sc;
        }
        gotoW(w);
    }

    public virtual void switchTo(int w)
    {
        // While focused, switching refocuses on the new planet and jumps straight to the end
        // instead of animating.
        if (focused)
        {
            focus(w);
            insta();
        }
        else gotoW(w);
    }

    public virtual void insta()
    {
        // Snaps to the end size and position and stops the tween; does nothing when no tween is
        // running.
        if (tweening)
        {
            cam.orthographicSize = endSc;
            transform.localPosition = end;
            tweening = false;
            tween = 1;
        }
    }

    public virtual string getpInfo()
    {
        // Guards the nine-panel range, so a cur of -1 returns an empty string.
        if (cur >= 0 && cur < 9) return planetInfo[cur].inf();
        return string.Empty;
    }

    public virtual void gotoW(int w)
    {
        float wScale;
        Vector3 campos;
        float cScale;
        if (w == -1)
        {
            wScale = 170;
            cScale = 200;
            campos = new Vector3(100, 0, 0);
        }
        else
        {
            // Only panel w gets toBool(true).
            for (int i = 0; i < 9; i++) planetInfo[i].toBool(i == w);
            // Middle size is 1.14 times the largest planet scale between the old and new index
            // inclusive, so the zoom-out fits every planet passed; from 1 to 4 it checks planets 1
            // through 4. With no previous planet it is 230.
            if (cur >= 0)
            {
                float max = planets[cur].transform.localScale.x;
                int i;
                for (i = Mathf.Min(w, cur); i <= Mathf.Max(w, cur); i++)
                    if (planets[i].transform.localScale.x > max)
                    {
                        max = planets[i].transform.localScale.x;
                    }
                cScale = max * 1.14f;
            }
            else cScale = 230;
            float zoom;
            float off = 0.6f;
            // Per-planet target size and offset; indices above 8 use 1.7 times the planet's scale
            // with the default offset 0.6.
            switch (w)
            {
                case 0:
                    wScale = 1.3f;
                    off = 1.4f;
                    break;
                case 1:
                    wScale = 2.7f;
                    off = 1.1f;
                    break;
                case 2:
                    wScale = 3.6f;
                    off = 1f;
                    break;
                case 3:
                    wScale = 3.7f;
                    off = 1.5f;
                    break;
                case 4:
                    wScale = 26;
                    off = 0.6f;
                    break;
                case 5:
                    wScale = 30;
                    off = 0.8f;
                    break;
                case 6:
                    wScale = 18;
                    off = 1f;
                    break;
                case 7:
                    wScale = 15;
                    off = 1.1f;
                    break;
                case 8:
                    wScale = 4;
                    off = 7f;
                    break;
                default:
                    wScale = planets[w].transform.localScale.x * 1.7f;
                    break;
            }
            zoom = 0.5f * (cam.pixelHeight / wScale);
            // Same framing as focus, with the per-planet offset in place of 1.3.
            campos = (-planets[w].transform.localPosition.x + 0.5f * (cam.pixelWidth / zoom) - planets[w].transform.localScale.x * off) * new Vector3(1, 0, 0);
        }
        cur = w;
        startTween(campos, wScale, cScale);
    }

    public virtual void show()
    {
        // Re-frames whatever planet or wide view cur holds.
        gotoW(cur);
    }

    public virtual void hide()
    {
        // Slides down 50 units at a constant size, since start, middle and end sizes are equal.
        Vector3 pos = transform.localPosition - new Vector3(0, 50, 0);
        startTween(pos, cam.orthographicSize, cam.orthographicSize);
    }

    public virtual void Main()
    {
    }
}
