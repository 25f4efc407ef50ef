/*
 * Poses the idle clip by hand rather than playing it: Update steps ntime toward goalTime at
 * a.speed per second, samples that pose and stops the clip again. play and playR move the goal a
 * quarter forward or back and set the direction, wrapping across 0 and 1 by shifting ntime by the
 * same amount.
 */
using System;
using UnityEngine;

[Serializable]
public class pgScrollSc : MonoBehaviour {
    public Animation ra;
    public AnimationState a;
    public Renderer rend;
    public float ntime, goalTime;

    // Use this for initialization
    void Start () {
        a = ra["idle"];
        a.weight = 1.0f;
        a.enabled = false;
        ra.Stop();
    }
    
    // Update is called once per frame
    void Update () {
        float delta = Time.deltaTime;
        if(ntime < goalTime && a.speed > 0) {
            ntime += delta*a.speed;
            if(ntime > goalTime) ntime = goalTime;
            if(ntime > 1) ntime -= 1;
            a.normalizedTime = ntime;
            a.enabled = true;
            ra.Sample();
            ra.Stop();
        }
        else if(ntime > goalTime && a.speed < 0) {
            ntime += delta*a.speed;
            if(ntime < goalTime) ntime = goalTime;
            if(ntime < 0) ntime += 1;
            a.normalizedTime = ntime;
            a.enabled = true;
            ra.Sample();
            ra.Stop();
        }
    }

    public void setT(float t) {
        if(a == null) a = ra["idle"];
        goalTime = t;
        ntime = t;
        a.normalizedTime = t;
        a.enabled = true;
        ra.Sample();
        ra.Stop();
    }

    public void play() {
        // From goal 1.0 this gives 1.25, which wraps to 0.25 while ntime moves from 1.0 to 0, so
        // the step still covers a quarter; a goal of exactly 1 leaves the renderer as it was.
        goalTime += 0.25f;
        if(goalTime > 1) {
            goalTime -= 1;
            ntime -= 1;
        }
        if(goalTime < 1) rend.enabled = true;
        a.speed = 1;
    }

    public void playR() {
        goalTime -= 0.25f;
        if(goalTime < 0) {
            goalTime += 1;
            ntime += 1;
        }
        if(goalTime < 1 && goalTime > 0) rend.enabled = true;
        a.speed = -1;
    }
}
