/*
 * Sends the Escape key, which Unity also raises for Android's back button, as CancelInput to the
 * focused UIContainer unless blockInput is set.
 */
using System.Collections;
using UnityEngine;

public class SprocketInputModule : MonoBehaviour {

	public static SprocketInputModule inst;

	public bool blockInput = false;

	void Awake() {
		inst = this;
	}

	void Update() {
		if(!blockInput && Input.GetKeyDown(KeyCode.Escape) && UIContainer.focused != null) {
			UIContainer.focused.CancelInput();
		}
	}

	public void BlockInputForSeconds(float time) {
		// Stopping the running block first lets a new call replace it: a 2 s block replaced after
		// 1 s by a 0.5 s one ends at 1.5 s. Realtime waiting also ends while timeScale is 0.
		StopAllCoroutines();
		StartCoroutine(BlockFor(time));
	}

	IEnumerator BlockFor(float time) {
		blockInput = true;
		yield return new WaitForSecondsRealtime(time);
		blockInput = false;
	}
}
