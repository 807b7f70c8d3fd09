/*
 * Keeps a text label showing the saved coin string, refreshing it on enable and on each
 * coin-change event while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICurrentCoinDisplay : MonoBehaviour {

	public Text coinLabel;
	public RectTransform coinRect;

	void OnEnable() {
		UpdateText();
		GM.onCoinsModified += UpdateText;
	}

	void OnDisable() {
		// Unsubscribing keeps the static event from updating a disabled label.
		GM.onCoinsModified -= UpdateText;
	}

	public void UpdateText() {
		if(GM.inst == null || GM.inst.currentSaveData == null || coinLabel.text == null) {
			return;
		}
		coinLabel.text = GM.inst.currentSaveData.GetCointString();
	}

	void Reset() {
		if(coinLabel == null) {
			coinLabel = GetComponent<Text>();
		}
	}
}
