/*
 * Static event hub: other code subscribes to the three events, and each On method raises its event
 * or does nothing without subscribers; GameController calls all three.
 */
using System;
using UnityEngine;

public class JPEventHandler : MonoBehaviour {

    public delegate void EventHandler ();
    public static event EventHandler onLevelFinish;
    public static event EventHandler onGameOver;
    public static event EventHandler onMenuLoaded;

    public static void OnLevelFinish() {
        if(onLevelFinish != null) {
            onLevelFinish();
        }
    }

    public static void OnGameOver() {
        if(onGameOver != null) {
            onGameOver();
        }
    }

    public static void OnMenuLoaded() {
        if (onMenuLoaded != null) {
            onMenuLoaded();
        }
    }
}
