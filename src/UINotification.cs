/*
 * Badge that shows a count and is hidden when the count is zero or less.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINotification : MonoBehaviour {

	public GameObject root;
	public Text number;
	public void SetNumber(int num) {
		root.SetActive(num > 0);
		number.text = num.ToString();
	}
}
