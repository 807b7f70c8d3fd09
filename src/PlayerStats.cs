/*
 * Keeps counters in a list indexed by stat value. Add pads any missing slots with zeros first, and
 * GetCount returns 0 for a stat never added.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerStats {
	public List<int> counts = new List<int>();

	public void Add(PlayerStat stat, int n) {
		while (counts.Count <= (int)stat) {
			counts.Add(0);
		}
		counts[(int)stat] += n;
	}

	public int GetCount(PlayerStat stat) {
		return (int)stat < counts.Count ? counts[(int)stat] : 0;
	}
}
