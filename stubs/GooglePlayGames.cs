// Stand-in for the Google Play Games sign-in plug-in (GooglePlayGames.PlayGamesPlatform): signing in succeeds on this
// machine, what is reported is kept and can be read back, and a screen prints what it would show.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GooglePlayGames {
	public class PlayGamesLocalUser {
		public bool authenticated;
		/// <summary>
		/// The id and name are fixed here; on the real platform they come from the signed-in Google
		/// account.
		/// </summary>
		public string id = "local-player", userName = "Digby Player";
	}

	public class PlayGamesScore {
		public string userID, userName;
		public long value;
	}

	public class PlayGamesPlatform {
		public static PlayGamesPlatform Instance = new PlayGamesPlatform();
		public PlayGamesLocalUser localUser = new PlayGamesLocalUser();
		public Dictionary<string, List<PlayGamesScore>> leaderboards = new Dictionary<string, List<PlayGamesScore>>();
		public List<string> achievements = new List<string>();

		public void Authenticate(Action<bool> done) {
			localUser.authenticated = true;
			Debug.Log("Google Play Games: signed in as " + localUser.userName);
			done?.Invoke(true);
		}

		public void SignOut() {
			localUser.authenticated = false;
			Debug.Log("Google Play Games: signed out");
		}

		// Keeps each player's best score on the board.
		public void ReportScore(long score, string leaderboardId, Action<bool> done) {
			if (!localUser.authenticated) { done?.Invoke(false); return; }
			if (!leaderboards.TryGetValue(leaderboardId, out var board)) leaderboards[leaderboardId] = board = new List<PlayGamesScore>();
			var mine = board.Find(s => s.userID == localUser.id);
			if (mine == null) board.Add(mine = new PlayGamesScore { userID = localUser.id, userName = localUser.userName });
			mine.value = Math.Max(mine.value, score);
			Debug.Log("Google Play Games: score " + score + " reported to " + leaderboardId);
			done?.Invoke(true);
		}

		public void LoadScores(string leaderboardId, Action<PlayGamesScore[]> done) {
			done(leaderboards.TryGetValue(leaderboardId, out var board) ? board.OrderByDescending(s => s.value).ToArray() : new PlayGamesScore[0]);
		}

		public void UnlockAchievement(string achievementId, Action<bool> done) {
			if (!localUser.authenticated) { done?.Invoke(false); return; }
			if (!achievements.Contains(achievementId)) achievements.Add(achievementId);
			Debug.Log("Google Play Games: achievement unlocked " + achievementId);
			done?.Invoke(true);
		}

		public void ShowLeaderboardUI() {
			Debug.Log("Google Play Games: leaderboards " + string.Join("; ", leaderboards.Select(b => b.Key + ": " + string.Join(", ", b.Value.Select(s => s.userName + " " + s.value)))));
		}

		public void ShowAchievementsUI() {
			Debug.Log("Google Play Games: achievements " + string.Join(", ", achievements));
		}
	}
}
