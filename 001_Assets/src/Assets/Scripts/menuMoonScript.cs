/*
 * Circles the moon around its parent about the z axis at speed degrees per unscaled second, using
 * 0.02 seconds a frame while the time scale is zero.
 */
using System;
using UnityEngine;

//the little moon circling an orbit button
[Serializable]
public class menuMoonScript : MonoBehaviour {
    public float speed = 40;

    void Update () {
        float delta;
        if(Time.timeScale > 0)  delta = Time.deltaTime/Time.timeScale;
        else delta = 0.02f;
        if(transform.parent != null) transform.RotateAround(transform.parent.position, Vector3.forward, speed*delta);
    }
}
