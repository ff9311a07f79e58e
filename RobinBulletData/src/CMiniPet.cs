using UnityEngine;

/// <summary>
/// A mini-pet a fighter carries. Init builds its attack for its level (counted from 0); m_nID, its
/// kind, picks the variant of the attack where a mini-pet has several.
/// </summary>
public abstract class CMiniPet : MonoBehaviour
{
	public Transform	m_Transform;
	public CFighter		m_Fighter;
	public int			m_nID;

	public void Init(CFighter fighter, int nAttackLevel)
	{
		m_Fighter = fighter;
		m_Transform = transform;
		InitAttack(nAttackLevel);
	}

	protected abstract void InitAttack(int nAttackLevel);

	public abstract void Attack();

	public abstract void StopAttack();

	public abstract void Release();
}
