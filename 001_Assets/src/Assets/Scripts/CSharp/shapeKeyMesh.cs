/*
 * Reads blend shapes for mesh from a text asset and applies them by linear interpolation of vertex
 * positions. Start parses the text once into keys. setKey rewrites the mesh vertices for one key.
 * Update advances up to the first four keys by 0.1 on each semicolon keypress.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class shapeKeyMesh : MonoBehaviour
{
	public TextAsset shpk;
	public Mesh mesh;
	public List<shapeKey> keys;

	public virtual void Start ()
	{
		Debug.Log (mesh.vertexCount);
		String s = shpk.text;
		// Sections are split on ';', and each section's first line must equal the mesh name. Each
		// later line is one key, with tab-separated fields of six space-separated numbers: base
		// xyz, then end xyz. Lines with three fields or fewer, and fields of three characters or
		// fewer, are skipped.
		String[] parts = s.Split(";".ToCharArray());
		foreach (String thing in parts) {
			String[] p2 = thing.Split("\n".ToCharArray());
			if (p2.Length>0 && mesh.name==p2[0]) {
				foreach (String k in p2[1..]) {
					String[] p3 = k.Split("\t".ToCharArray());
					if (p3.Length>3) {
						shapeKey sk = new shapeKey();
						sk.pos = 0;
						sk.@base = new List<Vector3>();
						sk.end = new List<Vector3>();
						foreach (String line in p3) {
							String[] p4 = line.Split(" ".ToCharArray());
							if (line.Length>3) {
								// Invariant culture makes '.' the decimal mark whatever the system
								// locale is.
								sk.@base.Add(new Vector3(float.Parse (p4[0], System.Globalization.CultureInfo.InvariantCulture),float.Parse(p4[1], System.Globalization.CultureInfo.InvariantCulture),float.Parse(p4[2], System.Globalization.CultureInfo.InvariantCulture)));
								sk.end.Add(new Vector3(float.Parse (p4[3], System.Globalization.CultureInfo.InvariantCulture),float.Parse(p4[4], System.Globalization.CultureInfo.InvariantCulture),float.Parse(p4[5], System.Globalization.CultureInfo.InvariantCulture)));
							}
						}
						// Entry i of base and end applies to vertex i, because getIDs just numbers
						// the parsed entries from 0 to n-1.
						sk.verts = getIDs(sk.@base);
						keys.Add(sk);
					}
				}
			}
		}
		Debug.Log(keys.Count);
	}

	public virtual void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Semicolon)) {
			if(keys.Count > 0) setKey(0,keys[0].pos+0.1f);
			if(keys.Count > 1) setKey(1,keys[1].pos+0.1f);
			if(keys.Count > 2) setKey(2,keys[2].pos+0.1f);
			if(keys.Count > 3) setKey(3,keys[3].pos+0.1f);
		}
	}

	public virtual List<int> getIDs (List<Vector3> b)
	{
		List<int> s = new List<int>();
		int i = 0;
		while (i < b.Count) {
			s.Add(i);
			i++;
		}
		Debug.Log(s.Count);
		return s;
	}

	public virtual void setKey (int k, float pos)
	{
		keys[k].pos = pos;
		// Mesh.vertices hands back a copy, so the edited array must be assigned back for the
		// change to appear.
		Vector3[] verts = this.mesh.vertices;
		int i = 0;
		while (i < keys[k].verts.Count) {
			// Each vertex becomes base + (end - base) * pos, so pos 0.5 puts it halfway. pos is
			// not clamped, so values past 1 move vertices beyond end.
			verts[keys[k].verts[i]] = keys[k].@base[i]+(keys[k].end[i]-keys[k].@base[i])*keys[k].pos;
			i++;
		}
		mesh.vertices = verts;
	}

	public virtual void Main ()
	{
	}

}
