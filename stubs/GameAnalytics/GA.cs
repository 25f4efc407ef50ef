// Stands in for the old GameAnalytics Unity SDK: it records each design event in a list and sends nothing.
using System.Collections.Generic;

public static class GA
{
	public class DesignEvent { public string eventName; public float value; }
	public static List<DesignEvent> events = new List<DesignEvent>();

	public static class API
	{
		public static class Design
		{
			public static void NewEvent(string eventName, float eventValue) { events.Add(new DesignEvent { eventName = eventName, value = eventValue }); }
		}
	}
}
