// Stand-ins for the ad services that the scripts call: Unity Ads, Chartboost, the Tenlogix screen log
// and the alternate interstitial call. No ad network is reached; each prints what it was asked to do.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		internal static bool initialized;

		public static void Initialize(string appId, bool testMode)
		{
			initialized = true;
			Console.WriteLine("Unity Ads: started " + appId);
		}

		public static bool isReady(string placementId = null)
		{
			return initialized;
		}

		public static void Show()
		{
			Console.WriteLine("Unity Ads: video ad shown");
		}
	}
}

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation();
	}

	public static class Chartboost
	{
		internal static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

		public static bool hasInterstitial(CBLocation location)
		{
			return cached.Contains(location);
		}

		public static void cacheInterstitial(CBLocation location)
		{
			cached.Add(location);
			Console.WriteLine("Chartboost: interstitial cached");
		}

		public static void showInterstitial(CBLocation location)
		{
			if (cached.Remove(location))
				Console.WriteLine("Chartboost: interstitial shown");
		}
	}
}

namespace GssAdSdk
{
	public static class TenlogixAds
	{
		public static void logScreen(string screen)
		{
			Console.WriteLine("Tenlogix: screen " + screen);
		}
	}
}

public static class AlternateAdCall
{
	public static void CallInterstitialAd(string placement)
	{
		Console.WriteLine("Interstitial: " + placement);
	}
}
