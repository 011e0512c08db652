// Stand-in for the analytics service (TapjoyUnity): each call prints its values.
namespace TapjoyUnity
{
	public static class Tapjoy
	{
		static void Print (string call, params object[] values) { UnityEngine.Engine.Print ("tapjoy", call + " " + string.Join (" ", values)); }

		public static void SetUserID (string userId) { Print ("SetUserID", userId); }

		public static void SetUserLevel (int userLevel) { Print ("SetUserLevel", userLevel); }

		public static void TrackEvent (string category, string name, string parameter1) { Print ("TrackEvent", category, name, parameter1); }

		public static void TrackEvent (string category, string name, long value) { Print ("TrackEvent", category, name, value); }

		public static void TrackEvent (string category, string name, string parameter1, string parameter2, long value)
		{
			Print ("TrackEvent", category, name, parameter1, parameter2, value);
		}
	}
}
