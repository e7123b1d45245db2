// Stand-in for the Google Mobile Ads SDK's API, which can't be had here: a banner that hands its
// calls to the client that the game's GoogleMobileAdsClientFactory gives it.
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
		AdRequest() { }

		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView : IAdListener
	{
		readonly IGoogleMobileAdsBannerClient client;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			client = GoogleMobileAdsClientFactory.GetGoogleMobileAdsBannerClient(this);
			client.CreateBannerView(adUnitId, adSize, position);
		}

		public void LoadAd(AdRequest request) { client.LoadAd(request); }
		public void Show() { client.ShowBannerView(); }
		public void Hide() { client.HideBannerView(); }

		void IAdListener.FireAdLoaded() { }
		void IAdListener.FireAdFailedToLoad(string message) { }
		void IAdListener.FireAdOpened() { }
		void IAdListener.FireAdClosing() { }
		void IAdListener.FireAdClosed() { }
		void IAdListener.FireAdLeftApplication() { }
	}
}
