using UnityEngine;

/// <summary>
/// The stage's list of enemy prefabs by enemy number, for objects that release an enemy of their own.
/// </summary>
public class CAttachEnemyList : MonoBehaviour
{
	public GameObject[] m_EnemyPrefab = new GameObject[0];

	private static CAttachEnemyList g_Instance;

	void Awake()
	{
		g_Instance = this;
	}

	public static GameObject GetEnemyPrefab(int nEnemyNumber)
	{
		return g_Instance.m_EnemyPrefab[nEnemyNumber];
	}
}
