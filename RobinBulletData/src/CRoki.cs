/*
 * A pet with two attacks, laser and shot, which InitLaser and InitShot build from the given
 * levels. The attack methods run one attack and stop the other, keeping the laser sound in step
 * through CGameSystem, and the release methods free them.
 */
using UnityEngine;

public class CRoki : CPet {
	/// <summary>
	/// Both stay null until InitLaser or InitShot runs, so the attack and release calls need those
	/// first.
	/// </summary>
	private CRokiAttack		m_LaserAttack;
	private CRokiAttack		m_ShotAttack;

	public CRoki() {
	}

	protected override void InitLaser(int nLaserLevel) {
		m_LaserAttack = CreateLaserAttack(nLaserLevel);
		m_LaserAttack.Init(this);
	}
	
	protected override void InitShot(int nShotLevel) {
		m_ShotAttack = CreateShotAttack(nShotLevel);
		m_ShotAttack.Init(this);
	}
	
	public override void Release() {
		m_LaserAttack.Release();
		m_ShotAttack.Release();	
	}
	
	public override void ReleaseLaser() {
		m_LaserAttack.Release();
	}
	
	public override void ReleaseShot() {
		m_ShotAttack.Release();	
	}

	public override void AttackShot() {
		// Stopping the laser before starting the shot keeps only one attack running, and the laser
		// sound is stopped along with it.
		m_LaserAttack.StopAttack();
		m_ShotAttack.StartAttack();
		CGameSystem.Instance.StopAudioLaser();
	}
	
	public override void AttackLaser() {
		m_ShotAttack.StopAttack();
		m_LaserAttack.StartAttack();
		// Plays the first clip of the pet's laser audio array while the laser runs.
		CGameSystem.Instance.PlayAudioLaser(m_Fighter.m_Pet.m_AudioClipLaser[0]);
	}
	
	public override void StopAttack() {
		m_ShotAttack.StopAttack();
		m_LaserAttack.StopAttack();
		CGameSystem.Instance.StopAudioLaser();
	}

	private CRokiAttack CreateShotAttack(int nLevel) {
		CRokiAttack	attack = null;
		// Level n maps to level data n+1: level 0 gives CRokiShotLevelData_1 and level 9 gives
		// CRokiShotLevelData_10. Any other level leaves attack null, so InitShot expects a level
		// from 0 to 9.
		switch(nLevel) {
		case 0: attack = new CRokiShotAttack (new CRokiShotLevelData_1()); break;	
		case 1: attack = new CRokiShotAttack (new CRokiShotLevelData_2()); break;
		case 2: attack = new CRokiShotAttack (new CRokiShotLevelData_3()); break;
		case 3: attack = new CRokiShotAttack (new CRokiShotLevelData_4()); break;
		case 4: attack = new CRokiShotAttack (new CRokiShotLevelData_5()); break;
		case 5: attack = new CRokiShotAttack (new CRokiShotLevelData_6()); break;
		case 6: attack = new CRokiShotAttack (new CRokiShotLevelData_7()); break;
		case 7: attack = new CRokiShotAttack (new CRokiShotLevelData_8()); break;
		case 8: attack = new CRokiShotAttack (new CRokiShotLevelData_9()); break;
		case 9: attack = new CRokiShotAttack (new CRokiShotLevelData_10()); break;
		}
		return attack;
	}
	
	private CRokiAttack CreateLaserAttack(int nLevel) {
		CRokiAttack	attack = null;
		// Uses the same mapping as the shot: levels 0 to 9 select CRokiLaserLevelData_1 to _10,
		// and any other level returns null.
		switch(nLevel) {
		case 0: attack = new CRokiLaserAttack(new CRokiLaserLevelData_1()); break;	
		case 1: attack = new CRokiLaserAttack(new CRokiLaserLevelData_2()); break;
		case 2: attack = new CRokiLaserAttack(new CRokiLaserLevelData_3()); break;
		case 3: attack = new CRokiLaserAttack(new CRokiLaserLevelData_4()); break;
		case 4: attack = new CRokiLaserAttack(new CRokiLaserLevelData_5()); break;
		case 5: attack = new CRokiLaserAttack(new CRokiLaserLevelData_6()); break;
		case 6: attack = new CRokiLaserAttack(new CRokiLaserLevelData_7()); break;
		case 7: attack = new CRokiLaserAttack(new CRokiLaserLevelData_8()); break;
		case 8: attack = new CRokiLaserAttack(new CRokiLaserLevelData_9()); break;
		case 9: attack = new CRokiLaserAttack(new CRokiLaserLevelData_10()); break;
		}
		return attack;
	}
}
