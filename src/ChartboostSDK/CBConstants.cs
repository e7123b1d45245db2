using UnityEngine;

namespace ChartboostSDK
{
	/// <summary>
	/// Alows the developer to specify how the status bar interacts with interstitials and more apps pages
	/// </summary>
	/// <remarks>
	/// See CBBinding.setStatusBarBehavior to see how to set the status bar bhavior
	/// </remarks>
	public enum CBStatusBarBehavior
	{
		/// <summary>
		/// Ignore the status bar - draw interstitials and mor apps page fullscreen
		/// </summary>
		Ignore = 0,
		/// <summary>
		/// Scale the interstiitals to the size of the display, excluding the status bar.  Simalutaneously draw the 
		/// status bar allowing the interstitial's close button to be inside the status bar
		/// </summary>
		RespectButtons = 1,
		/// <summary>
		/// Scale the interstitials to the size of the display, excluding the status bar.  Hide the status bar while 
		/// an interstitial is being displayed.  (default)
		/// </summary>
		Respect = 2
	}
	
	/// <summary>
	/// The type of error that caused an interstitial to not load
	/// </summary>
	public enum CBImpressionError
	{
		/// <summary>
		/// Values are fixed and must match the codes the native SDK reports. 7 is not used, so
		/// these cannot be treated as a continuous range or an array index.
		/// </summary>
		Internal = 0,
		InternetUnavailable = 1,
		TooManyConnections = 2,
		WrongOrientation = 3,
		FirstSessionInterstitialsDisabled = 4,
		NetworkFailure = 5,
		NoAdFound = 6,
		ImpressionAlreadyVisible = 8,
		NoHostActivity = 9, 
		UserCancellation = 10,
		InvalidLocation = 11,
		VideoUnAvailable = 12,
		VideoIdMissing = 13,
		ErrorPlayingVideo = 14,
		InvalidResponse = 15,
		AssetsDownloadFailure = 16, 
		ErrorCreatingView = 17,
		ErrorDisplayingView = 18
	}
}
