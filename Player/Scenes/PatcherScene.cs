// Scene `Patcher`: the launcher's one object, a PatchApplier with its terms of use and a GUI skin.
using System.IO;
using UnityEngine;

namespace Player
{
	public static class PatcherScene
	{
		public static void Setup()
		{
			PatchApplier patcher = Scene.Obj("Patcher").AddComponent<PatchApplier>();
			patcher.EULA = new TextAsset(File.ReadAllText(Scene.Shipped("Patcher", "EULA.txt"))) { name = "EULA" };
			patcher.skinn = new GUISkin { name = "PatcherSkin" };
		}
	}
}
