/*
 * Static helpers that find the object named Canvas once and cache its RectTransform. Screen width
 * and height are converted to canvas units by dividing by the canvas's x scale. GetScale also logs
 * that scale the first time it is called.
 */
using UnityEngine;

public class UICanvasController : MonoBehaviour {

	public static RectTransform canvasRect = null;
	public static bool hasPrintedScale = false;

	static public float GetWidth() {
		if(canvasRect == null) {
			canvasRect = GameObject.Find("Canvas").GetComponent<RectTransform>();
		}
		return Screen.width / canvasRect.localScale.x;
	}
	
	static public float GetHeight() {
		if(canvasRect == null) {
			canvasRect = GameObject.Find("Canvas").GetComponent<RectTransform>();
		}
		return Screen.height / canvasRect.localScale.x;
	}

	static public float GetScale() {
		if(canvasRect == null) {
			canvasRect = GameObject.Find("Canvas").GetComponent<RectTransform>();
		}

		if(!hasPrintedScale) {
			hasPrintedScale = true;
			Debug.LogWarning("*** SCALE: " + canvasRect.localScale.x);
		}

		return canvasRect.localScale.x;
	}
}
