// Stand-in for Android's share sheet, a service of the device: it prints what it would share.
using UnityEngine;

namespace Android {
	public static class ShareSheet {
		public static void Share(string text, string imagePath) {
			Debug.Log("Share: " + text + " + " + imagePath);
		}
	}
}
