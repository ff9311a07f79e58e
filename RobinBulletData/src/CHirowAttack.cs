using UnityEngine;

/// <summary>
/// One attack mode of the pet (shot or laser): Init once, then StartAttack and StopAttack any number of
/// times, then Release.
/// </summary>
public abstract class CHirowAttack
{
	protected CHirow	m_Parent;
	protected bool		m_bAttackRun;

	public abstract void Init(CHirow parent);

	public abstract void StartAttack();

	public abstract void StopAttack();

	public abstract void Release();
}
