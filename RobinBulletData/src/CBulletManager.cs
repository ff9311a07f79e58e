/*
 * Singleton that owns the bullet object pool, which CreatePool builds from the prefab, and hands
 * out bullets through Pop.
 */
using UnityEngine;
public class CBulletManager : MonoBehaviour {

	public CObjectPool m_ObjectPool;
	public CBullet m_BulletPrefab;
	
	public static CBulletManager Instance;
	
	void Awake()
	{
		Instance = this;
	}
	
	public void CreatePool(int nSize)
	{
		m_ObjectPool = new CObjectPool();
		m_ObjectPool.m_ObjectPrefab = m_BulletPrefab;

		m_ObjectPool.CreatePool(null, nSize, false);	
	}
	
	public CObject Pop(bool isBoss)
	{
		// Boss bullets always pop; other bullets get null while the game is in its boss state.
		if(isBoss) 
			return m_ObjectPool.Pop();

		if(!isBoss && CGameSystem.Instance.IsBoss)
		   return null;

		if(!isBoss && !CGameSystem.Instance.IsBoss)
		   return m_ObjectPool.Pop();

		return null;
	}
	
	public void Reset()
	{
		m_ObjectPool.Reset();
	}
}
