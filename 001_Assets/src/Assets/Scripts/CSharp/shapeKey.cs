/*
 * One blend shape: per-vertex start and end positions, the vertex indices they apply to, and the
 * current blend amount pos.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class shapeKey
{
	public float pos;
	public List<Vector3> @base;
	public List<Vector3> end;
	public List<int> verts;
}
