/*
 * Loads a tab-separated table from the "Strings" resource, skipping the header line and keying
 * each row by its first column. Lookups return the current language's cell, or the key itself when
 * the key, the row or the cell is missing or empty. Switching language saves the choice and
 * refreshes every live label.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocM : MonoBehaviour {

	public static LocM inst;

	//Key -> one string per LanguageCode, in the table's column order
	Dictionary<string, string[]> table = new Dictionary<string, string[]>();

	void Awake() {
		inst = this;
		string[] lines = Resources.Load<TextAsset>("Strings").text.Split('\n');
		for(int i = 1; i < lines.Length; i++) {
			string[] cols = lines[i].TrimEnd('\r').Split('\t');
			if(cols.Length > 1) {
				// Rows without a tab are skipped, and a duplicate key keeps the later row.
				table[cols[0]] = cols;
			}
		}
		LocalizationLabel.UpdateAll();
	}

	public void SwitchLanguage(LanguageCode code) {
		PlayerPrefs.SetInt("language", (int)code);
		PlayerPrefs.Save();
		LocalizationLabel.UpdateAll();
	}

	public string GetLocalizedStringRaw(string key) {
		string[] cols;
		int col = (int)Language.CurrentLanguage() + 1;
		if(key != null && table.TryGetValue(key, out cols) && col < cols.Length && cols[col] != string.Empty) {
			return cols[col];
		}
		return key;
	}
}
