// The scenes the runner can set up, by Unity scene name (the build's level order), and the few helpers their setups use.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Player
{
	public static class Scene
	{
		public static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
		{
			{ "Patcher", PatcherScene.Setup },
			{ "MenuNew", MenuNewScene.Setup },
			{ "MainGame", MainGameScene.Setup },
			{ "Menus", MenusScene.Setup },
			{ "Movie", MovieScene.Setup },
		};

		// A GameObject in the scene, made under its parent first so its scripts wake up in place.
		public static GameObject Obj(string name, Transform parent = null, string tag = null)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			if (tag != null) go.tag = tag;
			return go;
		}

		// A prefab: built like a scene object but kept out of the scene until instantiated.
		public static GameObject Prefab(string name) { return Engine.Prefab(new GameObject(name)); }

		// The "Passer" that carries world, level, options and saves between scenes: the one there, or a new one as the first scene makes it.
		public static PassScript Passer()
		{
			GameObject go = GameObject.Find("Passer");
			return go != null ? go.GetComponent<PassScript>() : Obj("Passer").AddComponent<PassScript>();
		}

		// A file shipped beside the runner's build output (Data/<part>/...).
		public static string Shipped(string part, string file) { return Path.Combine(AppContext.BaseDirectory, "Data", part, file); }
	}
}
