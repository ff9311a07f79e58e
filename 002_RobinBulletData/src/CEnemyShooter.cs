using UnityEngine;

/// <summary>
/// Fires an enemy's bullet sequences. Only the members the game scene's classes need are here so far:
/// the firing itself (what StartAttack starts) is the enemies' part and is not written yet.
/// </summary>
public class CEnemyShooter : MonoBehaviour
{
	public CBulletSequence[] m_BulletSequence = new CBulletSequence[0];
	public int m_nIndex;

	public void StartAttack()
	{
	}
}
