// The start: builds the _Sandbox scene, then runs the player loop on commands read from standard input.
using System;
using UnityEngine;

public static class Program {
	public static void Main() {
		Sandbox.Load();
		string line;
		while ((line = Console.ReadLine()) != null) {
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			if (line == "quit") break;
			try {
				Console.Write(Host.Run(line));
			} catch (Exception e) {
				Console.WriteLine("error: " + e.Message);
			}
		}
	}
}
