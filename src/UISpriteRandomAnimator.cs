using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every 2 to 5 seconds, starting 1 to 3 seconds after enable, it begins a burst of 11 to 21 random
/// frames, one per frameStepTime, then returns to the first sprite.
/// </summary>
public class UISpriteRandomAnimator : MonoBehaviour {

	public Image _image;
	public Sprite[] lookSprites;
	public float switchTimer;
	public float waitTimer;
	public float frameStepTime = 0.2f;
	int framesToAnimate = 0;
	Sprite cachedSprite;

	void OnEnable() {
		_image.sprite = lookSprites[0];
		switchTimer = Time.time + Random.Range(1f, 3f);
	}

	void OnDisable() {
		_image.sprite = lookSprites[0];
	}

	void Update() {
		//Change
		if(switchTimer < Time.time) {
			// A new burst that arrives mid-burst replaces the remaining count; a 21-frame burst at
			// 0.2 lasts 4.2 seconds.
			framesToAnimate = Random.Range(11, 22);
			switchTimer = Time.time + Random.Range(2f, 5f);
		}

		//Anim
		if(framesToAnimate > 0 && waitTimer < Time.time) {
			_image.sprite = lookSprites[Random.Range(0, lookSprites.Length)];
			framesToAnimate = Mathf.Clamp(framesToAnimate - 1, 0, 100);
			waitTimer = Time.time + frameStepTime;

			if(framesToAnimate == 0) {
				_image.sprite = lookSprites[0];
			}
		}
	}
}
