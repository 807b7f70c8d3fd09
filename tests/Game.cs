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

	// before: arranges the stand-ins' services before the scene loads.
	public static void Boot(int seed = 1, string folder = null, Action before = null) {
		Folder = folder ?? Directory.CreateTempSubdirectory("digby").FullName;
		Environment.SetEnvironmentVariable("DIGBY_DATA_PATH", Folder);
		GooglePlayGames.PlayGamesPlatform.Instance = new GooglePlayGames.PlayGamesPlatform();
		Billing.BillingStore.AnswerPaid(false);
		AudioSource.played.Clear();
		Debug.history.Clear();
		before?.Invoke();
		UnityEngine.Random.InitState(seed);
		Sandbox.Load();
		Run("wait 3");
	}

	// A player whose save the arrange step has changed, started again from that save.
	public static void BootWith(Action<SaveData> arrange, int seed = 1) {
		Boot(seed);
		arrange(Save);
		GM.inst.SaveGame();
		Boot(seed, Folder);
	}

	public static string SaveFile { get { return File.ReadAllText(Path.Combine(Folder, "save.json")); } }

	// Runs the commands; returns what the last one printed.
	public static string Run(params string[] commands) {
		string printed = null;
		foreach (string command in commands) printed = Host.Run(command);
		return printed;
	}

	public static bool Logged(string text) { return Debug.history.Any(l => l.Contains(text)); }
}
