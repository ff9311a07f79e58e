using UnityEngine;

/// <summary>
/// Base of the objects an CObjectPool holds; Init ties the object to its pool.
/// </summary>
public class CObject : MonoBehaviour
{
	public Transform	m_Transform;
	public GameObject	m_This;
	public CObjectPool	m_ObjectPool;

	public virtual void Init(CObjectPool pool)
	{
		m_ObjectPool = pool;
		m_Transform = transform;
		m_This = gameObject;
	}
}
