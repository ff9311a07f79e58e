/*
 * Attack driver for a mini pet that fires shots. InitAttack picks one level's shot data and builds
 * a CRobinShotAttack bound to this object, and Attack, StopAttack and Release forward to it.
 * InitAttack must run before the others, since they all use m_ShotAttack.
 */
using UnityEngine;
using RobinBulletData;

public class CRobin : CMiniPet
{
    private CRobinAttack				m_ShotAttack;
    
    public CRobin()
    {
    }
    
    protected override void InitAttack(int nAttackLevel)
    {
        m_ShotAttack                        = CreateShotAttack(nAttackLevel);
        m_ShotAttack.Init(this);
    }
    
    public override void Release()
    {
        m_ShotAttack.Release();
    }
    
    public override void Attack()
    {
        m_ShotAttack.StartAttack();
    }

    public override void StopAttack()
    {
        m_ShotAttack.StopAttack();
    }

	/// <summary>
	/// Maps attack levels 0–9 to level data 1–10, e.g. level 4 uses CRobinShotLevelData_5; any
	/// other level returns null. Building the data loads bullet prefabs and creates their pools.
	/// </summary>
	private CRobinAttack CreateShotAttack(int nLevel)
	{
		CRobinAttack							_attack						= null;

		switch(nLevel)
		{
		case	0	:	_attack												= new CRobinShotAttack(new CRobinShotLevelData_1());		break;
		case	1	:	_attack												= new CRobinShotAttack(new CRobinShotLevelData_2());		break;
		case	2	:	_attack												= new CRobinShotAttack(new CRobinShotLevelData_3());		break;
		case	3	:	_attack												= new CRobinShotAttack(new CRobinShotLevelData_4());		break;
		case	4	:	_attack												= new CRobinShotAttack(new CRobinShotLevelData_5());		break;
		case	5	:	_attack												= new CRobinShotAttack(new CRobinShotLevelData_6());		break;
		case	6	:	_attack												= new CRobinShotAttack(new CRobinShotLevelData_7());		break;
		case	7	:	_attack												= new CRobinShotAttack(new CRobinShotLevelData_8());		break;
		case	8	:	_attack												= new CRobinShotAttack(new CRobinShotLevelData_9());		break;
		case	9	:	_attack												= new CRobinShotAttack(new CRobinShotLevelData_10());		break;
		}

		return _attack;
	}
}
