/*
 * Each test boots a fresh game, sometimes seeding the save through a callback, and then drives it
 * with Game.Run command scripts such as waits, clicks on named handlers, taps, key presses and
 * back. It then asserts on panel state, the save, the log or the Play Games stub. The tests read
 * shared singletons such as the inst fields, UIContainer.focused and PlayGamesPlatform.Instance.
 * These hold whatever the latest boot and script left, so each check must follow the steps it
 * depends on.
 */
using System.IO;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// The rules, branches and error paths the jobs rest on.
public class RuleTests {
	[Fact]
	public void TheContainerStackFocusesInOrderAndClosesOnlyWhatGoesDownTheStack() {
		Game.BootWith(save => save.NumRuns = 1);
		// The second settings button opens Credits on top of Settings, so Settings stays active
		// but loses selection.
		Game.Run("wait 0.6", "click Panel_Settings.FocusOnThis", "wait 0.6", "click UISettingsButton#2.OnClicked", "wait 0.6");
		Assert.True(Panel_Credits.inst.selected);
		Assert.False(Panel_Settings.inst.selected);
		Assert.True(Panel_Settings.inst._root.activeSelf);

		// The first back closes only Credits and returns selection to Settings. The second closes
		// Settings and selects PreGame.
		Game.Run("back", "wait 0.6");
		Assert.True(Panel_Settings.inst.selected);
		Assert.False(Panel_Credits.inst._root.activeSelf);
		Game.Run("back", "wait 0.6");
		Assert.False(Panel_Settings.inst._root.activeSelf);
		Assert.True(Panel_PreGame.inst.selected);

		// Escape acts like back for the shop: its alpha returns to 0 and PreGame is selected
		// again.
		Game.Run("click Panel_PreGame.OnClick_Shop", "wait 0.6", "key Escape", "wait 0.6");
		Assert.Equal(0f, Panel_PreGame.inst.canvasShop.alpha);
		Assert.True(Panel_PreGame.inst.selected);
	}

	[Fact]
	public void AButtonPressWhileInputIsBlockedDoesNothing() {
		Game.BootWith(save => save.NumRuns = 1);
		// The close and open clicks go in one step, and the shop stays at alpha 0, so the open
		// click has no effect. After the wait, the same click shows it at alpha 1.
		Game.Run("click Panel_PreGame.OnClick_Shop_Close", "click Panel_PreGame.OnClick_Shop", "wait 0.6");
		Assert.Equal(0f, Panel_PreGame.inst.canvasShop.alpha);
		Game.Run("click Panel_PreGame.OnClick_Shop", "wait 0.6");
		Assert.Equal(1f, Panel_PreGame.inst.canvasShop.alpha);
	}

	[Fact]
	public void BuyingAddsOnceAndTheBestScoreIsTheHighestLogged() {
		Game.Boot();
		// The second purchase of Crate adds nothing, so the list stays Default then Crate.
		Game.Save.BuyTheme(ThemeTypes.Crate);
		Game.Save.BuyTheme(ThemeTypes.Crate);
		Assert.Equal(new[] { (int)ThemeTypes.Default, (int)ThemeTypes.Crate }, Game.Save.ownedThemes);
		// Logging 5 then 3 leaves best at 5, not the latest 3.
		Game.Save.scoreContainer.LogStat(5);
		Game.Save.scoreContainer.LogStat(3);
		Assert.Equal(5, Game.Save.best);
	}

	[Fact]
	public void ADamagedSaveStartsANewPlayer() {
		Game.BootWith(save => save.coinStash = 50);
		// The file is cut off mid-object. Rebooting from the same folder therefore drops the 50
		// coins to 0 and shows the tutorial.
		File.WriteAllText(Path.Combine(Game.Folder, "save.json"), "{\"coinStash\":");
		Game.Boot(folder: Game.Folder);
		Assert.Equal(0, Game.Save.coinStash);
		Assert.Contains("[canvasTutorial]", Game.Run("show"));
	}

	[Fact]
	public void AMissingStringKeyShowsTheKey() {
		Game.Boot();
		Assert.Equal("NO_SUCH_KEY", LocM.inst.GetLocalizedStringRaw("NO_SUCH_KEY"));
		Assert.Equal("LANGUAGE", LocM.inst.GetLocalizedStringRaw("LANGUAGE"));
	}

	[Fact]
	public void APaidPurchaseGrantsItsCoinsAndRemoveAdsStopsInterstitials() {
		Game.BootWith(save => save.NumRuns = 1);
		// The stub store answers every purchase as paid, so both clicks go through without a real
		// store.
		Billing.BillingStore.AnswerPaid(true);
		Game.Run("wait 0.6", "click Panel_PreGame.OnClick_BuyCoins 2", "click Panel_PreGame.OnClicked_BuyRemoveAds");
		Assert.Equal(Purchaser.MEDIUM_PACK_VALUE, Game.Save.coinStash);
		Assert.Contains("\"opt_removeAds\":true", Game.SaveFile);

		// A session timer of 1000 still gives no interstitial once remove-ads is saved.
		PlatformController.inst.sessionTimer = 1000;
		Assert.False(AdManager.inst.ShowInterstitial());
	}

