/*
 * Plays one-shot effects from the clip table at the saved effect volume, returning silently when
 * muted, when there is no save data, or when the clip is missing. StopAllSound stops effects;
 * music drops at once when fade is false, or otherwise eases out through MusicM.Update, which
 * reads muted.
 */
using System.Collections;
using UnityEngine;

public class SM : MonoBehaviour {
	public static SM inst;

	public AudioSource sfxSource;
	public AudioClip[] clips;	// indexed by (int)SFXType
	public bool muted = false;

	void Awake() {
		inst = this;
	}

	public void PlaySFX(SFXType type) {
		SaveData d = GM.inst.currentSaveData;
		if (muted || d == null || d.opt_muteAudio || (int)type >= clips.Length || clips[(int)type] == null) {
			return;
		}
		sfxSource.PlayOneShot(clips[(int)type], d.opt_sfxVolume);
	}

	public void PlaySFX_Delay(SFXType type, float seconds) {
		// The delay is in scaled seconds, and the mute check happens when the sound plays, not
		// when it is queued.
		StartCoroutine(PlaySFX_Now(type, seconds));
	}

	IEnumerator PlaySFX_Now(SFXType type, float seconds) {
		yield return new WaitForSeconds(seconds);
		PlaySFX(type);
	}

	public void StopAllSound(bool fade) {
		muted = true;
		sfxSource.Stop();
		if (!fade) {
			MusicM.inst.ApplyVolume();
		}
	}

	public void StartAllSound() {
		muted = false;
		MusicM.inst.ApplyVolume();
	}
}
