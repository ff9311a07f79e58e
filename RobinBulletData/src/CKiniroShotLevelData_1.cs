/*
 * Builds the level 1 pattern: shot A fires one centered bullet at angle 0, and shot B fires two
 * side bullets mirrored in x and angle, all of SS type with S fire effects.
 */
using UnityEngine;

public class CKiniroShotLevelData_1 : CKiniroShotLevelData
{
	public CKiniroShotLevelData_1()
	{
		m_ShotA					= new KiniroBulletData.CKiniroBullet
				(KinShot_M_SInt_Def,
					new KiniroBulletData.CKiniroFireEffectData[]
					{
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.S, 0.0f, 0.5f, 0.0f)
					},
				new KiniroBulletData.CKiniroBulletData[]
				{
					new KiniroBulletData.CKiniroBulletData(KinShot_M_010_Dmg_Lv_1, KiniroBulletData.KINIRO_SHOT_A.SS, KiniroBulletData.KINIRO_SHOT_A_COLLISION_EFFECT.SS, KinShot_M_010_Spd_Lv_1, 0.0f, 0.0f, 0.5f, 0.0f)
				});

		// Each fire effect repeats the last three values of its matching bullet, here ±0.08, 0.2
		// and ±1.0, so keep each pair in step when editing.
		m_ShotB					= new KiniroBulletData.CKiniroBullet
				(KinShot_S_SInt_Def,
					new KiniroBulletData.CKiniroFireEffectData[]
					{
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.S, -0.08f, 0.2f, -1.0f),
						new KiniroBulletData.CKiniroFireEffectData(KiniroBulletData.KINIRO_SHOT_FIRE_EFFECT.S, 0.08f, 0.2f, 1.0f)
					},
				new KiniroBulletData.CKiniroBulletData[]
				{
					new KiniroBulletData.CKiniroBulletData(KinShot_S_101_Dmg_Lv_1, KiniroBulletData.KINIRO_SHOT_B.SS, KiniroBulletData.KINIRO_SHOT_B_COLLISION_EFFECT.SS, KinShot_S_101_Spd_Lv_1, 0.0f, -0.08f, 0.2f, -1.0f),
					new KiniroBulletData.CKiniroBulletData(KinShot_S_101_Dmg_Lv_1, KiniroBulletData.KINIRO_SHOT_B.SS, KiniroBulletData.KINIRO_SHOT_B_COLLISION_EFFECT.SS, KinShot_S_101_Spd_Lv_1, 0.0f, 0.08f, 0.2f, 1.0f)
				});
	}
}
