/*
 * Recording-options panel with the same slide and fade as the other pop-ups. The content tweens
 * from y -350 to 50 on focus and back when focus moves down the stack, then the game saves and the
 * root is deactivated after 0.6 s of unscaled time. Its buttons change the record mode, microphone
 * and camera options in the save data and relabel the localized texts through UpdateText.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Prime31;

public class Panel_ReplayKit : UIContainer {

	public static Panel_ReplayKit inst = null;

	void Awake() {
		Panel_ReplayKit.inst = this;
		content.anchoredPosition = new Vector2(0f, -350f);
	}

	public GameObject _root;
	public RectTransform content;
	public CanvasGroup contentCanvas;
	public LocalizationLabel modeButtonText;
	public LocalizationLabel modeDescText;
	public LocalizationLabel micButtonText;
	public LocalizationLabel statusText;

	protected override void OnGainedFocus(ContainerFocusReason reason) {
		// Camera recording is reset to off each time the panel opens.
		GM.inst.currentSaveData.opt_recordCamera = false;
		UpdateText();
		base.OnGainedFocus(reason);
		_root.SetActive(true);
		contentCanvas.SetCanvasAll(true, 0.5f);
		Go.killAllTweensWithTarget(content);
		Go.to(content, 0.33f, new GoTweenConfig()
			.anchoredPosition(new Vector2(0f, 50f))
			.setEaseType(GoEaseType.QuadOut)
		);
	}

	protected override void OnLostFocus(ContainerFocusReason reason) {
		base.OnLostFocus(reason);
		if(reason == ContainerFocusReason.FocusMovedDownStack) {
			contentCanvas.SetCanvasAll(false, 0.5f);
			Go.killAllTweensWithTarget(content);
			Go.to(content, 0.33f, new GoTweenConfig()
				.anchoredPosition(new Vector2(0f, -350f))
				.setEaseType(GoEaseType.QuadOut)
			);
			StartCoroutine(WaitAndClose());
		}
	}

	public void OnClicked_Mode() {
		// The mode cycles through 0, 1 and 2 and wraps; for example, 2 increments to 3 and is
		// reset to 0.
		GM.inst.currentSaveData.opt_recordMode++;
		if(GM.inst.currentSaveData.opt_recordMode > 2) {
			GM.inst.currentSaveData.opt_recordMode = 0;
		}
		UpdateText();
	}

	private void UpdateText() {
		// A mode matching none of the three branches keeps the previous label IDs but still
		// refreshes them below.
		if(GM.inst.currentSaveData.RecordMode == RecordMode.Manual) {
			modeButtonText.stringID = "RK_MANUAL";
			modeDescText.stringID = "RK_MANUAL_DESC";
		} else if(GM.inst.currentSaveData.RecordMode == RecordMode.Auto) {
			modeButtonText.stringID = "RK_AUTO";
			modeDescText.stringID = "RK_AUTO_DESC";
		} else if (GM.inst.currentSaveData.RecordMode == RecordMode.Broadcast) {
			modeButtonText.stringID = "RK_BROADCAST";
			modeDescText.stringID = "RK_BROADCAST_DESC";
		}
		modeButtonText.UpdateText();
		modeDescText.UpdateText();
		micButtonText.stringID = GM.inst.currentSaveData.opt_recordMic ? "RK_MIC_ON" : "RK_MIC_OFF";
		micButtonText.UpdateText();

		UpdateStatus();
	}

	/// <summary>
	/// Called every 0.1 s by the button controller, so the status label keeps tracking current
	/// state.
	/// </summary>
	public void UpdateStatus() {
		this.statusText.UpdateText();
	}

	public void OnClicked_Record() {
	}

	private void BroadcastCallback(bool success, string error) {
		Debug.LogError("Start : " + success + ", error : `" + error + "`");
	}

	public void OnClicked_Mic() {
		GM.inst.currentSaveData.opt_recordMic = !GM.inst.currentSaveData.opt_recordMic;
		UpdateText();
	}

	public void OnClicked_Cam() {
		GM.inst.currentSaveData.opt_recordCamera = !GM.inst.currentSaveData.opt_recordCamera;
		UpdateText();
	}

	/// <summary>
	/// Uses unscaled time so the close still completes when timeScale is 0.
	/// </summary>
	IEnumerator WaitAndClose() {
		GM.inst.SaveGame(true, true);
		float t = 0.6f;

		while (t > 0f) {
			t -= Time.unscaledDeltaTime;
			yield return null;
		}

		_root.SetActive(false);
	}

	public void ShowPreview() {
	}
}
