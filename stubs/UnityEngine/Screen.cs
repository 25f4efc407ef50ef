// Stands in for Unity 4's Screen: a size the runner sets (default 1280x720) and plain cursor/fullscreen flags.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static bool showCursor = true, lockCursor, fullScreen;
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}
}
