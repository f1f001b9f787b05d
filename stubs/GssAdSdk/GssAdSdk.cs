// Stand-in for the ad SDK (not its code): there is no ad server here. setConfig hands the delegate
// a network failure, init marks the SDK initialised, and each ad shown is printed and kept in order.
using System.Collections.Generic;
using UnityEngine;

namespace GssAdSdk
{
	public abstract class GSSNetworkHandlerDelegate : MonoBehaviour
	{
		public abstract void NetworkCallFailure (string errorMsg);
		public abstract void NetworkCallSuccess (string data);
	}

	public class NetworkHandler
	{
		internal readonly GSSNetworkHandlerDelegate handlerDelegate;
		public NetworkHandler (GSSNetworkHandlerDelegate handlerDelegate) => this.handlerDelegate = handlerDelegate;
	}

	public static class MelrovikAds
	{
		public const int ScreenOrientation_Landscape = 2;
		public static bool melrovikAdsSdk_initialized;
		/// <summary>How many times setConfig was called in this process.</summary>
		public static int configCalls;

		public static void setConfig (bool debug, string packageName, string appName, string version, NetworkHandler network, int orientation)
		{
			configCalls++;
			Debug.Log ("ads: configured for " + packageName);
			network.handlerDelegate.NetworkCallFailure ("no ad server");
		}

		public static void init (string config) => melrovikAdsSdk_initialized = true;
	}

	public enum MoPubAdPosition
	{
		BottomCenter
	}

	public static class MoPubAds
	{
		public const string _bannerAdUnitId = "banner";
		public const string _interstitialOnGpEndId = "gpend";
		public const string _interstitialOnExit = "exit";
		public const string _interstitialOnSelectionId = "selection";
		public const string _interstitialOnVideo = "video";
		/// <summary>The ad units shown, in order.</summary>
		public static readonly List<string> shown = new List<string> ();

		public static void initBanner (string adUnitId, MoPubAdPosition position)
		{
		}

		public static void loadAd (string adUnitId)
		{
		}

		public static void initializeRewardVideo (string adUnitId)
		{
		}

		public static void requestRewardVideo (string adUnitId)
		{
		}

		public static void showBanner () => showAd (_bannerAdUnitId);

		public static void showAd (string adUnitId)
		{
			shown.Add (adUnitId);
			Debug.Log ("ad shown: " + adUnitId);
		}
	}
}
