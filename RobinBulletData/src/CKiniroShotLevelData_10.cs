/*
 * Builds the level 10 pattern: shot A fans out five L bullets and shot B four, each mirrored left
 * and right in offset and angle, with one L fire effect for each bullet.
 */
using UnityEngine;

public class CKiniroShotLevelData_10 : CKiniroShotLevelData
{
	public CKiniroShotLevelData_10()
	{
		// Shot A has a center bullet at (0, 1.1), then pairs that step out 0.28 in x and down 0.3
		// in y, with angles of ±7.5 and then ±15.
		m_ShotA					= new KiniroBulletData.CKiniroBullet
				(KinShot_M_SInt_Lv_10,
					new KiniroBulletData.CKiniroFireEffectData[]
					{
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.L, 0.0f, 1.1f, 0.0f),
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.L, -0.28f, 0.8f, -7.5f),
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.L, 0.28f, 0.8f, 7.5f),
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.L, -0.56f, 0.5f, -15.0f),
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.L, 0.56f, 0.5f, 15.0f)
					},
				new KiniroBulletData.CKiniroBulletData[]
				{
					new KiniroBulletData.CKiniroBulletData(KinShot_M_000010000_Dmg_Lv_10, KiniroBulletData.KINIRO_SHOT_A.L, KiniroBulletData.KINIRO_SHOT_A_COLLISION_EFFECT.L, KinShot_M_000010000_Spd_Lv_10, 0.0f, 0.0f, 1.1f, 0.0f),
					new KiniroBulletData.CKiniroBulletData(KinShot_M_000101000_Dmg_Lv_10, KiniroBulletData.KINIRO_SHOT_A.L, KiniroBulletData.KINIRO_SHOT_A_COLLISION_EFFECT.L, KinShot_M_000101000_Spd_Lv_10, 0.0f, -0.28f, 0.8f, -7.5f),
					new KiniroBulletData.CKiniroBulletData(KinShot_M_000101000_Dmg_Lv_10, KiniroBulletData.KINIRO_SHOT_A.L, KiniroBulletData.KINIRO_SHOT_A_COLLISION_EFFECT.L, KinShot_M_000101000_Spd_Lv_10, 0.0f, 0.28f, 0.8f, 7.5f),
					new KiniroBulletData.CKiniroBulletData(KinShot_M_001000100_Dmg_Lv_10, KiniroBulletData.KINIRO_SHOT_A.L, KiniroBulletData.KINIRO_SHOT_A_COLLISION_EFFECT.L, KinShot_M_001000100_Spd_Lv_10, 0.0f, -0.56f, 0.5f, -15.0f),
					new KiniroBulletData.CKiniroBulletData(KinShot_M_001000100_Dmg_Lv_10, KiniroBulletData.KINIRO_SHOT_A.L, KiniroBulletData.KINIRO_SHOT_A_COLLISION_EFFECT.L, KinShot_M_001000100_Spd_Lv_10, 0.0f, 0.56f, 0.5f, 15.0f)
				});

		// Shot B has no center bullet: an inner pair at x ±0.14, y 0.5, angle ±3.55 and an outer
		// pair at x ±0.34, y 0.2, angle ±11.0.
		m_ShotB					= new KiniroBulletData.CKiniroBullet
				(KinShot_S_SInt_Lv_10,
					new KiniroBulletData.CKiniroFireEffectData[]
					{
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.L, -0.14f, 0.5f, -3.55f),
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.L, 0.14f, 0.5f, 3.55f),
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.L, -0.34f, 0.2f, -11.0f),
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.L, 0.34f, 0.2f, 11.0f)
					},
				new KiniroBulletData.CKiniroBulletData[]
				{
					new KiniroBulletData.CKiniroBulletData(KinShot_S_010000010_Dmg_Lv_10, KiniroBulletData.KINIRO_SHOT_B.L, KiniroBulletData.KINIRO_SHOT_B_COLLISION_EFFECT.L, KinShot_S_010000010_Spd_Lv_10, 0.0f, -0.14f, 0.5f, -3.55f),
					new KiniroBulletData.CKiniroBulletData(KinShot_S_010000010_Dmg_Lv_10, KiniroBulletData.KINIRO_SHOT_B.L, KiniroBulletData.KINIRO_SHOT_B_COLLISION_EFFECT.L, KinShot_S_010000010_Spd_Lv_10, 0.0f, 0.14f, 0.5f, 3.55f),
					new KiniroBulletData.CKiniroBulletData(KinShot_S_100000001_Dmg_Lv_10, KiniroBulletData.KINIRO_SHOT_B.L, KiniroBulletData.KINIRO_SHOT_B_COLLISION_EFFECT.L, KinShot_S_100000001_Spd_Lv_10, 0.0f, -0.34f, 0.2f, -11.0f),
					new KiniroBulletData.CKiniroBulletData(KinShot_S_100000001_Dmg_Lv_10, KiniroBulletData.KINIRO_SHOT_B.L, KiniroBulletData.KINIRO_SHOT_B_COLLISION_EFFECT.L, KinShot_S_100000001_Spd_Lv_10, 0.0f, 0.34f, 0.2f, 11.0f)
				});
	}
}
