// Stand-in for UnityEngine.Object: names, ids, null-when-destroyed, Instantiate (hierarchy clone), Destroy, DontDestroyOnLoad, FindObject(s)OfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		int id = ++lastId;
		string objName = "";
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }
		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
		public override int GetHashCode() { return id; }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Instantiate(original);
			GameObject go = clone as GameObject ?? (clone as Component)?.gameObject;
			if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
			return clone;
		}

		// Clones the whole hierarchy under the original's GameObject with every field of its components, then points references into that hierarchy at the clones.
		public static Object Instantiate(Object original)
		{
			GameObject root = original as GameObject ?? (original as Component)?.gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (root == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.id = ++lastId; copy.name = original.name + "(Clone)";
				map[original] = copy;
				CopyFields(copy, map);
				return copy;
			}
			var originals = new List<GameObject>();
			Collect(root.transform, originals);
			foreach (GameObject go in originals)
			{
				var c = (GameObject)go.MemberwiseClone();
				c.id = ++lastId; c.keep = false; c.prefab = false;
				map[go] = c;
				foreach (Component comp in go.components)
				{
					var cc = (Component)comp.MemberwiseClone();
					cc.id = ++lastId;
					if (cc is MonoBehaviour mb) { mb.started = false; mb.awoken = false; }
					map[comp] = cc;
				}
			}
			foreach (object o in map.Values.ToList()) CopyFields(o, map);
			var rootClone = (GameObject)map[root];
			Transform rt = rootClone.transform;
			rt.parentT = null;
			rt.localPosition = root.transform.position; rt.localRotation = root.transform.rotation;
			rootClone.name = root.name + "(Clone)";
			foreach (GameObject go in originals)
			{
				var c = (GameObject)map[go];
				Engine.objects.Add(c);
				foreach (Component comp in c.components) if (comp is MonoBehaviour mb) Engine.behaviours.Add(mb);
			}
			foreach (GameObject go in originals) ((GameObject)map[go]).WakeAll();
			return (Object)map[original];
		}

		static void Collect(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform c in t.children) Collect(c, list);
		}

		// Gives the clone its own lists and arrays and re-points references found in the map.
		static void CopyFields(object o, Dictionary<object, object> map)
		{
			for (Type t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Private and non-serialized reference fields are carried over and remapped as
					// well, unlike Unity, whose Instantiate copies only serialized fields and
					// leaves the others at their initial values.
					if (f.FieldType.IsValueType || f.FieldType == typeof(string) || (f.Name == "id" && t == typeof(Object))) continue;
					f.SetValue(o, Remap(f.GetValue(o), map));
				}
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out object mapped)) return mapped;
			if (v is Array a && !a.GetType().GetElementType().IsValueType)
			{
				var na = (Array)a.Clone();
				for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
				return na;
			}
			if (v is Array va) return va.Clone();
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return Activator.CreateInstance(t, v);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) nl.Add(Remap(e, map));
				return nl;
			}
			return v;
		}
	}
}
