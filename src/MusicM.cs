/*
 * Plays layered music in which layer i is audible only while escalation is at least i. All targets
 * drop to zero when audio is muted in the save data or in SM. Update eases each layer toward its
 * target in unscaled time, while ApplyVolume jumps straight to the targets and starts any layer
 * that is not playing.
 */
using UnityEngine;

public class MusicM : MonoBehaviour {
	public static MusicM inst;

	public AudioSource[] layers;	// layer i is heard from escalation i up
	public float fadeSpeed = 1f;
	int escalation = 0;

	void Awake() {
		inst = this;
	}

	void Update() {
		if (GM.inst == null || GM.inst.currentSaveData == null) {
			return;
		}
		for (int i = 0; i < layers.Length; i++) {
			// With fadeSpeed 1, a layer rises from 0 to a target of 0.8 in 0.8 seconds; unscaled
			// time keeps the fade moving at time scale zero.
			layers[i].volume = Mathf.MoveTowards(layers[i].volume, TargetVolume(i), fadeSpeed * Time.unscaledDeltaTime);
		}
	}

	float TargetVolume(int layer) {
		SaveData d = GM.inst.currentSaveData;
		if (d.opt_muteAudio || SM.inst.muted || layer > escalation) {
			return 0;
		}
		return d.opt_musicVolume;
	}

	public void SwitchState(MusicState state) {
		if (state == MusicState.Menu) {
			SetEscalation(0);
		}
	}

	public void SetEscalation(int level, bool instant = false) {
		escalation = level;
		if (instant) {
			ApplyVolume();
		}
	}

	public void ApplyVolume() {
		if (GM.inst == null || GM.inst.currentSaveData == null) {
			return;
		}
		for (int i = 0; i < layers.Length; i++) {
			layers[i].loop = true;
			layers[i].volume = TargetVolume(i);
			if (!layers[i].isPlaying) {
				layers[i].Play();
			}
		}
	}
}
