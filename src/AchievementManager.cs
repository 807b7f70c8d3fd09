/*
 * Unlocks achievements on the Play Games platform by short key, looking up each key's id. Keys
 * already requested are remembered so each is sent only once, and a failed callback removes the
 * key so a later call can try again. Unknown keys are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;

public class AchievementManager : MonoBehaviour {
	public static AchievementManager inst;

	static readonly Dictionary<string, string> ids = new Dictionary<string, string> {
		{ "JUMPER", GPGSIds.achievement_jumper },
		{ "MONEY", GPGSIds.achievement_moneybags },
		{ "PRECISE", GPGSIds.achievement_precision_jumper },
		{ "DRESSED", GPGSIds.achievement_dressed_to_impress },
		{ "BLING", GPGSIds.achievement_a_bit_of_bling }
	};
	List<string> unlocked = new List<string>();

	void Awake() {
		inst = this;
	}

	public void UnlockAchievement(string name) {
		if (unlocked.Contains(name) || !ids.ContainsKey(name)) {
			return;
		}
		unlocked.Add(name);
		PlayGamesPlatform.Instance.UnlockAchievement(ids[name], ok => {
			if (!ok) {
				unlocked.Remove(name);
			}
		});
	}
}
