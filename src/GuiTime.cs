/*
 * Measures real, unscaled time between frames into a static deltaTime, so it keeps ticking while
 * Time.timeScale is 0.
 */
using UnityEngine;

public class GuiTime : MonoBehaviour {
	
	public static float deltaTime {
		get{return _deltaTime;}
	}
	float gTimeLastStamp;

	void Start () {
		gTimeLastStamp = Time.realtimeSinceStartup;
	}
	
	void Update () {
		_deltaTime = Time.realtimeSinceStartup - gTimeLastStamp;
		gTimeLastStamp = Time.realtimeSinceStartup;
	}
		static float _deltaTime = 0;
}
