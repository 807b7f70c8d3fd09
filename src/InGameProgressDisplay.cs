/*
 * Moves root to the given height and shows display for showTime seconds. Each call stops the
 * running timer first, so the hide is timed from the latest call.
 */
using System.Collections;
using UnityEngine;

public class InGameProgressDisplay : MonoBehaviour {

	public Transform root;
	public GameObject display;
	public float showTime = 1.5f;

	public void Trigger(float height) {
		root.position = new Vector3(root.position.x, height, root.position.z);
		StopAllCoroutines();
		StartCoroutine(Show());
	}

	IEnumerator Show() {
		display.SetActive(true);
		yield return new WaitForSeconds(showTime);
		display.SetActive(false);
	}
}
