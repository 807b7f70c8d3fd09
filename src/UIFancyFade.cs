/*
 * Pulses a canvas group's alpha from 0.3 up by one and back, one full cycle every 0.8 seconds.
 */
using UnityEngine;

public class UIFancyFade : MonoBehaviour {

	public float flashSpeed = 1;
	public CanvasGroup item;

	void Update()
	{
		if(item != null) {
			float t = Mathf.PingPong(Time.time * 2.5f, 1) + 0.3f;
			item.alpha = t;
		}
	}
}
