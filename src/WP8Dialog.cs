/*
 * Builds a dialog on its own GameObject. Its buttons report NO or YES through OnComplete, then
 * destroy that object.
 */
using System;
using UnityEngine;

public class WP8Dialog : WP8PopupBase
{
	public static WP8Dialog Create(string title, string message)
	{
		WP8Dialog dialog = (new GameObject("WP8Dialog")).AddComponent<WP8Dialog>();
		dialog.title = title;
		dialog.message = message;
		// Runs after title and message are set.
		dialog.init();
		return dialog;
	}

	public void init()
	{
	}

	public void OnCancelDel()
	{
		this.OnComplete(WP8DialogResult.NO);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void OnOkDel()
	{
		this.OnComplete(WP8DialogResult.YES);
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
