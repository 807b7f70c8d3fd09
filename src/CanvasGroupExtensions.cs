/*
 * Sets a group's alpha to 1 or 0: instantly, after killing its tweens, when time is zero or less,
 * and otherwise by a tween. Interactable and raycast blocking change at once, before any fade has
 * finished.
 */
using UnityEngine;

public static class CanvasGroupExtensions {

	public static void SetCanvas(this CanvasGroup group, bool show, float time) {
		float alpha = show ? 1f : 0f;
		if(time <= 0f) {
			Go.killAllTweensWithTarget(group);
			group.alpha = alpha;
		} else {
			group.alphaTo(time, alpha);
		}
		group.interactable = show;
		group.blocksRaycasts = show;
	}

	public static void SetCanvasAll(this CanvasGroup group, bool show, float time) {
		group.SetCanvas(show, time);
	}

	//Wins over a fade already running on the group
	public static void SetCanvasImportant(this CanvasGroup group, bool show, float time) {
		Go.killAllTweensWithTarget(group);
		group.SetCanvas(show, time);
	}
}
