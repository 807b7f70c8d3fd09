/*
 * Enabled labels sit in a static list so LocM can refresh them all together; each label writes its
 * looked-up string into its Text. A label enabled before LocM wakes waits for the UpdateAll in
 * LocM's Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LocalizationLabel : MonoBehaviour {

	static List<LocalizationLabel> live = new List<LocalizationLabel>();

	public string stringID;
	public Text targetLabel;

	void Awake() {
		if(targetLabel == null) {
			targetLabel = GetComponent<Text>();
		}
	}

	void OnEnable() {
		live.Add(this);
		if(LocM.inst != null) {
			UpdateText();
		}
	}

	void OnDisable() {
		live.Remove(this);
	}

	public static void UpdateAll() {
		foreach(LocalizationLabel l in live) {
			l.UpdateText();
		}
	}

	public virtual void UpdateText() {
		SetText(LocM.inst.GetLocalizedStringRaw(stringID));
	}

	protected void SetText(string text) {
		// Also covers SetText being called before Awake has run.
		if(targetLabel == null) {
			targetLabel = GetComponent<Text>();
		}
		targetLabel.text = text;
	}
}
