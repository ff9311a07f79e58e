/*
 * Defines Kiniro shot levels 6 to 9 as constructors that fill the inherited m_ShotA and m_ShotB
 * with fixed CKiniroBullet tables. Each CKiniroBullet gets a 0.03f first argument, a fire-effect
 * array and a bullet-data array of the same length. Entry i of both arrays carries the same three
 * trailing numbers, so every bullet has a matching fire effect at the same index. Most entries
 * come in mirrored pairs whose first and third numbers differ only in sign.
 * CKiniro.CreateShotAttack picks these classes by zero-based level and passes the instance to
 * CKiniroShotAttack, so level index 5 builds CKiniroShotLevelData_6.
 */
using UnityEngine;
using KiniroBulletData;

/*
레벨별 키니로 샷 구조체
*/

public class CKiniroShotLevelData_6 : CKiniroShotLevelData
{
	/// <summary>
	/// Level 6 (index 5 in CreateShotAttack). Every bullet entry in both shots uses 15.05f and 0
	/// after the two enums; level 7 keeps these values, and levels 8 and 9 raise 15.05f to 15.9f.
	/// </summary>
	public CKiniroShotLevelData_6() 
	{
		// Shot A has three entries: a centered M entry at (0, 0.8, 0) and an S pair at (±0.3, 0.5,
		// ±3). The first bullet number is 42 for the center and 34 for each side. The bullet and
		// collision-effect enums follow the fire-effect size, M with M and S with S.
		m_ShotA = new KiniroBulletData.CKiniroBullet(
		0.03f,
		new KiniroBulletData.CKiniroFireEffectData[] {			
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.M,
			0f, 0.8f, 0f),
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.S,
			-0.3f, 0.5f, -3f),
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.S,
			0.3f, 0.5f, 3f),
		},
		new KiniroBulletData.CKiniroBulletData[] {
			new KiniroBulletData.CKiniroBulletData(42, KINIRO_SHOT_A.M, KINIRO_SHOT_A_COLLISION_EFFECT.M, 15.05f, 0, 0f, 0.8f, 0f),
			new KiniroBulletData.CKiniroBulletData(34, KINIRO_SHOT_A.S, KINIRO_SHOT_A_COLLISION_EFFECT.S, 15.05f, 0, -0.3f, 0.5f, -3f),
			new KiniroBulletData.CKiniroBulletData(34, KINIRO_SHOT_A.S, KINIRO_SHOT_A_COLLISION_EFFECT.S, 15.05f, 0, 0.3f, 0.5f, 3f),
		});

		// Shot B has four M entries in two mirrored pairs: inner at (±0.15, 0.4, ±1.8) with first
		// number 29, outer at (±0.4, 0.2, ±4.7) with 27. The outer pair has the lower middle value
		// and the larger third value.
		m_ShotB = new KiniroBulletData.CKiniroBullet(
		0.03f,
		new KiniroBulletData.CKiniroFireEffectData[] {			
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.M,
			-0.15f, 0.4f, -1.8f),
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.M,
			0.15f, 0.4f, 1.8f),
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.M,
			-0.4f, 0.2f, -4.7f),
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.M,
			0.4f, 0.2f, 4.7f),
		},
		new KiniroBulletData.CKiniroBulletData[] {
			new KiniroBulletData.CKiniroBulletData(29, KINIRO_SHOT_B.M, KINIRO_SHOT_B_COLLISION_EFFECT.M, 15.05f, 0, -0.15f, 0.4f, -1.8f),
			new KiniroBulletData.CKiniroBulletData(29, KINIRO_SHOT_B.M, KINIRO_SHOT_B_COLLISION_EFFECT.M, 15.05f, 0, 0.15f, 0.4f, 1.8f),
			new KiniroBulletData.CKiniroBulletData(27, KINIRO_SHOT_B.M, KINIRO_SHOT_B_COLLISION_EFFECT.M, 15.05f, 0, -0.4f, 0.2f, -4.7f),
			new KiniroBulletData.CKiniroBulletData(27, KINIRO_SHOT_B.M, KINIRO_SHOT_B_COLLISION_EFFECT.M, 15.05f, 0, 0.4f, 0.2f, 4.7f),
		});
	}
}

