/*
 * Builds the level 4 pattern in the same layout as level 3, but with S bullets and collision
 * effects, wider spreads and a speed of 14.2.
 */
using UnityEngine;

public class CKiniroShotLevelData_4 : CKiniroShotLevelData
{
	public CKiniroShotLevelData_4()
	{
		// Shot A's pair sits at x ±0.15, y 0.5, angle ±1.5 and deals 35 damage each, 70 per
		// volley.
		m_ShotA					= new KiniroBulletData.CKiniroBullet
				(KinShot_M_SInt_Lv_4,
					new KiniroBulletData.CKiniroFireEffectData[]
					{
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.S, -0.15f, 0.5f, -1.5f),
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.S, 0.15f, 0.5f, 1.5f)
					},
				new KiniroBulletData.CKiniroBulletData[]
				{
					new KiniroBulletData.CKiniroBulletData(KinShot_M_01010_Dmg_Lv_4, KiniroBulletData.KINIRO_SHOT_A.S, KiniroBulletData.KINIRO_SHOT_A_COLLISION_EFFECT.S, KinShot_M_01010_Spd_Lv_4, 0.0f, -0.15f, 0.5f, -1.5f),
					new KiniroBulletData.CKiniroBulletData(KinShot_M_01010_Dmg_Lv_4, KiniroBulletData.KINIRO_SHOT_A.S, KiniroBulletData.KINIRO_SHOT_A_COLLISION_EFFECT.S, KinShot_M_01010_Spd_Lv_4, 0.0f, 0.15f, 0.5f, 1.5f)
				});

		// Shot B's center bullet deals 31 and its pair at x ±0.3, angle ±2.5 deals 26 each, so one
		// volley from both shots totals 70 + 83 = 153.
		m_ShotB					= new KiniroBulletData.CKiniroBullet
				(KinShot_S_SInt_Lv_4,
					new KiniroBulletData.CKiniroFireEffectData[]
					{
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.S, 0.0f, 0.5f, 0.0f),
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.S, -0.3f, 0.2f, -2.5f),
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.S, 0.3f, 0.2f, 2.5f)
					},
				new KiniroBulletData.CKiniroBulletData[]
				{
					new KiniroBulletData.CKiniroBulletData(KinShot_S_00100_Dmg_Lv_4, KiniroBulletData.KINIRO_SHOT_B.S, KiniroBulletData.KINIRO_SHOT_B_COLLISION_EFFECT.S, KinShot_S_00100_Spd_Lv_4, 0.0f, 0.0f, 0.5f, 0.0f),
					new KiniroBulletData.CKiniroBulletData(KinShot_S_10001_Dmg_Lv_4, KiniroBulletData.KINIRO_SHOT_B.S, KiniroBulletData.KINIRO_SHOT_B_COLLISION_EFFECT.S, KinShot_S_10001_Spd_Lv_4, 0.0f, -0.3f, 0.2f, -2.5f),
					new KiniroBulletData.CKiniroBulletData(KinShot_S_10001_Dmg_Lv_4, KiniroBulletData.KINIRO_SHOT_B.S, KiniroBulletData.KINIRO_SHOT_B_COLLISION_EFFECT.S, KinShot_S_10001_Spd_Lv_4, 0.0f, 0.3f, 0.2f, 2.5f)
				});
	}
}
