/*
 * Plays lookSprites once in order, one frame per frameStepTime, then rests for pauseTimer plus 1
 * to 3 random seconds before playing again; disabling resets to the first sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISpriteAnimator : MonoBehaviour {

	public Image _image;
	public Sprite[] lookSprites;
	public float pauseTimer;
	public float waitTimer;
	public float frameStepTime = 0.2f;
	int framesToAnimate = 0;
	float internalPauseTimer;
	Sprite cachedSprite;
	bool animate = false;


	void OnEnable() {
		_image.sprite = lookSprites[0];
		internalPauseTimer = Time.time + pauseTimer + Random.Range(1f, 3f);
	}

	void OnDisable() {
		_image.sprite = lookSprites[0];
	}

	void Update() {
		if(!animate && internalPauseTimer < Time.time) {
			_image.sprite = lookSprites[0];
			framesToAnimate = 0;
			waitTimer = Time.time + frameStepTime;
			animate = true;
		}

		if(!animate) {
			return;
		}

		if(waitTimer < Time.time) {
			_image.sprite = lookSprites[framesToAnimate];
			framesToAnimate++;
			// With four sprites and a step of 0.2, frames 0 to 3 show over about 0.8 seconds
			// before the pause starts.
			if(framesToAnimate == lookSprites.Length) {
				animate = false;
				internalPauseTimer = Time.time + pauseTimer + Random.Range(1f, 3f);
			}
			waitTimer = Time.time + frameStepTime;
		}
	}
}
