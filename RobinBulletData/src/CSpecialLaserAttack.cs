/*
 * Defines eight level presets for the pet's special laser, each building one laser whose laser,
 * fire-effect and collision-effect types match, plus an attack that drives those lasers from the
 * pet. CSpecialLaserAttack places each laser's control object relative to the pet in Init.
 * StartAttack hands the control objects the pet's fighter and activates them, StopAttack
 * deactivates them, and Release destroys them. Init must run first because it stores the parent
 * that StartAttack reads.
 */
using UnityEngine;

// 펫 레이저 스킬 관련 정보 참조 클래스
public class CSpecialLaserLevelData
{
	/// <summary>
	/// These lasers are driven together by one attack. Every preset here holds exactly one.
	/// </summary>
	public SpecialBulletData.CSpecialLaser[] m_Laser;
}

/// <summary>
/// The presets differ only in the enum values passed; the other constructor arguments are the same
/// in all eight.
/// </summary>
public class CSpecialLaserLevelData_Type_1_1 : CSpecialLaserLevelData
{
	public CSpecialLaserLevelData_Type_1_1 ()
	{
		m_Laser = new SpecialBulletData.CSpecialLaser[] {
			new SpecialBulletData.CSpecialLaser (0.0f, 0.1f, 32,
				SpecialBulletData.SPECIAL_LASER.SPECIAL_TYPE_1_01,
				new SpecialBulletData.CSpecialLaserFireEffectData (SpecialBulletData.SPECIAL_LASER_FIRE_EFFECT.SPECIAL_TYPE_1_01),
				new SpecialBulletData.CSpecialLaserCollisionEffectData (SpecialBulletData.SPECIAL_LASER_COLLISION_EFFECT.SPECIAL_TYPE_1_01))
		};
	}
}

public class CSpecialLaserLevelData_Type_1_2 : CSpecialLaserLevelData
{
	public CSpecialLaserLevelData_Type_1_2 ()
	{
		m_Laser = new SpecialBulletData.CSpecialLaser[] {
			new SpecialBulletData.CSpecialLaser (0.0f, 0.1f, 32,
				SpecialBulletData.SPECIAL_LASER.SPECIAL_TYPE_1_02,
				new SpecialBulletData.CSpecialLaserFireEffectData (SpecialBulletData.SPECIAL_LASER_FIRE_EFFECT.SPECIAL_TYPE_1_02),
				new SpecialBulletData.CSpecialLaserCollisionEffectData (SpecialBulletData.SPECIAL_LASER_COLLISION_EFFECT.SPECIAL_TYPE_1_02))
		};
	}
}

public class CSpecialLaserLevelData_Type_1_3 : CSpecialLaserLevelData
{
	public CSpecialLaserLevelData_Type_1_3 ()
	{
		m_Laser = new SpecialBulletData.CSpecialLaser[] {
			new SpecialBulletData.CSpecialLaser (0.0f, 0.1f, 32,
				SpecialBulletData.SPECIAL_LASER.SPECIAL_TYPE_1_03,
				new SpecialBulletData.CSpecialLaserFireEffectData (SpecialBulletData.SPECIAL_LASER_FIRE_EFFECT.SPECIAL_TYPE_1_03),
				new SpecialBulletData.CSpecialLaserCollisionEffectData (SpecialBulletData.SPECIAL_LASER_COLLISION_EFFECT.SPECIAL_TYPE_1_03))
		};
	}
}

public class CSpecialLaserLevelData_Type_1_4 : CSpecialLaserLevelData
{
	public CSpecialLaserLevelData_Type_1_4 ()
	{
		m_Laser = new SpecialBulletData.CSpecialLaser[] {
			new SpecialBulletData.CSpecialLaser (0.0f, 0.1f, 32,
				SpecialBulletData.SPECIAL_LASER.SPECIAL_TYPE_1_04,
				new SpecialBulletData.CSpecialLaserFireEffectData (SpecialBulletData.SPECIAL_LASER_FIRE_EFFECT.SPECIAL_TYPE_1_04),
				new SpecialBulletData.CSpecialLaserCollisionEffectData (SpecialBulletData.SPECIAL_LASER_COLLISION_EFFECT.SPECIAL_TYPE_1_04))
		};
	}
}

/// <summary>
/// The type 2 presets follow the same form with the SPECIAL_TYPE_2 values, and CreateLaserAttack
/// maps levels 4 to 7 onto them.
/// </summary>
public class CSpecialLaserLevelData_Type_2_1 : CSpecialLaserLevelData
{
	public CSpecialLaserLevelData_Type_2_1 ()
	{
		m_Laser = new SpecialBulletData.CSpecialLaser[] {
			new SpecialBulletData.CSpecialLaser (0.0f, 0.1f, 32,
				SpecialBulletData.SPECIAL_LASER.SPECIAL_TYPE_2_01,
				new SpecialBulletData.CSpecialLaserFireEffectData (SpecialBulletData.SPECIAL_LASER_FIRE_EFFECT.SPECIAL_TYPE_2_01),
				new SpecialBulletData.CSpecialLaserCollisionEffectData (SpecialBulletData.SPECIAL_LASER_COLLISION_EFFECT.SPECIAL_TYPE_2_01))
		};
	}
}

