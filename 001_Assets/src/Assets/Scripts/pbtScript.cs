/*
 * Eases the object a tenth of the way toward target and its uniform scale toward scGoal each
 * frame, setting settled once the position is within 0.001; insta skips the easing.
 */
using System;
using UnityEngine;

[Serializable]
public class pbtScript : MonoBehaviour {
    public Vector2 home, target;
    public float scGoal, scCur;
    //pos is at target
    public bool settled;

    public pbtScript() {
        settled = true;
    }
    
    // Use this for initialization
    void Start () {
        //need off-screen offet
        home = (Vector2)Camera.main.ScreenToWorldPoint(new Vector3(20, 0, 1));
        // home keeps only the x offset from the camera of the point 20 pixels from the left screen
        // edge, and the scale goal is that offset divided by 0.387, or by r in scale: an offset of
        // −7.74 gives 20.
        home = new Vector3(home.x - Camera.main.transform.position.x, 0, 0);
        target = home;
        scGoal = Mathf.Abs(home.x/0.387f);
        scCur = scGoal;
        transform.localScale = Vector3.one*scCur;
    }
    
    // Update is called once per frame
    void Update () {
        if((target - (Vector2)transform.position).magnitude > 0.001f) {
            settled = false;
            Vector2 dif = target - (Vector2)transform.position;
            transform.position += (Vector3)(dif*0.1f);
        }
        else settled = true;
        if(Mathf.Abs(scCur - scGoal) > 0.001f) {
            scCur += (scGoal-scCur)*0.1f;
            transform.localScale = Vector3.one*scCur;
       }
        else {
            scCur = scGoal;
            transform.localScale = Vector3.one*scCur;
       }
    }

    public void scale(float r) {
        scGoal = Mathf.Abs(home.x/r);
    }

    public void insta() {
        transform.position = (Vector3)target;
        scCur = scGoal;
        transform.localScale = Vector3.one*scCur;
    }

    public void goHome() {
        target = home;
    }

    public void targetR(float r) {
        target = home*20;
    }
}
