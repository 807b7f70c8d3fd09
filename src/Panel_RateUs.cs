/*
 * Rate-us prompt. On focus it fades its canvas from 0 to 1 over 0.25 s, and on losing focus it
 * fades out and then deactivates the root. Ok notifies GM before closing. Both buttons deactivate
 * the root at once and pop the panel with ForceGoBack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Panel_RateUs : UIContainer {
	public static Panel_RateUs inst = null;

	void Awake() {
		Panel_RateUs.inst = this;
	}

	public GameObject _root;
	public CanvasGroup _canvasGroup;

	protected override void OnGainedFocus(ContainerFocusReason reason) {
		base.OnGainedFocus(reason);
		_canvasGroup.alpha = 0f;
		_root.SetActive(true);
		_canvasGroup.alphaTo(0.25f, 1f);
	}

	protected override void OnLostFocus(ContainerFocusReason reason) {
		base.OnLostFocus(reason);
		StartCoroutine(WaitAndClose(0.25f));
	}

	IEnumerator WaitAndClose(float time) {
		_canvasGroup.alphaTo(time, 0f);
		yield return new WaitForSeconds(time);
		_root.SetActive(false);
	}


	public void OnClicked_Ok() {
		GM.inst.OnClickedRateUs();
		Close(true);
	}

	public void OnClicked_Cancel() {
		Close(false);
	}

	void Close(bool state) {
		_root.SetActive(false);
		UIContainer.ForceGoBack();
	}

}
