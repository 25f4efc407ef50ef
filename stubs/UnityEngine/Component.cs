// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: owner links, GetComponent shortcuts, enabled, coroutines, Invoke, print.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public bool CompareTag(string tag) { return gameObject.tag == tag; }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Camera camera { get { return gameObject.camera; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
		public Animation animation { get { return gameObject.animation; } }
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;
		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (value == enabledValue) return;
				enabledValue = value;
				if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy && !destroyed) Engine.Send(b, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started, awoken;

		// Awake once the object is in the scene and active, then OnEnable.
		internal void Wake()
		{
			if (!gameObject.inScene || !gameObject.activeInHierarchy) return;
			if (!awoken) { awoken = true; Engine.Send(this, "Awake"); }
			if (enabled) Engine.Send(this, "OnEnable");
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(c => c == routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(c => c.owner == this); }
		/// <summary>
		/// The call runs as a coroutine here, so StopAllCoroutines also drops a pending Invoke. In
		/// Unity only CancelInvoke does that.
		/// </summary>
		public void Invoke(string methodName, float time) { StartCoroutine(InvokeLater(methodName, time)); }
		IEnumerator InvokeLater(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Engine.Send(this, methodName);
		}
		public static void print(object message) { Debug.Log(message); }
	}
}
