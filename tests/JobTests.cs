using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine.UI;
using UnityEngine;
using Xunit;

// One short test a job of shared/JOBS.md, driven as the host drives the game.
public class JobTests {
	const string Begin = "click Panel_PreGame.OnClick_Begin";
	// Seed 11: the double jump at the start takes the first coin and lands on the first platform.
	static readonly string[] CoinAndLanding = { Begin, "wait 1.3", "tap", "wait 0.6", "tap", "wait 1.7" };

	[Fact]
	public void Job01_BootsANewPlayerToTheTutorialPromptAndALaterOneToTheMenu() {
		Game.Boot();
		string screen = Game.Run("show");
		Assert.Contains("focused: Panel_PreGame", screen);
		Assert.Contains("[canvasTutorial]", screen);
		Assert.DoesNotContain("[canvasMenu]", screen);
		Assert.Equal(new Vector3(0, -5.5f, 0), Character.PrimaryPlayer._rigidBody.position);

		Game.BootWith(save => { save.NumRuns = 1; save.scoreContainer.LogStat(7); });
		screen = Game.Run("show");
		Assert.Contains("[canvasMenu]", screen);
		Assert.Contains("bestScore: BEST 7", screen);
	}

	[Fact]
	public void Job02_ARunScoresTakesCoinsEndsAndIsSaved() {
		Game.Boot(11);
		Game.Run(CoinAndLanding);
		Game.Run("click Panel_PreGame.OnClick_Google_Signin");
		string screen = Game.Run("show");
		Assert.Contains("_score: 1", screen);
		Assert.Contains("_coins: 1", screen);
		Assert.Contains(AudioSource.played, s => s.StartsWith("COIN_COLLECT"));
		Assert.True(Platform.current.groundDust[1].isPlaying);
		Assert.Equal(0, Game.Save.playerStats.GetCount(PlayerStat.SMALL_PLATS)); // the platform is two wide

		Game.Run("wait 6");
		Assert.True(PlatformController.inst.isDead || !PlatformController.inst.isReady);
		screen = Game.Run("show");
		Assert.Contains("focused: Panel_RateUs", screen);
		Assert.Contains("bestScore: BEST 1", screen);
		Assert.Contains("\"coinStash\":1", Game.SaveFile);
		Assert.Equal(1, Game.Save.NumRuns);
		Assert.Equal(1, PlayGamesPlatform.Instance.leaderboards[GPGSIds.leaderboard_best_height][0].value);
		Assert.Equal(1, PlayGamesPlatform.Instance.leaderboards[GPGSIds.leaderboard_most_coins_collected_in_a_run][0].value);
	}

	[Fact]
	public void Job03_TheTutorialRunWaitsForTheTutorialAndShowsTheDoubleJumpHint() {
		Game.Boot();
		Game.Run("click Panel_PreGame.OnClick_BeginTutorial", "wait 2");
		Assert.Contains("[canvasIngameTute]", Game.Run("show"));
		Assert.False(PlatformController.inst.isReady);

		Game.Run("click Panel_PreGame.ShowInGameTutorial false", "wait 0.2");
		Assert.True(PlatformController.inst.isReady);
		Game.Run("tap");
		Assert.True(Panel_Score.inst.dblJumpMessage.activeSelf);
		Game.Run("wait 0.3", "tap");
		Assert.False(Panel_Score.inst.dblJumpMessage.activeSelf);
	}

