/*
 * Keeps one persistent ad manager that shows an interstitial on every adCount-th event among level
 * finish, game over and menu load, each delayed by delay seconds. If the inventory holds the
 * no-ads item, it destroys itself before subscribing to any event.
 */
using UnityEngine;
using System.Collections;

public class UnityAdsManager : MonoBehaviour 
{
	public int adCount = 3;
	public int counterForAds = 3;
	public float delay = 1f;
	private static UnityAdsManager instance = null;

	void Awake ()
	{
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
			return;
		}
	}

	private IEnumerator DelayAds ()
	{
		yield return new WaitForSeconds(delay);
		ShowAds();
	}

	void Start ()
	{
		if(Soomla.Store.StoreInventory.GetItemBalance("no_ads_id") >= 1)
		{
			Destroy(gameObject);
			return;
		}
		JPEventHandler.onLevelFinish += OnLevelFinish;
		JPEventHandler.onGameOver += OnGameOver;
		JPEventHandler.onMenuLoaded += OnMenuLoaded;
	}

	void ShowAds ()
	{
		
		// With adCount 3 and a counter of 3, the first two events bring it to 2 and 1, and the
		// third reaches 0, shows an ad and resets to 3.
		counterForAds--;
		if(counterForAds <= 0)
		{
			counterForAds = adCount;
			ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Startup);
			ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Startup);
		}
	}

	void OnLevelFinish ()
	{
		StartCoroutine(DelayAds());
	}

	void OnGameOver ()
	{
		StartCoroutine(DelayAds());
	}

	void OnMenuLoaded ()
	{
		StartCoroutine(DelayAds());
	}
}
