public enum RecordMode {
	Manual,
	Auto,
	Broadcast
}
