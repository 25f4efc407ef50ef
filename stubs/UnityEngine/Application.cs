// Stand-in for UnityEngine.Application: data path, level loading through the runner, Quit, OpenURL.
namespace UnityEngine
{
	public static class Application
	{
		public static string dataPath { get { return Engine.dataPath; } }
		public static bool isEditor { get { return false; } }
		public static string loadedLevelName { get { return Engine.levelName; } }

		// Unity checks the build at once and loads at the end of the frame.
		public static void LoadLevel(string name)
		{
			System.Action setup = Engine.sceneLoader == null ? null : Engine.sceneLoader(name);
			if (setup == null)
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.\nTo add a level to the build settings use the menu File->Build Settings...");
				return;
			}
			Engine.pendingLevel = name;
			Engine.pendingSetup = setup;
		}
		public static void Quit() { Engine.quit = true; }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}
}
