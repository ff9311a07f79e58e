// Stand-in for NGUI's UIButtonColor, UIButton and UIToggle (Tasharen NGUI), for running the game's scripts outside Unity.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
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

	/// <summary>What a tap on the button does (NGUI sends OnClick): runs onClick with current set.</summary>
	public void OnClick()
	{
		if (current == null && isEnabled && enabled && gameObject.activeInHierarchy)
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

public class UIToggle : MonoBehaviour
{
	/// <summary>The toggle whose onChange is running.</summary>
	public static UIToggle current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	private bool m_value;

	/// <summary>Setting a new value runs onChange.</summary>
	public bool value
	{
		get { return m_value; }
		set
		{
			if (m_value == value)
			{
				return;
			}
			m_value = value;
			UIToggle previous = current;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = previous;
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