	[Fact]
	public void Job04_ScoreMarkersStandAtTheScoresAndPassingOneShowsProgress() {
		Game.Boot(11, before: () => {
			PlayGamesPlatform.Instance.localUser.authenticated = true;
			PlayGamesPlatform.Instance.leaderboards[GPGSIds.leaderboard_best_height] = new List<PlayGamesScore> {
				new PlayGamesScore { userID = "ann", userName = "Ann", value = 1 } };
		});
		Game.Run(Begin, "wait 1");
		UIBestMarker friend = Panel_Score.inst.markers.Single();
		Assert.Equal("Ann", friend.bestLabel.text);
		Assert.Equal(-4.5f, friend.bestTarget.position.y);
		Assert.Equal(-5.5f, Panel_Score.inst.markerPlayer.bestTarget.position.y);
		Assert.False(PlatformController.inst.scoreTrigger.display.activeSelf);

		Game.Run("wait 0.3", "tap", "wait 0.6", "tap", "wait 1.7");
		Assert.Equal(1, PlatformController.inst.score);
		Assert.True(PlatformController.inst.scoreTrigger.display.activeSelf);
		Assert.Null(Panel_Score.inst.markerPlayer.bestTarget);
		Assert.NotNull(friend.bestTarget);

		Game.Run("wait 0.6", "tap", "wait 2.2", "tap", "wait 2");
		Assert.Equal(3, PlatformController.inst.score);
		Assert.Null(friend.bestTarget);
		Assert.True(PlatformController.inst.scoreTrigger.display.activeSelf);
		Assert.Equal(-4.5f, PlatformController.inst.scoreTrigger.root.position.y);
	}

	[Fact]
	public void Job05_PauseStopsTimeResumeCountsDownAndQuitEndsTheRun() {
		Game.Boot();
		Game.Run(Begin, "wait 1.5", "click Panel_Score.Pausegame");
		Assert.Equal("Panel_Pause", UIContainer.focused.name);
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(Panel_Pause.inst.screenshotImage.texture);
		Game.Run("click Panel_Pause.OnClickedResume", "wait 2");
		Assert.Contains("countdownText: 1", Game.Run("show"));
		Game.Run("wait 1.1");
		Assert.Equal("Panel_PreGame", UIContainer.focused.name);
		Assert.Equal(1f, Time.timeScale);

		Game.Run("background");
		Assert.Equal("Panel_Pause", UIContainer.focused.name);
		Game.Run("key Escape", "wait 3.1");
		Assert.Equal(1f, Time.timeScale);

		Game.Run("key Escape");
		Assert.Equal("Panel_Pause", UIContainer.focused.name);
		Game.Run("click Panel_Pause.OnClickedQuit", "wait 1");
		Assert.Equal("Panel_PreGame", UIContainer.focused.name);
		Assert.False(PlatformController.inst.isReady);
		Assert.Contains("[canvasMenu]", Game.Run("show"));
	}

