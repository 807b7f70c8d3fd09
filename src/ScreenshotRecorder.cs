using System;
using System.IO;
using UnityEngine;

public class ScreenshotRecorder : MonoBehaviour {
	public Texture2D screenshot;

	public void TakeScreenshot() {
		screenshot = ScreenCapture.CaptureScreenshotAsTexture();
	}

	public void TakeScreenshotPaused(Action done) {
		TakeScreenshot();
		done();
	}

	public void Save() {
		if (screenshot == null) {
			return;
		}
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "screenshot.png"), screenshot.EncodeToPNG());
		GM.inst.hasScreenshot = true;
	}
}
