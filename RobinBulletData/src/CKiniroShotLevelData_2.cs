/*
 * Builds the level 2 pattern: each shot fires a mirrored pair of SS bullets with matching S fire
 * effects, with shot A near the center and shot B wider and lower.
 */
using UnityEngine;

public class CKiniroShotLevelData_2 : CKiniroShotLevelData
{
	public CKiniroShotLevelData_2()
	{
		// Shot A's pair sits at x ±0.07, y 0.5, angle ±0.5, deals 22 damage each and moves at the
		// level 2 speed of 13.35.
		m_ShotA					= new KiniroBulletData.CKiniroBullet
				(KinShot_M_SInt_Lv_2,
					new KiniroBulletData.CKiniroFireEffectData[]
					{
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.S, -0.07f, 0.5f, -0.5f),
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.S, 0.07f, 0.5f, 0.5f)
					},
				new KiniroBulletData.CKiniroBulletData[]
				{
					new KiniroBulletData.CKiniroBulletData(KinShot_M_0110_Dmg_Lv_2, KiniroBulletData.KINIRO_SHOT_A.SS, KiniroBulletData.KINIRO_SHOT_A_COLLISION_EFFECT.SS, KinShot_M_0110_Spd_Lv_2, 0.0f, -0.07f, 0.5f, -0.5f),
					new KiniroBulletData.CKiniroBulletData(KinShot_M_0110_Dmg_Lv_2, KiniroBulletData.KINIRO_SHOT_A.SS, KiniroBulletData.KINIRO_SHOT_A_COLLISION_EFFECT.SS, KinShot_M_0110_Spd_Lv_2, 0.0f, 0.07f, 0.5f, 0.5f)
				});

		// Shot B's pair sits at x ±0.16, y 0.2, angle ±1.2 and deals 19 damage each, so one volley
		// from both shots deals 44 + 38 = 82.
		m_ShotB					= new KiniroBulletData.CKiniroBullet
				(KinShot_S_SInt_Lv_2,
					new KiniroBulletData.CKiniroFireEffectData[]
					{
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.S, -0.16f, 0.2f, -1.2f),
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.S, 0.16f, 0.2f, 1.2f)
					},
				new KiniroBulletData.CKiniroBulletData[]
				{
					new KiniroBulletData.CKiniroBulletData(KinShot_S_1001_Dmg_Lv_2, KiniroBulletData.KINIRO_SHOT_B.SS, KiniroBulletData.KINIRO_SHOT_B_COLLISION_EFFECT.SS, KinShot_S_1001_Spd_Lv_2, 0.0f, -0.16f, 0.2f, -1.2f),
					new KiniroBulletData.CKiniroBulletData(KinShot_S_1001_Dmg_Lv_2, KiniroBulletData.KINIRO_SHOT_B.SS, KiniroBulletData.KINIRO_SHOT_B_COLLISION_EFFECT.SS, KinShot_S_1001_Spd_Lv_2, 0.0f, 0.16f, 0.2f, 1.2f)
				});
	}
}
