/*
 * Shows one trail in a picker. Select toggles the optional selectedFx, and Bounce snaps the root
 * to 1.2 times selectedScale, then tweens it back over 0.3 seconds.
 */
using UnityEngine;

public class TrailPreview : MonoBehaviour {

	public TrailType trailType;
	public string trailNameKey;
	public Transform root;
	public GameObject selectedFx;
	public Vector3 unselectedScale = Vector3.one;
	public Vector3 selectedScale = Vector3.one;

	public void Select(bool selected) {
		if (selectedFx != null)
			selectedFx.SetActive(selected);
	}

	public void Bounce() {
		Go.killAllTweensWithTarget(root);
		root.localScale = selectedScale * 1.2f;
		root.scaleTo(0.3f, selectedScale);
	}
}
