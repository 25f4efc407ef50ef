using UnityEngine;
using System;
using System.Collections;

//the nebula layers behind a level, tinted with the world's colour
[Serializable]
public class BGNebSc : MonoBehaviour {
	public Renderer[] layers;
	public Color[] cols = new Color[] {new Color(0.8f, 0.3f, 0.2f, 0.5f), new Color(0.9f, 0.7f, 0.3f, 0.5f), new Color(0.3f, 0.5f, 0.9f, 0.5f), new Color(0.9f, 0.4f, 0.3f, 0.5f), new Color(0.7f, 0.5f, 0.3f, 0.5f), new Color(0.8f, 0.8f, 0.5f, 0.5f), new Color(0.4f, 0.8f, 0.8f, 0.5f), new Color(0.2f, 0.3f, 0.9f, 0.5f), new Color(0.6f, 0.5f, 0.7f, 0.5f)};
	public int col;
	public float spread = 20;

	//scatter the layers, one a frame
	public virtual IEnumerator setTransforms () {
		// One layer is placed per frame, so a full scatter takes as many frames as there are
		// layers. The z depth is kept.
		for(int i = 0; i < layers.Length; i++) {
			Transform t = layers[i].transform;
			t.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.value*360);
			t.localPosition = new Vector3((UnityEngine.Random.value-0.5f)*spread, (UnityEngine.Random.value-0.5f)*spread, t.localPosition.z);
			yield return null;
		}
	}

	//c: a colour index; -1 the next one; -2 any one
	public virtual void switchCols (int c) {
		// -1 steps from the current colour; -2 picks any index, which may be the current one.
		if(c == -1) c = col+1;
		else if(c == -2) c = UnityEngine.Random.Range(0, cols.Length);
		// The modulo wraps "next" from the last colour back to the first, e.g. col 8 of 9 with -1
		// gives 0.
		col = c%cols.Length;
		for(int i = 0; i < layers.Length; i++) layers[i].material.SetColor("_TintColor", cols[col]);
	}
}
