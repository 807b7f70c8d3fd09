/*
 * Binds a slider to the music or effects volume in the save data, showing the stored value times
 * 20 on the slider. A localised percentage label or an off label is shown beside it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAudioSlider : MonoBehaviour {

	public enum SoundType {
		Music,
		SFX
	}
	public SoundType soundType;
	public Slider slider;

	public LocalizationLabel_Format textDisplay;

	void OnEnable() {
		// A stored 0.35 puts the slider at 7, and moving the slider to 7 stores 0.35 back.
		slider.value = GetCurrentValue() * 20;
		UpdateText();
	}

	public void OnSliderChanged(float f) {
		SetCurrentValue(f / 20.0f);
		UpdateText();
	}

	void UpdateText() {
		// Any positive volume shows a rounded percentage, so 0.35 gives 35; exactly zero shows the
		// off key instead.
		if(GetCurrentValue() > 0) {
			textDisplay.PopulateText(GetPercentKey(), Mathf.Round(GetCurrentValue() * 100).ToString());
		} else {
			textDisplay.PopulateText(GetOffKey());
		}
	}

	float GetCurrentValue() {
		switch(soundType) {
		case SoundType.Music: return GM.inst.currentSaveData.opt_musicVolume;
		case SoundType.SFX: return GM.inst.currentSaveData.opt_sfxVolume;
		// An unknown sound type reads as full volume, and writes to it are ignored.
		default: return 1;
		}
	}
	void SetCurrentValue(float newValue) {
		switch(soundType) {
		case SoundType.Music: GM.inst.currentSaveData.opt_musicVolume = newValue; break;
		case SoundType.SFX: GM.inst.currentSaveData.opt_sfxVolume = newValue; break;
		}
	}
	string GetPercentKey() {
		switch(soundType) {
		case SoundType.Music: return "SOUND_MUSIC";
		case SoundType.SFX: return "SOUND_EFFECTS";
		}
		return string.Empty;
	}
	string GetOffKey() {
		switch(soundType) {
		case SoundType.Music: return "MUSIC_OFF";
		case SoundType.SFX: return "EFFECTS_OFF";
		}
		return string.Empty;
	}
}
