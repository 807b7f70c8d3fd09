/*
 * A settings row driven by a SettingsButtonConfig. Populate stores the config and shows its label
 * key and icon. Each click runs the action, then asks the key callback again so a toggled label
 * updates.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UISettingsButton : MonoBehaviour {

	public RectTransform _transform;
	SettingsButtonConfig config;
	public LocalizationLabel_Format text;
	public Image icon;

	public void Populate(SettingsButtonConfig c) {
		config = c;
		text.PopulateText(config.keyCallback());
		// A null sprite hides the icon.
		icon.enabled = config.sprite != null;
		icon.overrideSprite = config.sprite;
	}

	public void OnClicked() {
		if(config.clickCallback != null) {
			config.clickCallback();
		}
		text.PopulateText(config.keyCallback());
	}
}

public struct SettingsButtonConfig {
	public Action clickCallback;
	public Sprite sprite;
	public localiseKeyCallback keyCallback;
	public delegate string localiseKeyCallback();

	public SettingsButtonConfig(Sprite s, Action callback, localiseKeyCallback keyCall) {
		sprite = s; 
		clickCallback = callback;
		keyCallback = keyCall;
	}
}
