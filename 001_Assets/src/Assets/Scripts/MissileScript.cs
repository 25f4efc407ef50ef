/*
 * Destroys its game object once a three-second countdown, set in Start and reduced by frame time
 * each Update, falls below zero.
 */
using System;
using UnityEngine;

[Serializable]
public class MissileScript : MonoBehaviour
{
    public float time;
    public Transform src;

    public virtual void Start()
    {
        time = 3;
    }

    public virtual void Update()
    {
        time -= Time.deltaTime;
        // The negated comparison also fires if time is NaN.
        if (!(time >= 0))
            explode();
    }

    public virtual void explode()
    {
        UnityEngine.Object.Destroy(this.gameObject);
    }

    public virtual void Main()
    {
    }
}