public class CKiniroShotLevelData_7 : CKiniroShotLevelData
{
	/// <summary>
	/// Level 7 keeps level 6's shared values but splits shot A's single center entry into a close
	/// pair, so shot A grows from three entries to four.
	/// </summary>
	public CKiniroShotLevelData_7() 
	{
		// Shot A has an M pair at (±0.08, 0.8, ±1.2) with first number 43 and an S pair at (±0.3,
		// 0.5, ±4.7) with 34. The S pair's third value rises from 3 at level 6 to 4.7 here.
		m_ShotA = new KiniroBulletData.CKiniroBullet(
		0.03f,
		new KiniroBulletData.CKiniroFireEffectData[] {			
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.M,
			-0.08f, 0.8f, -1.2f),
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.M,
			0.08f, 0.8f, 1.2f),
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.S,
			-0.3f, 0.5f, -4.7f),
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.S,
			0.3f, 0.5f, 4.7f),
		},
		new KiniroBulletData.CKiniroBulletData[] {
			new KiniroBulletData.CKiniroBulletData(43, KINIRO_SHOT_A.M, KINIRO_SHOT_A_COLLISION_EFFECT.M, 15.05f, 0, -0.08f, 0.8f, -1.2f),
			new KiniroBulletData.CKiniroBulletData(43, KINIRO_SHOT_A.M, KINIRO_SHOT_A_COLLISION_EFFECT.M, 15.05f, 0, 0.08f, 0.8f, 1.2f),
			new KiniroBulletData.CKiniroBulletData(34, KINIRO_SHOT_A.S, KINIRO_SHOT_A_COLLISION_EFFECT.S, 15.05f, 0, -0.3f, 0.5f, -4.7f),
			new KiniroBulletData.CKiniroBulletData(34, KINIRO_SHOT_A.S, KINIRO_SHOT_A_COLLISION_EFFECT.S, 15.05f, 0, 0.3f, 0.5f, 4.7f),
		});

		// Shot B keeps level 6's layout and first numbers (29 inner, 27 outer), but both pairs
		// spread out: the inner pair moves to (±0.2, 0.5, ±2.8) and the outer pair to (±0.4, 0.2,
		// ±6.5).
		m_ShotB = new KiniroBulletData.CKiniroBullet(
		0.03f,
		new KiniroBulletData.CKiniroFireEffectData[] {			
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.M,
			-0.2f, 0.5f, -2.8f),
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.M,
			0.2f, 0.5f, 2.8f),
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.M,
			-0.4f, 0.2f, -6.5f),
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.M,
			0.4f, 0.2f, 6.5f),
		},
		new KiniroBulletData.CKiniroBulletData[] {
			new KiniroBulletData.CKiniroBulletData(29, KINIRO_SHOT_B.M, KINIRO_SHOT_B_COLLISION_EFFECT.M, 15.05f, 0, -0.2f, 0.5f, -2.8f),
			new KiniroBulletData.CKiniroBulletData(29, KINIRO_SHOT_B.M, KINIRO_SHOT_B_COLLISION_EFFECT.M, 15.05f, 0, 0.2f, 0.5f, 2.8f),
			new KiniroBulletData.CKiniroBulletData(27, KINIRO_SHOT_B.M, KINIRO_SHOT_B_COLLISION_EFFECT.M, 15.05f, 0, -0.4f, 0.2f, -6.5f),
			new KiniroBulletData.CKiniroBulletData(27, KINIRO_SHOT_B.M, KINIRO_SHOT_B_COLLISION_EFFECT.M, 15.05f, 0, 0.4f, 0.2f, 6.5f),
		});
	}
}

