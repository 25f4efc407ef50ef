/*
 * Recycles planet, moon and collectible objects instead of destroying them. toPool parks an
 * object: it disables its behaviour script, resets it, shifts it 1000 units along x, makes its
 * rigidbody kinematic and asleep, restores a fixed scale and queues it by type. getP, getM and
 * getC take the oldest queued object of their kind and reactivate it, or instantiate a fresh
 * prefab when that queue is empty. The queues are created in Start, so pooling before Start has
 * run would find them null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class objPool : MonoBehaviour {
    /// <summary>
    /// Prefabs used when a queue is empty; getC maps collectible index 0 to 7 onto Asteroid,
    /// EvilAster, GoldAst, Slow, Boost, Tele, Redir and DeathWall in that order.
    /// </summary>
    public Transform Planet, Moon, Asteroid, EvilAster, Slow, Boost, Tele, Redir, GoldAst, DeathWall;

    public Material[] mats;
    public List<Transform> moons, planets;
    /// <summary>
    /// Eight collectible queues, indexed by the type code minus 10 in toPool and by the raw index
    /// in getC, so type 12 lands in the queue that getC(2) reads.
    /// </summary>
    public List<Transform>[] collects;

    // Use this for initialization
    void Start () {
        moons = new List<Transform>();
        planets = new List<Transform>();
        collects = new List<Transform>[8];
        for(int i = 0; i < 8; i++) {
            collects[i] = new List<Transform>();
        }
    }

    /// <summary>
    /// ty 0 means planet, 1 moon, and anything else a collectible whose type must lie in 10 to 17
    /// to index collects.
    /// </summary>
    public void toPool(Transform t, int ty) {
        t.tag = "pool";
        Transform vArrow = t.FindChild("vArrow");
        vArrow.renderer.enabled = true;
        vArrow.FindChild("shaft").renderer.enabled = true;
        t.rigidbody.isKinematic = true;

        switch(ty) {
            case 0: //planets
                PlanetScript pS = (PlanetScript) t.GetComponent(typeof(PlanetScript));
                // A script that is already disabled marks an object that is already pooled, so it
                // isn't queued a second time.
                if(pS.enabled) {
                    vArrow.localEulerAngles = new Vector3(270, 0, 0);
                    pS.enabled = false;
                    pS.reset();
                    pS.face.rotation = pS.faceRot;
                    ((TrailRenderer)t.GetComponent(typeof(TrailRenderer))).enabled = false;
                    t.position += new Vector3(1000, 0, 0);
                    t.rigidbody.Sleep();
                    t.localScale = Vector3.one*3.18f; 
                    planets.Add(t);
                }
                else return;
                break;
            case 1: //moons
                if(((MoonScript)t.GetComponent(typeof(MoonScript))).enabled) {
                    vArrow.localEulerAngles = new Vector3(270, 90, 0);
                    vArrow.renderer.material.SetColor("_Color", new Color(1,1,1,1));
                    vArrow.FindChild("shaft").renderer.material.SetColor("_Color", new Color(1,1,1,1));
                    MoonScript mS = (MoonScript)t.GetComponent(typeof(MoonScript));
                    mS.enabled = false;
                    mS.reset();
                    mS.trail.enabled = false;
                    t.position += new Vector3(1000, 0, 0);
                    t.rigidbody.Sleep();
                    mS.sphere.rotation = mS.baseRotS;
                    t.localScale = Vector3.one*0.8685f;
                    moons.Add(t);
                }
                break;
            default: //collects
                CollectScript cS = (CollectScript) t.GetComponent(typeof(CollectScript));
                if(cS.enabled) {
                    vArrow.localEulerAngles = Vector3.zero;
                    cS.tran.localScale = Vector3.one*0.075f;
                    cS.enabled = false;
                    cS.reset();
                    t.localEulerAngles = new Vector3(270, 0, 0);
                    // Only collectible types below 14 and type 17 have their trail switched off
                    // here; getC turns a trail back on only when the object has one.
                    if(ty < 14 || ty == 17) cS.trail.enabled = false;
                    t.position += new Vector3(1000, 0, 0);
                    t.rigidbody.Sleep();
                    t.localScale = Vector3.one*2;
                    collects[ty-10].Add(t);
                }
                break;
        }
    }

    public Transform getP() {
        Transform t = null;
        // Takes from the front so the object pooled longest is reused first; reuse restores the
        // tag and physics that toPool changed, while a freshly instantiated planet keeps whatever
        // its prefab has.
        if(planets.Count > 0) {
            t = planets[0];
            planets.RemoveAt(0);
            ((PlanetScript)t.GetComponent(typeof(PlanetScript))).enabled = true;
            ((TrailRenderer)t.GetComponent(typeof(TrailRenderer))).enabled = true;
            t.tag = "Planet";
            t.rigidbody.isKinematic = false;
            t.rigidbody.WakeUp();
        }
        else {
            t = (Transform)Instantiate(Planet);
        }
        return t;
    }

    public Transform getM() {
        Transform t = null;
        if(moons.Count > 0) {
            t = moons[0];
            moons.RemoveAt(0);
            ((MoonScript)t.GetComponent(typeof(MoonScript))).enabled = true;
            ((MoonScript)t.GetComponent(typeof(MoonScript))).trail.enabled = true;
            t.tag = "Moon";
            t.rigidbody.isKinematic = false;
            t.rigidbody.WakeUp();
        }
        else {
            t = (Transform)Instantiate(Moon);
        }
        return t;
    }

    public Transform getC(int i) {
        Transform t = null;
        // Same reuse path as getP; the index must lie in 0 to 7 both for collects[i] and for the
        // prefab switch below.
        if(collects[i].Count > 0) {
            t = collects[i][0];
            collects[i].RemoveAt(0);
            ((CollectScript)t.GetComponent(typeof(CollectScript))).enabled = true;
            if (t.GetComponent(typeof(TrailRenderer)) != null) ((TrailRenderer)t.GetComponent(typeof(TrailRenderer))).enabled = true;
            t.tag = "Collectible";
            t.rigidbody.isKinematic = false;
            t.rigidbody.WakeUp();
        }
        else {
            switch(i) {
                case 0:
                    t = (Transform)Instantiate(Asteroid);
                    break;
                case 1:
                    t = (Transform)Instantiate(EvilAster);
                    break;
                case 2:
                    t = (Transform)Instantiate(GoldAst);
                    break;
                case 3:
                    t = (Transform)Instantiate(Slow);
                    break;
                case 4:
                    t = (Transform)Instantiate(Boost);
                    break;
                case 5:
                    t = (Transform)Instantiate(Tele);
                    break;
                case 6:
                    t = (Transform)Instantiate(Redir);
                    break;
                case 7:
                    t = (Transform)Instantiate(DeathWall);
                    break;
            }
        }
        return t;
    }

    // Update is called once per frame
    void Update () {
        
    }
}
