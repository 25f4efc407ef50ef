/*
 * Shows a cursor marker that follows the mouse while the controller has input lag pending. Its
 * ring fills in proportion to the elapsed part of mInputLag. When the ring completes, the marker
 * hides and doEff calls okayJ if fuel remains. Running out of fuel hides the marker early.
 */
using System;
using UnityEngine;

[Serializable]
public class lagCurScript : MonoBehaviour
{
	public LevelController Controller;

	public Camera cam;

	public ringScript ring;

	public bool disp;

	public virtual void Start()
	{
		disp = false;
		Vector2 vector = cam.WorldToScreenPoint(transform.position);
		Vector2 vector2 = cam.WorldToScreenPoint(transform.position + (Vector3)new Vector2(0f, 1f));
		float magnitude = (vector - vector2).magnitude;
		// Sets the scale so one local unit spans about 20 pixels.
		transform.localScale = Vector3.one * (20f / magnitude);
	}

	public virtual void FixedUpdate()
	{
		if (disp)
		{
			// The screen point is projected at the camera's distance from z = 0, which places the
			// cursor on that plane.
			Vector2 vector = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f - cam.transform.position.z));
			transform.position = vector + (Vector2)new Vector3(0f, 0f, -1f);
		}
	}

	public virtual void Update()
	{
		if (!disp)
		{
			if (!(Controller.inputLag <= 0))
			{
				disp = true;
			}
			else
			{
				return;
			}
		}
		if (Controller.fuel <= 0)
		{
			disp = false;
		}
		else if (Controller.mInputLag != 0)
		{
			// Fraction of the lag already elapsed; the nonzero check above avoids dividing by
			// zero.
			float num = (Controller.mInputLag - Controller.inputLag) / Controller.mInputLag;
			ring.setAngle(num * 360f);
			if (!(num < 1f))
			{
				disp = false;
				doEff();
			}
		}
	}

	public virtual void doEff()
	{
		if (Controller.fuel > 0)
		{
			Controller.okayJ();
		}
		ring.setAngle(0f);
	}

	public virtual void Main()
	{
	}
}
