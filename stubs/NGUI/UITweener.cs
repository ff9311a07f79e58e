// Stand-in for NGUI's UITweener (Tasharen NGUI), for running the game's scripts outside Unity.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs tweenFactor from 0 to 1 (forward) or back (reverse) over duration seconds while enabled, then
/// disables itself and runs onFinished. What it animates belongs to the layout, which is not here.
/// </summary>
public class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private float m_factor;
	private float m_direction = 1f;

	public float tweenFactor
	{
		get { return m_factor; }
	}

	public void Play(bool forward)
	{
		m_direction = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	/// <summary>Back to the start of the current direction.</summary>
	public void ResetToBeginning()
	{
		m_factor = m_direction > 0f ? 0f : 1f;
	}

	private void Update()
	{
		m_factor = duration > 0f ? Mathf.Clamp01(m_factor + m_direction * RealTime.deltaTime / duration) : (m_direction > 0f ? 1f : 0f);
		if ((m_direction > 0f && m_factor >= 1f) || (m_direction < 0f && m_factor <= 0f))
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}
}
