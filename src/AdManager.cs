/*
 * Shows an interstitial only when ads are not removed and the session timer has reached the
 * interval (with 90, a timer of 89.9 refuses). Showing resets the timer and sets
 * watchingInterstitial until the ad's callback clears it. Rewarded videos pass straight through.
 */
using System;
using UnityEngine;
using Ads;

public class AdManager : MonoBehaviour {
	public static AdManager inst;

	public float interstitialInterval = 90f;
	public bool watchingInterstitial = false;

	void Awake() {
		inst = this;
	}

	public bool ShowInterstitial() {
		if (GM.inst.currentSaveData.opt_removeAds || PlatformController.inst.sessionTimer < interstitialInterval) {
			return false;
		}
		PlatformController.inst.sessionTimer = 0;
		watchingInterstitial = true;
		AdService.ShowInterstitial(() => watchingInterstitial = false);
		return true;
	}

	public void PlayVideoAd(AdTimerType type, Action<bool> done) {
		AdService.ShowRewardedVideo(done);
	}
}
