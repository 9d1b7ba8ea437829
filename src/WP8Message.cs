/*
 * Builds a message popup on its own GameObject that reports YES through OnComplete, then destroys
 * itself.
 */
using System;
using UnityEngine;

public class WP8Message : WP8PopupBase
{
	public static WP8Message Create(string title, string message)
	{
		WP8Message popup = (new GameObject("WP8Message")).AddComponent<WP8Message>();
		popup.title = title;
		popup.message = message;
		popup.init();
		return popup;
	}

	public void init()
	{
	}

	public void onPopUpCallBack()
	{
		this.OnComplete(WP8DialogResult.YES);
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
