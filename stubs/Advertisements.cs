// Stand-in for the ad service (UnityEngine.Advertisements): ready once initialised; a shown ad prints and finishes.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;

		public static void Initialize (string appId, bool testMode)
		{
			initialized = true;
			Engine.Print ("ads", "initialised " + appId);
		}

		public static bool isReady (string zoneId) { return initialized; }

		public static void Show (string zoneId, ShowOptions options)
		{
			Engine.Print ("ads", "an ad is shown");
			options.resultCallback (ShowResult.Finished);
		}
	}
}
