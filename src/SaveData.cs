/*
 * Serializable record of a player's coins, owned and chosen skins, themes and trails, option flags
 * and volumes, run stats and best score. Cosmetics are kept as ints and int lists, and the
 * enum-typed properties cast them both ways. Coin changes go through AddCoins and DeductCoins, and
 * each of them ends with GM.inst.NotifyCoinsModified.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SaveData {
	public int coinStash = 0;
	public List<int> ownedPSkins = new List<int>();
	public List<int> ownedThemes = new List<int>();
	public List<int> ownedPTrails = new List<int>();
	public int currentPSkin = (int)PlayerSkin.Default;
	public int currentTheme = (int)ThemeTypes.Default;
	public int currentPTrail = (int)TrailType.Default;
	public bool shuffleSkin;
	public bool shuffleTheme;
	public bool shuffleTrail;

	public int opt_recordMode;
	public bool opt_recordMic;
	public bool opt_recordCamera;
	public bool opt_muteAudio;
	public bool opt_conserveBattery;
	public bool opt_friendsScores = true;
	public bool opt_removeAds;
	public float opt_musicVolume = 1;
	public float opt_sfxVolume = 1;
	public bool showFrameRate;
	public bool hasAskedRateUs;
	public bool firstInterstitial = true;

	public PlayerStats playerStats = new PlayerStats();
	public ScoreContainer scoreContainer = new ScoreContainer();

	/// <summary>
	/// Field initialisers have already created the lists, so a new save owns the three Default
	/// items. The Buy methods skip anything already owned, so no duplicates appear.
	/// </summary>
	public SaveData() {
		BuyPlayerSkin(PlayerSkin.Default);
		BuyTheme(ThemeTypes.Default);
		BuyPlayerTrail(TrailType.Default);
	}

	public PlayerSkin CurrentPlayerSkin {
		get { return (PlayerSkin)currentPSkin; }
		set { currentPSkin = (int)value; }
	}

	public ThemeTypes CurrentTheme {
		get { return (ThemeTypes)currentTheme; }
		set { currentTheme = (int)value; }
	}

	public TrailType CurrentPlayerTrail {
		get { return (TrailType)currentPTrail; }
		set { currentPTrail = (int)value; }
	}

	public RecordMode RecordMode {
		get { return (RecordMode)opt_recordMode; }
	}

	/// <summary>
	/// The setter adds the difference from the current count: with 5 runs recorded, setting 8 adds
	/// 3, and setting 2 adds -3.
	/// </summary>
	public int NumRuns {
		get { return playerStats.GetCount(PlayerStat.TOTAL_RUNS); }
		set { playerStats.Add(PlayerStat.TOTAL_RUNS, value - NumRuns); }
	}

	public int best {
		get { return scoreContainer.best; }
	}

	/// <summary>
	/// Only earnings are also added to playerStats under COINS; DeductCoins leaves that stat alone.
	/// </summary>
	public void AddCoins(int n) {
		coinStash += n;
		playerStats.Add(PlayerStat.COINS, n);
		GM.inst.NotifyCoinsModified();
	}

	/// <summary>
	/// There is no balance check here: an n larger than the stash makes it negative, so a caller
	/// that must not overdraw tests coinStash first.
	/// </summary>
	public void DeductCoins(int n) {
		coinStash -= n;
		GM.inst.NotifyCoinsModified();
	}

	public string GetCointString() {
		return coinStash.ToString();
	}

	public bool DoesOwnSkin(PlayerSkin s) {
		return ownedPSkins.Contains((int)s);
	}

	public bool DoesOwnTheme(ThemeTypes t) {
		return ownedThemes.Contains((int)t);
	}

	public bool DoesOwnTrail(TrailType t) {
		return ownedPTrails.Contains((int)t);
	}

	/// <summary>
	/// This only records ownership; no coins are taken here.
	/// </summary>
	public void BuyPlayerSkin(PlayerSkin s) {
		if (!DoesOwnSkin(s)) {
			ownedPSkins.Add((int)s);
		}
	}

	public void BuyTheme(ThemeTypes t) {
		if (!DoesOwnTheme(t)) {
			ownedThemes.Add((int)t);
		}
	}

	public void BuyPlayerTrail(TrailType t) {
		if (!DoesOwnTrail(t)) {
			ownedPTrails.Add((int)t);
		}
	}
}
