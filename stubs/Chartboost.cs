// Stand-in for the Chartboost ad SDK: only what this game uses, written from its callers. It shows no ads.
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");

		readonly string name;

		CBLocation(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public static class CBExternal
	{
		public static void showInterstitial(CBLocation location)
		{
			Debug.Log("Chartboost: interstitial requested at " + location + "; no ad shown");
		}
	}
}
