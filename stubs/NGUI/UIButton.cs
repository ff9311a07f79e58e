// Stand-in for NGUI's UIButtonColor, UIButton and UIToggle (Tasharen NGUI), for running the game's scripts outside Unity.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Disabled,
	}

	public State state = State.Normal;
}

public class UIButton : UIButtonColor
{
	/// <summary>The button whose onClick is running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string normalSprite = string.Empty;

	/// <summary>A disabled button ignores clicks.</summary>
	public bool isEnabled
	{
		get { return state != State.Disabled; }
		set { state = value ? State.Normal : State.Disabled; }
	}

	/// <summary>What a tap on the button does (NGUI sends OnClick): runs onClick with current set. A button whose
	/// collider is off takes no tap, since NGUI finds the touched button by its collider.</summary>
	public void OnClick()
	{
		Collider touchArea = GetComponent<Collider>();
		if (current == null && isEnabled && enabled && gameObject.activeInHierarchy && (touchArea == null || touchArea.enabled))
		{
			current = this;
			try
			{
				EventDelegate.Execute(onClick);
			}
			finally
			{
				current = null;
			}
		}
	}
}

/// <summary>
/// A check box. A value set before the toggle starts is only kept; on start it is applied and onChange runs.
/// Turning on a toggle of a group (group != 0) turns the others of the group off; one of them stays on.
/// </summary>
public class UIToggle : MonoBehaviour
{
	/// <summary>The toggle whose onChange is running.</summary>
	public static UIToggle current;

	private static readonly List<UIToggle> s_enabled = new List<UIToggle>();

	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private bool m_value;
	private bool m_startsActive;
	private bool m_valueApplied;

	public bool value
	{
		get { return m_valueApplied ? m_value : m_startsActive; }
		set
		{
			if (group == 0 || value || !m_valueApplied)
			{
				Set(value);
			}
		}
	}

	private void OnEnable()
	{
		s_enabled.Add(this);
	}

	private void OnDisable()
	{
		s_enabled.Remove(this);
	}

	private void Start()
	{
		if (!m_valueApplied)
		{
			m_value = !m_startsActive;
			m_valueApplied = true;
			Set(m_startsActive);
		}
	}

	private void Set(bool state)
	{
		if (!m_valueApplied)
		{
			m_value = state;
			m_startsActive = state;
			return;
		}
		if (m_value == state)
		{
			return;
		}
		if (state && group != 0)
		{
			foreach (UIToggle other in s_enabled.ToArray())
			{
				if (other != this && other.group == group)
				{
					other.Set(false);
				}
			}
		}
		m_value = state;
		if (current == null)
		{
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = null;
			}
		}
	}

	/// <summary>What a tap on the toggle does: flips the value.</summary>
	public void OnClick()
	{
		if (enabled && gameObject.activeInHierarchy)
		{
			value = !value;
		}
	}
}
