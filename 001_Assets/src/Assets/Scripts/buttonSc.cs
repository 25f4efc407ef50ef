/*
 * Drives a clickable 3D button: each frame it eases toward a goal position when tog is set, grows
 * while hovered and shrinks back when not, and can spin. Clicks pass the button's id to one
 * handler reference. Hover state lives in reverse, which the mouse enter and exit callbacks flip
 * and Update reads.
 */
using UnityEngine;

public class buttonSc : MonoBehaviour {
public int id;

public MenuScript ms;
public MenuScript2 ms2;
public LevelController Controller;
public tutSc tutor;

public Vector3 scale;
public bool reverse;
public bool grows = true;
public float growSc = 1.2f;

	public Vector3 showPos;
	public Vector3 hidePos;
	public Vector3 goal;

public bool rot;
public bool tog;

public Renderer text;


// Use this for initialization
public virtual void Start () {
	// The size captured here is the rest size that Update grows from and shrinks back to; setTVars
	// resets it along with the goal.
	scale = transform.localScale;
	reverse = true;
	// A zero goal counts as unset, so the button holds the position it was placed at.
	if(goal == Vector3.zero)
		goal = transform.position;
	if(rot)
		transform.localEulerAngles += (Vector3)new Vector2(0, 360*Random.value);
	if(growSc <= 0)
		growSc = 1.2f;
}

public virtual void setTVars(Vector3 sc, Vector3 pos)
{
	transform.localScale = sc;
	scale = sc;
	transform.position = pos;
	goal = pos;
}

// Update is called once per frame
public virtual void Update () {
	Vector3 dist = goal - transform.localPosition;
	// Each frame closes 10% of the remaining gap, so motion slows near the goal; a gap of 1
	// becomes 0.9, then 0.81.
	if(tog && dist.magnitude > 0.01f)
		transform.localPosition += dist*0.1f;
	if(grows) {
		if(reverse) {
			if(transform.localScale.x > scale.x) {
				transform.localScale = transform.localScale*0.99f;
				// Shrinking 1% per frame can step below the rest size, so it snaps back to scale
				// exactly.
				if(Mathf.Approximately(transform.localScale.x, scale.x) || transform.localScale.x < scale.x)
					transform.localScale = scale;
			}
		}else {
			if(transform.localScale.x < scale.x*growSc) {
				transform.localScale = transform.localScale*1.01f;
				if(Mathf.Approximately(transform.localScale.x, scale.x*growSc))
					transform.localScale = scale*growSc;
			}
		}
	}
	if(rot) {
		transform.localEulerAngles += new Vector3(0, 1.6f, 0);
	}
}

public virtual void OnMouseDown()
{
	// Only the first non-null handler, in this order, receives the click.
	if(ms != null)
		ms.buttonHandler(id);
	else if(ms2 != null){
		StartCoroutine(ms2.buttonPress(id));
		ms2.buttonSound();
	}else if(Controller != null)
		Controller.buttonPress(id);
	else if(tutor != null)
		tutor.buttonPress(id);
}

public virtual bool mOver()
{
	return !reverse;
}

public virtual void OnMouseEnter()
{
	if(text != null)
		text.enabled = true;
	reverse = false;
}

public virtual void OnMouseExit()
{
	if(text != null)
		text.enabled = false;
	reverse = true;
}

public virtual void enable()
{
	if(this.collider != null)
		this.collider.enabled = true;
}
public virtual void disable()
{
	if(this.collider != null)
		this.collider.enabled = false;
}
public virtual void show()
{
	goal = showPos;
	if(this.collider != null)
		this.collider.enabled = true;
}
public virtual void hide()
{
	goal = hidePos;
	if(this.collider != null)
		this.collider.enabled = false;
}
}
