using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	/// <summary>
	/// The google mobile ads interstitial client interface.
	/// </summary>
	interface IGoogleMobileAdsInterstitialClient
	{
		/// <summary>
		/// Creates an interstitial ad.
		/// </summary>
		/// <param name="adUnitId">Ad unit id.</param>
		void CreateInterstitialAd (string adUnitId);

		/// <summary>
		/// Loads an ad into the interstitial ad.
		/// </summary>
		/// <param name="request">Ad request.</param>
		void LoadAd (AdRequest request);

		/// <summary>
		/// Determines whether this instance is loaded.
		/// </summary>
		bool IsLoaded ();

		/// <summary>
		/// Shows the interstitial.
		/// </summary>
		void ShowInterstitial ();

		/// <summary>
		/// Destroys the interstitial ad.
		/// </summary>
		void DestroyInterstitial ();
	}
}
