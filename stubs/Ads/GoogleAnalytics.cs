// Stand-in for the Google Analytics plug-in, written for this project: logged events are
// printed with an "[analytics]" prefix.
using System;

public class GoogleAnalytics
{
	public static GoogleAnalytics Instance { get; } = new GoogleAnalytics();

	public void LogEvent(string category, string action, string label, long value)
	{
		UnityEngine.Engine.Print("[analytics] " + category + " | " + action + " | " + label + " | " + value);
	}
}
