/*
 * Keeps the highest score passed to LogStat; an equal or lower score changes nothing.
 */
using System;

[Serializable]
public class ScoreContainer {
	public int best;

	public void LogStat(int score) {
		if (score > best) {
			best = score;
		}
	}
}
