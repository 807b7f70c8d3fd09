/// <summary>
/// Leaderboard and achievement identifiers are held as string constants, each followed by a comment
/// with its display name. Because they are const, their values are copied into any code that uses
/// them, so changing one requires rebuilding that code.
/// </summary>
public static class GPGSIds
{
	public const string leaderboard_most_coins_collected_in_a_run = "YOUR_LEADERBOARD_ID_MOST_COINS";	// most-coins-collected-in-a-run
	public const string achievement_moneybags = "YOUR_ACHIEVEMENT_ID_MONEYBAGS";	// Moneybags
	public const string leaderboard_best_height = "YOUR_LEADERBOARD_ID_BEST_HEIGHT";	// Best-Height
	public const string achievement_a_bit_of_bling = "YOUR_ACHIEVEMENT_ID_A_BIT_OF_BLING";	// A-bit-of-bling
	public const string achievement_precision_jumper = "YOUR_ACHIEVEMENT_ID_PRECISION_JUMPER";	// Precision-Jumper
	public const string achievement_jumper = "YOUR_ACHIEVEMENT_ID_JUMPER";	// Jumper
	public const string achievement_dressed_to_impress = "YOUR_ACHIEVEMENT_ID_DRESSED_TO_IMPRESS";	// Dressed-to-impress
}
