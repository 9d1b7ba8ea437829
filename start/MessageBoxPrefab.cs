// Builds the "MessageBoxManager" resource prefab the game's MessageBoxManager instantiates (in the
// engine it is an asset made in the editor): the box starts hidden.
using UnityEngine;

public static class MessageBoxPrefab
{
	public static GameObject Build()
	{
		GameObject root = new GameObject("MessageBoxManager");
		root.AddComponent<MessageBoxManager>();

		GameObject box = new GameObject("MessageBox");
		box.transform.parent = root.transform;

		GameObject label = new GameObject("MessageLabel");
		label.transform.parent = box.transform;
		label.AddComponent<UILabel>();

		foreach (string szButton in new string[] { "OK", "Cancel" })
		{
			GameObject button = new GameObject(szButton);
			button.transform.parent = box.transform;
			button.AddComponent<MessageBoxEventReceiver>();
		}

		box.SetActive(false);
		return root;
	}
}
