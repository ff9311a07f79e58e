/*
 * Builds the level 5 pattern with S bullets and S fire effects at speed 14.2: the center bullet
 * moves from shot B to shot A, which now fires three, and shot B keeps only a wide pair.
 */
using UnityEngine;

public class CKiniroShotLevelData_5 : CKiniroShotLevelData
{
	public CKiniroShotLevelData_5()
	{
		// Shot A has a center bullet at (0, 0.8) dealing 49 and a pair at x ±0.15, y 0.5, angle
		// ±2.0 dealing 38 each, 125 in all.
		m_ShotA					= new KiniroBulletData.CKiniroBullet
				(KinShot_M_SInt_Lv_5,
					new KiniroBulletData.CKiniroFireEffectData[]
					{
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.S, 0.0f, 0.8f, 0.0f),
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.S, -0.15f, 0.5f, -2.0f),
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.S, 0.15f, 0.5f, 2.0f)
					},
				new KiniroBulletData.CKiniroBulletData[]
				{
					new KiniroBulletData.CKiniroBulletData(KinShot_M_00100_Dmg_Lv_5, KiniroBulletData.KINIRO_SHOT_A.S, KiniroBulletData.KINIRO_SHOT_A_COLLISION_EFFECT.S, KinShot_M_00100_Spd_Lv_5, 0.0f, 0.0f, 0.8f, 0.0f),
					new KiniroBulletData.CKiniroBulletData(KinShot_M_01010_Dmg_Lv_5, KiniroBulletData.KINIRO_SHOT_A.S, KiniroBulletData.KINIRO_SHOT_A_COLLISION_EFFECT.S, KinShot_M_01010_Spd_Lv_5, 0.0f, -0.15f, 0.5f, -2.0f),
					new KiniroBulletData.CKiniroBulletData(KinShot_M_01010_Dmg_Lv_5, KiniroBulletData.KINIRO_SHOT_A.S, KiniroBulletData.KINIRO_SHOT_A_COLLISION_EFFECT.S, KinShot_M_01010_Spd_Lv_5, 0.0f, 0.15f, 0.5f, 2.0f)
				});

		// Shot B's pair sits at x ±0.32, y 0.2, angle ±3.3 and deals 32 damage each, so a full
		// volley from both shots deals 125 + 64 = 189.
		m_ShotB					= new KiniroBulletData.CKiniroBullet
				(KinShot_S_SInt_Lv_5,
					new KiniroBulletData.CKiniroFireEffectData[]
					{
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.S, -0.32f, 0.2f, -3.3f),
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.S, 0.32f, 0.2f, 3.3f)
					},
				new KiniroBulletData.CKiniroBulletData[]
				{
					new KiniroBulletData.CKiniroBulletData(KinShot_S_10001_Dmg_Lv_5, KiniroBulletData.KINIRO_SHOT_B.S, KiniroBulletData.KINIRO_SHOT_B_COLLISION_EFFECT.S, KinShot_S_10001_Spd_Lv_5, 0.0f, -0.32f, 0.2f, -3.3f),
					new KiniroBulletData.CKiniroBulletData(KinShot_S_10001_Dmg_Lv_5, KiniroBulletData.KINIRO_SHOT_B.S, KiniroBulletData.KINIRO_SHOT_B_COLLISION_EFFECT.S, KinShot_S_10001_Spd_Lv_5, 0.0f, 0.32f, 0.2f, 3.3f)
				});
	}
}
