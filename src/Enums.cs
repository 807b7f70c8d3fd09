/// <summary>
/// Shared enumerations for ad timers, character jump state, in-app purchase availability, products
/// and purchase results.
/// </summary>
public enum AdTimerType {
	GetCoins
}

///<summary> State of Character </summary>
public enum CharState {
	Standing,
	Jumping,
	DblJumping
}

public enum IAPAvailableState {
	Available,
	AlreadyOwned,
	IAPSystemReportedUnavailable
}

public enum IAPItem {
	RemoveAds,
	CoinPackSmall,
	CoinPackMedum,
	CoinPackLarge,
	/// <summary>
	/// None is 99, outside the 0 to 3 run of the four products.
	/// </summary>
	None = 99
}

public enum IAPResults {
	SUCCESS,
	FAILED,
	DEFERRED,
	RESTORED,
	BLOCKED,
	CANCELLED
}