	[Fact]
	public void Job06_ShareShowsTheEndOfGameTextAfterARunAndTheMidGameTextFromPause() {
		Game.BootWith(save => { save.NumRuns = 1; save.scoreContainer.LogStat(5); });
		Game.Run(Begin, "wait 10");
		Assert.True(Panel_PreGame.inst.shareButton.activeSelf);
		Assert.True(File.Exists(Path.Combine(Game.Folder, "screenshot.png")));
		Game.Run("click Panel_PreGame.OnClick_Share");
		Assert.Equal(Panel_Share.ShareContext.EndOfGame, Panel_Share.inst.currentShareContext);
		Assert.Contains("shareText: " + LocM.inst.GetLocalizedStringRaw(GM.inst.shareText.stringID), Game.Run("show"));
		Assert.StartsWith("SHARE_", GM.inst.shareText.stringID);
		Game.Run("click Panel_Share.OnClickedShare");
		Assert.True(Game.Logged("Share: " + LocM.inst.GetLocalizedStringRaw("SHARE_DEATH") + " + " + Path.Combine(Game.Folder, "screenshot.png")));

		Game.Run("back", "wait 0.6", Begin, "wait 1.5", "click Panel_Score.Pausegame", "click Panel_Pause.OnClickedShare");
		Assert.Equal(Panel_Share.ShareContext.MidGame, Panel_Share.inst.currentShareContext);
		Assert.Contains("shareText: SHARE YOUR RUN", Game.Run("show"));
	}
	[Fact]
	public void Job07_CustomiseBuysAndSelectsFromTheCarousels() {
		Game.BootWith(save => { save.NumRuns = 1; save.coinStash = 30; });
		Game.Run("wait 0.6", "click Panel_PreGame.OnClick_Customise", "wait 0.5");
		string screen = Game.Run("show");
		Assert.Contains("themeNameText: CLASSIC", screen);
		Assert.Contains("playerNameText: DIGBY", screen);
		Assert.Contains("trailNameText: CLASSIC TRAIL", screen);

		Game.Run("swipe 650 200 50 200", "wait 0.5");
		Assert.Contains("themeNameText: CRATES", Game.Run("show"));
		Game.Run("click Panel_Customisation.OnClickedBuyTheme");
		Assert.Equal(5, Game.Save.coinStash);
		Assert.Equal(ThemeTypes.Crate, Game.Save.CurrentTheme);
		Assert.Equal(ThemeTypes.Crate, TM.inst.current.themType);
		Game.Run("click Panel_Customisation.CycleDirectionTheme 1", "wait 0.5");
		Assert.Equal(-2 * Panel_Customisation.inst.themeSpacing, Panel_Customisation.inst.themePreviewRoot.localPosition.x);

		Game.Run("click Panel_Customisation.CycleDirectionSkin 1", "wait 0.5", "click Panel_Customisation.OnClickedBuyPlayer");
		Assert.Equal("ROBO DIGBY", Panel_Customisation.inst.playerNameText.targetLabel.text);
		Assert.Equal(-Panel_Customisation.inst.playerSpacing, Panel_Customisation.inst.playerPreviewRoot.localPosition.x);
		Assert.Equal(5, Game.Save.coinStash);
		Assert.False(Game.Save.DoesOwnSkin(PlayerSkin.Robot));

		Game.Run("swipe 650 1000 50 1000", "wait 0.5", "swipe 650 1000 50 1000", "wait 0.5");
		Assert.Contains("playerNameText: RANDOM", Game.Run("show"));
		Game.Run("click Panel_Customisation.OnClickedSelectPlayer");
		Assert.True(Game.Save.shuffleSkin);
		Game.Run("click Panel_Customisation.CycleDirectionSkin -1", "wait 0.5");
		Assert.Equal("NINJA DIGBY", Panel_Customisation.inst.playerNameText.targetLabel.text);
		Assert.Equal(-2 * Panel_Customisation.inst.playerSpacing, Panel_Customisation.inst.playerPreviewRoot.localPosition.x);

		Game.Run("click Panel_Customisation.OpenStore 1");
		Assert.True(Game.Logged("OpenURL: https://play.google.com/store/apps/details?id=com.example.digbyforever"));
		Game.Run("click Panel_Customisation.Close", "wait 0.6");
		Assert.Equal("Panel_PreGame", UIContainer.focused.name);
		Assert.Contains("\"shuffleSkin\":true", Game.SaveFile);
	}

	[Fact]
	public void Job08_TheShopListsPacksBillingAnswersUnpaidAndAnAdGivesTenCoins() {
		Game.BootWith(save => save.NumRuns = 1);
		Game.Run("wait 0.6", "click Panel_PreGame.OnClick_Shop", "wait 0.5");
		string screen = Game.Run("show");
		Assert.Contains("[canvasShop]", screen);
		Assert.Contains("desc_Coins_Small: 100 COINS", screen);
		Assert.Contains("desc_Coins_Large: 1000 COINS", screen);

		Game.Run("click Panel_PreGame.OnClick_BuyCoins 1", "click Panel_PreGame.OnClicked_BuyRemoveAds");
		Assert.True(Game.Logged("Billing: coins_small unpaid"));
		Assert.Equal(0, Game.Save.coinStash);
		Assert.False(Game.Save.opt_removeAds);

		Game.Run("click Panel_PreGame.OnClick_Shop_WatchAd", "wait 1");
		Assert.Equal(10, Game.Save.coinStash);
		Assert.Contains("info_PlusCoins: +10 COINS", Game.Run("show"));
		Game.Run("click Panel_PreGame.OnClick_Shop_Close", "wait 0.6");
		Assert.DoesNotContain("[canvasShop]", Game.Run("show"));
	}

