/*
 * Runs the Buri mini pet's attack by building a laser attack for the pet's level and passing
 * start, stop and release calls on to it. InitAttack has to run first, because every other
 * override uses the attack object it stores.
 */
using UnityEngine;

public class CBuri : CMiniPet 
{
	CBuriAttack m_LaserAttack = null;

	protected override void InitAttack( int nAttackLevel )
	{
		m_LaserAttack = CreateLaserAttack( nAttackLevel );
		// Init parents the lasers, which already exist, to this pet, so the pet's transform must
		// be in place before this call.
		m_LaserAttack.Init( this );
	}

	public override void Release()
	{
		m_LaserAttack.Release();
	}

	public override void Attack ()
	{
		m_LaserAttack.StartAttack();
	}

	public override void StopAttack()
	{
		m_LaserAttack.StopAttack();
	}

	/// <summary>
	/// Level 0 maps to CBuriLaserLevelData_1 and so on, up to level 9 for CBuriLaserLevelData_10.
	/// Any other level returns null.
	/// </summary>
	private CBuriAttack CreateLaserAttack( int nLevel )
	{
		CBuriAttack pattern = null;
		switch( nLevel )
		{
		case 0:
			pattern = new CBuriLaserAttack( new CBuriLaserLevelData_1() );
			break;
		case 1:
			pattern = new CBuriLaserAttack( new CBuriLaserLevelData_2() );
			break;
		case 2:
			pattern = new CBuriLaserAttack( new CBuriLaserLevelData_3() );
			break;
		case 3:
			pattern = new CBuriLaserAttack( new CBuriLaserLevelData_4() );
			break;
		case 4:
			pattern = new CBuriLaserAttack( new CBuriLaserLevelData_5() );
			break;
		case 5:
			pattern = new CBuriLaserAttack( new CBuriLaserLevelData_6() );
			break;
		case 6:
			pattern = new CBuriLaserAttack( new CBuriLaserLevelData_7() );
			break;
		case 7:
			pattern = new CBuriLaserAttack( new CBuriLaserLevelData_8() );
			break;
		case 8:
			pattern = new CBuriLaserAttack( new CBuriLaserLevelData_9() );
			break;
		case 9:
			pattern = new CBuriLaserAttack( new CBuriLaserLevelData_10() );
			break;
		}
		return pattern;
	}
}
