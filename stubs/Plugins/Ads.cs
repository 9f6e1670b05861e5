// Stand-in for the ad plug-ins the game calls: StartApp.StartAppWrapper and UM_AdManager.
// No network: every call prints one "[ads]" line saying what was asked and what it answered.
using UnityEngine;

namespace StartApp
{
	public static class StartAppWrapper
	{
		public static bool AdLoaded { get; private set; }
		/// <summary>True from showAd until onBackPressed closes the ad.</summary>
		public static bool AdShowing { get; private set; }

		public static void loadAd()
		{
			AdLoaded = true;
			Host.Print("[ads] StartApp loadAd: ad loaded");
		}

		public static void showAd()
		{
			AdShowing = true;
			AdLoaded = false;
			Host.Print("[ads] StartApp showAd: showing a blank ad (back closes it)");
		}

		/// <summary>Closes a showing ad and returns true; with no ad showing returns false.</summary>
		public static bool onBackPressed(string gameObjectName)
		{
			if (AdShowing)
			{
				AdShowing = false;
				Host.Print("[ads] StartApp onBackPressed(" + gameObjectName + "): ad closed -> true");
				return true;
			}
			Host.Print("[ads] StartApp onBackPressed(" + gameObjectName + "): no ad showing -> false");
			return false;
		}

		public static void Reset()
		{
			AdLoaded = false;
			AdShowing = false;
		}
	}
}

public static class UM_AdManager
{
	public static int LoadRequests { get; private set; }
	public static int ShowRequests { get; private set; }

	public static void ShowInterstitialAd()
	{
		ShowRequests++;
		Host.Print("[ads] UM ShowInterstitialAd: no ad to show");
	}

	public static void LoadInterstitialAd()
	{
		LoadRequests++;
		Host.Print("[ads] UM LoadInterstitialAd: nothing to load");
	}

	public static void Reset()
	{
		LoadRequests = 0;
		ShowRequests = 0;
	}
}
