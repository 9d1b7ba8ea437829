// Stands in for the engine's ads service (UnityEngine.Advertisements): Show prints and reports the video
// as watched to the end (Finished) through the options' callback; no ad is played.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static string gameId { get; private set; }

		public static bool isSupported { get { return true; } }

		public static void Initialize(string appId)
		{
			gameId = appId;
			Console.WriteLine("[video] initialize " + appId);
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			Console.WriteLine("[video] show " + zoneId + ": finished");
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}
