/*
 * Polls every 0.1 s of unscaled time to refresh the recording button states and the status label
 * of Panel_ReplayKit, which must already have set its static inst.
 */
using UnityEngine;

public class Panel_ReplayKit_ButtonController : MonoBehaviour {

	public GameObject buttonShare_Blocker;
	public GameObject buttonShare_Black;
	public GameObject buttonShare;
	public GameObject buttonRecord;
	public GameObject buttonStop;

	public RectTransform[] playStopButtonRect;
	public RectTransform shareButtonRect;
	public RectTransform shareBlockerRect;

	private float nextStep;



	void Update () {
		// nextStep starts at 0, so the first Update refreshes at once.
		if(nextStep < Time.unscaledTime) {
			nextStep = Time.unscaledTime + 0.1f;

			SetButtonBlockerStates();
			Panel_ReplayKit.inst.UpdateStatus();

		}
	}

	void SetButtonBlockerStates () {

	}
}
