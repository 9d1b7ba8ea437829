using System;
using UnityEngine;

public class WP8RateUsPopUp : WP8PopupBase
{
	public static WP8RateUsPopUp Create(string title, string message)
	{
		WP8RateUsPopUp wP8RateU = (new GameObject("WP8RateUsPopUp")).AddComponent<WP8RateUsPopUp>();
		wP8RateU.title = title;
		wP8RateU.message = message;
		wP8RateU.init();
		return wP8RateU;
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
