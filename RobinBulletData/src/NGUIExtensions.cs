using UnityEngine;

/// <summary>
/// The game's shortcuts for adding handlers to NGUI's event lists. A one-shot handler runs once and is then
/// removed from the list.
/// </summary>
public static class NGUIExtensions
{
	public static void AddOnClick(this UIButton button, EventDelegate.Callback callback)
	{
		EventDelegate.Add(button.onClick, callback);
	}

	public static void AddOnClickOneshot(this UIButton button, EventDelegate.Callback callback)
	{
		EventDelegate.Add(button.onClick, callback, true);
	}

	public static void AddOnFinished(this UITweener tweener, EventDelegate.Callback callback)
	{
		EventDelegate.Add(tweener.onFinished, callback);
	}

	public static void AddOnFinishedOneshot(this UITweener tweener, EventDelegate.Callback callback)
	{
		EventDelegate.Add(tweener.onFinished, callback, true);
	}
}
