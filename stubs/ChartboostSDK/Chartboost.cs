// Stand-in for the Chartboost ad SDK, which can't be had here: an interstitial that was cached is
// shown as a printed line, and counted.
using System;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Startup = new CBLocation("Startup");
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public static class Chartboost
	{
		public static int interstitialsShown;
		static CBLocation cached;

		public static void cacheInterstitial(CBLocation location)
		{
			cached = location;
		}

		public static void showInterstitial(CBLocation location)
		{
			if(cached != location) return;
			cached = null;
			interstitialsShown++;
			Console.WriteLine("[Chartboost] interstitial shown at " + location);
		}
	}
}
