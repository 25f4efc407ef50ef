/*
 * Slides an options panel on and off screen and ties its sliders and toggle to the stored
 * settings. show and hide start a tween and only flip display when it ends; while display is true,
 * Update pushes the volumes to the menu every frame and refreshes the percent labels. setVals
 * loads the 0 to 100 settings into the 0 to 1 controls, and saveVals writes them back, truncating,
 * and saves.
 */
using System;
using UnityEngine;

[Serializable]
public class optsWinSc : MonoBehaviour {
    public PassScript ps;
    public MenuScript2 ms2;

    public bool display;

    public sliderSc mVol;
    public TextMesh mInfo;
    public sliderSc sVol;
    public TextMesh sInfo;

    public sliderSc sense;
    public TextMesh msInfo;
    public toggleSc invertR;

    public bool tweening;
    public float tween, ang;
    public Vector3 old;
    public Vector2 dif;

    // Use this for initialization
    void Start () {
        ps = (PassScript)GameObject.Find("Passer").transform.GetComponent(typeof(PassScript));
    }
    
    // Update is called once per frame
    void Update () {
        if(tweening) {
            float delta;
            // Dividing by timeScale keeps the tween on real time when the game is slowed; a paused
            // game gets a fixed 0.02 per frame.
            if(Time.timeScale > 0)  delta = Time.deltaTime/Time.timeScale;
            else delta = 0.02f;
            ang += delta*5;
            if(ang >= 2*Mathf.PI) ang -= 2*Mathf.PI;
            tween = 1.2f*Mathf.Sin(ang);
            if(tween >= 1.0f) {
                tween = 1.0f;
                tweening = false;
                display = !display;
            }
            transform.position = old + (Vector3)(0.5f*(dif + tween*dif));
        }

        if(display) {
            ms2.updateOpts(mVol.getVal(), sVol.getVal());

            mInfo.text = (mVol.getVal()*100).ToString("00");
            sInfo.text = (sVol.getVal()*100).ToString("00");
            msInfo.text = (sense.getVal()*100).ToString("00") + " %";
        }
    }

    public void setMVals() {
        ms2.updateOpts(mVol.getVal(), sVol.getVal());
    }

    public void setVals() {
        mVol.setVal(ps.musicVol/100.0f);
        sVol.setVal(ps.soundVol/100.0f);

        sense.setVal(ps.mmult/100.0f);
        invertR.setVal(ps.inv);
    }

    public void saveVals() {
        ps.musicVol = (int)(mVol.getVal()*100);
        ps.soundVol = (int)(sVol.getVal()*100);
        ps.mmult = (int)(sense.getVal()*100);
        ps.inv = invertR.getVal();

        ps.saveOpts();
    }

    public void show() {
        if(display || tweening) return;
        tweening = true;
        tween = 0;
        // This start angle makes 1.2·sin(ang) equal −1, so the panel starts at old; as ang rises
        // by π, about 0.63 s at 5 rad/s, tween first dips to −1.2, pulling back a tenth of dif,
        // then reaches 1 at old + dif.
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
