/*
 * While isBouncing is set, every two seconds the rect snaps to 1.6 times the scale it had when
 * enabled and tweens back over one second with a bounce-out ease.
 */
using UnityEngine;

public class UIBounce : MonoBehaviour {

	public bool isBouncing = false;
	public RectTransform bounceRect;

	Vector3 defaultScale;
	Vector3 bounceScale;

	void OnEnable() {
		defaultScale = bounceRect.localScale;
		bounceScale = defaultScale * 1.6f;
		isBouncing = false;
	}


	float pulseTime;
	int lastSecondUpdate = -1;
	void Update() {
		if(isBouncing && gameObject.activeInHierarchy) {
			if(pulseTime < Time.time) {
				pulseTime = Time.time + 2;
				bounceRect.localScale = bounceScale;
				Go.to(bounceRect, 1, new GoTweenConfig().scale(defaultScale, false).setEaseType(GoEaseType.BounceOut));
			}
		}
	}
}
