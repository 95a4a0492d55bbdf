// Stand-in for the Google Analytics client: a hit is logged, not sent.
using UnityEngine;

namespace GoogleAnalytics
{
	public static class Client
	{
		public static void SendEventHit(string category, string action, string label, int value)
		{
			Debug.Log("[Analytics] event " + category + " / " + action + " / " + label + " / " + value);
		}
	}
}
