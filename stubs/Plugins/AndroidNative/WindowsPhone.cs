// Stands in for the platform plug-in's Windows Phone parts the scripts derive from or read:
// result base, dialog result, in-app products (none on this machine), feature-preview base.
using System.Collections.Generic;
using UnityEngine;

public class WP8_Result
{
	public bool IsSucceeded;

	public WP8_Result(bool isSucceeded)
	{
		IsSucceeded = isSucceeded;
	}
}

public enum WP8DialogResult { YES, NO, DECLINED }

public class WP8ProductTemplate
{
}

public class WP8InAppPurchasesManager
{
	private static WP8InAppPurchasesManager instance;

	public static WP8InAppPurchasesManager Instance { get { return instance ?? (instance = new WP8InAppPurchasesManager()); } }

	public List<WP8ProductTemplate> Products = new List<WP8ProductTemplate>();
}

public class WPNFeaturePreview : MonoBehaviour
{
}
