// Stand-in for WebViewObject (unity-webview, the native web view plug-in), for running the game's scripts outside Unity.
using System;
using UnityEngine;

/// <summary>
/// Holds what a web view would show (page, visibility, area as margins from the screen edges) with no
/// browser: no page loads, no script runs, so the page never calls back. As in the plug-in, calls
/// before Init do nothing.
/// </summary>
public class WebViewObject : MonoBehaviour
{
	private bool m_initialized;

	public string url { get; private set; }
	public bool visibility { get; private set; }
	public int marginLeft { get; private set; }
	public int marginTop { get; private set; }
	public int marginRight { get; private set; }
	public int marginBottom { get; private set; }

	/// <summary>callFromPage would receive the messages the page sends to the game; no page runs, so it is not kept.</summary>
	public void Init(Action<string> callFromPage)
	{
		m_initialized = true;
	}

	public void LoadURL(string pageUrl)
	{
		if (m_initialized)
		{
			url = pageUrl;
		}
	}

	public void EvaluateJS(string script)
	{
		if (m_initialized)
		{
			Debug.Log("WebViewObject.EvaluateJS on " + url + ": no browser runs it");
		}
	}

	public void SetVisibility(bool visible)
	{
		if (m_initialized)
		{
			visibility = visible;
		}
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		if (m_initialized)
		{
			marginLeft = left;
			marginTop = top;
			marginRight = right;
			marginBottom = bottom;
		}
	}

	/// <summary>The area as a width and height centred on (centerX, centerY), in screen pixels from the top left.</summary>
	public void SetSize(int width, int height, int centerX, int centerY)
	{
		SetMargins(centerX - width / 2, centerY - height / 2, Screen.width - (centerX + width - width / 2), Screen.height - (centerY + height - height / 2));
	}
}
