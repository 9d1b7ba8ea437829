/*
 * Shared title, message and completion callback for popups; the empty default delegate allows
 * invocation without a null check.
 */
using System;
using UnityEngine;

public class WP8PopupBase : MonoBehaviour
{
	public string title;

	public string message;

	public Action<WP8DialogResult> OnComplete = delegate { };
}
