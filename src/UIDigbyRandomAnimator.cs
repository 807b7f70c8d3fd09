/*
 * Idle face animation on unscaled time, so it keeps running while the game is paused. After 1 to 3
 * seconds on a look sprite, it rolls a number to double-blink, blink or switch to a random look.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDigbyRandomAnimator : MonoBehaviour {

	public Image _image;
	public Sprite[] lookSprites;
	public Sprite blinkSprite;
	public float switchTimer;
	public float waitTimer;
	bool blinking = false;
	bool dblBlinking = false;
	int blinkCount = 0;
	Sprite cachedSprite;

	void OnEnable() {
		_image.sprite = lookSprites[0];
		switchTimer = Time.unscaledTime + Random.Range(1f, 3f);
	}

	void Update() {
		// Both timers must pass: switchTimer holds a look sprite, while waitTimer times the short
		// blink frames.
		if(switchTimer < Time.unscaledTime && waitTimer < Time.unscaledTime) {
			int r = Random.Range(0, 100);

			// A roll of 81 to 99, 19 values out of 100, starts a double blink: blink, restore the
			// cached sprite, then blink again, with 0.05 to 0.1 seconds between steps.
			if(!dblBlinking && r > 80) {
				dblBlinking = true;
				blinkCount = 0;
				cachedSprite = _image.sprite != blinkSprite ? _image.sprite : lookSprites[0];
				_image.sprite = blinkSprite;
				waitTimer = Time.unscaledTime + 0.05f;
			} else if(dblBlinking) {
				if(blinkCount == 0) {
					_image.sprite = cachedSprite;
					waitTimer = Time.unscaledTime + 0.05f;
					blinkCount = 1;
				} else if(blinkCount == 1)	{
					_image.sprite = blinkSprite;
					waitTimer = Time.unscaledTime + 0.1f;
					blinkCount = 0;
					dblBlinking = false;
				}
			} else if(!blinking && r > 50) {
				blinking = true;
				_image.sprite = blinkSprite;
				waitTimer = Time.unscaledTime + 0.1f;
			} else {
				blinking = false;
				_image.sprite = lookSprites[Random.Range(0, lookSprites.Length)];
				switchTimer = Time.unscaledTime + Random.Range(1f, 3f);
			}
		}
	}
}
