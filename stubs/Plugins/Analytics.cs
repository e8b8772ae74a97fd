// Stand-in for the analytics service (usage events sent to an online dashboard).
// Sends nothing: every event is kept in Analytics.events, in order, and written to the console.
using System;
using System.Collections.Generic;

public static class Analytics
{
	public class LoggedEvent
	{
		public string name;
		public Dictionary<string, string> parameters;
		
		public override string ToString()
		{
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, string> pair in parameters)
				pairs.Add(pair.Key + "=" + pair.Value);
			return name + " " + string.Join(" ", pairs.ToArray());
		}
	}
	
	public static List<LoggedEvent> events = new List<LoggedEvent>();
	
	public static void LogEvent(string name, Dictionary<string, string> parameters)
	{
		LoggedEvent logged = new LoggedEvent();
		logged.name = name;
		logged.parameters = parameters;
		events.Add(logged);
		Console.WriteLine("[analytics] " + logged);
	}
}
