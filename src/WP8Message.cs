using System;
using UnityEngine;

public class WP8Message : WP8PopupBase
{
	public static WP8Message Create(string title, string message)
	{
		WP8Message wP8Messa = (new GameObject("WP8Message")).AddComponent<WP8Message>();
		wP8Messa.title = title;
		wP8Messa.message = message;
		wP8Messa.init();
		return wP8Messa;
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
