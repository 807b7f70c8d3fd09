/// <summary>
/// Each value is an index into PlayerStats.counts.
/// </summary>
public enum PlayerStat {
	TOTAL_RUNS,
	COINS,
	SMALL_PLATS
}
