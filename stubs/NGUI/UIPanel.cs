// Stand-in for NGUI's UIPanel, UIDrawCall, UIScrollView and UIDragScrollView (Tasharen NGUI), for running the game's scripts outside Unity.
using UnityEngine;

public class UIDrawCall
{
	public enum Clipping
	{
		None,
		SoftClip,
	}
}

/// <summary>Clips its widgets to a rectangle (centre x, y and size z, w in its own space), moved by clipOffset.</summary>
public class UIPanel : MonoBehaviour
{
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 400f);
	public Vector2 clipOffset;
	public Vector2 clipSoftness = new Vector2(4f, 4f);

	public Vector4 finalClipRegion
	{
		get { return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w); }
	}

	/// <summary>Whether any part of the widget is inside the clip rectangle.</summary>
	public bool IsVisible(UIWidget widget)
	{
		if (widget == null || !widget.gameObject.activeInHierarchy || widget.alpha <= 0f)
		{
			return false;
		}
		if (clipping == UIDrawCall.Clipping.None)
		{
			return true;
		}
		Vector3 center = widget.transform.position - transform.position;
		Vector4 clip = finalClipRegion;
		return Mathf.Abs(center.x - clip.x) < (widget.width + clip.z) * 0.5f
			&& Mathf.Abs(center.y - clip.y) < (widget.height + clip.w) * 0.5f;
	}
}

/// <summary>Scrolls its content by moving itself and shifting its panel's clip the other way.</summary>
public class UIScrollView : MonoBehaviour
{
	public Vector3 currentMomentum = Vector3.zero;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	/// <summary>The box around the widgets below it, in its own space.</summary>
	public Bounds bounds
	{
		get
		{
			UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
			if (widgets.Length == 0)
			{
				return new Bounds(Vector3.zero, Vector3.zero);
			}
			Vector3 min = new Vector3(float.MaxValue, float.MaxValue, 0f);
			Vector3 max = new Vector3(float.MinValue, float.MinValue, 0f);
			foreach (UIWidget widget in widgets)
			{
				Vector3 center = widget.transform.position - transform.position;
				min = new Vector3(System.Math.Min(min.x, center.x - widget.width * 0.5f), System.Math.Min(min.y, center.y - widget.height * 0.5f), 0f);
				max = new Vector3(System.Math.Max(max.x, center.x + widget.width * 0.5f), System.Math.Max(max.y, center.y + widget.height * 0.5f), 0f);
			}
			return new Bounds((min + max) * 0.5f, max - min);
		}
	}

	public void InvalidateBounds()
	{
	}

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel clipPanel = panel;
		if (clipPanel != null)
		{
			clipPanel.clipOffset = new Vector2(clipPanel.clipOffset.x - relative.x, clipPanel.clipOffset.y - relative.y);
		}
	}

	/// <summary>Scrolls to the fraction (0: left/top, 1: right/bottom) of the content on each axis where it is larger than the view.</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel clipPanel = panel;
		Bounds b = bounds;
		if (clipPanel == null)
		{
			return;
		}
		Vector4 clip = clipPanel.finalClipRegion;
		Vector3 move = Vector3.zero;
		if (b.max.x - b.min.x > clip.z)
		{
			move.x = clip.x - Mathf.Lerp(b.min.x + clip.z * 0.5f, b.max.x - clip.z * 0.5f, x);
		}
		if (b.max.y - b.min.y > clip.w)
		{
			move.y = clip.y - Mathf.Lerp(b.max.y - clip.w * 0.5f, b.min.y + clip.w * 0.5f, y);
		}
		MoveRelative(move);
	}

	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, false);
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