public class CKiniroShotLevelData_8 : CKiniroShotLevelData
{
	/// <summary>
	/// Level 8 uses 15.9f in every bullet entry of both shots, and shot B grows to five entries.
	/// </summary>
	public CKiniroShotLevelData_8() 
	{
		// Shot A uses only M entries here: an inner pair at (±0.1, 0.8, ±2.4) with 42 and an outer
		// pair at (±0.28, 0.5, ±7.4) with 39.
		m_ShotA = new KiniroBulletData.CKiniroBullet(
		0.03f,
		new KiniroBulletData.CKiniroFireEffectData[] {			
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.M,
			-0.1f, 0.8f, -2.4f),
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.M,
			0.1f, 0.8f, 2.4f),
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.M,
			-0.28f, 0.5f, -7.4f),
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.M,
			0.28f, 0.5f, 7.4f),
		},
		new KiniroBulletData.CKiniroBulletData[] {
			new KiniroBulletData.CKiniroBulletData(42, KINIRO_SHOT_A.M, KINIRO_SHOT_A_COLLISION_EFFECT.M, 15.9f, 0, -0.1f, 0.8f, -2.4f),
			new KiniroBulletData.CKiniroBulletData(42, KINIRO_SHOT_A.M, KINIRO_SHOT_A_COLLISION_EFFECT.M, 15.9f, 0, 0.1f, 0.8f, 2.4f),
			new KiniroBulletData.CKiniroBulletData(39, KINIRO_SHOT_A.M, KINIRO_SHOT_A_COLLISION_EFFECT.M, 15.9f, 0, -0.28f, 0.5f, -7.4f),
			new KiniroBulletData.CKiniroBulletData(39, KINIRO_SHOT_A.M, KINIRO_SHOT_A_COLLISION_EFFECT.M, 15.9f, 0, 0.28f, 0.5f, 7.4f),
		});

		// Shot B's fire effects are all S while every bullet entry uses KINIRO_SHOT_B.M. A center
		// entry at (0, 0.8, 0) with 32 comes first, then pairs at (±0.22, 0.5, ±4.5) with 29 and
		// (±0.38, 0.2, ±9.4) with 26. The order center, inner, outer must match in both arrays
		// because entries are paired by index.
		m_ShotB = new KiniroBulletData.CKiniroBullet(
		0.03f,
		new KiniroBulletData.CKiniroFireEffectData[] {
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.S,
			0f, 0.8f, 0f),
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.S,
			-0.22f, 0.5f, -4.5f),
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.S,
			0.22f, 0.5f, 4.5f),
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.S,
			-0.38f, 0.2f, -9.4f),
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.S,
			0.38f, 0.2f, 9.4f),
		},
		new KiniroBulletData.CKiniroBulletData[] {
			new KiniroBulletData.CKiniroBulletData(32, KINIRO_SHOT_B.M, KINIRO_SHOT_B_COLLISION_EFFECT.M, 15.9f, 0, 0f, 0.8f, 0f),
			new KiniroBulletData.CKiniroBulletData(29, KINIRO_SHOT_B.M, KINIRO_SHOT_B_COLLISION_EFFECT.M, 15.9f, 0, -0.22f, 0.5f, -4.5f),
			new KiniroBulletData.CKiniroBulletData(29, KINIRO_SHOT_B.M, KINIRO_SHOT_B_COLLISION_EFFECT.M, 15.9f, 0, 0.22f, 0.5f, 4.5f),
			new KiniroBulletData.CKiniroBulletData(26, KINIRO_SHOT_B.M, KINIRO_SHOT_B_COLLISION_EFFECT.M, 15.9f, 0, -0.38f, 0.2f, -9.4f),
			new KiniroBulletData.CKiniroBulletData(26, KINIRO_SHOT_B.M, KINIRO_SHOT_B_COLLISION_EFFECT.M, 15.9f, 0, 0.38f, 0.2f, 9.4f),
		});
	}
}

