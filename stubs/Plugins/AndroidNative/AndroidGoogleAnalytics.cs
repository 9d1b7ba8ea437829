// Stands in for the platform plug-in's analytics tracker: records each call in History and prints it
// on one stdout line ("[analytics] view MenuScene"); nothing is sent anywhere.
using System;
using System.Collections.Generic;
using SA.Pattern;

public class AndroidGoogleAnalytics : Singleton<AndroidGoogleAnalytics>
{
	public List<string> History = new List<string>();

	public void StartTracking() { Record("start tracking"); }

	public void SetTrackerID(string trackingID) { Record("tracker " + trackingID); }

	public void SendView(string appScreen) { Record("view " + appScreen); }

	public void SendEvent(string category, string action, string label) { Record("event " + category + " " + action + " " + label); }

	public void SendEvent(string category, string action, string label, long value) { Record("event " + category + " " + action + " " + label + " " + value); }

	private void Record(string szLine)
	{
		History.Add(szLine);
		Console.WriteLine("[analytics] " + szLine);
	}
}
