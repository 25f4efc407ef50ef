/*
 * Moves a menu button around its parent and turns it into a clickable label. In still mode the
 * angle eases toward stillAng and the text appears; otherwise it chases trackingAng, which keeps
 * advancing faster at smaller radii, and the radius blends stillR and moveR by tween. Hover grows
 * the button to 1.1 times its rest scale, and leaving shrinks it back. mouseHandler does the hit
 * test on a GUI-space mouse position, and a click calls Controller.buttonPress with actionID.
 */
using System;
using UnityEngine;

[Serializable]
public class orbitButtonSc : MonoBehaviour {
    public LevelController Controller;
    public Camera cam;
    //animating idle to static
    //0 is idle; 1 is static
    public float tween;

    public bool mouseOver;

    //the angle to guide static movement
    public float ang, stillAng;
    //the angle to guide idle movement
    public float trackingAng, staticTracker;
    //radii of static and idle spiders
    public float stillR, moveR;

    public float buffer = -1;
    //a weird marker boolean
    public bool tracked, reverse, button, display, still;

    //a vestigial variable, because i don't think the buttons were ever meant to scale with size
    public Vector3 scale;

    public int actionID;

    //the button's text
    public string text;

    //offset of text from center
    public Vector2 displayOffset;

    //display.... everything
    public bool dispAll;

    //menuScripts to reveal and hide
    public ringScript moo;
    public LineRenderer circ, moonCir;
    public float moonR;

    public menuMoonScript moon;
    //whether or not there is a moon for this button
    public bool noMoon;

    //the star
    public Transform sphere;

    //button size multiplier (1 unless star)
    public float size;

    public GUISkin skin;

    // Use this for initialization
    void Start () {
        ang = stillAng;
        tracked = true;

        scale = transform.localScale;

        reverse = true;
        display = false;

        button = true;
        still = true;

        transform.Rotate(0,0, UnityEngine.Random.value*360.0f);
    }

    // Update is called once per frame
    void Update () {
        float delta;
        if(Time.timeScale > 0)  delta = Time.deltaTime/Time.timeScale;
        else delta = 0.02f;

        if(still) {
            tracked = false;
            // Moves a tenth of the shortest signed gap each frame and snaps within 0.1 degrees;
            // from ang 350 toward stillAng 10, stdAng turns −340 into 20, so the step is +2 rather
            // than −34.
            if(Mathf.Abs(ang - stillAng) > 0.1f)
                ang += stdAng(stillAng-ang)*0.1f;
            else {
                ang = stillAng;
                button = true;
                display = true;
            }
            if(tween > 0.8f) display = true;
        }
        else {
            display = false;
            if(!tracked && ang != trackingAng) {
                float carg = stdAng(trackingAng-ang);
                if(Mathf.Abs(carg) < 0.1f) {
                    ang = trackingAng;
                    tracked = true;
                }
                else ang += carg*0.1f;
            }
            else if(tracked) ang = trackingAng;
        }

        // reverse true shrinks by 1% per frame down to the rest scale, false grows by 1% up to 1.1
        // times it, each clamped to its end value.
        if(reverse && transform.localScale.x > scale.x) {
            transform.localScale *= 0.99f;
            if(Mathf.Approximately(transform.localScale.x, scale.x) || transform.localScale.x < scale.x)
                transform.localScale = scale;
        }
        else if(!reverse && transform.localScale.x < scale.x*1.1f) {
            transform.localScale *= 1.01f;
            if(Mathf.Approximately(transform.localScale.x, scale.x*1.1f) || transform.localScale.x > scale.x*1.1f)
                transform.localScale = scale*1.1f;
        }

        float r = stillR*tween + (1-tween)*moveR;
        // Angular speed falls as r^-1.5: at r = 4 it is 0.125 × 30 = 3.75 degrees per second.
        trackingAng += Mathf.Pow(r, -1.5f)*delta*30;
        trackingAng = stdAng(trackingAng);
        
        Vector2 pos = transform.parent.position;
        if(dispAll) transform.position = pos + r * new Vector2(Mathf.Cos(ang*Mathf.Deg2Rad), Mathf.Sin(ang*Mathf.Deg2Rad));
        transform.Rotate(0,0, delta*300);
        if(ang > 360) ang -= 360;
        if(buffer > 0) buffer -= delta;
    }

