namespace GoogleMobileAds.Common
{
	/// <summary>
	/// This interface defines events received by the AdListener. An instance of this class should be 
	/// set on each AdView and InterstitialAd by using the SetAdListener method. In addition, AdListener 
	/// provides another hook to react to the success or failure of an ad request in onResult. 
	/// </summary>
	interface IAdListener
	{
		/// <summary>
		/// Called when an ad is received and loaded.
		/// </summary>
		void FireAdLoaded ();

		/// <summary>
		/// Called when an ad request failed. For example, there might be a problem with your network 
		/// connection. 
		/// <remarks>
		/// Normally, failure is a transient issue, and you can retry a few seconds later.
		/// </remarks>
		/// </summary>
		/// <param name="message">Describes the error condition.</param>
		void FireAdFailedToLoad (string message);
		
		/// <summary>
		/// Called when an ad opens an overlay that covers the screen.
		/// </summary>
		void FireAdOpened ();
		
		/// <summary>
		/// Called just before an ad is about to close.
		/// </summary>
		void FireAdClosing ();
		
		/// <summary>
		/// Called when an user is about to return to the application after clicking on an ad.
		/// <remarks>
		/// Normally, your listener would reload it's content when the user returns to it's activity. 
		/// </remarks>
		/// </summary>
		void FireAdClosed ();
		
		/// <summary>
		/// Called when an ad is about leave application (e.g., to go to the browser).
		/// </summary>
		void FireAdLeftApplication ();
	}
}
