/// <summary>
/// Two values, Height (0) and Coins (1).
/// </summary>
public enum LeaderboardType {
	Height,
	Coins
}
