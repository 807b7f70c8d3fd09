/*
 * Shows one skin in a picker. SetState stores the state and shows selectedIcon only for Selected,
 * so Highlighted changes nothing visible here. Bounce snaps the root to 1.2 times selectedScale
 * and tweens it back over 0.3 seconds.
 */
using UnityEngine;

public class SkinPreview : MonoBehaviour {

	public enum PreviewState {
		Unselected,
		Highlighted,
		Selected
	}

	public PlayerSkin skinType;
	public Transform _root;
	public Transform _offset;
	public GameObject selectedIcon;
	public Vector3 unselectedScale = Vector3.one;
	public Vector3 selectedScale = Vector3.one;
	public PreviewState state;

	public void SetState(PreviewState newState) {
		state = newState;
		if (selectedIcon != null)
			selectedIcon.SetActive(state == PreviewState.Selected);
	}

	public void Bounce() {
		// Stopping earlier tweens on the root first lets a quick second Bounce restart from the
		// enlarged scale.
		Go.killAllTweensWithTarget(_root);
		_root.localScale = selectedScale * 1.2f;
		_root.scaleTo(0.3f, selectedScale);
	}
}
