/// <summary>
/// Plain data holding a name, a score and an own flag, with no behaviour.
/// </summary>
public class FriendScore {
	public string name;
	public int score;
	public bool own;
}
