/*
 * Singleton overlay that toggles its canvas group through SetCanvasImportant with a 0.2 duration.
 */
using UnityEngine;

public class UIBlocker : MonoBehaviour {

	public static UIBlocker inst;

	public CanvasGroup canvas;

	void Awake() {
		inst = this;
	}

	public void Show(bool show) {
		canvas.SetCanvasImportant(show, 0.2f);
	}
}
