// Stands in for small platform plug-in parts: the share result, the screenshot maker (a blank
// screen-sized texture), and the SA.Android.* namespaces the scripts import but use nothing from.
using System;
using UnityEngine;

public class AN_PlusShareResult
{
	public bool IsSucceeded;

	public AN_PlusShareResult(bool isSucceeded)
	{
		IsSucceeded = isSucceeded;
	}
}

namespace SA.Models
{
	public class ScreenshotMaker : MonoBehaviour
	{
		public event Action<Texture2D> OnScreenshotReady = delegate { };

		static ScreenshotMaker instance;

		// The callers subscribe on one Create() and unsubscribe on another: one maker serves them all.
		public static ScreenshotMaker Create()
		{
			if (instance == null) instance = new GameObject("ScreenshotMaker").AddComponent<ScreenshotMaker>();
			return instance;
		}

		public void GetScreenshot()
		{
			OnScreenshotReady(new Texture2D(Screen.width, Screen.height));
			Destroy(gameObject);
		}
	}
}

// A C# namespace exists only with a type in it: one placeholder each.
namespace SA.Android.App { internal static class NamespacePlaceholder { } }
namespace SA.Android.Apps { internal static class NamespacePlaceholder { } }
namespace SA.Android.InApp { internal static class NamespacePlaceholder { } }
namespace SA.Android.Market { internal static class NamespacePlaceholder { } }
namespace SA.Android.ResourcesManager { internal static class NamespacePlaceholder { } }
