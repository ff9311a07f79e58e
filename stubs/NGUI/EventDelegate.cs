// Stand-in for NGUI's EventDelegate (Tasharen NGUI), for running the game's scripts outside Unity.
using System.Collections.Generic;

/// <summary>A callback in an NGUI event list (a click, a change, a submit, a tween's end).</summary>
public class EventDelegate
{
	public delegate void Callback();

	private Callback m_callback;

	/// <summary>Removed from its list after it has run once.</summary>
	public bool oneShot;

	public EventDelegate(Callback call)
	{
		m_callback = call;
	}

	public bool Execute()
	{
		if (m_callback == null)
		{
			return false;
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
}
