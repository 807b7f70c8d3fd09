/*
 * A label pinned to the screen height of a world object. Setup binds a target and fades the label
 * in, and Toggle(false) clears it; a null target marks the marker free for reuse.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBestMarker : MonoBehaviour {

	public CanvasGroup bestCanvas;
	public RectTransform bestRect;
	public Text bestLabel;
	public Transform bestTarget;
	Vector3 pos;
	
	public void Setup(Transform target, string friendName) {			
		// A null target leaves the marker untouched and still free.
		if(target != null) {
			bestLabel.text = friendName;
			bestTarget = target;
			this.gameObject.SetActive(true);
			bestCanvas.alphaTo(0.5f, 1);
		}
	}
	
	public void Toggle(bool state) {
		if(state) {
		} else {
			bestTarget = null;
			bestCanvas.alpha = 0;
			this.gameObject.SetActive(false);
		}
	}

	void Update() {
		if(bestTarget != null && PlatformController.inst != null && PlatformController.inst.cam != null) {
			pos = PlatformController.inst.cam.WorldToScreenPoint(bestTarget.position);
			pos.z = 0;
			// Only y follows the target, divided by the canvas scale to turn screen pixels into
			// canvas units; x stays put.
			bestRect.anchoredPosition = new Vector3(bestRect.anchoredPosition.x, pos.y / UICanvasController.GetScale());
		}
	}

}
