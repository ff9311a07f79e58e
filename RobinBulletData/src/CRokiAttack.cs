/*
 * Abstract base for CRoki's attacks. Init binds the owning pet, and StartAttack, StopAttack and
 * Release then drive the attack.
 */
using UnityEngine;

public abstract class CRokiAttack {
	protected CRoki m_Parent;
	protected bool m_bAttackRun;

	public abstract void Init(CRoki parent);

	public abstract void StartAttack();
	public abstract void StopAttack();

	public abstract void Release();
}
