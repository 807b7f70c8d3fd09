/*
 * Stores a disabled flag and tints any Image on the same object grey while disabled and white
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIKey : MonoBehaviour {

	public UIContainer container;
	public bool disabled = false;

	public void SetDisabled(bool state) {
		disabled = state;
		Image image = GetComponent<Image>();
		if(image != null) {
			image.color = state ? new Color(0.5f, 0.5f, 0.5f) : Color.white;
		}
	}
}
