/*
 * Reads the stored language from PlayerPrefs, or EN when none is saved.
 */
using UnityEngine;

public static class Language {

	public static LanguageCode CurrentLanguage() {
		return (LanguageCode)PlayerPrefs.GetInt("language", (int)LanguageCode.EN);
	}
}
