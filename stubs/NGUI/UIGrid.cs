// Stand-in for NGUI's UIGrid and BetterList (Tasharen NGUI), for running the game's scripts outside Unity.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays its children out in cells, in child order, maxPerLine to a line (0: one line).</summary>
public class UIGrid : MonoBehaviour
{
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	/// <summary>Set to lay the children out on the next Update.</summary>
	public bool repositionNow;

	private void Start()
	{
		Reposition();
	}

	private void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>The children in order; inactive ones are left out.</summary>
	public BetterList<Transform> GetChildList()
	{
		BetterList<Transform> list = new BetterList<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.activeSelf)
			{
				list.Add(child);
			}
		}
		return list;
	}

	public Transform GetChild(int index)
	{
		BetterList<Transform> list = GetChildList();
		return index < list.size ? list[index] : null;
	}

	public void AddChild(Transform child)
	{
		if (child != null)
		{
			child.parent = transform;
			Reposition();
		}
	}

	/// <summary>Takes the child out of the layout (it stays parented) and lays out the rest.</summary>
	public bool RemoveChild(Transform child)
	{
		BetterList<Transform> list = GetChildList();
		if (list.Remove(child))
		{
			Lay(list);
			return true;
		}
		return false;
	}

	public void Reposition()
	{
		Lay(GetChildList());
	}

	private void Lay(BetterList<Transform> list)
	{
		int x = 0;
		int y = 0;
		foreach (Transform child in list)
		{
			float depth = child.localPosition.z;
			child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, depth);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				y++;
			}
		}
	}
}

/// <summary>NGUI's list with a public size.</summary>
public class BetterList<T> : IEnumerable<T>
{
	private readonly List<T> m_items = new List<T>();

	public int size { get { return m_items.Count; } }

	public T this[int index]
	{
		get { return m_items[index]; }
	}

	public void Add(T item)
	{
		m_items.Add(item);
	}

	public bool Remove(T item)
	{
		return m_items.Remove(item);
	}

	public IEnumerator<T> GetEnumerator()
	{
		return m_items.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
