/*
 * When a collider belonging to a Character enters it, either directly or through its rigidbody,
 * the coin adds one to the count, plays its sound and destroys itself.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		Rigidbody rb = other.attachedRigidbody;
		if (other.GetComponent<Character>() == null && (rb == null || rb.GetComponent<Character>() == null))
			return;

		PlatformController.inst.AddCoin();
		SM.inst.PlaySFX(SFXType.COIN_COLLECT);
		Destroy(gameObject);
	}

	public void DestroyIn(float seconds) {
		Destroy(gameObject, seconds);
	}
}
