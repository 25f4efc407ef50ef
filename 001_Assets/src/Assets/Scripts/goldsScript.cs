using System;
using UnityEngine;

[Serializable]
public class goldsScript : MonoBehaviour
{
	public Transform[] gs;

	public object a1;

	public object a2;

	public object a3;

	public int plus;

	public float baseTime;

	public bool dynmTail;

	public virtual void Start()
	{
		int num = 0;
		Transform[] array = gs;
		int length = array.Length;
		while (num < length)
		{
			array[num].eulerAngles = new Vector2(0f, 0f);
			num++;
		}
		setInvis();
	}

	public virtual void Update()
	{
		float num = (!(Time.timeScale <= 0f)) ? (Time.deltaTime / Time.timeScale) : Time.fixedDeltaTime;
		int num2 = 0;
		Transform[] array = gs;
		int length = array.Length;
		while (num2 < length)
		{
			if (!(array[num2].localPosition.magnitude >= 20f))
			{
				array[num2].RotateAround(transform.position, Vector3.forward, plus * num);
				if (((TrailRenderer)array[num2].GetComponentInChildren(typeof(TrailRenderer))).time == 1E-05f)
				{
					((TrailRenderer)array[num2].GetComponentInChildren(typeof(TrailRenderer))).time = 0.0001f;
				}
				else if (((TrailRenderer)array[num2].GetComponentInChildren(typeof(TrailRenderer))).time == 0.0001f)
				{
					((TrailRenderer)array[num2].GetComponentInChildren(typeof(TrailRenderer))).time = baseTime;
				}
			}
			num2++;
		}
	}

	public virtual void setG(int i)
	{
		int num = 0;
		float num2 = 180f - UnityEngine.Random.value * 360f;
		if (i > 0)
		{
			num = 360 / i;
		}
		if (num == 180)
		{
			num = 150;
		}
		for (int j = 0; j < 3; j++)
		{
			if (j <= i - 1)
			{
				gs[j].eulerAngles = new Vector2(0f, 0f);
				gs[j].localPosition = new Vector2(0.1f, 0f);
				((TrailRenderer)gs[j].GetComponentInChildren(typeof(TrailRenderer))).time = 1E-05f;
				((TrailRenderer)gs[j].GetComponentInChildren(typeof(TrailRenderer))).enabled = true;
				gs[j].RotateAround(transform.position, Vector3.forward, num * j);
				((InNOut)gs[j].GetComponentInChildren(typeof(InNOut))).a = num2 + (40 * j + UnityEngine.Random.value * 20f);
			}
			else
			{
				((TrailRenderer)gs[j].GetComponentInChildren(typeof(TrailRenderer))).time = 0f;
				gs[j].localPosition = new Vector2(100f, 0f);
				((TrailRenderer)gs[j].GetComponentInChildren(typeof(TrailRenderer))).enabled = false;
			}
			if (dynmTail)
			{
				((TrailRenderer)gs[j].GetComponentInChildren(typeof(TrailRenderer))).startWidth = 0.3f * transform.localScale.x;
			}
		}
	}

	public virtual void setInvis()
	{
		Transform[] array = gs;
		int i = 0;
		for (int length = array.Length; i < length; i++)
		{
			array[i].localPosition = new Vector2(100f, 0f);
			((TrailRenderer)array[i].GetComponentInChildren(typeof(TrailRenderer))).time = 0f;
			((TrailRenderer)array[i].GetComponentInChildren(typeof(TrailRenderer))).enabled = false;
		}
	}

	public virtual void Main()
	{
	}
}
