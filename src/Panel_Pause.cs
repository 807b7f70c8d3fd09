/*
 * Pause menu that freezes play by setting Time.timeScale to 0 on focus and restores it to 1 when
 * focus moves down the stack. On focus it sets the share text and requests a screenshot, which
 * fills the raw image through a callback. Resume runs a 3-2-1 countdown with input blocked, then
 * unpauses and pops the panel. Quit resets the game and pops it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Panel_Pause : UIContainer {
	public static Panel_Pause inst = null;

	void Awake() {
		Panel_Pause.inst = this;
	}

	public GameObject _root;
	public GameObject _countdownRoot;
	public Text countdownText;
	public RectTransform resumeRect;
	public GameObject buttonQuit;
	public RawImage screenshotImage;

	protected override void OnGainedFocus(ContainerFocusReason reason) {
		base.OnGainedFocus(reason);

		if (GM.inst.currentSaveData.NumRuns > 0) {
			buttonQuit.SetActive(true);
			// With the quit button shown, resume shifts 55 units left to sit beside it; after zero
			// runs it stays centred at x 0.
			resumeRect.anchoredPosition = new Vector2(-55f, -185f);
		} else {
			buttonQuit.SetActive(false);
			resumeRect.anchoredPosition = new Vector2(0f, -185f);
		}

		GM.inst.shareText.PopulateText("DJ_SHARE_MIDGAME");

		// The texture is assigned in PopulateScreenshot when the recorder calls back, not here.
		GM.inst.recorder.TakeScreenshotPaused(PopulateScreenshot);

		_root.SetActive(true);
		_countdownRoot.SetActive(false);
		Time.timeScale = 0f;
	}

	protected override void OnLostFocus(ContainerFocusReason reason) {
		base.OnLostFocus(reason);
		if(reason == ContainerFocusReason.FocusMovedDownStack) {
			_root.SetActive(false);
			Time.timeScale = 1f;
		}
	}

	public void PopulateScreenshot() {
		screenshotImage.texture = GM.inst.recorder.screenshot;
	}

	public void OnClickedResume() {
		StartCoroutine(Countdown());
	}

	IEnumerator Countdown() {
		_root.SetActive(false);
		_countdownRoot.SetActive(true);
		countdownText.text = "3";

		SprocketInputModule.inst.blockInput = true;

		// Realtime waits are needed because timeScale is still 0, so scaled waits would never
		// finish.
		yield return new WaitForSecondsRealtime(1f);
		countdownText.text = "2";
		yield return new WaitForSecondsRealtime(1f);
		countdownText.text = "1";
		yield return new WaitForSecondsRealtime(1f);

		_countdownRoot.SetActive(false);

		SprocketInputModule.inst.blockInput = false;
		GM.inst.isPaused = false;
		if(Character.PrimaryPlayer != null) {
			Character.PrimaryPlayer.inMenu = GM.inst.isPaused;
		}
		UIContainer.ForceGoBack();
	}

	public void OnClickedQuit() {
		_root.SetActive(false);
		_countdownRoot.SetActive(false);
		PlatformController.inst.ResetGame();
		UIContainer.ForceGoBack();
	}

	public void OnClickedShare() {
		GM.inst.recorder.Save();
		GM.inst.ShareScreenshot(false);
	}

	/// <summary>
	/// Cancel behaves like Resume, so backing out also goes through the countdown.
	/// </summary>
	protected override void OnCancel() {
		base.OnCancel();
		OnClickedResume();
	}
}
