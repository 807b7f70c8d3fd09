/*
 * Picks the width/height match on wake from the screen aspect ratio; a 1080x1920 screen gives
 * 0.5625, so 0.6.
 */
using UnityEngine;
using UnityEngine.UI;


public class UICanvasScaler : MonoBehaviour {

	public CanvasScaler _scaler;

	void Awake() {
		float screenRatio = (float)Screen.width / (float)Screen.height;
		if(screenRatio > 0.7F) {
			_scaler.matchWidthOrHeight = 0.45f;
		} else {
			_scaler.matchWidthOrHeight = 0.6f;
		}
	}
}
