/*
 * Fills in the question and button labels, stores the callback and takes focus. Either answer
 * hides the root, goes back, and then reports true or false.
 */
using System;
using UnityEngine;

public class Panel_ConfirmPrompt : UIContainer {

	public static Panel_ConfirmPrompt inst = null;

	public GameObject root;
	public LocalizationLabel question;
	public LocalizationLabel yes;
	public LocalizationLabel no;

	Action<bool> callback;

	void Awake() {
		inst = this;
	}

	public void DisplayPrompt(string questionKey, string yesKey, string noKey, Action<bool> callback) {
		this.callback = callback;
		SetLabel(question, questionKey);
		SetLabel(yes, yesKey);
		SetLabel(no, noKey);
		root.SetActive(true);
		FocusOnThis();
	}

	void SetLabel(LocalizationLabel label, string key) {
		label.stringID = key;
		label.UpdateText();
	}

	public void OnClicked_Yes() {
		Close(true);
	}

	public void OnClicked_No() {
		Close(false);
	}

	void Close(bool state) {
		root.SetActive(false);
		UIContainer.ForceGoBack();
		// The callback runs last, after the prompt has already left focus.
		callback(state);
	}
}
