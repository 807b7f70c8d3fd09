using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Panel_PreGame : UIContainer {

	public static Panel_PreGame inst;

	public GameObject root;

	[Header("UI Hoockups")]
	public CanvasGroup canvasMain;
	public CanvasGroup canvasLogo;
	public RectTransform logoRect;
	public CanvasGroup canvasMenu;
	public GameObject[] menuButtons;
	public CanvasGroup canvasCountdown;
	public GameObject shareButton;
	public GameObject shareButtonBounce;
	public GameObject[] customiseAnimators;
	public LocalizationLabel_Format bestScore;


	[Header("UI Shop")]
	public CanvasGroup canvasShop;
	public GameObject shopRoot;
	public LocalizationLabel_Format desc_Coins_Small;
	public LocalizationLabel_Format desc_Coins_Medium;
	public LocalizationLabel_Format desc_Coins_Large;
	public LocalizationLabel_Format info_PlusCoins;
	public CanvasGroup canvas_PlusCoins;

	[Header("UI Upsell")]
	public CanvasGroup canvasUpsell;
	public GameObject upsellRoot;

	[Header("UI Tutorial")]
	public CanvasGroup canvasTutorial;
	public CanvasGroup canvasTutorial_Tap;
	public CanvasGroup canvasIngameTute;

	private bool blockingForIngameTute = false;

	void Awake() {
		inst = this;
	}

	void Start() {
		MusicM.inst.SwitchState(MusicState.Menu);

		root.SetActive(true);
	}

	void OnEnable() {
		GM.onSocialStateChanged += GM_onSocialStateChanged;
	}

	void OnDisable() {
		GM.onSocialStateChanged -= GM_onSocialStateChanged;
	}

	void GM_onSocialStateChanged() {
		SetMenuButtons();
	}

	protected override void OnGainedFocus(ContainerFocusReason reason) {
		base.OnGainedFocus(reason);
		UIBlocker.inst.Show(false);
	}

	protected override void OnLostFocus(ContainerFocusReason reason) {
		base.OnLostFocus(reason);
	}

	private void SetCustomiseAnimators() {
		if (GM.inst == null || GM.inst.currentSaveData == null) {
			return;
		}

		for (int i = 0; i < this.customiseAnimators.Length; i++) {
			this.customiseAnimators[i].SetActive((GM.inst.currentSaveData.coinStash >= 25));
		}
	}

	public void ShowMenuButtons(bool state, float speed = 0f) {
		if (state) {
			SetMenuButtons();
			SetCustomiseAnimators();
			SprocketInputModule.inst.BlockInputForSeconds(0.5f);
		}
		Go.killAllTweensWithTarget(canvasMenu);
		canvasMenu.SetCanvasImportant(state, speed);
	}

	public void SetMenuButtons() {
		bool isAuthenticated = false;

#if UNITY_IOS
		isAuthenticated = UnityEngine.Social.localUser.authenticated;
#elif UNITY_ANDROID
		isAuthenticated = GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated;
		
#endif
		menuButtons[0].SetActive(false);
		menuButtons[1].SetActive(!isAuthenticated);
		menuButtons[2].SetActive(isAuthenticated);
	}

	public void ShowFirstBootLogo() {
		StartCoroutine(FirstBootLogo());
	}

	IEnumerator FirstBootLogo() {
		PlatformController.inst.rootTransform.position = new Vector3(0f, -10f, 0f);
		BounceLogo();
		yield return new WaitForSeconds(1.2f);
		while (!GM.inst.isLoaded) {
			yield return null;
		}
		UpdateBestScore();
		if (!GM.inst.currentSaveData.shuffleSkin) {
			PlatformController.inst._character = GameObject.Instantiate(TM.inst.GetPlayer(GM.inst.currentSaveData.CurrentPlayerSkin), PlatformController.inst.basePlatform);
		} else {
			PlatformController.inst._character = GameObject.Instantiate(TM.inst.GetRandomPlayer((PlayerSkin)GM.inst.currentSaveData.currentPSkin), PlatformController.inst.basePlatform);
		}

		PlatformController.inst._character._transform.localPosition = new Vector3(0f, 0.5f, 0f);
		yield return null;
		SM.inst.PlaySFX(SFXType.GO_GEMS_COINS_SLIDE_IN);
		Go.to(PlatformController.inst.rootTransform, 0.5f, new GoTweenConfig()
			.position(Vector3.zero, false)
			.setEaseType(GoEaseType.QuadOut)
			);

		yield return new WaitForSeconds(0.6f);
		Character.PrimaryPlayer.inMenu = true;
		Character.PrimaryPlayer.ShowTrails(true);
		if (GM.inst.currentSaveData.NumRuns > 0) {
			ShowMenuButtons(true, 0.5f);
			Panel_Score.inst.Hide();
		} else {
			inst.ShowTutorial(true);
		}

		base.FocusOnThis();
	}

	public void UpdateBestScore() {
		if (GM.inst.currentSaveData.best > 0) {
			if (GM.inst.beatBestScore && GM.inst.currentSaveData.NumRuns > 1) {
				bestScore.PopulateText("SCORE_YOUR_BEST_NEW", GM.inst.currentSaveData.best.ToString());
				bestScore.targetLabel.color = new Color(1f, 0.92f, 0f);
				SM.inst.PlaySFX(SFXType.PLAYER_BEATBESTDEPTH);
			} else {
				bestScore.PopulateText("SCORE_YOUR_BEST", GM.inst.currentSaveData.best.ToString());
				bestScore.targetLabel.color = Color.white;
			}
		} else {
			bestScore.PopulateRawText(string.Empty);
		}

		shareButton.SetActive(GM.inst.currentSaveData.best > 0 && GM.inst.hasScreenshot && GM.inst.currentSaveData.NumRuns > 1);
		shareButtonBounce.SetActive(shareButton.activeSelf && GM.inst.beatBestScore);
		shareButtonBounce.GetComponent<UIBounce>().isBouncing = shareButtonBounce.activeSelf;


		if (GM.inst.beatBestScore && !GM.inst.currentSaveData.hasAskedRateUs && !PlatformController.inst.didShowInterstitial) {
			GM.inst.currentSaveData.hasAskedRateUs = true;
			GM.inst.SaveGame(true, true);

			Panel_RateUs.inst.FocusOnThis();
		}
	}

	public void BounceLogo() {
		this.canvasLogo.alpha = 0f;
		this.logoRect.localScale = new Vector3(0.3f, 0.3f, 0.3f);

		Go.to(this.logoRect, 1f, new GoTweenConfig()
			.scale(new Vector3(0.75f, 0.75f, 0.75f), false)
			.setEaseType(GoEaseType.BackOut)
		);

		this.canvasLogo.alphaTo(0.6f, 1f);

		SM.inst.PlaySFX_Delay(SFXType.UI_MAIN_LOGO, 0.1f);
	}

	public void ShowMenu(bool show) {
		UpdateBestScore();
		this.BounceLogo();
		this.ShowMenuButtons(true, 0.5f);
		Panel_Score.inst.Hide();
	}

	public void ShowTutorial(bool show) {
		StartCoroutine(ShowTutorial_Now(show));
	}

	IEnumerator ShowTutorial_Now(bool show) {
		if (show) {
			this.canvasTutorial.SetCanvasImportant(true, 0.5f);
			yield return new WaitForSeconds(1f);
			this.canvasTutorial_Tap.SetCanvasImportant(true, 0.5f);
		} else {
			this.canvasTutorial.SetCanvasImportant(false, 0.5f);
			this.canvasTutorial_Tap.SetCanvasImportant(false, 0.5f);
		}

		yield return null;
	}

	public void OnClick_Begin() {
		Go.killAllTweensWithTarget(this.canvasLogo);
		this.canvasLogo.alphaTo(0.5f, 0f);
		this.ShowMenuButtons(false, 0.5f);
		PlatformController.inst.ShiftCamera(false, false);
		StartCoroutine(CountDownToBegin());

		PlatformController.inst.LoadFriends();
		GM.inst.NotifyCoinsModified();
		GM.inst.beatBestScore = false;
		SM.inst.PlaySFX(SFXType.UI_TAP_START);
	}

	public void OnClick_BeginTutorial() {
		ShowInGameTutorial(true);

		this.canvasLogo.alphaTo(0.5f, 0f);
		this.ShowMenuButtons(false, 0.5f);
		PlatformController.inst.ShiftCamera(false, false);
		PlatformController.inst.isTutorial = true;
		StartCoroutine(CountDownToBegin());
		GM.inst.beatBestScore = false;
		ShowTutorial(false);
		SM.inst.PlaySFX(SFXType.UI_TAP_START);
	}

	public void ShowInGameTutorial(bool show) {
		if (show) {
			this.canvasIngameTute.SetCanvasImportant(true, 0f);
		} else {
			this.canvasIngameTute.SetCanvasImportant(false, 0.5f);
		}
		blockingForIngameTute = show;
	}

	IEnumerator CountDownToBegin() {
		MusicM.inst.SetEscalation(0, true);
		this.canvasCountdown.alphaTo(0.33f, 1f);

		yield return new WaitForSeconds(1.2f);

		while (blockingForIngameTute) {
			yield return null;
		}

		this.canvasCountdown.alphaTo(0.5f, 0f);

		PlatformController.inst.SetInitialPlatform();

		Character.PrimaryPlayer.Begin();
		PlatformController.inst.isReady = true;
	}

	public void OnClick_Customise() {
		UIBlocker.inst.Show(true);
		Panel_Customisation.inst.FocusOnThis();
	}

	public void OnClick_Settings() {
	}

	public void OnClick_Share() {
		GM.inst.ShareScreenshot(true);
	}

	public void OnClick_OpenLeaderboards_iOS() {
		Social.ShowLeaderboardUI();
	}

	public void OnClick_Google_Signin() {
		GM.inst.ToggleGooglePlayGames();
	}

	public void OpenGoogleLeaderboards() {
		GM.inst.TryOpenGoogleLeaderboards();
	}

	public void OpenGoogleAchievements() {
		GM.inst.TryOpenGoogleAchievements();
	}

	public void OnShow_Upsell() {
		this.canvasShop.SetCanvasImportant(false, 0.5f);
		this.ShowMenuButtons(false, 0f);
		this.canvasLogo.SetCanvas(false, 0.5f);

		this.canvasUpsell.SetCanvasImportant(true, 0.5f);
		upsellRoot.SetActive(true);
	}

	public void OnClose_Upsell() {
		this.canvasUpsell.SetCanvasImportant(false, 0.5f);
		this.ShowMenuButtons(true, 0f);
		this.canvasLogo.SetCanvas(true, 0.5f);
		PlatformController.inst.showingFirstInterstitial = false;
	}

	public void OnClick_Shop() {
		this.desc_Coins_Small.PopulateText("IAP_COINS", Purchaser.SMALL_PACK_VALUE.ToString());
		this.desc_Coins_Medium.PopulateText("IAP_COINS", Purchaser.MEDIUM_PACK_VALUE.ToString());
		this.desc_Coins_Large.PopulateText("IAP_COINS", Purchaser.LARGE_PACK_VALUE.ToString());

		this.canvasShop.SetCanvasImportant(true, 0.5f);
		this.ShowMenuButtons(false, 0f);
		this.canvasLogo.SetCanvas(false, 0.5f);

		shopRoot.SetActive(true);

	}
	public void OnClick_Shop_Close() {
		this.canvasShop.SetCanvasImportant(false, 0.5f);
		this.ShowMenuButtons(true, 0f);
		this.canvasLogo.SetCanvas(true, 0.5f);
	}

	public void OnClick_Shop_WatchAd() {
		AdManager.inst.PlayVideoAd(AdTimerType.GetCoins, WatchAd_Complete);
	}

	public void WatchAd_Complete(bool success) {
		if (success) {
			GM.inst.currentSaveData.AddCoins(10);
			PlatformController.inst.SpawnBunchoCoins(10);
			GM.inst.SaveGame(true, true);
			ShowPlusCoins(10);
		}
	}

	public void OnClick_BuyCoins(int size) {
		Purchaser.inst.BuyProduct((IAPItem)size, OnPurchaseComplete);
	}

	public void OnClicked_BuyRemoveAds() {
		Purchaser.inst.BuyProduct(IAPItem.RemoveAds, OnPurchaseComplete);
		PlatformController.inst.showingFirstInterstitial = false;
	}

	private void OnPurchaseComplete(IAPResults result, IAPItem item) {
		if (result == IAPResults.SUCCESS) {
			Debug.LogWarning("Successfully bought " + item);
			switch (item) {
				case (IAPItem.RemoveAds):
					break;
				case (IAPItem.CoinPackSmall):
					PlatformController.inst.SpawnBunchoCoins(30);
					ShowPlusCoins(Purchaser.SMALL_PACK_VALUE);
					break;
				case (IAPItem.CoinPackMedum):
					PlatformController.inst.SpawnBunchoCoins(50);
					ShowPlusCoins(Purchaser.MEDIUM_PACK_VALUE);
					break;
				case (IAPItem.CoinPackLarge):
					PlatformController.inst.SpawnBunchoCoins(80);
					ShowPlusCoins(Purchaser.LARGE_PACK_VALUE);
					break;
				default:
					break;
			}
		} else {
			Debug.LogError("Faled to buy " + item);
		}
	}

	public void ShowPlusCoins(int value) {
		StartCoroutine(ShowPlusCoins_Now(value));
	}

	IEnumerator ShowPlusCoins_Now(int value) {
		this.info_PlusCoins.PopulateText("PLUS_COINS", value.ToString());
		this.canvas_PlusCoins.gameObject.SetActive(true);
		this.canvas_PlusCoins.SetCanvas(true, 0.5f);
		yield return new WaitForSeconds(3f);
		this.canvas_PlusCoins.SetCanvas(false, 0.5f);
		yield return new WaitForSeconds(1f);
		this.canvas_PlusCoins.gameObject.SetActive(false);
	}

	protected override void OnCancel() {
		base.OnCancel();
		if (this.canvasShop.alpha == 1f) {
			OnClick_Shop_Close();
		}
	}

	void OnApplicationPause(bool pause) {
		if (!pause) {
			this.SetMenuButtons();
			StartCoroutine(PauseDelay());
		}
	}

	IEnumerator PauseDelay() {
		yield return null;
		yield return null;
		SetMenuButtons();
#if UNITY_ANDROID
		GM.signedIntoGooglePlay = GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated;
#endif
	}
}
