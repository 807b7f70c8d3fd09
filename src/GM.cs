using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using GooglePlayGames;

public class GM : MonoBehaviour {
	public static GM inst;
	public static bool signedIntoGooglePlay = false;
	public static event Action onCoinsModified;
	public static event Action onSocialStateChanged;

	public SaveData currentSaveData;
	public bool isLoaded = false;
	public bool isPaused = false;
	public bool beatBestScore = false;
	public int lastScore = 0;
	public bool hasScreenshot = false;
	public List<FriendScore> friendsScores = new List<FriendScore>();

	public LocalizationLabel_Format bestScore;
	public GameObject bestScoreRoot;
	public LocalizationLabel_Format shareText;
	public ScreenshotRecorder recorder;

	static readonly string[] shareKeys = { "SHARE_WOW", "SHARE_SPECTACULAR", "SHARE_AIR", "SHARE_BODY", "SHARE_HEAD", "SHARE_UNKNOWN" };	// indexed by (int)ShareHitType

	string SavePath {
		get { return Path.Combine(Application.persistentDataPath, "save.json"); }
	}

	void Awake() {
		inst = this;
	}

	void Start() {
		try {
			currentSaveData = JsonUtility.FromJson<SaveData>(File.ReadAllText(SavePath));
		} catch (Exception) {
			currentSaveData = null;
		}
		if (currentSaveData == null) {
			currentSaveData = new SaveData();
		}
		isLoaded = true;
		NotifyCoinsModified();

		TM.inst.CleanPlayerSkins();
		TM.inst.SetRandomTheme();
		Application.targetFrameRate = currentSaveData.opt_conserveBattery ? 30 : 60;
		MusicM.inst.ApplyVolume();

		signedIntoGooglePlay = PlayGamesPlatform.Instance.localUser.authenticated;
		if (signedIntoGooglePlay) {
			LoadFriendsScores();
		}
		Panel_PreGame.inst.ShowFirstBootLogo();
	}

	public void SaveGame(bool toCloud = false, bool force = false) {
		File.WriteAllText(SavePath, JsonUtility.ToJson(currentSaveData));
	}

	public void NotifyCoinsModified() {
		if (onCoinsModified != null) {
			onCoinsModified();
		}
	}

	public void SetShareText(ShareHitType type) {
		shareText.PopulateText(shareKeys[(int)type]);
	}

	public void ShareScreenshot(bool endOfGame) {
		Panel_Share.inst.currentShareContext = endOfGame ? Panel_Share.ShareContext.EndOfGame : Panel_Share.ShareContext.MidGame;
		Panel_Share.inst.FocusOnThis();
	}

	public void OnClickedRateUs() {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.digby");
	}

	public bool CheckAdmin() {
#if DEBUG
		return true;
#else
		return false;
#endif
	}

	public void ReportLeaderboardScore(LeaderboardType type, int score) {
		if (!PlayGamesPlatform.Instance.localUser.authenticated) {
			return;
		}
		string id = type == LeaderboardType.Height ? GPGSIds.leaderboard_best_height : GPGSIds.leaderboard_most_coins_collected_in_a_run;
		PlayGamesPlatform.Instance.ReportScore(score, id, ok => { });
	}

	public void ToggleGooglePlayGames() {
		if (PlayGamesPlatform.Instance.localUser.authenticated) {
			PlayGamesPlatform.Instance.SignOut();
			signedIntoGooglePlay = false;
			friendsScores.Clear();
			SocialStateChanged();
		} else {
			SignIn(null);
		}
	}

	public void TryOpenGoogleLeaderboards() {
		SignIn(() => PlayGamesPlatform.Instance.ShowLeaderboardUI());
	}

	public void TryOpenGoogleAchievements() {
		SignIn(() => PlayGamesPlatform.Instance.ShowAchievementsUI());
	}

	void SignIn(Action then) {
		if (PlayGamesPlatform.Instance.localUser.authenticated) {
			if (then != null) {
				then();
			}
			return;
		}
		PlayGamesPlatform.Instance.Authenticate(ok => {
			signedIntoGooglePlay = ok;
			SocialStateChanged();
			if (ok) {
				LoadFriendsScores();
				if (then != null) {
					then();
				}
			}
		});
	}

	void SocialStateChanged() {
		if (onSocialStateChanged != null) {
			onSocialStateChanged();
		}
	}

	void LoadFriendsScores() {
		PlayGamesPlatform.Instance.LoadScores(GPGSIds.leaderboard_best_height, scores => {
			friendsScores.Clear();
			foreach (PlayGamesScore s in scores) {
				friendsScores.Add(new FriendScore {
					name = s.userName,
					score = (int)s.value,
					own = s.userID == PlayGamesPlatform.Instance.localUser.id
				});
			}
		});
	}
}