	[Fact]
	public void Job09_SettingsToggleOptionsAndResetDataAsksFirst() {
		Game.BootWith(save => { save.NumRuns = 3; save.coinStash = 40; });
		Game.Run("wait 0.6", "click Panel_Settings.FocusOnThis", "wait 0.6");
		string screen = Game.Run("show");
		Assert.Contains("text: FRIENDS' SCORES: ON", screen);
		Assert.Contains("text: RATE US", screen);
		Assert.DoesNotContain("RESET DATA", screen);

		Game.Run("click UISettingsButton#1.OnClicked");
		Assert.Contains("text: FRIENDS' SCORES: OFF", Game.Run("show"));
		Assert.Contains("\"opt_friendsScores\":false", Game.SaveFile);
		Billing.BillingStore.AnswerPaid(true);
		Billing.BillingStore.Purchase("remove_ads", paid => { });
		Game.Run("click Panel_Settings.OnClicked_Mute", "click Panel_Settings.OnClicked_ConserveBattery", "click Panel_Settings.OnClicked_RestorePurchases");
		Assert.True(Game.Save.opt_removeAds);
		Assert.True(Game.Save.opt_muteAudio);
		Assert.Equal(30, Application.targetFrameRate);

		Game.Run("click Panel_Settings.ToggleAdmin");
		Assert.Contains("text: FPS: OFF", Game.Run("show"));
		Game.Run("click UISettingsButton#5.OnClicked");
		Assert.Contains("question: DELETE ALL YOUR DATA?", Game.Run("show"));
		Game.Run("click Panel_ConfirmPrompt.OnClicked_No");
		Assert.Equal("Panel_Settings", UIContainer.focused.name);
		Assert.Equal(40, Game.Save.coinStash);

		Game.Run("click UISettingsButton#5.OnClicked", "click Panel_ConfirmPrompt.OnClicked_Yes", "wait 3");
		Assert.Equal(0, Game.Save.coinStash);
		Assert.Contains("[canvasTutorial]", Game.Run("show"));

		Game.Run("click Panel_Settings.FocusOnThis", "wait 0.6", "back", "wait 0.6");
		Assert.Equal("Panel_PreGame", UIContainer.focused.name);
		Assert.False(Panel_Settings.inst._root.activeSelf);
	}

	[Fact]
	public void Job10_ChoosingALanguageChangesEveryLabelAndDisablesItsButton() {
		Game.BootWith(save => save.NumRuns = 1);
		Game.Run("wait 0.6", "click Panel_Settings.FocusOnThis", "wait 0.6", "click UISettingsButton#0.OnClicked", "wait 0.6");
		Assert.Equal("Panel_Language", UIContainer.focused.name);
		Assert.True(Panel_Language.inst.languageButtons.Single(b => b.name == "Button_EN").disabled);

		Game.Run("click Panel_Language.SetLanguageInt 1");
		Assert.True(Panel_Language.inst.languageButtons.Single(b => b.name == "Button_ES").disabled);
		Assert.False(Panel_Language.inst.languageButtons.Single(b => b.name == "Button_EN").disabled);
		Game.Run("back", "wait 0.6");
		string screen = Game.Run("show");
		Assert.Contains("text: IDIOMA", screen);
		Assert.Contains("text: CRÉDITOS", screen);

		Game.Boot(folder: Game.Folder);
		Assert.Contains("text: IDIOMA", Game.Run("wait 0.6", "click Panel_Settings.FocusOnThis", "wait 0.6", "show"));
	}

