/*
 * Acts as a beam wall between two nodes, destroying moons, planets, missiles and some collectibles
 * that enter its trigger, but only while the controller's gameMode is 1. Invincibility spares
 * moons and planets. shiftMat resizes and retiles the beam, moves the end-node effects onto the
 * nodes and keeps their animation frames in step.
 */
using UnityEngine;

public class deathwallSc : MonoBehaviour {
public LevelController Controller;

public Transform node1;
public Transform node2;
public effectSc nodeL;
public effectSc nodeR;
public effectSc beam;


public virtual void OnTriggerEnter(Collider other)
{
	GameObject g = other.gameObject;
	if(g.CompareTag("Moon")) {
		if(Controller.gameMode != 1)
			return;
		if(!Controller.invincible)
			((MoonScript)g.GetComponent(typeof(MoonScript))).explode();
	}else if(g.CompareTag("Collectible")) {
		if(Controller.gameMode != 1)
			return;
		// The wall's own nodes carry the Collectible tag too, so they are skipped; only types
		// below 4 and type 7 are destroyed.
		if(g.transform != node1 && g.transform != node2) {
			int t = ((CollectScript)g.GetComponent(typeof(CollectScript))).type;
			if(t < 4 || t == 7)
				((CollectScript)g.GetComponent(typeof(CollectScript))).explode();
		}
	}else if(g.CompareTag("weapon")) {
		if(Controller.gameMode != 1)
			return;
		if(g.GetComponent(typeof(MissileScript)) != null)
			((MissileScript)g.GetComponent(typeof(MissileScript))).explode();
	}else if(g.CompareTag("Planet")) {
		if(Controller.gameMode != 1)
			return;
		if(!Controller.invincible)
			((PlanetScript)g.GetComponent(typeof(PlanetScript))).explode();
	}
}

public virtual void shiftMat()
{
	// Beam width is a quarter of the wall width not covered by 97.5% of a node's size, as a
	// fraction of that width, clamped at 0.
	float diff = 0.25f*((this.transform.lossyScale.x - 0.975f*node1.localScale.x)/this.transform.lossyScale.x);
	if(diff < 0)
		diff = 0;
	Vector3 bs = beam.transform.localScale;
	bs.x = diff;
	beam.transform.localScale = bs;
	beam.tile = Controller.ec.getRatio(8)*beam.transform.lossyScale.x/beam.transform.lossyScale.y; 
	// The right node's animation is offset by the leftover fraction of a tile, turned into frames
	// of a 30-frame cycle and wrapped into one cycle, so the pattern meets the node in step.
	float animLag = beam.frameLag + Mathf.Floor(30*(beam.tile%1))/nodeR.frameRate;
	if(animLag > 30f/nodeR.frameRate)
		animLag -= 30f/nodeR.frameRate;
	nodeR.frameLag = animLag;
	nodeL.frameLag = beam.frameLag;
	Vector3 rs = nodeR.transform.localScale;
	// Dividing by the parent's x scale keeps nodes a constant width however far the wall is
	// stretched.
	rs.x = 0.5f/this.transform.parent.localScale.x;
	nodeR.transform.localScale = rs;
	nodeR.transform.position = node2.transform.position;
	Vector3 ls = nodeL.transform.localScale;
	ls.x = 0.5f/this.transform.parent.localScale.x;
	nodeL.transform.localScale = ls;
	nodeL.transform.position = node1.transform.position;
}

}
