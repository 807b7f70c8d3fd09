/*
 * Loops a fill sweep while enabled. The fill grows to full, the rect flips 180 degrees, the fill
 * shrinks, and then it waits timeBetweenFlashes before repeating.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIFancyFlash : MonoBehaviour {

	public Image item;
	public RectTransform itemRect;
	public UIKey itemKey;
	
	bool isRunning = false;
	public float timeBetweenFlashes = 1;
	float flashSpeed = 5;
	public bool playSFX = true;

	void OnEnable() {
		// isRunning stops a second coroutine from starting and also serves as the loop's exit
		// flag.
		if(!isRunning) {
			itemRect.localEulerAngles = Vector3.zero;
			item.fillAmount = 0;
			isRunning = true;
			StartCoroutine("FancyFlash");
		}
	}

	void OnDisable() {
		if(isRunning) {
			isRunning = false;
			StopCoroutine("FancyFlash");
		}
	}

	IEnumerator FancyFlash()
	{
		while(isRunning) {

			if(playSFX && itemKey != null && itemKey.container.selected) {
				SM.inst.PlaySFX(SFXType.UI_FLASHY_BUTTON);
			}

			while(item.fillAmount < 1) {
				// At flashSpeed 5, each half of the sweep takes about 0.2 seconds.
				item.fillAmount += Time.deltaTime * flashSpeed;
				yield return null;
			}

			itemRect.localEulerAngles = new Vector3(0, 0, 180);

			while(item.fillAmount > 0) {
				item.fillAmount -= Time.deltaTime * flashSpeed;
				yield return null;
			}

			itemRect.localEulerAngles = Vector3.zero;
			yield return new WaitForSeconds(timeBetweenFlashes);
		}
	}
	
}