	[Fact]
	public void Job11_VolumeSlidersSetTheSavedVolumesAndSoundsFollow() {
		Game.BootWith(save => save.NumRuns = 1);
		Game.Run("wait 0.6", "click Panel_Settings.FocusOnThis", "wait 0.6");
		Assert.Contains("textDisplay: MUSIC 100%", Game.Run("show"));
		Game.Run("click UIAudioSlider#0.OnSliderChanged 10", "click UIAudioSlider#1.OnSliderChanged 0", "wait 1");
		string screen = Game.Run("show");
		Assert.Contains("textDisplay: MUSIC 50%", screen);
		Assert.Contains("textDisplay: EFFECTS OFF", screen);
		Assert.Equal(0.5f, MusicM.inst.layers[0].volume);

		Game.Run("click UIAudioSlider#1.OnSliderChanged 5", "back", "wait 0.6");
		AudioSource.played.Clear();
		Game.Run("click Panel_PreGame.OnClick_Customise", "wait 0.2");
		Assert.Contains("UI_SCROLL_DECK@0.25", AudioSource.played);
		Game.Run("click Panel_Settings.OnClicked_Mute", "wait 1");
		AudioSource.played.Clear();
		Game.Run("click Panel_Customisation.CycleDirectionTheme 1");
		Assert.Empty(AudioSource.played);
		Assert.Equal(0f, MusicM.inst.layers[0].volume);
	}
	[Fact]
	public void Job12_RateUsOkOpensTheStorePageAndCancelCloses() {
		Game.BootWith(save => save.NumRuns = 3);
		Game.Run("wait 0.6", "click Panel_Settings.FocusOnThis", "wait 0.6", "click UISettingsButton#3.OnClicked", "wait 0.3");
		Assert.Equal("Panel_RateUs", UIContainer.focused.name);
		Game.Run("click Panel_RateUs.OnClicked_Cancel");
		Assert.Equal("Panel_Settings", UIContainer.focused.name);
		Assert.False(Game.Logged("OpenURL"));
		Game.Run("click UISettingsButton#3.OnClicked", "wait 0.3", "click Panel_RateUs.OnClicked_Ok");
		Assert.True(Game.Logged("OpenURL: https://play.google.com/store/apps/details?id=com.example.digby"));
		Assert.Equal("Panel_Settings", UIContainer.focused.name);
	}

	[Fact]
	public void Job13_MoreGamesSlidesInAndOpensEachGamesStorePage() {
		Game.BootWith(save => save.NumRuns = 1);
		Game.Run("wait 0.6", "click Panel_MoreGames.FocusOnThis", "wait 0.5");
		Assert.Equal(50f, Panel_MoreGames.inst.content.anchoredPosition.y);
		Game.Run("click Panel_MoreGames.OnClick_Cubemen", "click Panel_MoreGames.OnClick_DigbyJump");
		Assert.True(Game.Logged("OpenURL: https://play.google.com/store/apps/details?id=com.example.cubemen"));
		Assert.True(Game.Logged("OpenURL: https://play.google.com/store/apps/details?id=com.example.digbyjump"));
		Game.Run("back", "wait 0.7");
		Assert.False(Panel_MoreGames.inst._root.activeSelf);
	}

	[Fact]
	public void Job14_RecordingOptionsCycleAndAreSavedWhenThePanelCloses() {
		Game.BootWith(save => save.NumRuns = 1);
		Game.Run("wait 0.6", "click Panel_ReplayKit.FocusOnThis", "wait 0.5");
		string screen = Game.Run("show");
		Assert.Contains("modeButtonText: MANUAL", screen);
		Assert.Contains("micButtonText: MIC: OFF", screen);
		Game.Run("click Panel_ReplayKit.OnClicked_Mode");
		Assert.Contains("modeDescText: Records every run.", Game.Run("show"));
		Game.Run("click Panel_ReplayKit.OnClicked_Mode");
		Assert.Contains("modeButtonText: BROADCAST", Game.Run("show"));
		Game.Run("click Panel_ReplayKit.OnClicked_Mode", "click Panel_ReplayKit.OnClicked_Mode", "click Panel_ReplayKit.OnClicked_Mic", "click Panel_ReplayKit.OnClicked_Cam");
		screen = Game.Run("show");
		Assert.Contains("modeButtonText: AUTO", screen);
		Assert.Contains("micButtonText: MIC: ON", screen);
		Game.Run("back", "wait 0.7");
		Assert.Contains("\"opt_recordMode\":1", Game.SaveFile);
		Assert.Contains("\"opt_recordMic\":true", Game.SaveFile);
		Assert.Contains("\"opt_recordCamera\":true", Game.SaveFile);
	}

