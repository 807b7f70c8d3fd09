/*
 * Keeps only the latest screen capture and destroys the old texture first. Save writes it as PNG
 * to a fixed file under persistentDataPath and sets GM.inst.hasScreenshot; with no capture it does
 * nothing.
 */
using System;
using System.IO;
using UnityEngine;

public class ScreenshotRecorder : MonoBehaviour {
	public Texture2D screenshot;

	public string SavePath {
		get { return Path.Combine(Application.persistentDataPath, "screenshot.png"); }
	}

	public void TakeScreenshot() {
		if (screenshot != null) {
			Destroy(screenshot);
		}
		screenshot = ScreenCapture.CaptureScreenshotAsTexture();
	}

	public void TakeScreenshotPaused(Action done) {
		TakeScreenshot();
		// The callback runs at once, right after the capture.
		done();
	}

	public void Save() {
		if (screenshot == null) {
			return;
		}
		File.WriteAllBytes(SavePath, screenshot.EncodeToPNG());
		GM.inst.hasScreenshot = true;
	}
}
