/*
 * Base for the pet's attacks; subclasses share the owner in m_Parent and the run flag
 * m_bAttackRun.
 */
using UnityEngine;
using RobinBulletData;

public abstract class CRobinAttack
{
   	public abstract void Init(CRobin parent);
    public abstract void StartAttack();
    public abstract void StopAttack();
    public abstract void Release();
    
    protected CRobin            m_Parent;
    protected bool              m_bAttackRun;
}
