/*
 * Moves an object about on its own: each physics step advances it 0.02 units along heading a, in
 * degrees kept within ±180, and turns it to face that heading. bounds steers the heading back once
 * the position leaves the box x ±4.9, y 8.2 to 12.8.
 */
using System;
using UnityEngine;

[Serializable]
public class LunaSc : MonoBehaviour
{
	public float a;

	public float maxda;

	public Transform luna;

	public virtual void Start()
	{
		a = UnityEngine.Random.value * 360f - 180f;
		maxda = 3f;
	}

	public virtual void FixedUpdate()
	{
		float angleV = (UnityEngine.Random.value * 120f - 60f) * Mathf.Deg2Rad;
		float boundAngle = bounds(transform.position);
		a = stdAng(a + boundAngle);
		float ang = a * Mathf.Deg2Rad;
		transform.position += (Vector3)(0.02f * new Vector2(Mathf.Cos(ang), Mathf.Sin(ang)));
		// Subtracting 90 turns the local up axis, at 90 degrees, onto heading a.
		transform.localEulerAngles = new Vector3(0, 0, a - 90f);
	}

	public virtual float bounds(Vector2 p)
	{
		// Each edge turns by half of maxda, 1.5 degrees. A vertical edge reinforces a horizontal
		// turn, e.g. x>4.9, y>12.8, a=30 gives add=3.
		float amt = maxda / 2f;
		float add = 0;
		if (p.x > 4.9f)
		{
			if (a <= 135f && a > 0f)
			{
				add = amt;
			}
			else if (a >= -135f && a <= 0f)
			{
				add = -amt;
			}
		}
		else if (p.x < -4.9f)
		{
			if (a <= 180f && a > 45f)
			{
				add = -amt;
			}
			else if (a <= -45f)
			{
				add = amt;
			}
		}
		if (p.y > 12.8f)
		{
			if (a < -135f || a > -45f)
			{
				if (add > 0)
				{
					add += amt;
				}
				else if (add < 0)
				{
					add -= amt;
				}
				else if (a < -135f || a > 90f)
				{
					add += amt;
				}
				else
				{
					add -= amt;
				}
			}
		}
		else if (p.y < 8.2f)
		{
			if (a > 135f || a < 45f)
			{
				if (add > 0)
				{
					add += amt;
				}
				else if (add < 0)
				{
					add -= amt;
				}
				else if (a > 135f || a < -90f)
				{
					add -= amt;
				}
				else
				{
					add += amt;
				}
			}
		}
		return add;
	}

	public virtual float stdAng(float a)
	{
		// Wraps by whole turns, e.g. 190 becomes -170.
		while (Mathf.Abs(a) > 180f)
		{
			if (a > 0f)
			{
				a -= 360f;
			}
			else
			{
				a += 360f;
			}
		}
		return a;
	}
}
