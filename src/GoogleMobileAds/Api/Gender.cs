namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Enumeration specifying the gender.
	/// </summary>
	public enum Gender
	{
		/// <summary>
		/// Unknown gender.
		/// </summary>
		Unknown,
		
		/// <summary>
		/// Male gender.
		/// </summary>
		Male,
		
		/// <summary>
		/// Female gender.
		/// </summary>
		Female
	}
}
