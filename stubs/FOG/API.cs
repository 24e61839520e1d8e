// Stand-in for the FOG score portal's API: no network; submitted scores are kept in memory.
using System.Collections.Generic;

namespace FOG
{
	public static class API
	{
		// False until the host connects the portal.
		public static bool isConnected = false;
		public static List<float> scores = new List<float>();

		public static void SubmitScore (float score, System.Action<bool> callback)
		{
			if (isConnected) scores.Add(score);
			if (callback != null) callback(isConnected);
		}
	}
}
