// Stand-in for NGUI's UIInput and UIPopupList (Tasharen NGUI), for running the game's scripts outside Unity.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A text field: typing sets value (running onChange), Enter calls Submit (running onSubmit).</summary>
public class UIInput : MonoBehaviour
{
	/// <summary>The input whose onChange or onSubmit is running.</summary>
	public static UIInput current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public bool isSelected;

	private string m_value = string.Empty;

	public string value
	{
		get { return m_value; }
		set
		{
			value = value ?? string.Empty;
			if (m_value == value)
			{
				return;
			}
			m_value = value;
			Run(onChange);
		}
	}

	public void Submit()
	{
		if (gameObject.activeInHierarchy)
		{
			Run(onSubmit);
		}
	}

	private void Run(List<EventDelegate> list)
	{
		UIInput previous = current;
		current = this;
		try
		{
			EventDelegate.Execute(list);
		}
		finally
		{
			current = previous;
		}
	}
}

/// <summary>A drop-down list; choosing an entry sets value and runs onChange.</summary>
public class UIPopupList : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private string m_value;

	public string value
	{
		get { return m_value; }
		set
		{
			if (m_value == value)
			{
				return;
			}
			m_value = value;
			EventDelegate.Execute(onChange);
		}
	}
}
