// Stand-in for the Unity engine's Java bridge. The game's Android plugin (analytics, Play Games
// leaderboards and achievements, billing, ads, sharing, rating) is not here: each call is recorded
// in the host's log as text, and nothing answers, so a purchase is never paid.
namespace UnityEngine
{
	public static class AndroidJNI
	{
		public static void AttachCurrentThread() { }
	}

	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public void Call(string methodName, params object[] args)
		{
			Host.Record(methodName, args);
		}
	}
}