    void OnGUI() {
        if(dispAll && enabled) {
            GUI.skin = this.skin;
            Vector2 mine = cam.WorldToScreenPoint(transform.position);
            // WorldToScreenPoint has y up from the bottom while GUI rects have y down from the
            // top, so y is flipped against Screen.height.
            mine = new Vector2(0,Screen.height) + new Vector2(mine.x, -mine.y);

            if(display) {
                int x = (int)(mine.x + displayOffset.x);
                int y = (int)(mine.y + displayOffset.y);

                // Eight copies offset 2 pixels around a circle in style 8 form an outline behind
                // the style 9 label, so the skin needs at least ten custom styles.
                for(int i = 0; i < 8; i++) {
                    GUI.Label(new Rect(x + 2*Mathf.Cos(i*Mathf.PI/4), y + 2*Mathf.Sin(i*Mathf.PI/4), 100, 50), text, GUI.skin.customStyles[8]);
                }
                GUI.Label(new Rect(x, y, 100, 50), text, GUI.skin.customStyles[9]);
            }
        }
    }

    public void switchS() {
        still = !still;
        tracked = false;
        staticTracker = trackingAng;
    }

    public void setStill() {
        if(!still) {
            still = true;
            tracked = false;
            staticTracker = trackingAng;
            if(noMoon && moo != null) moo.reverse();
        }
    }

    public void setDyn() {
        if(still) {
            still = false;
            tracked = false;
            staticTracker = trackingAng;
            if(noMoon && moo != null) moo.play();
        }
    }

    /// <summary>
    /// Wraps an angle into −180 to 180, e.g. 350 becomes −10.
    /// </summary>
    public float stdAng(float a) {
        while(Mathf.Abs(a) > 180) {
            if(a > 0) a -= 360;
            else a += 360;
        }
        return a;
    }

    /// <summary>
    /// Adds 360 until nonnegative, e.g. −30 becomes 330.
    /// </summary>
    public float posAng(float a) {
        while(a < 0) a += 360;
        return a;
    }

    public void mouseHandler(Vector2 mPos) {
        if(!button || !enabled || !dispAll) {
            mouseOver = false;
            return;
        }

        // The click is checked against last frame's hover state, before this frame's hit test
        // runs.
        if(Input.GetMouseButtonDown(0) && mouseOver) {
            OnMouseDown();
            mouseOver = false;
        }

        Vector2 center = cam.WorldToScreenPoint(transform.position);
        center = new Vector2(0,Screen.height) + new Vector2(center.x, -center.y);

        Vector2 pd = cam.WorldToScreenPoint(transform.position + (Vector3)new Vector2(1,0));
        pd = new Vector2(0,Screen.height) + new Vector2(pd.x, -pd.y);

        // Hit radius in pixels is the screen length of one world unit scaled by lossyScale.x and
        // size; with 40 pixels per unit, scale 0.5 and size 1 it is 20 pixels.
        float r = (center-pd).magnitude * transform.lossyScale.x*size;
        float d = (mPos-center).magnitude;
        if(d <= r) {
            if(!mouseOver) {
                OnMouseEnter();
                mouseOver = true;
            }
        }
        else {
            if(mouseOver) {
                OnMouseExit();
                mouseOver = false;
            }
        }

        // A mouse-up resets the lockout set by OnMouseDown to 0.01, so another press is accepted
        // only after the button is released and that time has run out.
        if(Input.GetMouseButtonUp(0)) buffer = 0.01f;
    }

    public void OnMouseDown() {
        if(button && buffer < 0 && still) {
            Controller.buttonPress(actionID);
            buffer = 100000000;
        }
    }

    public void OnMouseEnter() {
        if(button) reverse = false;
    }

    public void OnMouseExit() {
        reverse = true;
    }
}
