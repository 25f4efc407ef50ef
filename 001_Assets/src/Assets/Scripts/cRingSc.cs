/*
 * Builds a ring of ringCount segments, each ringAng degrees, plus divider markers and an outer
 * frame, and reveals segments as a progress angle grows. setupAng runs first: it stores the count
 * and angle, then setMarkers and setRings create, reuse or destroy children so the lists match the
 * count. setAngle then switches segment renderers on. rings[0] is the template for scale and base
 * rotation and setRings never destroys it. Collect mode skips markers and segment colors.
 */
using System.Collections.Generic;
using UnityEngine;

public class cRingSc : MonoBehaviour {
public Animation ra;
public AnimationState a;

public Transform outF;
public Transform outA;
public Transform marker;
public Transform ring;
public bool collect;

public Texture2D[] texs;
public List<int> rCols;
public List<ringScript> rings;
public List<Transform> markers;
public ringScript outR;
public Transform outRF;
public Vector3 @base;

public int ringCount;
public float ringAng;

// Use this for initialization
public virtual void Start () {
	a = ra["idle"];
	a.weight = 1.0f;
	a.enabled = false;
	ra.Stop();
	@base = rings[0].transform.localEulerAngles;
}

/// <summary>
/// Appends i copies of color index c to rCols; calling with i equal to 0 instead resets the list.
/// </summary>
public virtual void addColors(int c, int i){
	if(i == 0)
		rCols = new List<int>();
	for(int counter = 0; counter < i; counter++)
		rCols.Add(c);
}

public virtual void setAngle(float ang)
{
	// A lone segment shows progress by scrubbing the "idle" animation: the angle over 360 becomes
	// its normalized time, which is sampled once and stopped, so the pose holds without playing.
	if(rings.Count == 1 && ringCount > 0) {
		((Renderer)rings[0].GetComponentInChildren(typeof(Renderer))).enabled = true;
		if(a == null)
			a = ra["idle"];
		float t = ang/360f;
		a.normalizedTime = t;
		a.enabled = true;
		ra.Sample();
		ra.Stop();
	}else {
		// Otherwise the count of fully covered segments is floor(ang/ringAng), capped at
		// ringCount; ang 100 with ringAng 30 shows 3 segments.
		int n = (Mathf.FloorToInt(ang/ringAng));
		if(n > ringCount)
			n = ringCount;
		for(int i = 0; i < n; i++) {
			if(!collect && i < markers.Count)
				((Renderer)markers[i].GetComponentInChildren(typeof(Renderer))).enabled = false;
			((Renderer)rings[i].GetComponentInChildren(typeof(Renderer))).enabled = true;
			if(!collect)
				((Renderer)rings[i].GetComponentInChildren(typeof(Renderer))).material.mainTexture = texs[rCols[i]];
		}
	}
}

public virtual void setupAng(float a, int n)
{
	ringCount = n;
	ringAng = a;
	rCols = new List<int>();
	setMarkers();
	setRings();
}

public virtual void setMarkers()
{
	if(collect)
		return;
	if(markers == null)
		markers = new List<Transform>();
	int fix = -1;
	// A full circle uses the closed frame and ringCount markers; a partial arc uses the arc frame
	// and ringCount-1 markers, since it has no seam after the last segment.
	if(Mathf.CeilToInt(ringAng*ringCount) >= 360)
	{
		fix = 0;
		if(outR != null)
			Destroy(outR.gameObject);
		if(outRF == null) {
			outRF = (Transform)Instantiate(outF);
			outRF.parent = this.transform;
			outRF.localScale = rings[0].transform.localScale;
			outRF.localPosition = Vector3.zero;
		}
	}else {
		if(outRF != null)
			Destroy(outRF.gameObject);
		if(outR == null) {
			Transform tmp = (Transform)Instantiate(outA);
			tmp.parent = this.transform;
			tmp.localScale = rings[0].transform.localScale;
			tmp.localPosition = Vector3.zero;
			outR = ((ringScript)tmp.GetComponent(typeof(ringScript)));
		}
		if(ringCount <= 0)
			((Renderer)outR.GetComponentInChildren(typeof(Renderer))).enabled = false;
		else
			((Renderer)outR.GetComponentInChildren(typeof(Renderer))).enabled = true;
		outR.setAngle(ringAng*ringCount);
	}
	int i;
	// Marker i sits after segment i, at ringAng*(i+1); four 90-degree segments give markers at 90,
	// 180, 270 and 360 when closed, but only the first three when open.
	for(i = 0; i < ringCount+fix; i++) {
		if(markers.Count >= i+1) {
			markers[i].localEulerAngles = new Vector3(0, 0, 180);
			markers[i].RotateAround(this.transform.position, Vector3.forward, ringAng*(1+i));
			((Renderer)markers[i].GetComponentInChildren(typeof(Renderer))).enabled = true;
		}else {
			Transform t = (Transform)Instantiate(marker);
			t.parent = this.transform;
			t.localScale = rings[0].transform.localScale + new Vector3(0, 0, -2);
			t.localPosition = Vector3.zero;
			t.RotateAround(this.transform.position, Vector3.forward, ringAng*(1+i));
			markers.Add(t);
		}
	}
	i = ringCount+fix;
	if(i < 0)
		i = 0;
	// Extra markers are destroyed from index i onward; RemoveAt(i) keeps i pointing at the next
	// extra one.
	for(; markers.Count > i && i >= 0; markers.RemoveAt(i))
		Destroy(markers[i].gameObject);
}

public virtual void setRings()
{
	int i;
	for(i = 0; i < ringCount; i++) {
		if(rings.Count >= i+1) {
			rings[i].transform.localEulerAngles = @base;
			rings[i].transform.RotateAround(this.transform.position, Vector3.forward, ringAng*i);
			((Renderer)rings[i].GetComponentInChildren(typeof(Renderer))).enabled = false;
			// Each segment is drawn 2 degrees short of ringAng, leaving a gap between neighbours.
			rings[i].setAngle(ringAng-2);
		}else {
			Transform tmp = (Transform)Instantiate(ring);
			tmp.parent = this.transform;
			tmp.localScale = rings[0].transform.localScale;
			tmp.localPosition = Vector3.zero;
			tmp.RotateAround(this.transform.position, Vector3.forward, ringAng*i);
			((ringScript)tmp.GetComponent(typeof(ringScript))).setAngle(ringAng-2);
			rings.Add(((ringScript)tmp.GetComponent(typeof(ringScript))));
			((Renderer)tmp.GetComponentInChildren(typeof(Renderer))).enabled = false;
		}
	}
	i = ringCount;
	// Extra segments are trimmed from index ringCount; with a count of 0 the template rings[0] is
	// hidden, not destroyed, and i is moved past 0 so index 0 is never destroyed.
	for(; rings.Count > ringCount; rings.RemoveAt(i)) {
		if(ringCount == 0 && rings.Count == 1) {
			((Renderer)rings[0].GetComponentInChildren(typeof(Renderer))).enabled = false;
			break;
		}
		if(i == 0)
			i++;
		Destroy(rings[i].gameObject);
	}
}

}
