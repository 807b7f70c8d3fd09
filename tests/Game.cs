using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the program does: a fresh save folder, the _Sandbox scene, then typed commands.
public static class Game {
	public static string Folder;

	public static SaveData Save { get { return GM.inst.currentSaveData; } }

	public static void Boot(int seed = 1, string folder = null) {
		Folder = folder ?? Directory.CreateTempSubdirectory("digby").FullName;
		Environment.SetEnvironmentVariable("DIGBY_DATA_PATH", Folder);
		GooglePlayGames.PlayGamesPlatform.Instance = new GooglePlayGames.PlayGamesPlatform();
		Billing.BillingStore.AnswerPaid(false);
		AudioSource.played.Clear();
		Debug.history.Clear();
		UnityEngine.Random.InitState(seed);
		Sandbox.Load();
		Run("wait 3");
	}

	// Runs the commands; returns what the last one printed.
	public static string Run(params string[] commands) {
		return commands.Select(Host.Run).LastOrDefault();
	}

	public static bool Logged(string text) { return Debug.history.Any(l => l.Contains(text)); }
}
