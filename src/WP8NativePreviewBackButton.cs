/*
 * Shows a persistent Back button whenever the active scene differs from the one active when this
 * object woke, and reloads that scene on press.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WP8NativePreviewBackButton : WPNFeaturePreview
{
	private string initalSceneName;

	public WP8NativePreviewBackButton() : base()
	{
		this.initalSceneName = "scene";
	}

	public static WP8NativePreviewBackButton Create()
	{
		return (new GameObject("BackButton")).AddComponent<WP8NativePreviewBackButton>();
	}

	private void Awake()
	{
		// Surviving scene loads lets the button appear in later scenes.
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		this.initalSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
	}

	private void OnGUI()
	{
		float buttonWidth = 120f;
		// With a 120-pixel width, the button sits 144 pixels from the right edge and 24 from the
		// top, and is 48 high.
		float buttonX = Screen.width - buttonWidth * 1.2f;
		float buttonY = buttonWidth * 0.2f;
		if (!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals(this.initalSceneName))
		{
			Color color = GUI.color;
			GUI.color = Color.green;
			if (GUI.Button(new Rect(buttonX, buttonY, buttonWidth, buttonWidth * 0.4f), "Back"))
			{
				UnityEngine.SceneManagement.SceneManager.LoadScene(this.initalSceneName);
			}
			// Restores the previous colour so later GUI drawing is not tinted.
			GUI.color = color;
		}
	}
}
