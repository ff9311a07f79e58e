/*
 * Runs a pet's special laser skill: InitAttack builds the attack object for the given level and
 * initialises it with this pet. Attack, StopAttack and Release forward to that object.
 * CSpecialAttack is the base contract, and the laser attack needs Init before StartAttack.
 */
using UnityEngine;

public abstract class CSpecialAttack
{
	protected CSpecialLaserSkill m_Parent;
	protected bool m_bAttackRun;

	public abstract void Init (CSpecialLaserSkill parent);

	public abstract void StartAttack ();

	public abstract void StopAttack ();

	public abstract void Release ();
}

public class CSpecialLaserSkill : CMiniPet
{
	private CSpecialAttack m_LaserAttack;

	protected override void InitAttack (int nAttackLevel)
	{
		m_LaserAttack = CreateLaserAttack (nAttackLevel);
		m_LaserAttack.Init (this);
	}

	/// <summary>
	/// Release, Attack and StopAttack all require InitAttack to have run, since m_LaserAttack is
	/// null until then.
	/// </summary>
	public override void Release ()
	{
		m_LaserAttack.Release ();
	}

	public override void Attack ()
	{
		m_LaserAttack.StartAttack ();
	}

	public override void StopAttack ()
	{
		m_LaserAttack.StopAttack ();
	}

	private void Update ()
	{
	}

	/// <summary>
	/// Levels 0 to 3 map to the type 1 presets and levels 4 to 7 to the type 2 presets. Any other
	/// level returns null, so InitAttack then throws when it calls Init.
	/// </summary>
	private CSpecialAttack CreateLaserAttack (int nLevel)
	{
		CSpecialAttack specialAttack = null;
		switch (nLevel) {
		case 0:
			specialAttack = new CSpecialLaserAttack (new CSpecialLaserLevelData_Type_1_1 ());
			break;
		case 1:
			specialAttack = new CSpecialLaserAttack (new CSpecialLaserLevelData_Type_1_2 ());
			break;
		case 2:
			specialAttack = new CSpecialLaserAttack (new CSpecialLaserLevelData_Type_1_3 ());
			break;
		case 3:
			specialAttack = new CSpecialLaserAttack (new CSpecialLaserLevelData_Type_1_4 ());
			break;
		case 4:
			specialAttack = new CSpecialLaserAttack (new CSpecialLaserLevelData_Type_2_1 ());
			break;
		case 5:
			specialAttack = new CSpecialLaserAttack (new CSpecialLaserLevelData_Type_2_2 ());
			break;
		case 6:
			specialAttack = new CSpecialLaserAttack (new CSpecialLaserLevelData_Type_2_3 ());
			break;
		case 7:
			specialAttack = new CSpecialLaserAttack (new CSpecialLaserLevelData_Type_2_4 ());
			break;
		}
		return specialAttack;
	}
}
