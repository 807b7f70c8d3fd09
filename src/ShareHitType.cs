/// <summary>
/// Six hit labels; since none sets a value, they run 0 to 5 in declared order.
/// </summary>
public enum ShareHitType {
	Wow,
	Spectaular,
	Air,
	Body,
	Head,
	Unknown
}
