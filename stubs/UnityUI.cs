// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems, CanvasGroup): plain holders of what the game sets.
using UnityEngine.UI;

namespace UnityEngine {
	public class CanvasGroup : Component {
		public float alpha = 1f;
		public bool interactable = true, blocksRaycasts = true;
	}
}

namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
		public Sprite sprite, overrideSprite;
		public float fillAmount = 1f;
	}

	public class RawImage : Graphic {
		public Texture texture;
	}

	public class Slider : Behaviour {
		public float value;
	}

	public class CanvasScaler : Behaviour {
		public float matchWidthOrHeight;
	}
}

namespace UnityEngine.EventSystems {
	public enum MoveDirection { Left, Up, Right, Down, None }

	// Taps reach the game's UI as button presses from the host, so no pointer is ever over a UI object.
	public class EventSystem {
		public static EventSystem current = new EventSystem();
		public bool IsPointerOverGameObject() { return false; }
	}
}
