/*
 * Spins the burst transform about its forward axis at twice spinSpeed degrees per second.
 */
using UnityEngine;

public class UIStartBurst : MonoBehaviour {

	public Transform starBurst;
	public float spinSpeed = 5;

	void Update() {
		starBurst.Rotate(Vector3.forward * Time.deltaTime * (spinSpeed * 2));
	}
}
