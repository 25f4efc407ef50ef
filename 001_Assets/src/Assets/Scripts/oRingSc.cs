/*
 * Fades two circle outlines of radius r in and out, one driven by showN and one by showH. Callers
 * set the flags through show, highlight, unhighlight and disable, and Update then eases each
 * brightness multiplier one step per frame into the line colour, switching a line off once it has
 * faded out. The normal line is dimmed further while the ring's world size is small.
 */
using System;
using UnityEngine;

[Serializable]
public class oRingSc : MonoBehaviour {
    public LineRenderer nLine;
    public LineRenderer hLine; 
    public float r;
    public Color col;
    public float multN, multH, scMult;
    public bool showN, showH;

    void Start () {
        // Writes 361 points, degrees 0 through 360, so the last point lands on the first and
        // closes the circle.
        for(int i = 0; i <= 360; i++) {
            nLine.SetPosition(i, new Vector3(Mathf.Cos(i*Mathf.Deg2Rad)*r, Mathf.Sin(i*Mathf.Deg2Rad)*r, 0));
            hLine.SetPosition(i, new Vector3(Mathf.Cos(i*Mathf.Deg2Rad)*r, Mathf.Sin(i*Mathf.Deg2Rad)*r, 0));
        }
    }

    void Update() {
        //n
        if(showN && multN < 1.0f) {
            // A zero multiplier can't grow by multiplying, so fading in starts from 0.1; at 1.1
            // per frame it reaches 1 after 25 frames.
            if(multN == 0) multN = 0.1f;
            multN *= 1.1f;
            if(multN >= 1) multN = 1.0f;
            nLine.SetColors(col*multN, col*multN);
        }
        if(!showN && multN > 0) {
            // Fading out from 1 at 0.8 per frame first drops to 0.1 or below on the eleventh frame
            // (about 0.086), where the line is switched off.
            multN *= 0.8f;
            if(multN <= 0.1f) {
                multN = 0;
                nLine.enabled = false;
            }
            else {
                nLine.SetColors(col*multN, col*multN);
            }
        }

        //h
        if(showH && multH < 1.0f) {
            if(multH == 0) multH = 0.1f;
            multH *= 1.1f;
            if(multH >= 1) multH = 1.0f;
            hLine.SetColors(col*multH, col*multH);
        }
        if(!showH && multH > 0) {
            multH *= 0.8f;
            if(multH <= 0.1f) {
                multH = 0;
                hLine.enabled = false;
            }
            else {
                hLine.SetColors(col*multH, col*multH);
            }
        }

        //scalez
        if(transform.lossyScale.x * r < 2) {
            // Applies only while lossyScale.x × r is under 2; a size of 1.5 gives 1.5^0.8/2 ≈
            // 0.69, and sizes of 1 or less hit the 0.5 floor.
            scMult = Mathf.Max(Mathf.Pow(transform.lossyScale.x * r, 0.8f)/2, 0.5f);
            nLine.SetColors(col*multN*scMult, col*multN*scMult);
        }
        else scMult = 1;
    }

    public void disable() {
        showN = false;
        showH = false;
    }

    public void instaDisable() {
        showN = false;
        showH = false;
        multH = 0;
        multN = 0;
        hLine.SetColors(col*multH, col*multH);
        nLine.SetColors(col*multH, col*multH);
    }

    public void show() {
        showN = true;
        nLine.enabled = true;
    }

    public void highlight() {
        showN = true;
        showH = true;
        nLine.enabled = true;
        hLine.enabled = true;
    }

    public void unhighlight() {
        showH = false;
        showN = true;
        nLine.enabled = true;
    }
}
