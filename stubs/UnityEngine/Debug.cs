// Stand-in for UnityEngine.Debug: log lines go to a sink the runner sets.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static Action<string> sink = Console.WriteLine;
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
		public static void Log(object message) { sink(Text(message)); }
		public static void Log(object message, Object context) { Log(message); }
		/// <summary>
		/// Unity marks the level by log type, while here a text prefix does.
		/// </summary>
		public static void LogWarning(object message) { sink("Warning: " + Text(message)); }
		public static void LogError(object message) { sink("Error: " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e)
		{
			string at = System.Linq.Enumerable.FirstOrDefault((e.StackTrace ?? "").Split('\n'), l => !l.Trim().StartsWith("at System.")) ?? "";
			at = at.Trim();
			LogError(e.GetType().Name + ": " + e.Message + (at.Length > 0 ? " (" + at + ")" : ""));
		}
	}
}