public class CSpecialLaserLevelData_Type_2_2 : CSpecialLaserLevelData
{
	public CSpecialLaserLevelData_Type_2_2 ()
	{
		m_Laser = new SpecialBulletData.CSpecialLaser[] {
			new SpecialBulletData.CSpecialLaser (0.0f, 0.1f, 32,
				SpecialBulletData.SPECIAL_LASER.SPECIAL_TYPE_2_02,
				new SpecialBulletData.CSpecialLaserFireEffectData (SpecialBulletData.SPECIAL_LASER_FIRE_EFFECT.SPECIAL_TYPE_2_02),
				new SpecialBulletData.CSpecialLaserCollisionEffectData (SpecialBulletData.SPECIAL_LASER_COLLISION_EFFECT.SPECIAL_TYPE_2_02))
		};
	}
}

public class CSpecialLaserLevelData_Type_2_3 : CSpecialLaserLevelData
{
	public CSpecialLaserLevelData_Type_2_3 ()
	{
		m_Laser = new SpecialBulletData.CSpecialLaser[] {
			new SpecialBulletData.CSpecialLaser (0.0f, 0.1f, 32,
				SpecialBulletData.SPECIAL_LASER.SPECIAL_TYPE_2_03,
				new SpecialBulletData.CSpecialLaserFireEffectData (SpecialBulletData.SPECIAL_LASER_FIRE_EFFECT.SPECIAL_TYPE_2_03),
				new SpecialBulletData.CSpecialLaserCollisionEffectData (SpecialBulletData.SPECIAL_LASER_COLLISION_EFFECT.SPECIAL_TYPE_2_03))
		};
	}
}

public class CSpecialLaserLevelData_Type_2_4 : CSpecialLaserLevelData
{
	public CSpecialLaserLevelData_Type_2_4 ()
	{
		m_Laser = new SpecialBulletData.CSpecialLaser[] {
			new SpecialBulletData.CSpecialLaser (0.0f, 0.1f, 32,
				SpecialBulletData.SPECIAL_LASER.SPECIAL_TYPE_2_04,
				new SpecialBulletData.CSpecialLaserFireEffectData (SpecialBulletData.SPECIAL_LASER_FIRE_EFFECT.SPECIAL_TYPE_2_04),
				new SpecialBulletData.CSpecialLaserCollisionEffectData (SpecialBulletData.SPECIAL_LASER_COLLISION_EFFECT.SPECIAL_TYPE_2_04))
		};
	}
}

/// <summary>
/// The level data is held by reference, and Release destroys its lasers' control objects, so one
/// preset should serve only one attack.
/// </summary>
public class CSpecialLaserAttack : CSpecialAttack
{
	private CSpecialLaserLevelData m_LevelData;

	public CSpecialLaserAttack (CSpecialLaserLevelData levelData)
	{
		m_LevelData = levelData;
	}

	/// <summary>
	/// Places each laser's control object under the pet's transform, at the pet's position plus
	/// that laser's offset. For example, a pet at (1, 2) with offset (0.5, 1) puts it at (1.5, 3).
	/// Calling this again simply places them again.
	/// </summary>
	public override void Init (CSpecialLaserSkill parent)
	{
		m_Parent = parent;
		m_bAttackRun = false;

		for (int nLaserIndex = 0; nLaserIndex < m_LevelData.m_Laser.Length; ++nLaserIndex) {
			Vector3 vecSelf = parent.m_Transform.position;
			vecSelf.x += m_LevelData.m_Laser [nLaserIndex].m_fPositionX;
			vecSelf.y += m_LevelData.m_Laser [nLaserIndex].m_fPositionY;

			// The parent is set before the world position, so the control object ends at vecSelf
			// and then follows the pet.
			m_LevelData.m_Laser [nLaserIndex].m_LaserControlObject.m_Transform.parent = parent.m_Transform;
			m_LevelData.m_Laser [nLaserIndex].m_LaserControlObject.m_Transform.position = vecSelf;
		}
	}

	public override void StartAttack ()
	{
		m_bAttackRun = true;
		for (int nLaserIndex = 0; nLaserIndex < m_LevelData.m_Laser.Length; ++nLaserIndex) {
			// The fighter is assigned before activation because laser blocks read
			// m_LaserCtrl.m_Fighter for damage when they touch an enemy.
			m_LevelData.m_Laser [nLaserIndex].m_LaserControlObject.m_Fighter = m_Parent.m_Fighter;
			m_LevelData.m_Laser [nLaserIndex].m_LaserControlObject.m_This.SetActive (true);
		}
	}

	/// <summary>
	/// Only hides the control objects, so StartAttack can show them again.
	/// </summary>
	public override void StopAttack ()
	{
		m_bAttackRun = false;
		for (int nLaserIndex = 0; nLaserIndex < m_LevelData.m_Laser.Length; ++nLaserIndex) {
			m_LevelData.m_Laser [nLaserIndex].m_LaserControlObject.m_This.SetActive (false);
		}
	}

	/// <summary>
	/// Destroys each control object's GameObject. After this, StartAttack and StopAttack would
	/// touch destroyed objects.
	/// </summary>
	public override void Release ()
	{
		for (int nLaserIndex = 0; nLaserIndex < m_LevelData.m_Laser.Length; ++nLaserIndex) {
			Object.Destroy (m_LevelData.m_Laser [nLaserIndex].m_LaserControlObject.m_This);
		}
	}
}
