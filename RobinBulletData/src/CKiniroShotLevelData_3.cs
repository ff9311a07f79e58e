/*
 * Builds the level 3 pattern with SS bullets and S fire effects: shot A keeps a mirrored pair,
 * while shot B adds a center bullet between its outer pair.
 */
using UnityEngine;

public class CKiniroShotLevelData_3 : CKiniroShotLevelData
{
	public CKiniroShotLevelData_3()
	{
		// Shot A's pair sits at x ±0.1, y 0.5, angle ±1.2 and deals 26 damage each; the speed
		// stays at 13.35, unchanged from level 2.
		m_ShotA					= new KiniroBulletData.CKiniroBullet
				(KinShot_M_SInt_Lv_3,
					new KiniroBulletData.CKiniroFireEffectData[]
					{
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.S, -0.1f, 0.5f, -1.2f),
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.S, 0.1f, 0.5f, 1.2f)
					},
				new KiniroBulletData.CKiniroBulletData[]
				{
					new KiniroBulletData.CKiniroBulletData(KinShot_M_01010_Dmg_Lv_3, KiniroBulletData.KINIRO_SHOT_A.SS, KiniroBulletData.KINIRO_SHOT_A_COLLISION_EFFECT.SS, KinShot_M_01010_Spd_Lv_3, 0.0f, -0.1f, 0.5f, -1.2f),
					new KiniroBulletData.CKiniroBulletData(KinShot_M_01010_Dmg_Lv_3, KiniroBulletData.KINIRO_SHOT_A.SS, KiniroBulletData.KINIRO_SHOT_A_COLLISION_EFFECT.SS, KinShot_M_01010_Spd_Lv_3, 0.0f, 0.1f, 0.5f, 1.2f)
				});

		// Shot B has a center bullet at (0, 0.5) dealing 24 and a side pair at x ±0.25, y 0.2,
		// angle ±2.0 dealing 21 each, so both shots together deal 52 + 66 = 118 per volley.
		m_ShotB					= new KiniroBulletData.CKiniroBullet
				(KinShot_S_SInt_Lv_3,
					new KiniroBulletData.CKiniroFireEffectData[]
					{
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.S, 0.0f, 0.5f, 0.0f),
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.S, -0.25f, 0.2f, -2.0f),
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.S, 0.25f, 0.2f, 2.0f)
					},
				new KiniroBulletData.CKiniroBulletData[]
				{
					new KiniroBulletData.CKiniroBulletData(KinShot_S_00100_Dmg_Lv_3, KiniroBulletData.KINIRO_SHOT_B.SS, KiniroBulletData.KINIRO_SHOT_B_COLLISION_EFFECT.SS, KinShot_S_00100_Spd_Lv_3, 0.0f, 0.0f, 0.5f, 0.0f),
					new KiniroBulletData.CKiniroBulletData(KinShot_S_10001_Dmg_Lv_3, KiniroBulletData.KINIRO_SHOT_B.SS, KiniroBulletData.KINIRO_SHOT_B_COLLISION_EFFECT.SS, KinShot_S_10001_Spd_Lv_3, 0.0f, -0.25f, 0.2f, -2.0f),
					new KiniroBulletData.CKiniroBulletData(KinShot_S_10001_Dmg_Lv_3, KiniroBulletData.KINIRO_SHOT_B.SS, KiniroBulletData.KINIRO_SHOT_B_COLLISION_EFFECT.SS, KinShot_S_10001_Spd_Lv_3, 0.0f, 0.25f, 0.2f, 2.0f)
				});
	}
}