	[Fact]
	public void Job15_CreditsOpenFromSettingsAndGoBack() {
		Game.BootWith(save => save.NumRuns = 1);
		Game.Run("wait 0.6", "click Panel_Settings.FocusOnThis", "wait 0.6", "click UISettingsButton#2.OnClicked");
		Assert.Equal("Panel_Credits", UIContainer.focused.name);
		Assert.Contains("CreditsText: CREDITS", Game.Run("show"));
		Game.Run("back");
		Assert.Equal("Panel_Settings", UIContainer.focused.name);
		Assert.DoesNotContain("CreditsText", Game.Run("show"));
	}

	[Fact]
	public void Job16_GooglePlayGamesSignsInAndOutAndOpensItsScreens() {
		Game.BootWith(save => save.NumRuns = 1);
		Game.Run("wait 0.6");
		GameObject[] buttons = Panel_PreGame.inst.menuButtons;
		Assert.True(buttons[1].activeSelf);
		Assert.False(buttons[2].activeSelf);
		Game.Run("click Panel_PreGame.OpenGoogleLeaderboards");
		Assert.True(PlayGamesPlatform.Instance.localUser.authenticated);
		Assert.True(Game.Logged("Google Play Games: leaderboards"));
		Assert.False(buttons[1].activeSelf);
		Assert.True(buttons[2].activeSelf);
		Game.Run("click Panel_PreGame.OpenGoogleAchievements");
		Assert.True(Game.Logged("Google Play Games: achievements"));

		Game.Run("click Panel_PreGame.OnClick_Google_Signin");
		Assert.False(PlayGamesPlatform.Instance.localUser.authenticated);
		Assert.True(buttons[1].activeSelf);
		Assert.False(GM.signedIntoGooglePlay);
	}

	[Fact]
	public void Job17_SmallUIPiecesRun() {
		Game.BootWith(save => { save.NumRuns = 1; save.coinStash = 12; save.scoreContainer.LogStat(4); });
		T Piece<T>() where T : Component { return Object.FindObjectsOfType<T>()[0]; }
		Assert.Contains("coinLabel: 12", Game.Run("show"));
		Assert.Equal(0.6f, Object.FindObjectsOfType<CanvasScaler>()[0].matchWidthOrHeight);
		Assert.Equal("platformSprites1", Piece<UIPlatformIcon>().icon.sprite.name);
		Assert.Contains("UI_FLASHY_BUTTON@1", AudioSource.played);
		Game.Run("click UINotification.SetNumber 3");
		Assert.Contains("number: 3", Game.Run("show"));

		var sprites = new System.Collections.Generic.HashSet<string>();
		float fill = Piece<UIFancyFlash>().item.fillAmount;
		for (int i = 0; i < 40; i++) {
			Game.Run("wait 0.1");
			sprites.Add(Piece<UISpriteAnimator>()._image.sprite.name + Piece<UISpriteRandomAnimator>()._image.sprite.name + Piece<UIDigbyRandomAnimator>()._image.sprite.name);
		}
		Assert.True(sprites.Count > 2);
		Assert.NotEqual(fill, Piece<UIFancyFlash>().item.fillAmount);
		Assert.NotEqual(0f, Piece<UIStartBurst>().starBurst.localEulerAngles.z);

		Game.Run("click Panel_PreGame.OnClick_Begin", "wait 0.1");
		float y = Panel_Score.inst.markerPlayer.bestRect.anchoredPosition.y;
		Game.Run("wait 0.5");
		Assert.NotEqual(y, Panel_Score.inst.markerPlayer.bestRect.anchoredPosition.y);
		Game.Save.AddCoins(3);
		Assert.Contains("_coins: 15", Game.Run("show"));

		Game.BootWith(save => save.NumRuns = 1, 11);
		Game.Run(CoinAndLanding);
		Game.Run("wait 6");
		Transform bounce = Piece<UIBounce>().bounceRect;
		Assert.Contains(Enumerable.Range(0, 20).Select(i => { Game.Run("wait 0.1"); return bounce.localScale.x; }), x => x > 1.1f);
	}
}
