using UnityEngine;

/// <summary>
/// The pet a fighter carries. Init builds its shot and its laser for their levels (counted from 0);
/// the fighter then tells it to shoot, to fire its laser or to stop.
/// </summary>
public abstract class CPet : MonoBehaviour
{
	public CFighter		m_Fighter;
	public int			m_nID;
	public AudioClip	m_AudioClipShot;
	public AudioClip[]	m_AudioClipLaser;

	public virtual void Init(CFighter fighter, int nPetLevel, int nPetShotLevel, int nPetLaserLevel)
	{
		m_Fighter = fighter;
		InitShot(nPetShotLevel);
		InitLaser(nPetLaserLevel);
	}

	/// <summary>
	/// Called on every volley, fDelay seconds after the last one.
	/// </summary>
	public void PlayAttackShotSound(float fDelay)
	{
		CGameSystem.Instance.PlayAudio(m_AudioClipShot);
	}

	protected abstract void InitShot(int nShotLevel);

	protected abstract void InitLaser(int nLaserLevel);

	public abstract void AttackShot();

	public abstract void AttackLaser();

	public abstract void StopAttack();

	public abstract void Release();

	public abstract void ReleaseShot();

	public abstract void ReleaseLaser();
}
