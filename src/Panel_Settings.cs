/*
 * Builds the settings menu as a column of icon buttons. Each button is described by a
 * SettingsButtonConfig holding an icon, a click action and a callback that returns the
 * localisation key for the current state. Gaining focus rebuilds the list and shows the panel;
 * losing focus down the stack saves the game and fades the panel out. Click handlers toggle fields
 * in the game manager's shared save data and usually rebuild so the labels match.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public sealed class Panel_Settings : UIContainer {
	
	//The singleton instance
	public static Panel_Settings inst = null;
	
	/// <summary>
	/// When set by ToggleAdmin, Populate adds the frame-rate and reset-data buttons and spaces
	/// buttons more tightly.
	/// </summary>
	bool showAdmin = false;
	
	public GameObject _root;
	public CanvasGroup _mainCanvasGroup;
	public Text versionText;

	public void Show(bool state, bool instant=false) {
		_mainCanvasGroup.SetCanvasAll(state, 0.5f);
	}
	
	public UISettingsButton settingsButtonPrefab;
	public RectTransform settingsButtonParent;

	//System
	public Sprite languageSprite;
	public Sprite screenshakeSprite;
	public Sprite particlesSprite;
	public Sprite notificationsSprite;
	public Sprite shareSprite;

	public Sprite creditsSprite;
	public Sprite friendsSprite;
	public Sprite restorePurchaseSprite;
	public Sprite whatsNewSprite;
	public Sprite rateMeSprite;
	public Sprite tutorialSprite;
	public Sprite emptySprite;

	/// <summary>
	/// Pooled button instances; Populate reuses them by index and only instantiates when the pool
	/// is shorter than the config list.
	/// </summary>
	List<UISettingsButton> spawnedButtons = new List<UISettingsButton>();
	
	void Awake () {
		inst = this;
		Show(false, false);
	}
	
	protected override void OnGainedFocus(ContainerFocusReason reason) {
		base.OnGainedFocus(reason);
		Populate();
		_root.SetActive(true);
		Show(true, false);
	}

	public void Populate() {
		// The key lambdas capture d, so a label reads the SaveData object that was current when
		// Populate ran.
		SaveData d = GM.inst.currentSaveData;
		// The version text is built from fixed values and reads v1.31 s3.
		versionText.text = string.Format("v{0} s{1}", 1.31f, 3);
		List<SettingsButtonConfig> configs = new List<SettingsButtonConfig>();

		//Look up language
		configs.Add(new SettingsButtonConfig(languageSprite, OnClicked_Language, () => { return "LANGUAGE"; }));
		
		//Friends
		configs.Add(new SettingsButtonConfig(friendsSprite, OnClicked_ShowFriends, () => { return d.opt_friendsScores ? "FRIENDS_SCORES_ON" : "FRIENDS_SCORES_OFF"; }));
		
		//Credits
		configs.Add(new SettingsButtonConfig(creditsSprite, OnClicked_Credits, () => { return "CREDITS"; }));

		//Rate us
		if(GM.inst.currentSaveData.NumRuns > 2) {
			// The rate button only appears once more than two runs are recorded.
			configs.Add(new SettingsButtonConfig(rateMeSprite, OnClicked_RateUs, () => { return "RATE US"; }));
		}

		//Show our advanced settings
		if(showAdmin) {
			configs.Add(new SettingsButtonConfig(emptySprite, OnClicked_FPS, () => { return d.showFrameRate ? "FPS_ON" : "FPS_OFF"; }));
			configs.Add(new SettingsButtonConfig(emptySprite, OnClicked_DeleteData, () => { return "RESET_DATA"; }));
		}

		// The first button sits 23 units per button above the parent origin and each next one 67
		// lower, or 60 in admin mode; with four buttons they land at 92, 25, -42 and -109.
		float offsetY = configs.Count * 23;

		int index = 0;
		UISettingsButton b = null;
		foreach(SettingsButtonConfig c in configs) {
			// Pooled buttons past the current count keep their earlier state, so ToggleAdmin hides
			// all of them before rebuilding and only the new set shows.
			if(spawnedButtons.Count <= index) {
				b = Instantiate(settingsButtonPrefab, settingsButtonPrefab._transform.position, settingsButtonPrefab._transform.rotation, settingsButtonParent);
				b.gameObject.SetActive(true);
				b._transform.localScale = Vector3.one;
				spawnedButtons.Add(b);
			} else {
				b = spawnedButtons[index];
				b.gameObject.SetActive(true);
			}
			
			b._transform.anchoredPosition = new Vector2(0, offsetY);
			b.Populate(c);
			if(showAdmin) {
				offsetY -= 60;
			} else {
				offsetY -= 67;
			}
			++index;
		}
	}
	
	public void ToggleAdmin() {
		if(GM.inst.CheckAdmin()) {
			// Only acts when the game manager's admin check passes.
			showAdmin = !showAdmin;
			
			foreach(UISettingsButton b in spawnedButtons) {
				b.gameObject.SetActive(false);
			}
			Debug.Log("Show Admin? " + showAdmin);
			Populate();
		}
	}

	protected override void OnLostFocus(ContainerFocusReason reason) {
		//Only hide if we are actually taking the main menu off the screen
		
		base.OnLostFocus(reason);
		// Only a move down the stack saves and closes the panel; a move up leaves the root active.
		if(reason == ContainerFocusReason.FocusMovedDownStack) {
			
			GM.inst.SaveGame(true, true);
			StartCoroutine(FadeAndClose());
		}
	}
	
	/// <summary>
	/// The root is deactivated only after the 0.5-second fade that Show starts.
	/// </summary>
	IEnumerator FadeAndClose() {
		Show(false, false);
		yield return new WaitForSeconds(0.5f);
		_root.SetActive(false);
	}

	public void OnClicked_DeleteData() {
		Panel_ConfirmPrompt.inst.DisplayPrompt("DELETE_DATA", "YES", "NO", DeleteDataCallback);
	}
	
	void DeleteDataCallback(bool state) {
		if(state) {
			UIContainer.ClearContainerStack();
			GM.inst.currentSaveData = new SaveData();
			GM.inst.SaveGame(true, true);
			
			Application.LoadLevel("_Sandbox");
		}
	}
	
	public void OnClicked_FPS() {
		// Unlike the friends toggle, this change is not saved at once; the save on leaving the
		// panel down the stack stores it.
		GM.inst.currentSaveData.showFrameRate = !GM.inst.currentSaveData.showFrameRate;
		Populate();
	}

	public void OnClicked_ShowFriends() {
		GM.inst.currentSaveData.opt_friendsScores = !GM.inst.currentSaveData.opt_friendsScores;
		GM.inst.SaveGame(true, true);
		Populate();
	}

	public void OnClicked_Mute() {
		GM.inst.currentSaveData.opt_muteAudio = !GM.inst.currentSaveData.opt_muteAudio;
		
		if(GM.inst.currentSaveData.opt_muteAudio) {
			SM.inst.StopAllSound(false);
		} else {
			SM.inst.StartAllSound(); 
		}
		
		
		Populate();
	}
	
	public void OnClicked_Language() {
		Show(false, false);
		Panel_Language.inst.FocusOnThis();
	}

	public void OnClicked_Credits() {
		Show(false, false);
		Panel_Credits.inst.FocusOnThis();
	}

	public void OnClicked_RateUs() {
		Panel_RateUs.inst.FocusOnThis();
	}

	public void OnClicked_RestorePurchases() {
		Purchaser.inst.RestorePurchases();
	}

	public void OnClicked_Notifications() {
		Populate();
	}

	public void OnClicked_ConserveBattery() {
		GM.inst.currentSaveData.opt_conserveBattery = !GM.inst.currentSaveData.opt_conserveBattery;
		Populate();
		// Conserving battery caps the frame rate at 30, otherwise at 60.
		Application.targetFrameRate = GM.inst.currentSaveData.opt_conserveBattery ? 30 : 60;
	}

	public void OnClicked_ShareMode() {

	}
}
