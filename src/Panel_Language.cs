/*
 * Language picker panel. On focus it disables the button for the current language, activates the
 * root and fades the canvas group in. On losing focus it fades out and deactivates the root half a
 * second later. Picking a language switches it through LocM and refreshes the buttons.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class Panel_Language : UIContainer {
	public static Panel_Language inst = null;

	void Awake() {
		Panel_Language.inst = this;
		Show(false, false);
	}

	public GameObject _root = null;
	public CanvasGroup _mainCanvasGroup = null;
	public UIKey[] languageButtons;

	protected override void OnGainedFocus(ContainerFocusReason reason) {
		base.OnGainedFocus(reason);
		SetButton();
		_root.SetActive(true);
		this.Show(true);
	}

	protected override void OnLostFocus(ContainerFocusReason reason) {
		base.OnLostFocus(reason);
		StartCoroutine(FadeAndClose());
	}

	IEnumerator FadeAndClose() {
		this.Show(false);
		// The 0.5 s wait matches the fade length used in Show, so the root is deactivated only
		// after the fade ends.
		yield return new WaitForSeconds(0.5f);
		_root.SetActive(false);
	}

	public void Show(bool state, bool instant = false) {
		this._mainCanvasGroup.SetCanvasAll(state, 0.5f);
	}

	private void SetButton() {
		string language = Language.CurrentLanguage().ToString().ToUpper();
		for (int i = 0; i < this.languageButtons.Length; i++) {
			// A button is disabled when its GameObject name contains the upper-cased language
			// name; for example, a current language of English matches a button whose name
			// contains ENGLISH.
			this.languageButtons[i].SetDisabled(this.languageButtons[i].gameObject.name.Contains(language));
		}
	}

	public void SetLanguageInt(int code) {
		SetLanguage((LanguageCode)code);
	}

	public void SetLanguage(LanguageCode code) {
		LocM.inst.SwitchLanguage(code);
		SetButton();
	}
}
