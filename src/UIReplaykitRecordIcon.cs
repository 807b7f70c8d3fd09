/*
 * Component holding an icon image and an array of record sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIReplaykitRecordIcon : MonoBehaviour {
	public Image icon;
	public Sprite[] recordSprites;

	public void Update() {
	}
}
