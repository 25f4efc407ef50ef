/*
 * Slides a window between its current position and a fixed point, then flips display once it
 * arrives. show fills the text from the Passer's save data before the move, and toggle picks show
 * or hide from display.
 */
using System;
using UnityEngine;

//new menu achievements window: tweens in and out like optsWinSc and lists the player's progress
[Serializable]
public class achWinSc : MonoBehaviour {
    public PassScript ps;
    public TextMesh info;

    public bool display;

    public bool tweening;
    public float tween, ang;
    public Vector3 old;
    public Vector2 dif;

    void Start () {
        ps = (PassScript)GameObject.Find("Passer").transform.GetComponent(typeof(PassScript));
    }

    void Update () {
        if(tweening) {
            float delta;
            if(Time.timeScale > 0)  delta = Time.deltaTime/Time.timeScale;
            else delta = 0.02f;
            ang += delta*5;
            if(ang >= 2*Mathf.PI) ang -= 2*Mathf.PI;
            // The start angle makes sin equal -1/1.2, so tween starts at -1 and the position at
            // old. It rises at 5 rad/s until sin reaches 1/1.2 (about 0.99 rad), tween is 1 and
            // the window sits at old+dif. That takes about 3.14 rad, or 0.63 s.
            tween = 1.2f*Mathf.Sin(ang);
            if(tween >= 1.0f) {
                tween = 1.0f;
                tweening = false;
                display = !display;
            }
            transform.position = old + (Vector3)(0.5f*(dif + tween*dif));
        }
    }

    public void setVals() {
        int b = 0, g = 0;
        for(int i = 0; i < 9; i++) {
            b += ps.saveData[i]/100;
            g += ps.saveData[i]%100;
        }
        // Each world's entry is beaten*100 + golds, so 1203 counts 12 levels and 3 golds. Slot 9
        // holds the highest open world, shown one-based and capped at 9.
        info.text = "Levels beaten: " + b + "/135\nGolds: " + g + "/405\nWorlds open: " + Mathf.Min(ps.saveData[9]+1, 9) + "/9";
    }

    public void show() {
        if(display || tweening) return;
        tweening = true;
        tween = 0;
        ang = Mathf.Asin(-1.0f/1.2f);
        ang = -Mathf.PI - ang;
        old = transform.position;
        dif = new Vector2(0,10) - (Vector2)old;

        setVals();
    }

    public void hide() {
        if(!display || tweening) return;
        tweening = true;
        tween = 0;
        ang = Mathf.Asin(-1.0f/1.2f);
        ang = -Mathf.PI - ang;
        old = transform.position;
        dif = new Vector2(0,20) - (Vector2)old;
    }

    public bool toggle() {
        if(display) {
            hide();
            return false;
        }
        else {
            show();
            return true;
        }
    }
}
