/*
 * Drives one pooled enemy bullet from setup to return. A Set overload stores the owner, table
 * index, damage, speed, acceleration and heading, and it must run before the object is activated.
 * OnEnable reads the index and split count to pick the clip, size the collider and start the split
 * coroutine. FixedUpdate then accelerates the bullet each physics step and steers it when it
 * spins. It also turns the bullet to a fixed heading once the 1P fighter is in stealth, and pushes
 * it back to the pool when it leaves the play area. DestroyBullet and the split coroutine are the
 * other ways a bullet returns to the pool.
 */
using UnityEngine;
using System.Collections;

public class CBullet : CObject {
	public tk2dSpriteAnimator m_Animator;
	public Transform m_AniTransform;
	private BoxCollider2D m_Collider;
	/// <summary>
	/// Fraction of the sprite's bounds used as the collider size in OnEnable, before the minimum
	/// floor is applied.
	/// </summary>
	public float m_fColliderPer;

	/// <summary>
	/// Heading used for the rigidbody velocity; Set writes it, and FixedUpdate rewrites it every
	/// step while the bullet spins or is in the stealth path.
	/// </summary>
	private Vector2 m_vecDirection;
	/// <summary>
	/// Current speed; it grows by m_fVelocity on every FixedUpdate, so m_fVelocity acts as per-step
	/// acceleration and a negative value slows the bullet.
	/// </summary>
	public float m_fSpeed;
	public float m_fVelocity;
	private Rigidbody2D m_Rigidbody;
	
	/// <summary>
	/// Index into g_BulletData, stored by Set and read on enable and on destroy to pick clips and
	/// scale.
	/// </summary>
	private int m_nBulletIndex;
	public int m_nBulletDamage;
	
	/// <summary>
	/// Only the float-angle Set turns this on; it makes FixedUpdate add m_fAngleVelocity degrees to
	/// m_fAngle each step.
	/// </summary>
	private bool m_bRotation;
	private float m_fAngle;
	private float m_fAngleVelocity;
	
	/// <summary>
	/// Split count; -1 (the default, and what the non-splitting Set overloads store) and 0 mean no
	/// split, because OnEnable starts DivisionImpl only when it is above zero.
	/// </summary>
	private int m_nDivisionCount = -1;
	private int m_nDivisionAngle;
	private float m_fDivisionTime;	
	
	/// <summary>
	/// Set by DestroyBullet so FixedUpdate stops moving the bullet while its destroy clip plays;
	/// cleared on enable.
	/// </summary>
	private bool m_bDestroy;
	
	/// <summary>
	/// Latches to true on the first step the 1P fighter is found in stealth, and stays true until
	/// the bullet is enabled again.
	/// </summary>
	private bool m_bCheckStealth;
	
	//! 총알을 쏜 적의 정보가 필요함
	private CEnemyBase m_enemy;
	
