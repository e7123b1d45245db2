using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Persistent banner singleton like SoundManager: the banner is created and loaded hidden in Awake,
/// and the game shows it on pause, finish and game over.
/// </summary>
public class ads : MonoBehaviour
{
	public static ads instance;
	// An iOS iAd banner; this Android build (the client factory always gives the Android client)
	// never has one.
	public static bool iAD = false;
	public string adUnitId;
	BannerView bannerView;

	void Awake ()
	{
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if(instance != this)
		{
			Destroy(gameObject);
			return;
		}

		bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		bannerView.LoadAd(new AdRequest.Builder().Build());
		bannerView.Hide();
	}

	public static void ShowAds ()
	{
		instance.bannerView.Show();
	}

	public static void HideAds ()
	{
		instance.bannerView.Hide();
	}
}
