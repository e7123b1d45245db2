namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Enumeration specifying the ad position.
	/// </summary>
	public enum AdPosition
	{
		/// <summary>
		/// Ad position set to top of screen.
		/// </summary>
		Top,
		
		/// <summary>
		/// Ad position set to bottom of screen.
		/// </summary>
		Bottom
	}
}
