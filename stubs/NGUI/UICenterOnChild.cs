// Stand-in for NGUI's UICenterOnChild, UICenterOnClick, UIRoot, NGUITools, RealTime and Localization (Tasharen NGUI), for running the game's scripts outside Unity.
using UnityEngine;

/// <summary>On a scroll view's content: scrolls so that one of its children sits at the view's centre.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject { get; private set; }

	/// <summary>Centres on the child nearest the centre of the view.</summary>
	public void Recenter()
	{
		UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (scrollView == null || scrollView.panel == null)
		{
			return;
		}
		Transform closest = null;
		float best = float.MaxValue;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			float distance = Vector2.Distance(Offset(scrollView, child), Vector2.zero);
			if (child.gameObject.activeInHierarchy && distance < best)
			{
				best = distance;
				closest = child;
			}
		}
		if (closest != null)
		{
			CenterOn(closest);
		}
	}

	public void CenterOn(Transform target)
	{
		UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (scrollView == null || scrollView.panel == null || target == null)
		{
			return;
		}
		scrollView.MoveRelative(-Offset(scrollView, target));
		centeredObject = target.gameObject;
	}

	/// <summary>Where the target is from the centre of the view.</summary>
	private static Vector2 Offset(UIScrollView scrollView, Transform target)
	{
		Vector4 clip = scrollView.panel.finalClipRegion;
		Vector3 local = target.position - scrollView.transform.position;
		return new Vector2(local.x - clip.x, local.y - clip.y);
	}
}

public class UICenterOnClick : MonoBehaviour
{
	/// <summary>Centres the scroll view on this item.</summary>
	public void Click()
	{
		UICenterOnChild center = NGUITools.FindInParents<UICenterOnChild>(gameObject);
		if (center != null && center.enabled)
		{
			center.CenterOn(transform);
		}
	}
}

public class UIRoot : MonoBehaviour
{
	public int activeHeight = 720;
}

public static class NGUITools
{
	/// <summary>The T on the object or the nearest parent carrying one.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
		{
			T found = t.GetComponent<T>();
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}

public static class RealTime
{
	/// <summary>The frame's time, not slowed by Time.timeScale.</summary>
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

/// <summary>The localisation table is an engine asset that is not here, so a key stands for its text.</summary>
public static class Localization
{
	public static string Get(string key)
	{
		return key;
	}

	/// <summary>The text of key in the language of the given postfix.</summary>
	public static string Get(string languagePostfix, string key)
	{
		return key;
	}
}
