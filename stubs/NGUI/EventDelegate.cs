// Stand-in for NGUI's EventDelegate (Tasharen NGUI), for running the game's scripts outside Unity.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>
/// A callback in an NGUI event list (a click, a change, a submit, a tween's end): a delegate set by code, or a
/// target's method named in a prefab (copied with the prefab, so a copy calls its own target).
/// </summary>
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	private Callback m_callback;
	private MonoBehaviour m_target;
	private string m_methodName;

	/// <summary>Removed from its list after it has run once.</summary>
	public bool oneShot;

	public EventDelegate(Callback call)
	{
		m_callback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		m_target = target;
		m_methodName = methodName;
	}

	public bool Execute()
	{
		if (m_callback == null)
		{
			if (m_target == null)
			{
				return false;
			}
			try
			{
				m_target.GetType().GetMethod(m_methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes).Invoke(m_target, null);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}
		m_callback();
		return true;
	}

	/// <summary>Runs the list in order; a one-shot entry is removed after it runs. Handlers may change the list.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count || list[i] != del)
				{
					continue;
				}
				if (del.oneShot)
				{
					list.RemoveAt(i);
					continue;
				}
			}
			i++;
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	/// <summary>A callback already in the list is not added twice.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		foreach (EventDelegate del in list)
		{
			if (del != null && del.m_callback == callback)
			{
				return del;
			}
		}
		EventDelegate added = new EventDelegate(callback);
		added.oneShot = oneShot;
		list.Add(added);
		return added;
	}

	/// <summary>Removes the entry that calls this callback; false if there is none.</summary>
	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null && list[i].m_callback == callback)
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}
