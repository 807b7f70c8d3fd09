/*
 * Shows its root only while the container has focus, in each case after the base handling has run.
 */
using UnityEngine;

public class Panel_Credits : UIContainer {

	public static Panel_Credits inst = null;

	public GameObject _root;

	void Awake() {
		inst = this;
	}

	protected override void OnGainedFocus(ContainerFocusReason reason) {
		base.OnGainedFocus(reason);
		_root.SetActive(true);
	}

	protected override void OnLostFocus(ContainerFocusReason reason) {
		base.OnLostFocus(reason);
		_root.SetActive(false);
	}
}
