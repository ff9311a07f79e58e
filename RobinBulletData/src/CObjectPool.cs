using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copies of m_ObjectPrefab made once by CreatePool. Pop hands out a free one (null when none is free)
/// without activating it; Push deactivates it and takes it back.
/// </summary>
public class CObjectPool
{
	public CObject m_ObjectPrefab;

	private List<CObject> m_Objects = new List<CObject>();
	private List<CObject> m_FreeObjects = new List<CObject>();

	/// <summary>
	/// Makes nCount copies under parent; bActive is the state they are created in.
	/// </summary>
	public void CreatePool(Transform parent, int nCount, bool bActive)
	{
		for(int i = 0; i < nCount; i++)
		{
			CObject obj = (CObject)Object.Instantiate(m_ObjectPrefab);
			obj.Init(this);
			obj.m_Transform.parent = parent;
			obj.m_This.SetActive(bActive);
			m_Objects.Add(obj);
			m_FreeObjects.Add(obj);
		}
	}

	public CObject Pop()
	{
		if(m_FreeObjects.Count == 0)
		{
			return null;
		}
		CObject obj = m_FreeObjects[m_FreeObjects.Count - 1];
		m_FreeObjects.RemoveAt(m_FreeObjects.Count - 1);
		return obj;
	}

	/// <summary>
	/// An object already taken back is not taken twice.
	/// </summary>
	public void Push(CObject obj)
	{
		if(m_FreeObjects.Contains(obj))
		{
			return;
		}
		obj.m_This.SetActive(false);
		m_FreeObjects.Add(obj);
	}

	/// <summary>
	/// Takes back every object that is out.
	/// </summary>
	public void Release()
	{
		foreach(CObject obj in m_Objects)
		{
			Push(obj);
		}
	}

	/// <summary>
	/// Destroys every object, leaving the pool empty until CreatePool runs again.
	/// </summary>
	public void Reset()
	{
		foreach(CObject obj in m_Objects)
		{
			Object.Destroy(obj.m_This);
		}
		m_Objects.Clear();
		m_FreeObjects.Clear();
	}
}
