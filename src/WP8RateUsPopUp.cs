using System;
using UnityEngine;

/// <summary>
/// Builds a rate-us popup on its own GameObject. Cancel reports DECLINED and OK reports YES through
/// OnComplete, then the object is destroyed.
/// </summary>
public class WP8RateUsPopUp : WP8PopupBase
{
	public static WP8RateUsPopUp Create(string title, string message)
	{
		WP8RateUsPopUp popup = (new GameObject("WP8RateUsPopUp")).AddComponent<WP8RateUsPopUp>();
		popup.title = title;
		popup.message = message;
		popup.init();
		return popup;
	}

	public void init()
	{
	}

	public void OnCancelDel()
	{
		this.OnComplete(WP8DialogResult.DECLINED);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void OnOkDel()
	{
		this.OnComplete(WP8DialogResult.YES);
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
