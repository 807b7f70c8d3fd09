/// <summary>
/// Shows either a localized format string filled with stored values or raw text, remembering which
/// so a language switch redraws it correctly.
/// </summary>
public class LocalizationLabel_Format : LocalizationLabel {

	object[] values = new object[0];
	string rawText;

	public void PopulateText(string key, params object[] values) {
		stringID = key;
		this.values = values;
		UpdateText();
	}

	public void PopulateRawText(string text) {
		// A null stringID marks raw-text mode for UpdateText.
		stringID = null;
		rawText = text;
		SetText(text);
	}

	public override void UpdateText() {
		if(stringID == null) {
			SetText(rawText);
		} else {
			SetText(string.Format(LocM.inst.GetLocalizedStringRaw(stringID), values));
		}
	}
}