	/// <summary>
	/// Bullet types looked up by m_nBulletIndex, so an entry's position in the array is the index
	/// callers pass; inserting or reordering entries changes which type every existing index names.
	/// Each entry supplies the clip played on enable, the width and height scale used for
	/// m_AniTransform and the collider floor, and the destroy clip.
	/// </summary>
	private static CBulletData[] g_BulletData = new CBulletData[] {
		new CBulletData("bul_clear_01", 			1, 	    1, "bul_m12_a", 	CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_clear_02_l", 			1, 	    1, "bul_m15_l_a", 	CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_clear_02_s", 			0.7f,   0.7f, "bul_m15_l_a", 	CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_clear_03", 			0.8f, 	0.85f, "Bul_dir_red_L", CBulletData.DESTROY_TYPE.BUL_EXT_RED),	
			new CBulletData("bul_dir_blue_l", 			1, 	    1, "bul_dir_blue_L", CBulletData.DESTROY_TYPE.BUL_EXT_BLUE),
			new CBulletData("bul_dir_blue_M", 			0.6f, 	0.6f, "bul_dir_blue_L", CBulletData.DESTROY_TYPE.BUL_EXT_BLUE),
			new CBulletData("bul_dir_blue_S", 			0.4f, 	0.4f, "bul_dir_blue_L", CBulletData.DESTROY_TYPE.BUL_EXT_BLUE),			
			new CBulletData("bul_dir_blue_XL", 			1.2f, 	1.2f, "bul_dir_blue_L", CBulletData.DESTROY_TYPE.BUL_EXT_BLUE), 
			new CBulletData("bul_dir_red_l", 			1, 	    1, "Bul_dir_red_L", CBulletData.DESTROY_TYPE.BUL_EXT_RED),
			new CBulletData("bul_dir_red_M", 			0.75f,	0.75f, "Bul_dir_red_L", CBulletData.DESTROY_TYPE.BUL_EXT_RED),
			new CBulletData("bul_dir_red_S", 			0.65f,	0.65f, "Bul_dir_red_L", CBulletData.DESTROY_TYPE.BUL_EXT_RED),
			new CBulletData("bul_dir_red_Xl", 			1.2f,	1.2f, "Bul_dir_red_L", CBulletData.DESTROY_TYPE.BUL_EXT_RED),
			new CBulletData("bul_fix_blue_l", 			1, 	    1, "bul_fix_blue_L", CBulletData.DESTROY_TYPE.BUL_EXT_BLUE),
			new CBulletData("bul_fix_blue_M", 			0.65f,	0.65f, "bul_fix_blue_L", CBulletData.DESTROY_TYPE.BUL_EXT_BLUE),
			new CBulletData("bul_fix_blue_S", 			0.4f, 	0.4f, "bul_fix_blue_L", CBulletData.DESTROY_TYPE.BUL_EXT_BLUE),
			new CBulletData("bul_fix_blue_XL", 			1.2f,	1.2f, "bul_fix_blue_L", CBulletData.DESTROY_TYPE.BUL_EXT_BLUE),
			new CBulletData("bul_fix_red_a_l", 			1,	    1, "bul_fix_red_a_L", CBulletData.DESTROY_TYPE.BUL_EXT_RED),
			new CBulletData("bul_fix_red_a_M", 			0.8f, 	0.8f, "bul_fix_red_a_L", CBulletData.DESTROY_TYPE.BUL_EXT_RED),
			new CBulletData("bul_fix_red_a_s", 			0.5f,	0.5f, "bul_fix_red_a_L", CBulletData.DESTROY_TYPE.BUL_EXT_RED),
			new CBulletData("bul_fix_red_a_Xl", 		1.25f,	1.25f, "bul_fix_red_a_L", CBulletData.DESTROY_TYPE.BUL_EXT_RED),
			new CBulletData("bul_fix_red_b_l", 			1, 	    1, "bul_fix_red_b_L", CBulletData.DESTROY_TYPE.BUL_EXT_RED),
			new CBulletData("bul_fix_red_b_m", 			0.6f, 	0.6f, "bul_fix_red_b_L", CBulletData.DESTROY_TYPE.BUL_EXT_RED),
			new CBulletData("bul_fix_red_b_S", 			0.4f, 	0.4f, "bul_fix_red_b_L", CBulletData.DESTROY_TYPE.BUL_EXT_RED),
			new CBulletData("bul_fix_red_b_xl", 		1.25f,	1.25f, "bul_fix_red_b_L", CBulletData.DESTROY_TYPE.BUL_EXT_RED),
			new CBulletData("bul_m01", 					1, 	    1, "bul_m01", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m02", 					1, 		1, "bul_m02", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m04_a", 				1,		1, "bul_m04_a", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m04_b", 				1, 		1, "bul_m04_b", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m04_c", 				1, 		1, "bul_m04_c", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m05_a", 				1, 		1, "bul_m05_a", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m05_b", 				1, 		1, "bul_m05_b", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m05_c", 				1, 		1, "bul_m05_c", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m06_a", 				1,		1, "bul_m06_a", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m06_b", 				1, 		1, "bul_m06_b", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m06_c", 				1,		1, "bul_m06_c", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m07_a_S", 				1,		1, "bul_m07_a_s", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),	
			new CBulletData("bul_m07_b_S", 				1,		1, "bul_m07_b_s", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m07_c_S", 				1,		1, "bul_m07_c_s", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m08_a_l", 			1.25f,	1.25f, "bul_m07_a_s", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m08_b_l", 			1.25f,	1.25f, "bul_m07_b_s", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m08_c_l", 			1.25f,	1.25f, "bul_m07_c_s", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m09_a", 				1.25f,	1.25f, "bul_m09_a", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m09_b", 				1.25f,	1.25f, "bul_m09_b", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m09_c", 				1.25f,	1.25f, "bul_m09_c", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m10_a",				1.25f,	1.25f, "bul_m10_a", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m10_b", 				1.25f,	1.25f, "bul_m10_b", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m10_c", 			1.25f,	1.25f, "bul_m10_c", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m11_l_a", 			1.25f,	1.25f, "bul_m11_l_a", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m11_l_b", 			1.25f,	1.25f, "bul_m11_l_b", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m11_l_c", 			1.25f,	1.25f, "bul_m11_l_c", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m11_m_a", 			0.8f,	0.8f, "bul_m11_l_a", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m11_m_b", 			0.8f,	0.8f, "bul_m11_l_b", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m11_m_c", 			0.8f,	0.8f, "bul_m11_l_c", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m11_s_a", 			0.5f,	0.5f, "bul_m11_l_a", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m11_s_b", 			0.4f,	0.4f, "bul_m11_l_a", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m11_s_c", 			0.3f,	0.3f, "bul_m11_l_a", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m12_a", 				0.7f,	0.7f, "bul_m12_a", CBulletData.DESTROY_TYPE.BUL_EXT_RED),
		    new CBulletData("bul_m13_a", 			0.7f,	0.7f, "bul_m13_a_L", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m14_l_a", 	1,	1,			"bul_m14_l_a", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m14_s_a", 	0.7f,	0.7f,		"bul_m14_l_a", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m15_l_a",				1, 	    1, "bul_m15_l_a", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m15_s_a",				0.7f,	0.7f, "bul_m15_l_a", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m16_a",				1, 	    1, "bul_m16_a", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m17_a",				1,		1, "bul_m17_a", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m18_a",				1,		1, "bul_m18_a", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m19_l_a",				1,		1, "bul_m19_S_a", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m19_s_a",				0.8f, 	0.8f, "bul_m19_S_a", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m20",					1, 		1, "bul_m20", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m21_l",				1.2f, 	1.2f, "bul_m21", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m21_m",				0.9f,	0.9f, "bul_m21", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m21_s",				0.7f, 	0.7f, "bul_m21", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m22",					1, 		1, "bul_m22", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m23",					1, 		1, "bul_m23", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m24", 				1, 		1, "bul_m13_a_L", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m25_l",				1.2f,	1.2f, "bul_m25_M", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m25_m",				0.9f,	0.9f, "bul_m25_M", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m25_s",				0.6f,	0.6f, "bul_m25_M", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_m26",					1,	    1, "bul_m26", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_muz_blue",				1, 		1, "bul_muz_blue", CBulletData.DESTROY_TYPE.BUL_EXT_BLUE),
			new CBulletData("bul_muz_red", 				1, 		1, "bul_muz_red", CBulletData.DESTROY_TYPE.BUL_EXT_RED),
			new CBulletData("bul_pink_01", 				1, 		1, "bul_pink_01", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_pink_02", 				1, 		1, "bul_pink_02", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_pink_03_L", 			1, 		1, "bul_pink_03_L", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_pink_03_M", 		0.85f, 0.85f, "bul_pink_03_L", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_pink_03_S", 		0.65f,0.65f, "bul_pink_03_L", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_pink_04", 				1, 		1, "bul_pink_04", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_pink_05", 				1, 		1, "bul_pink_05", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_pink_06",				1, 		1, "bul_pink_06", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_pink_07", 				1, 		1, "bul_pink_07", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_pink_08",				1, 		1, "bul_pink_08", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_pink_09_l",			1, 		1, "bul_pink_09_l", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_pink_09_S",			1, 		1, "bul_pink_09_S", CBulletData.DESTROY_TYPE.BUL_EXT_PINK),
			new CBulletData("bul_pink_10",				1, 		1, "bul_pink_10", CBulletData.DESTROY_TYPE.BUL_EXT_PINK)
	};

	/// <summary>
	/// Scratch vector shared by every bullet and reused for collider size, sprite scale and the
	/// bounds check; nothing in it is meant to last between uses.
	/// </summary>
	public static Vector3 m_vecTemp = Vector3.zero;
	
	public override void Init (CObjectPool pool)
	{
		base.Init (pool);
		
		// Cached so DestroyBullet and FixedUpdate can set the velocity without looking the
		// component up each time.
		m_Rigidbody = rigidbody2D;
	}
	
	/// <summary>
	/// Shared part of every Set overload; the rotation flag is true only when called from the
	/// angular-velocity overload.
	/// </summary>
	private void DefaultSet(CEnemyBase enemy, int nBulletIndex, int nDamage, float speed, float velocity, bool bRotation, int nDivisionCount, int nDivisionAngle, float fDivisionTime)
	{
		m_enemy = enemy;
		
		m_fSpeed = speed;
		m_fVelocity = velocity;
		m_nBulletIndex = nBulletIndex;
		m_nBulletDamage = nDamage;
		
		m_bRotation = bRotation;
	
		m_nDivisionCount = nDivisionCount;
		m_nDivisionAngle = nDivisionAngle;
		m_fDivisionTime = fDivisionTime;
	}
	
	public void Set(CEnemyBase enemy, int nBulletIndex, int nDamage, ref Vector2 direction, float speed, float velocity)
	{
		DefaultSet(enemy, nBulletIndex, nDamage, speed, velocity, false, -1, 0, 0f);
		
		m_vecDirection.x = direction.x;
		m_vecDirection.y = direction.y;
		
		// -Atan2(-x, y) equals Atan2(x, y), so the heading is measured from +y toward +x:
		// direction (1, 0) gives 90, (-1, 0) gives -90, which becomes (360 - 90) % 360 = 270, and
		// (0, -1) gives 180.
		float fAngle = -Mathf.Atan2(-m_vecDirection.x, m_vecDirection.y) * Mathf.Rad2Deg;
		// The cast truncates toward zero, so a heading of 45.9 gives (int)405.9 = 405, and 405 %
		// 360 picks entry 45.
		m_AniTransform.rotation = CUtil.m_EulerTable[(int)(360f + fAngle) % 360 % CUtil.m_EulerTable.Length];
	}
	
	public void Set(CEnemyBase enemy, int nBulletIndex, int nDamage, ref Vector2 direction, float speed, float velocity, int nDivisionCount, int nDivisionAngle, float fDivisionTime)
	{
		// Same as the vector overload above, but it keeps the split settings, so this bullet
		// breaks apart fDivisionTime seconds after it is enabled.
		DefaultSet(enemy, nBulletIndex, nDamage, speed, velocity, false, nDivisionCount, nDivisionAngle, fDivisionTime);
		
		m_vecDirection.x = direction.x;
		m_vecDirection.y = direction.y;
		
		float fAngle = -Mathf.Atan2(-m_vecDirection.x, m_vecDirection.y) * Mathf.Rad2Deg;	

		m_AniTransform.rotation = CUtil.m_EulerTable[(int)(360f + fAngle) % 360 % CUtil.m_EulerTable.Length];		
	}
	
	public void Set(CEnemyBase enemy, int nBulletIndex, int nDamage, int angle, float speed, float velocity)
	{
		DefaultSet(enemy, nBulletIndex, nDamage, speed, velocity, false, -1, 0, 0f);

		// C# % keeps the sign of the left operand, so angles below -360 stay negative and the next
		// check lifts them: -400 gives -40, then 320.
		int nAngle = (360 + angle) % 360;
		if(nAngle < 0)
		{
			nAngle = 360 + nAngle;	
		}

		if(nAngle >= 360)
		{
			nAngle = 359;	
		}

		// Direction x comes from the sine table and y from the cosine table at the same degree
		// index, which matches the +y-toward-+x convention of the vector overloads; the 0.001
		// factor scales the table values before they are used for velocity.
		m_vecDirection.Set(CUtil.m_SinTable[nAngle % CUtil.m_SinTable.Length] * 0.001f, CUtil.m_CosTable[nAngle % CUtil.m_CosTable.Length] * 0.001f);
		m_AniTransform.rotation = CUtil.m_EulerTable[nAngle % CUtil.m_EulerTable.Length];
	}
	
	public void Set(CEnemyBase enemy, int nBulletIndex, int nDamage, int angle, float speed, float velocity, int nDivisionCount, int nDivisionAngle, float fDivisionTime)
	{
		DefaultSet(enemy, nBulletIndex, nDamage, speed, velocity, false, nDivisionCount, nDivisionAngle, fDivisionTime);

		int nAngle = (360 + angle) % 360;
		if(nAngle < 0)
		{
			nAngle = 360 + nAngle;	
		}

		if(nAngle >= 360)
		{
			nAngle = 359;	
		}

		m_vecDirection.Set(CUtil.m_SinTable[nAngle % CUtil.m_SinTable.Length] * 0.001f, CUtil.m_CosTable[nAngle % CUtil.m_CosTable.Length] * 0.001f);
		m_AniTransform.rotation = CUtil.m_EulerTable[nAngle % CUtil.m_EulerTable.Length];	
	}
	
	/// <summary>
	/// Spinning form: the heading starts at angle and turns by fAngleVelocity degrees on every
	/// FixedUpdate.
	/// </summary>
	public void Set(CEnemyBase enemy, int nBulletIndex, int nDamage, float angle, float speed, float velocity, float fAngleVelocity)
	{
		DefaultSet(enemy, nBulletIndex, nDamage, speed, velocity, true, -1, 0, 0f);
		
		m_fAngle = angle;
		m_fAngleVelocity = fAngleVelocity;

		// The float is truncated after adding 360, so 10.7 gives 370 % 360 = 10, while m_fAngle
		// keeps the fraction for later steps.
		int nAngle = (int)(360f + angle) % 360;

		if(nAngle < 0)
		{
			nAngle = 360 + nAngle;	
		}

		if(nAngle >= 360)
		{
			nAngle = 359;	
		}

		m_vecDirection.Set(CUtil.m_SinTable[nAngle % CUtil.m_SinTable.Length] * 0.001f, CUtil.m_CosTable[nAngle % CUtil.m_CosTable.Length] * 0.001f);
		m_AniTransform.rotation = CUtil.m_EulerTable[nAngle % CUtil.m_EulerTable.Length];
	}

	void Start()
	{
		// Start runs after the first OnEnable, so OnEnable also looks the collider up while this
		// cache is still empty.
		m_Collider = GetComponentInChildren<BoxCollider2D>();
	}
	
	void OnEnable()
	{
		m_bDestroy = false;
		
		//! 나누어지는 정책확인
		if(m_nDivisionCount > 0)
		{
			// Captures the split settings as they are now; the coroutine ends by pushing this
			// bullet back to the pool, and as a coroutine on this object it stops if the object is
			// deactivated first.
			StartCoroutine(DivisionImpl(m_nDivisionCount, m_nDivisionAngle, m_fDivisionTime));	
		}
		
		// Set must have run before activation, because this index picks the clip.
		m_Animator.Play(g_BulletData[m_nBulletIndex].m_strClip);
		m_Animator.ClipFps = 16.0f;
				
		//! 컬라이더 켜준다.
		if(m_Collider == null)
		{
			m_Collider = GetComponentInChildren<BoxCollider2D>();	
		}
		// Re-enabled here because DestroyBullet turns it off and the pool reuses the same object.
		m_Collider.enabled = true;
		
		
		//! 컬라이더 크기를 스프라이트 비율로 리사이징해준다.
		float fSizeX = m_Animator.Sprite.GetBounds().size.x * m_fColliderPer;
		float fSizeY = m_Animator.Sprite.GetBounds().size.y * m_fColliderPer;
				
		// Each axis is floored at 0.05 divided by the table scale for that axis; for example, a
		// width scale of 0.4 gives a floor of 0.125.
		m_vecTemp.Set(fSizeX < (0.05f / g_BulletData[m_nBulletIndex].m_fWidth) ? (0.05f / g_BulletData[m_nBulletIndex].m_fWidth) : fSizeX,
					  fSizeY < (0.05f / g_BulletData[m_nBulletIndex].m_fHeight) ? (0.05f / g_BulletData[m_nBulletIndex].m_fHeight) : fSizeY, 
					  0f);
		
		m_Collider.size = m_vecTemp;
		
		m_vecTemp.Set(g_BulletData[m_nBulletIndex].m_fWidth, g_BulletData[m_nBulletIndex].m_fHeight, 1f);
		m_AniTransform.localScale = m_vecTemp;
		
		// Clears the stealth latch so a reused bullet starts on its normal path again.
		m_bCheckStealth = false;
	}
	
	IEnumerator DivisionImpl(int nDivisionCount, int nDivisionAngle, float fDivisionTime)
	{
		// Splits once, fDivisionTime seconds after enable, using the heading at that moment.
		yield return new WaitForSeconds(fDivisionTime);

		// Current heading in whole degrees, using the same Atan2(x, y) convention as the vector
		// Set.
		int nAngle = (int)(-Mathf.Atan2(-m_vecDirection.x, m_vecDirection.y) * Mathf.Rad2Deg);
		
		int nAngleBullet = 0;
		for(int i=0; i<nDivisionCount; ++i)
		{
			// Children come from the same pool as this bullet; when Pop returns null, that child
			// is skipped and the rest are still tried.
			CBullet bullet = (CBullet)m_ObjectPool.Pop();
			if(bullet != null)
			{
				if(nDivisionCount % 2 == 1)
				{
					// Odd counts centre one child on the heading: count 3, spacing 20 and heading
					// 90 give 70, 90 and 110.
					nAngleBullet = nAngle - (nDivisionCount / 2) * nDivisionAngle + (i * nDivisionAngle);
				}
				else
				{
					// Even counts shift by half the spacing so the children straddle the heading:
					// count 4, spacing 20 and heading 90 give 60, 80, 100 and 120; integer halving
					// drops the fraction of an odd spacing.
					nAngleBullet = nAngle - (nDivisionCount / 2) * nDivisionAngle + (i * nDivisionAngle) + (nDivisionAngle / 2);
				}
				
				bullet.m_Transform.position = m_Transform.position;
				// Children use the non-splitting integer Set, so they store a split count of -1
				// and never split again; out-of-range angles such as -10 are wrapped to 350 there.
				bullet.Set(m_enemy, m_nBulletIndex, m_nBulletDamage, nAngleBullet, m_fSpeed, m_fVelocity);
				// Activating after Set lets the child's OnEnable see the new index.
				bullet.m_This.SetActive(true);
			}
		}

		//! 넘어진 총탄 반환
		m_ObjectPool.Push(this);
	}

	/// <summary>
	/// Starts the destroy animation; the bullet stays in place with its collider off until the clip
	/// completes, then returns to the pool.
	/// </summary>
	public void DestroyBullet(bool bGenAmber = true)
	{
		m_bDestroy = true;
		
		m_Rigidbody.velocity = Vector3.zero;
		
		//! 총알 터지는 회색 클립으로 바꿔줌
		m_Animator.Play(g_BulletData[m_nBulletIndex].GetDestroyClip());
	
		//! 컬라이더를 꺼준다.
		m_Collider.enabled = false;
		
		// Assignment replaces any earlier handler, so only the latest call's bGenAmber takes
		// effect when the clip ends.
		m_Animator.AnimationCompleted = (a, b) => {
			if(bGenAmber)
				CGameSystem.Instance.m_AmberManager.ShowInBullet(m_Transform.position, m_Animator.Sprite.SortingOrder, 1, 0);

			m_ObjectPool.Push(this);
			return;
		};
	}
	
	void FixedUpdate()
	{
		// While a destroy clip plays, the velocity stays at the zero that DestroyBullet set.
		if(m_bDestroy)
		{
			return;	
		}
		
		if(m_bCheckStealth == false)
		{
			// Checked each step until the first stealth hit; after that the latch skips the check.
			if(CGameSystem.Instance.m_Fighter1P != null && CGameSystem.Instance.m_Fighter1P.IsStealth())
			{
				// Turns the sprite to heading 180, the value the vector Set gives for direction
				// (0, -1), matching the direction written below.
				m_AniTransform.rotation = CUtil.m_EulerTable[180 % CUtil.m_EulerTable.Length];				
				m_bCheckStealth = true;
			}
		}	
		
		if(m_bCheckStealth)
		{
			//! 속도 갱신
			m_fSpeed += m_fVelocity;
			
			// The direction is rewritten to heading 180 every step, which overrides any spin.
			m_vecDirection.Set(CUtil.m_SinTable[180 % CUtil.m_SinTable.Length] * 0.001f, CUtil.m_CosTable[180 % CUtil.m_CosTable.Length] * 0.001f);
			
			// An owner with a positive m_fBulletVelocity replaces the default 1.5 multiplier; a
			// missing owner, or a zero or negative value, falls back to 1.5.
			if(m_enemy != null && m_enemy.m_fBulletVelocity > 0f)
				m_Rigidbody.velocity = m_vecDirection * m_fSpeed * Time.deltaTime * m_enemy.m_fBulletVelocity;
			else
				m_Rigidbody.velocity = m_vecDirection * m_fSpeed * Time.deltaTime * 1.5f;
			
			m_vecTemp = m_Transform.position;
			
			// Leaving x in -4..4, going above y 6 or going below y -4 returns the bullet to the
			// pool; the normal path uses -4.5 for the bottom edge instead.
			if(m_vecTemp.x < -4.0f || m_vecTemp.x > 4.0f || m_vecTemp.y > 6.0f || m_vecTemp.y < -4.0f)
			{
				m_ObjectPool.Push(this);
			}
			
		}
		else
		{
			//! 속도 갱신
			m_fSpeed += m_fVelocity;
			
			//! 방향 갱신
			if(m_bRotation)
			{
				// Float % keeps m_fAngle inside (-360, 360): 350 plus a step of 15 gives 725 % 360
				// = 5.
				m_fAngle = (360f + m_fAngle + m_fAngleVelocity) % 360f;

				int nAngle = (int)(360f + m_fAngle) % 360;

				if(nAngle < 0)
				{
					nAngle = 360 - nAngle;	
				}

				if(nAngle >= 360)
				{
					nAngle = 359;	
				}

				m_vecDirection.Set(CUtil.m_SinTable[nAngle % CUtil.m_SinTable.Length] * 0.001f, CUtil.m_CosTable[nAngle % CUtil.m_CosTable.Length] * 0.001f);
				m_AniTransform.rotation = CUtil.m_EulerTable[nAngle % CUtil.m_EulerTable.Length];
			}
			
			// Velocity is assigned rather than added, so the speed and direction here fully define
			// the motion for each physics step.
			m_Rigidbody.velocity = m_vecDirection * m_fSpeed * Time.deltaTime * 1.5f;
			
			m_vecTemp = m_Transform.position;
			
			if(m_vecTemp.x < -4.0f || m_vecTemp.x > 4.0f || m_vecTemp.y > 6.0f || m_vecTemp.y < -4.5f)
			{
				m_ObjectPool.Push(this);
			}
			
		}
	}
}