public class CKiniroShotLevelData_9 : CKiniroShotLevelData
{
	/// <summary>
	/// Level 9 is the first level in this file to use L assets, for shot A's center entry and for
	/// all of shot B.
	/// </summary>
	public CKiniroShotLevelData_9() 
	{
		// Shot A has five entries: an L center at (0, 1.1, 0) with 55, an M pair at (±0.25, 0.8,
		// ±5.5) with 44 and an M pair at (±0.5, 0.5, ±11) with 41. Its third values of ±11 are the
		// largest in this file.
		m_ShotA = new KiniroBulletData.CKiniroBullet(
		0.03f,
		new KiniroBulletData.CKiniroFireEffectData[] {
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.L,
			0f, 1.1f, 0f),
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.M,
			-0.25f, 0.8f, -5.5f),
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.M,
			0.25f, 0.8f, 5.5f),
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.M,
			-0.5f, 0.5f, -11f),
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.M,
			0.5f, 0.5f, 11f),
		},
		new KiniroBulletData.CKiniroBulletData[] {
			new KiniroBulletData.CKiniroBulletData(55, KINIRO_SHOT_A.L, KINIRO_SHOT_A_COLLISION_EFFECT.L, 15.9f, 0, 0f, 1.1f, 0f),
			new KiniroBulletData.CKiniroBulletData(44, KINIRO_SHOT_A.M, KINIRO_SHOT_A_COLLISION_EFFECT.M, 15.9f, 0, -0.25f, 0.8f, -5.5f),
			new KiniroBulletData.CKiniroBulletData(44, KINIRO_SHOT_A.M, KINIRO_SHOT_A_COLLISION_EFFECT.M, 15.9f, 0, 0.25f, 0.8f, 5.5f),
			new KiniroBulletData.CKiniroBulletData(41, KINIRO_SHOT_A.M, KINIRO_SHOT_A_COLLISION_EFFECT.M, 15.9f, 0, -0.5f, 0.5f, -11f),
			new KiniroBulletData.CKiniroBulletData(41, KINIRO_SHOT_A.M, KINIRO_SHOT_A_COLLISION_EFFECT.M, 15.9f, 0, 0.5f, 0.5f, 11f),
		});

		// Shot B has four L entries with L bullets and L collision effects: an inner pair at
		// (±0.1, 0.5, ±2.9) with 33 and an outer pair at (±0.3, 0.2, ±8.4) with 29.
		m_ShotB = new KiniroBulletData.CKiniroBullet(
		0.03f,
		new KiniroBulletData.CKiniroFireEffectData[] {
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.L,
			-0.1f, 0.5f, -2.9f),
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.L,
			0.1f, 0.5f, 2.9f),
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.L,
			-0.3f, 0.2f, -8.4f),
			new KiniroBulletData.CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT.L,
			0.3f, 0.2f, 8.4f),
		},
		new KiniroBulletData.CKiniroBulletData[] {
			new KiniroBulletData.CKiniroBulletData(33, KINIRO_SHOT_B.L, KINIRO_SHOT_B_COLLISION_EFFECT.L, 15.9f, 0, -0.1f, 0.5f, -2.9f),
			new KiniroBulletData.CKiniroBulletData(33, KINIRO_SHOT_B.L, KINIRO_SHOT_B_COLLISION_EFFECT.L, 15.9f, 0, 0.1f, 0.5f, 2.9f),
			new KiniroBulletData.CKiniroBulletData(29, KINIRO_SHOT_B.L, KINIRO_SHOT_B_COLLISION_EFFECT.L, 15.9f, 0, -0.3f, 0.2f, -8.4f),
			new KiniroBulletData.CKiniroBulletData(29, KINIRO_SHOT_B.L, KINIRO_SHOT_B_COLLISION_EFFECT.L, 15.9f, 0, 0.3f, 0.2f, 8.4f),
		});
	}
}
