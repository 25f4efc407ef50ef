using UnityEngine;
using System;

//after a big planet blast: num smaller booms around pt, one every little while
[Serializable]
public class moarBooms : MonoBehaviour {
	public int num;
	public float sc;
	public LevelController Controller;
	public Vector2 pt;
	public float wait;

	public virtual void Update () {
		// only this component is removed once every boom is done
		if(num <= 0) {
			Destroy(this);
			return;
		}
		float delta;
		if(Time.timeScale > 0) delta = Time.deltaTime/Time.timeScale;
		else delta = 0.02f;
		wait -= delta;
		if(wait <= 0) {
			// random point within sc of pt, size 10 to 20 percent of sc; the next comes 0.1 to 0.3
			// s later in unscaled time
			float a = UnityEngine.Random.value*2*Mathf.PI;
			float r = UnityEngine.Random.value*sc;
			Controller.boom(pt+new Vector2(r*Mathf.Cos(a), r*Mathf.Sin(a)), sc*(0.1f+UnityEngine.Random.value*0.1f));
			num--;
			wait = 0.1f+UnityEngine.Random.value*0.2f;
		}
	}
}
