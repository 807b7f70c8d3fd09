/// <summary>
/// EN is 0 and ES is 1; LocM reads column code + 1.
/// </summary>
public enum LanguageCode {
	EN,
	ES
}
