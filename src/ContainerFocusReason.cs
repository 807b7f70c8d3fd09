/// <summary>
/// Tells a container whether focus moved up or down its stack.
/// </summary>
public enum ContainerFocusReason {
	FocusMovedUpStack,
	FocusMovedDownStack
}
