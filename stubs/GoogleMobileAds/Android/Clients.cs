// Stand-in for the Google Mobile Ads SDK's Android side, which can't be had here: the banner
// client keeps whether the banner is on the screen; the interstitial client is what the factory
// needs and no more.
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Android
{
	public class AndroidBannerClient : IGoogleMobileAdsBannerClient
	{
		/// <summary>Whether a banner is shown on the screen.</summary>
		public static bool shown;
		readonly IAdListener listener;
		bool created;

		internal AndroidBannerClient(IAdListener listener) { this.listener = listener; }

		public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			created = true;
			shown = true;
		}

		public void LoadAd(AdRequest request) { listener.FireAdLoaded(); }
		public void ShowBannerView() { shown = created; }
		public void HideBannerView() { shown = false; }

		public void DestroyBannerView()
		{
			created = false;
			shown = false;
		}
	}

	internal class AndroidInterstitialClient : IGoogleMobileAdsInterstitialClient
	{
		internal AndroidInterstitialClient(IAdListener listener) { }
		public void CreateInterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) { }
		public bool IsLoaded() { return false; }
		public void ShowInterstitial() { }
		public void DestroyInterstitial() { }
	}
}
