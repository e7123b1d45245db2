using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	/// <summary>
	/// The google mobile ads banner client interface.
	/// </summary>
	interface IGoogleMobileAdsBannerClient
	{
		/// <summary>
		/// Creates a banner view.
		/// </summary>
		/// <param name="adUnitId">Ad unit id.</param>
		/// <param name="adSize">Ad size.</param>
		/// <param name="position">Ad position.</param>
		void CreateBannerView (string adUnitId, AdSize adSize, AdPosition position);

		/// <summary>
		/// Loads the ad into the banner view.
		/// </summary>
		/// <param name="request">Ad request.</param>
		void LoadAd (AdRequest request);

		/// <summary>
		/// Shows the banner view.
		/// </summary>
		void ShowBannerView ();

		/// <summary>
		/// Hides the banner view.
		/// </summary>
		void HideBannerView ();

		/// <summary>
		/// Destroys the banner view.
		/// </summary>
		void DestroyBannerView ();
	}
}
