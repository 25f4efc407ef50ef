/*
 * On any collision, calls bounceMe on its DecayScript and passes the first contact point to the
 * scene's LevelController; it destroys its own game object once that DecayScript is gone.
 */
using System;
using UnityEngine;

[Serializable]
public class wallSc : MonoBehaviour
{
    public DecayScript d;

    public virtual void OnCollisionEnter(Collision c)
    {
        d.bounceMe();
        ((LevelController)FindObjectOfType(typeof(LevelController))).wallJ(c.contacts[0].point);
    }

    public virtual void Update()
    {
        if (d == null) Destroy(gameObject);
    }

    public virtual void Main()
    {
    }
}
