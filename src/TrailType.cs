/// <summary>
/// Trail choices: Default, Fire and Sparkle are 0 to 2, None is -1 and Random is 99.
/// </summary>
public enum TrailType {
	None = -1,
	Default = 0,
	Fire = 1,
	Sparkle = 2,
	Random = 99
}
