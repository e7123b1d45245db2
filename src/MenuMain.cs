using UnityEngine;
using Soomla.Store;

/// <summary>
/// The menu scene's script: hands its loading screen to ButtonLevel and registers the store
/// catalogue that UnityAdsManager's no-ads check reads.
/// </summary>
public class MenuMain : MonoBehaviour
{
	public GameObject loading;
	public static GameObject _loading;

	void Awake ()
	{
		_loading = loading;
		SoomlaStore.Initialize(new GameAssets());
	}
}
