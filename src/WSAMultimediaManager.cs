/*
 * Static multimedia helpers. SaveScreenshot creates a screenshot maker and subscribes
 * ScreenshotReady before requesting the capture, so the handler is attached when the texture
 * arrives.
 */
using SA.Models;
using System;
using UnityEngine;

public class WSAMultimediaManager
{
	public static void PickImageFromGallery()
	{
	}

	public static void SaveScreenshot()
	{
		ScreenshotMaker screenshotMaker = ScreenshotMaker.Create();
		screenshotMaker.OnScreenshotReady += new Action<Texture2D>(WSAMultimediaManager.ScreenshotReady);
		screenshotMaker.GetScreenshot();
	}

	private static void ScreenshotReady(Texture2D screenshot)
	{
		// Logs that a captured texture has arrived.
		Debug.Log("[ScreenshotReady]");
		ScreenshotMaker screenshotMaker = ScreenshotMaker.Create();
		screenshotMaker.OnScreenshotReady -= new Action<Texture2D>(WSAMultimediaManager.ScreenshotReady);
	}
}
