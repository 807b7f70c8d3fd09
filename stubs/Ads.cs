// Stand-in for the ad service behind AdManager: an interstitial or a rewarded video plays for a few frames
// and reports that it was watched.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ads {
	public static class AdService {
		const int Frames = 30;
		static List<(int frame, Action done)> playing = new List<(int, Action)>();

		public static void ShowInterstitial(Action done) {
			Debug.Log("Ads: interstitial playing");
			playing.Add((Time.frameCount + Frames, done));
		}

		public static void ShowRewardedVideo(Action<bool> watched) {
			Debug.Log("Ads: rewarded video playing");
			playing.Add((Time.frameCount + Frames, () => watched(true)));
		}

		internal static void Update() {
			foreach (var ad in playing.Where(a => a.frame <= Time.frameCount).ToList()) {
				playing.Remove(ad);
				Debug.Log("Ads: watched");
				ad.done();
			}
		}

		internal static void Clear() { playing.Clear(); }
	}
}
