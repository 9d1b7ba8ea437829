// Stands in for the platform plug-in's banner/interstitial ads component: records each call in History
// and prints it on one stdout line ("[ads] banner create bottom-left"); no ad is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidGoogleAdsExample : MonoBehaviour
{
	public List<string> History = new List<string>();

	public void CreateBannerBottomLeft() { Record("banner create bottom-left"); }
	public void CreateBannerBottomRight() { Record("banner create bottom-right"); }
	public void CreateBannerUpperLeft() { Record("banner create upper-left"); }
	public void CreateBannerUpperCneter() { Record("banner create upper-center"); }
	public void B1Hide() { Record("banner hide"); }
	public void B1Refresh() { Record("banner refresh"); }
	public void B1Destrouy() { Record("banner destroy"); }
	public void ChangePostToLeft() { Record("banner move left"); }
	public void ChangePostToRight() { Record("banner move right"); }
	public void LoadInterstitialAd() { Record("interstitial load"); }
	public void ShowInterstitialAd() { Record("interstitial show"); }

	private void Record(string szLine)
	{
		History.Add(szLine);
		Console.WriteLine("[ads] " + szLine);
	}
}
