namespace GoogleMobileAds
{
	using Android;
	using Common;
	
	/// <summary>
	/// Helps construct Google Mobile Ads client objects.
	/// </summary>
	internal class GoogleMobileAdsClientFactory
	{
		/// <summary>
		/// Gets the Google Mobile Ads banner client.
		/// </summary>
		/// <returns>The banner client.</returns>
		/// <param name="listener">Listener.</param>
		internal static IGoogleMobileAdsBannerClient GetGoogleMobileAdsBannerClient(
			IAdListener listener)
		{
			// Returns the Android client on every platform; nothing here checks the runtime
			// platform.
			return new AndroidBannerClient(listener);
		}
		
		/// <summary>
		/// Gets the Google Mobile Ads interstitial client.
		/// </summary>
		/// <returns>The interstitial client.</returns>
		/// <param name="listener">Listener.</param>
		internal static IGoogleMobileAdsInterstitialClient GetGoogleMobileAdsInterstitialClient(
			IAdListener listener)
		{
			// Like the banner client, always the Android implementation.
			return new AndroidInterstitialClient(listener);
		}
	}
}
