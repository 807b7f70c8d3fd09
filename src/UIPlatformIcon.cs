/*
 * Sets the icon to the second platform sprite each time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlatformIcon : MonoBehaviour {

	public Image icon;
	public Sprite[] platformSprites;
	void OnEnable() {
		icon.sprite = platformSprites[1];
	}
}
