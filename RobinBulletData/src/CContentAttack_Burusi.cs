/*
 * Gives the Burusi pet two attack objects, one for laser and one for shot, each built from a level
 * number and driven through the same Init, StartAttack, StopAttack and Release calls. InitLaser
 * and InitShot create and bind them. AttackShot, AttackLaser and StopAttack then switch between
 * the two, so that each call leaves at most one of them started, and each switch also starts or
 * stops the laser audio.
 */
using UnityEngine;

using BurusiBulletData;

/// <summary>
/// Base for one Burusi weapon mode: CBurusi calls Init once right after creating it, then
/// StartAttack and StopAttack as modes switch, and Release when the mode is dropped.
/// </summary>
public abstract class CBurusiAttack
{
	protected	CBurusi		m_Parent;			
	protected	bool		m_bAttackRun;			// 攻撃が走ってるかどうかフラグ
	
	public abstract void Init( CBurusi parent );
	public abstract void StartAttack();
	public abstract void StopAttack();
	public abstract void Release();
}

public class CBurusi : CPet
{
	/// <summary>
	/// Only InitLaser and InitShot assign these fields, so both must run before any attack, stop or
	/// release call, or those calls dereference null.
	/// </summary>
	CBurusiAttack	m_LaserAttack;
	CBurusiAttack	m_ShotAttack;
	
	/// <summary>
	/// Builds the laser attack for the given level and binds it to this pet through Init.
	/// </summary>
	protected override void InitLaser( int nLaserLevel )
	{
		m_LaserAttack = CreateLaserAttack( nLaserLevel );
		m_LaserAttack.Init( this );
	}
	
	protected override void InitShot( int nShotLevel )
	{
		m_ShotAttack = CreateShotAttack( nShotLevel );
		m_ShotAttack.Init( this );
	}
	
	/// <summary>
	/// Releases both modes, so InitLaser and InitShot must both have run first.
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
	/// The laser is stopped before the shot starts, so the two modes never run together, and the
	/// laser sound is cut because shot mode plays none here.
	/// </summary>
	public override void AttackShot()
	{
		m_LaserAttack.StopAttack();
		m_ShotAttack.StartAttack();
		
		// オーディオ停止
		CGameSystem.Instance.StopAudioLaser();
	}

	/// <summary>
	/// Mirror of AttackShot: the shot stops first, then the laser starts and the first laser clip
	/// of the fighter's pet is played.
	/// </summary>
	public override void AttackLaser()
	{
		m_ShotAttack.StopAttack();
		m_LaserAttack.StartAttack();
		
		// オーディオ
		CGameSystem.Instance.PlayAudioLaser( m_Fighter.m_Pet.m_AudioClipLaser[0] );				
	}

	public override void StopAttack()
	{
		m_ShotAttack.StopAttack();
		m_LaserAttack.StopAttack();
		
		// オーディオ停止
		CGameSystem.Instance.StopAudioLaser();
	}
	
	/// <summary>
	/// Maps a zero-based level to the one-based data class, e.g. nLevel 3 yields
	/// CBurusiShotLevelData_4. Any level outside 0 to 9 returns null, and InitShot calls Init on
	/// the result at once.
	/// </summary>
	CBurusiAttack	CreateShotAttack( int nLevel )
	{
		CBurusiAttack attack = null;
		
		switch( nLevel )
		{
		case	0:	
			attack = new CBurusiShotAttack(new CBurusiShotLevelData_1());
			break;
		case	1:	
			attack = new CBurusiShotAttack(new CBurusiShotLevelData_2());
			break;	
		case	2:	
			attack = new CBurusiShotAttack(new CBurusiShotLevelData_3());
			break;	
		case	3:	
			attack = new CBurusiShotAttack(new CBurusiShotLevelData_4());
			break;	
		case	4:	
			attack = new CBurusiShotAttack(new CBurusiShotLevelData_5());
			break;	
		case	5:	
			attack = new CBurusiShotAttack(new CBurusiShotLevelData_6());
			break;	
		case	6:	
			attack = new CBurusiShotAttack(new CBurusiShotLevelData_7());
			break;	
		case	7:	
			attack = new CBurusiShotAttack(new CBurusiShotLevelData_8());
			break;	
		case	8:	
			attack = new CBurusiShotAttack(new CBurusiShotLevelData_9());
			break;	
		case	9:	
			attack = new CBurusiShotAttack(new CBurusiShotLevelData_10());
			break;
		}
		
		return	attack;
	}

	/// <summary>
	/// Same mapping and the same 0 to 9 range as CreateShotAttack, but with laser level data.
	/// </summary>
	CBurusiAttack	CreateLaserAttack( int nLevel )
	{
		CBurusiAttack attack = null;
		
		switch( nLevel )
		{
		case	0:	
			attack = new CBurusiLaserAttack(new CBurusiLaserLevelData_1());
			break;
		case	1:	
			attack = new CBurusiLaserAttack(new CBurusiLaserLevelData_2());
			break;	
		case	2:	
			attack = new CBurusiLaserAttack(new CBurusiLaserLevelData_3());
			break;	
		case	3:	
			attack = new CBurusiLaserAttack(new CBurusiLaserLevelData_4());
			break;	
		case	4:	
			attack = new CBurusiLaserAttack(new CBurusiLaserLevelData_5());
			break;	
		case	5:	
			attack = new CBurusiLaserAttack(new CBurusiLaserLevelData_6());
			break;	
		case	6:	
			attack = new CBurusiLaserAttack(new CBurusiLaserLevelData_7());
			break;	
		case	7:	
			attack = new CBurusiLaserAttack(new CBurusiLaserLevelData_8());
			break;	
		case	8:	
			attack = new CBurusiLaserAttack(new CBurusiLaserLevelData_9());
			break;	
		case	9:	
			attack = new CBurusiLaserAttack(new CBurusiLaserLevelData_10());
			break;
		}
		
		return attack;
	}
}
