/*
 * Slide-up panel linking to other games' store pages. On focus it clears the record-camera option,
 * sets the icons, activates the root, fades in and tweens the content from y -350 up to 50. Losing
 * focus animates it back down only when focus moved down the stack. It then saves and deactivates
 * the root after 0.6 s.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Panel_MoreGames : UIContainer {

	public static Panel_MoreGames inst = null;

	void Awake() {
		Panel_MoreGames.inst = this;
		// Starts at the same off-screen y of -350 that the close tween uses, so the first open
		// also slides in from below.
		content.anchoredPosition = new Vector2(0f, -350f);
	}

	public GameObject _root = null;
	public RectTransform content;
	public CanvasGroup contentCanvas;
	public Sprite[] storeIcons;

	public Image iconOutfolded;
	public Image iconCubemen;
	public Image iconDigbyJump;

	protected override void OnGainedFocus(ContainerFocusReason reason) {
		GM.inst.currentSaveData.opt_recordCamera = false;
		UpdateStoreIcons();
		base.OnGainedFocus(reason);
		_root.SetActive(true);
		contentCanvas.SetCanvasAll(true, 0.5f);
		// Killing running tweens first stops an unfinished close tween from fighting the open
		// tween.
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

	public void UpdateStoreIcons() {
		// All three icons use index 1, so storeIcons needs at least two entries.
		iconOutfolded.sprite = storeIcons[1];
		iconCubemen.sprite = storeIcons[1];
		iconDigbyJump.sprite = storeIcons[1];
	}

	public void OnClick_Cubemen() {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.cubemen");
	}

	public void OnClick_Outfolded() {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.outfolded");
	}

	public void OnClick_DigbyJump() {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.digbyjump");
	}

	public void OnClick_DigbyForever() {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.digbyforever");
	}

	IEnumerator WaitAndClose() {
		GM.inst.SaveGame(true, true);
		float t = 0.6f;

		// Counting down with unscaledDeltaTime lets the close finish even when Time.timeScale is
		// 0.
		while (t > 0f) {
			t -= Time.unscaledDeltaTime;
			yield return null;
		}

		_root.SetActive(false);
	}
}
