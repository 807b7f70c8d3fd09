/*
 * Drives the in-run score panel. It shows the height score and fades the panel in on the first
 * score update and out on hide. It also places markers beside world objects, reusing marker
 * instances pooled in a list. Callers poll CheckMarkers and CheckMarker_Player with the current
 * height to retire markers the player has climbed past, and pausing is toggled through the game
 * manager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Panel_Score : UIContainer {

	public static Panel_Score inst;
	public RectTransform root;

	public LocalizationLabel_Format _score;
	public Text _coins;
	public CanvasGroup _canvas;
	public GameObject dblJumpMessage;
	public UIBestMarker markerPrefab;
	public UIBestMarker markerPlayer;
	public List<UIBestMarker> markers = new List<UIBestMarker>();

	void Awake() {
		inst = this;
	}

	public void Hide() {
		_canvas.SetCanvasImportant(false, 0.5f);
		this._score.PopulateRawText("0");

		ResetMarkers();
	}

	public void ShowDblJumpMessage(bool show) {
		dblJumpMessage.SetActive(show);
	}

	public void SetScore(int height) {
		_score.PopulateRawText(string.Format("{0}", height));

		// The fade-in only starts while the panel is nearly invisible, so repeated score updates
		// do not restart it; an inactive panel first gets its markers and double-jump message
		// reset.
		if(_canvas.alpha < 0.1f) {
			if(!_canvas.gameObject.activeSelf) {
				dblJumpMessage.SetActive(false);
				ResetMarkers();
				_canvas.gameObject.SetActive(true);
			}

			_canvas.SetCanvasImportant(true, 0.5f);
		}
	}

	void ResetMarkers() {
		for(int i = 0; i < markers.Count; ++i) {
			markers[i].Toggle(false);
		}
		markerPlayer.Toggle(false);

	}

	public void ShowMarker_Player(Transform target, string score) {
		markerPlayer.Setup(target, score);
	}
	
	public void ShowMarker(Transform target, string name) {
		UIBestMarker m = GetMarker();
		m.Setup(target, name);
	}

	/// <summary>
	/// A marker whose bestTarget is null counts as free, since Toggle(false) clears it; if none is
	/// free, a new one is spawned under root and added to the pool.
	/// </summary>
	UIBestMarker GetMarker() {
		for(int i = 0; i < markers.Count; ++i) {
			if(markers[i].bestTarget == null) {
				return markers[i];
			}
		}
		
		UIBestMarker m = Object.Instantiate(markerPrefab, root);
		m.bestRect.localScale = Vector3.one;
		markers.Add(m);
		return m;
	}

	public float CheckMarker_Player(float height) {
		// Returns -101 when nothing was passed. The margin is 1.5: at height 10, a target below y
		// 8.5 is cleared and its y returned.
		float newHeight = -101;
		if(markerPlayer.bestTarget != null) {
			//Check to see if we have moved up off the marker
			if(markerPlayer.bestTarget.position.y < (height - 1.5f)) {
				newHeight = markerPlayer.bestTarget.position.y;
				markerPlayer.Toggle(false);
			}
		}
		return newHeight;
		
	}

	/// <summary>
	/// When several markers are passed in one call, the y of the last one in list order is
	/// returned, not the highest.
	/// </summary>
	public float CheckMarkers(float height) {
		float newHeight = -101;
		for(int i = 0; i < markers.Count; ++i) {
			if(markers[i].bestTarget != null) {
				
				//Check to see if we have moved up off the marker
				if(markers[i].bestTarget.position.y < (height - 1.5f)) {
					newHeight = markers[i].bestTarget.position.y;
					markers[i].Toggle(false);
				}
			}
		}
		return newHeight;

	}

	public void Pausegame() {
		// A dead player cannot pause; otherwise each call focuses the pause panel, flips the pause
		// flag and mirrors it onto the primary player's inMenu.
		if(PlatformController.inst.isDead) {
			return;
		}
		Panel_Pause.inst.FocusOnThis();
		
		GM.inst.isPaused = !GM.inst.isPaused;
		Character.PrimaryPlayer.inMenu = GM.inst.isPaused;
	}
}
