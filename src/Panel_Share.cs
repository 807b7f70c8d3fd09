/*
 * Share panel. It activates its root on gaining focus and hides it when focus moves down the
 * stack. On click it sends a localised message and the recorder's saved file to the Android share
 * sheet.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Share : UIContainer {

	public static Panel_Share inst = null;
	public ShareContext currentShareContext = ShareContext.EndOfGame;
	public UIKey share;
	public Text progressText;
	public GameObject root;

	int frame = 0;
	float nextUpdate = 0;

	public enum ShareContext {
		EndOfGame,
		MidGame
	}

	void Awake() {
		inst = this;	
	}

	protected override void OnGainedFocus(ContainerFocusReason reason) {
		base.OnGainedFocus(reason);
		frame = 0;
		nextUpdate = 0;
		
		bool canShareNow = true;

		if(!canShareNow) {
			SetSaveProgress(1);
			share.gameObject.SetActive(true);
			share.SetDisabled(true);
			root.SetActive(true);
		} else {
			root.SetActive(true);
		}		
	}

	protected override void OnLostFocus(ContainerFocusReason reason) {
		base.OnLostFocus(reason);
		if(reason == ContainerFocusReason.FocusMovedDownStack) {
			root.SetActive(false);
		}
	}

	/// <summary>
	/// amount runs from 0 to 1: the share button shows only at exactly 1, otherwise a percentage
	/// shows, such as 0.425 becoming 42.5%.
	/// </summary>
	public void SetSaveProgress(float amount) {
		share.gameObject.SetActive(amount == 1);
		progressText.text = string.Format("{0:0.0}%", amount * 100);
		progressText.gameObject.SetActive(amount < 1);
	}

	public void OnClickedShare() {
		// This default text is replaced for both known share contexts.
		string body = "Digby died :(";
		if(currentShareContext == ShareContext.EndOfGame) {
			body = LocM.inst.GetLocalizedStringRaw("SHARE_DEATH");
		} else if(currentShareContext == ShareContext.MidGame) {
			body = LocM.inst.GetLocalizedStringRaw("SHARE_MIDGAME");
		}
		Android.ShareSheet.Share(body, GM.inst.recorder.SavePath);
	}
}
