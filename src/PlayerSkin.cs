/// <summary>
/// Real skins are 0 to 2; Random is set apart at 99.
/// </summary>
public enum PlayerSkin {
	Default = 0,
	Robot = 1,
	Ninja = 2,
	Random = 99
}
