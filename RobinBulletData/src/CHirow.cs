/*
 * Runs the pet's two attack modes, each built once from its level and then switched between.
 * Starting either attack stops the other one first. The laser's sound plays only while the laser
 * runs. InitLaser and InitShot must run before the attack and release methods, since those use the
 * fields the Init methods set.
 */
using UnityEngine;

/// <summary>
/// The pet with a shot and a laser, of which one runs at a time; the laser plays the pet's first laser
/// clip while it runs.
/// </summary>
public class CHirow : CPet
{
	private CHirowAttack	m_LaserAttack;
	private CHirowAttack	m_ShotAttack;

	protected override void InitLaser(int nLaserLevel)
	{
		m_LaserAttack = CreateLaserAttack(nLaserLevel);
		m_LaserAttack.Init(this);
	}

	protected override void InitShot(int nShotLevel)
	{
		m_ShotAttack = CreateShotAttack(nShotLevel);
		m_ShotAttack.Init(this);
	}

	/// <summary>
	/// Frees both attacks. ReleaseLaser and ReleaseShot below each free just one.
	/// </summary>
	public override void Release()
	{
		m_LaserAttack.Release();
		m_ShotAttack.Release();
	}

	public override void ReleaseLaser()
	{
		m_LaserAttack.Release();
	}

	public override void ReleaseShot()
	{
		m_ShotAttack.Release();
	}

	/// <summary>
	/// The laser is stopped before the shot starts, so the two never run together. Its sound is cut
	/// as well, since only the laser plays one.
	/// </summary>
	public override void AttackShot()
	{
		m_LaserAttack.StopAttack();
		m_ShotAttack.StartAttack();
		CGameSystem.Instance.StopAudioLaser();
	}

	/// <summary>
	/// The sound always uses the first clip of m_AudioClipLaser, whatever the laser's level.
	/// </summary>
	public override void AttackLaser()
	{
		m_ShotAttack.StopAttack();
		m_LaserAttack.StartAttack();
		CGameSystem.Instance.PlayAudioLaser(m_AudioClipLaser[0]);
	}

	/// <summary>
	/// Stops both modes, whichever one was running, and the laser sound with them.
	/// </summary>
	public override void StopAttack()
	{
		m_ShotAttack.StopAttack();
		m_LaserAttack.StopAttack();
		CGameSystem.Instance.StopAudioLaser();
	}

	/// <summary>
	/// Levels 0 to 9 give level data 1 to 10; any other gives null.
	/// </summary>
	private CHirowAttack CreateShotAttack(int nLevel)
	{
		CHirowAttack attack = null;
		switch(nLevel)
		{
		case 0: attack = new CHirowShotAttack(new CHirowShotLevelData_1()); break;
		case 1: attack = new CHirowShotAttack(new CHirowShotLevelData_2()); break;
		case 2: attack = new CHirowShotAttack(new CHirowShotLevelData_3()); break;
		case 3: attack = new CHirowShotAttack(new CHirowShotLevelData_4()); break;
		case 4: attack = new CHirowShotAttack(new CHirowShotLevelData_5()); break;
		case 5: attack = new CHirowShotAttack(new CHirowShotLevelData_6()); break;
		case 6: attack = new CHirowShotAttack(new CHirowShotLevelData_7()); break;
		case 7: attack = new CHirowShotAttack(new CHirowShotLevelData_8()); break;
		case 8: attack = new CHirowShotAttack(new CHirowShotLevelData_9()); break;
		case 9: attack = new CHirowShotAttack(new CHirowShotLevelData_10()); break;
		}
		return attack;
	}

	/// <summary>
	/// Maps levels the same way as the shot. For example, level 3 gives CHirowLaserLevelData_4, and
	/// a level outside 0 to 9 gives null.
	/// </summary>
	private CHirowAttack CreateLaserAttack(int nLevel)
	{
		CHirowAttack attack = null;
		switch(nLevel)
		{
		case 0: attack = new CHirowLaserAttack(new CHirowLaserLevelData_1()); break;
		case 1: attack = new CHirowLaserAttack(new CHirowLaserLevelData_2()); break;
		case 2: attack = new CHirowLaserAttack(new CHirowLaserLevelData_3()); break;
		case 3: attack = new CHirowLaserAttack(new CHirowLaserLevelData_4()); break;
		case 4: attack = new CHirowLaserAttack(new CHirowLaserLevelData_5()); break;
		case 5: attack = new CHirowLaserAttack(new CHirowLaserLevelData_6()); break;
		case 6: attack = new CHirowLaserAttack(new CHirowLaserLevelData_7()); break;
		case 7: attack = new CHirowLaserAttack(new CHirowLaserLevelData_8()); break;
		case 8: attack = new CHirowLaserAttack(new CHirowLaserLevelData_9()); break;
		case 9: attack = new CHirowLaserAttack(new CHirowLaserLevelData_10()); break;
		}
		return attack;
	}
}
