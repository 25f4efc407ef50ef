// Stand-in for UnityEngine.GameObject: components, name, tag, active state, Find/FindWithTag, AddComponent/GetComponent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		public List<Component> components = new List<Component>();
		public Transform transform;
		/// <summary>
		/// Any string can be assigned here. Unity throws for a tag not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		internal bool activeValue = true, keep, prefab;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = (Transform)AddComponent(typeof(Transform));
			foreach (Type t in types) AddComponent(t);
		}

		public bool activeSelf { get { return activeValue; } }
		public bool activeInHierarchy { get { return activeValue && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); } }
		public bool active { get { return activeValue; } set { SetActive(value); } }
		internal bool inScene { get { return !destroyed && !transform.root.gameObject.prefab; } }

		public void SetActive(bool value)
		{
			if (value == activeValue) return;
			bool was = activeInHierarchy;
			activeValue = value;
			if (was != activeInHierarchy) ActiveChanged(transform, value, true);
		}

		// Wakes or disables the scripts of everything under t that follows its parent's active state.
		static void ActiveChanged(Transform t, bool on, bool top)
		{
			if (!top && !t.gameObject.activeValue) return;
			if (on) t.gameObject.WakeAll();
			else foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList()) if (b.awoken && b.enabled) Engine.Send(b, "OnDisable");
			foreach (Transform c in t.children.ToList()) ActiveChanged(c, on, false);
		}

		internal void WakeAll()
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) b.Wake();
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			c.transform = transform ?? (Transform)c;
			components.Add(c);
			if (c is MonoBehaviour b)
			{
				Engine.SerializerDefaults(b);
				Engine.behaviours.Add(b);
				b.Wake();
			}
			return c;
		}
		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			Component c = GetComponent(type);
			foreach (Transform t in transform.children) { if (c != null) break; c = t.gameObject.GetComponentInChildren(type); }
			return c;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		public bool CompareTag(string tag) { return this.tag == tag; }

		static IEnumerable<GameObject> Active() { return Engine.AllObjects().Where(go => go.activeInHierarchy); }
		/// <summary>
		/// This matches the whole name only. Unity also accepts a path such as parent/child.
		/// </summary>
		public static GameObject Find(string name) { return Active().FirstOrDefault(go => go.name == name); }
		/// <summary>
		/// A tag that was never defined gives null here, while Unity throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return Active().FirstOrDefault(go => go.tag == tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Active().Where(go => go.tag == tag).ToArray(); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}
}