	[Fact]
	public void TheFirstInterstitialBringsTheUpsellOnce() {
		Game.BootWith(save => save.NumRuns = 1);
		// Setting the timer to 100 before the run makes the run's end play an interstitial, which
		// brings the upsell and clears firstInterstitial.
		PlatformController.inst.sessionTimer = 100;
		Game.Run("wait 0.6", "click Panel_PreGame.OnClick_Begin", "wait 6");
		Assert.True(Game.Logged("Ads: interstitial playing"));
		Assert.Equal(1f, Panel_PreGame.inst.canvasUpsell.alpha);
		Assert.False(Game.Save.firstInterstitial);

		Game.Run("click Panel_PreGame.OnClose_Upsell", "wait 0.6");
		PlatformController.inst.sessionTimer = 100;
		// With firstInterstitial now false, the same path leaves the upsell hidden and returns to
		// the menu.
		Game.Run("click Panel_PreGame.OnClick_Begin", "wait 6");
		Assert.Equal(0f, Panel_PreGame.inst.canvasUpsell.alpha);
		Assert.Contains("[canvasMenu]", Game.Run("show"));
	}

	[Fact]
	public void RunsUnlockAchievementsOnceWhenTheirCountsAreReached() {
		// The seeded run count, coins and eleven extra trails let one run unlock jumper and
		// moneybags, and the Customise visit unlock a bit of bling, while precision jumper stays
		// locked.
		Game.BootWith(save => {
			save.NumRuns = 499;
			save.playerStats.Add(PlayerStat.COINS, 100);
			save.ownedPTrails.AddRange(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 });
		});
		Game.Run("click Panel_PreGame.OnClick_Google_Signin", "wait 0.6", "click Panel_PreGame.OnClick_Begin", "wait 4");
		Assert.Contains(GPGSIds.achievement_jumper, PlayGamesPlatform.Instance.achievements);
		Assert.Contains(GPGSIds.achievement_moneybags, PlayGamesPlatform.Instance.achievements);
		Assert.DoesNotContain(GPGSIds.achievement_precision_jumper, PlayGamesPlatform.Instance.achievements);
		Game.Run("wait 3", "click Panel_PreGame.OnClick_Customise", "wait 0.5");
		Assert.Contains(GPGSIds.achievement_a_bit_of_bling, PlayGamesPlatform.Instance.achievements);
		// The history is cleared so the Logged check below sees only the second Customise visit.
		Debug.history.Clear();
		Game.Run("click Panel_Customisation.Close", "wait 0.6", "click Panel_PreGame.OnClick_Customise", "wait 0.5");
		Assert.Equal("Panel_Customisation", UIContainer.focused.name);
		Assert.False(Game.Logged("achievement unlocked"));
	}

	[Fact]
	public void ANewBestShowsInColourAndAsksForARatingOnlyOnce() {
		// hasAskedRateUs is already true, so after the new best the focus stays on PreGame.
		Game.BootWith(save => { save.NumRuns = 1; save.hasAskedRateUs = true; });
		Game.Run("wait 0.6", "click Panel_PreGame.OnClick_Begin", "wait 1.3", "tap", "wait 0.6", "tap", "wait 8");
		Assert.Equal(1, Game.Save.best);
		Assert.Equal("NEW BEST 1!", Panel_PreGame.inst.bestScore.targetLabel.text);
		Assert.Equal(new Color(1f, 0.92f, 0f), Panel_PreGame.inst.bestScore.targetLabel.color);
		Assert.Equal("Panel_PreGame", UIContainer.focused.name);
	}

	[Fact]
	public void ShufflingPicksAnOwnedCharacterAtBoot() {
		Game.BootWith(save => { save.shuffleSkin = true; save.BuyPlayerSkin(PlayerSkin.Ninja); });
		Assert.Equal(PlayerSkin.Ninja, Character.PrimaryPlayer.skinType);

		// A save whose owned characters this build no longer has: the first character, not a hang.
		Game.BootWith(save => { save.shuffleSkin = true; save.ownedPSkins = new System.Collections.Generic.List<int> { 98, 99 }; });
		Assert.Equal(TM.inst.players[0].skinType, Character.PrimaryPlayer.skinType);
	}

	[Fact]
	public void JumpingIntoAPlatformsSideEndsTheRunInTheAir() {
		// A tap at 3.1 seconds followed by 0.3 seconds ends the run in the air, which picks the
		// SHARE_AIR share text.
		Game.Boot(11);
		Game.Run("click Panel_PreGame.OnClick_Begin", "wait 3.1", "tap", "wait 0.3");
		Assert.True(PlatformController.inst.isDead);
		Assert.Equal("SHARE_AIR", GM.inst.shareText.stringID);
	}
}
