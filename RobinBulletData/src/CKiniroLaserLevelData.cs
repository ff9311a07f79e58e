/*
 * Builds the laser tuning for ten pet levels. The base class holds per-size damage, speed,
 * default, add and interval constants plus m_Laser, and each CKiniroLaserLevelData_N constructor
 * fills m_Laser with one CKiniroBullet that CKiniroLaserAttack reads to fire. Each level passes a
 * fire-effect list and a bullet list of equal length: one effect per bullet, with matching first
 * and last numbers and a size of SS, S, M or L. Off-centre entries come in left/right pairs whose
 * first and last numbers differ only in sign. Levels grow from two SS bullets at level 1 to five L
 * bullets at level 10.
 */
using KiniroBulletData;

public class CKiniroLaserLevelData
{			
	/// <summary>
	/// This integer pair sits beside the per-size float defaults; the level constructors below pass
	/// the per-size constants rather than these.
	/// </summary>
	public const int KinLaser_Def			= 50;
   	public const int KinLaser_Add			= 35;	
	
	/// <summary>
	/// Damage is per bullet and named by size and level, so one size can drop between levels while
	/// the volley total still rises. Level 1 fires 2×25 = 50, level 7 fires 114 + 2×72 = 258, level
	/// 8 fires 78 + 4×54 = 294, level 9 fires 3×71 + 2×57 = 327 and level 10 fires 5×73 = 365.
	/// </summary>
	public const int KinLaser_SS_Dmg_Lv_1	= 25;		// 피해
	public const int KinLaser_S_Dmg_Lv_2	= 30;	
	public const int KinLaser_SS_Dmg_Lv_2	= 26;	
	public const int KinLaser_S_Dmg_Lv_3	= 33;	
	public const int KinLaser_SS_Dmg_Lv_3	= 26;	
	/// <summary>
	/// By the same sum, level 2 gives 30 + 2×26 = 82 and level 3 gives 2×33 + 2×26 = 118. Levels 4
	/// to 6 give 65 + 2×44 = 153, 3×62 = 186 and 4×55 = 220.
	/// </summary>
	public const int KinLaser_M_Dmg_Lv_4	= 65;	
	public const int KinLaser_S_Dmg_Lv_4	= 44;	
	public const int KinLaser_M_Dmg_Lv_5	= 62;	
	public const int KinLaser_M_Dmg_Lv_6	= 55;	
	public const int KinLaser_L_Dmg_Lv_7	= 114;	
	public const int KinLaser_M_Dmg_Lv_7	= 72;	
	public const int KinLaser_L_Dmg_Lv_8	= 78;	
	public const int KinLaser_M_Dmg_Lv_8	= 54;	
	public const int KinLaser_L_Dmg_Lv_9	= 71;	
	public const int KinLaser_M_Dmg_Lv_9	= 57;	
	public const int KinLaser_L_Dmg_Lv_10	= 73;			
	
	/// <summary>
	/// These per-size defaults equal the speed constants of the same size below, running from 20
	/// for L down to 17 for SS.
	/// </summary>
	public const float KinLaser_L_Def	= 20f;
	public const float KinLaser_M_Def	= 19f;
	public const float KinLaser_S_Def	= 18f;
	public const float KinLaser_SS_Def	= 17f;	
	
	/// <summary>
	/// Every _Add is 0f and is passed as the fifth argument of each CKiniroBulletData, so all
	/// bullets receive 0 there.
	/// </summary>
	public const float KinLaser_L_Add	= 0f;
	public const float KinLaser_M_Add	= 0f;
	public const float KinLaser_S_Add	= 0f;
	public const float KinLaser_SS_Add	= 0f;	
	
	/// <summary>
	/// Within a size, speed never changes with level: SS 17, S 18, M 19, L 20. A level's speeds
	/// therefore change only through the sizes it fires.
	/// </summary>
	public const float KinLaser_SS_Spd_Lv_1	= 17f;	// 발사체의 이동 속도
	public const float KinLaser_S_Spd_Lv_2	= 18f;	
	public const float KinLaser_SS_Spd_Lv_2	= 17f;	
	public const float KinLaser_S_Spd_Lv_3	= 18f;	
	public const float KinLaser_SS_Spd_Lv_3	= 17f;	
	public const float KinLaser_M_Spd_Lv_4	= 19f;	
	public const float KinLaser_S_Spd_Lv_4	= 18f;	
	public const float KinLaser_M_Spd_Lv_5	= 19f;	
	public const float KinLaser_M_Spd_Lv_6	= 19f;	
	public const float KinLaser_L_Spd_Lv_7	= 20f;	
	public const float KinLaser_M_Spd_Lv_7	= 19f;	
	public const float KinLaser_L_Spd_Lv_8	= 20f;	
	public const float KinLaser_M_Spd_Lv_8	= 19f;	
	public const float KinLaser_L_Spd_Lv_9	= 20f;	
	public const float KinLaser_M_Spd_Lv_9	= 19f;	
	public const float KinLaser_L_Spd_Lv_10	= 20f;		
			
	/// <summary>
	/// The default and all ten level intervals are 0.02f. Each level passes its own value as the
	/// first CKiniroBullet argument, so a per-level rate is changed here.
	/// </summary>
	public const float KinLaser_SInt_Def= 0.02f;		// 생성 주기
	
	public const float KinLaser_SInt_Lv_1	= 0.02f;
			
	public const float KinLaser_SInt_Lv_2	= 0.02f;
		
	public const float KinLaser_SInt_Lv_3	= 0.02f;
		
	public const float KinLaser_SInt_Lv_4	= 0.02f;
		
	public const float KinLaser_SInt_Lv_5	= 0.02f;
		
	public const float KinLaser_SInt_Lv_6	= 0.02f;
		
	public const float KinLaser_SInt_Lv_7	= 0.02f;
	
	public const float KinLaser_SInt_Lv_8	= 0.02f;
	
	public const float KinLaser_SInt_Lv_9	= 0.02f;
	
	public const float KinLaser_SInt_Lv_10	= 0.02f;
		
	/// <summary>
	/// This is null in the base class and set by each subclass constructor; CKiniroLaserAttack
	/// fires nothing while it is null and nulls it again on Release.
	/// </summary>
	public CKiniroBullet m_Laser;
}

public class CKiniroLaserLevelData_1 : CKiniroLaserLevelData
{
	public CKiniroLaserLevelData_1()
	{
		// Level 1 fires two SS bullets mirrored at ±0.1, with last numbers ±0.62, and gives them S
		// fire and collision effects. Each bullet's second number sits about 0.3 above its
		// effect's, here 0.25 to 0.55, and that step holds in every level except the inner pair of
		// level 8.
		m_Laser = new CKiniroBullet( KinLaser_SInt_Lv_1,
									 new CKiniroFireEffectData[]{ 
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.S, -0.1f, 0.25f, 0.62f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.S, 0.1f, 0.25f, -0.62f ),
																},
									 new CKiniroBulletData[]{ 	new CKiniroBulletData( KinLaser_SS_Dmg_Lv_1, KINIRO_LASER.SS, KINIRO_LASER_COLLISION_EFFECT.S, KinLaser_SS_Spd_Lv_1, KinLaser_SS_Add, -0.1f, 0.55f, 0.62f ),
									 							  new CKiniroBulletData( KinLaser_SS_Dmg_Lv_1, KINIRO_LASER.SS, KINIRO_LASER_COLLISION_EFFECT.S, KinLaser_SS_Spd_Lv_1, KinLaser_SS_Add, 0.1f, 0.55f, -0.62f ) } );
	}
}

public class CKiniroLaserLevelData_2 : CKiniroLaserLevelData
{
	public CKiniroLaserLevelData_2()
	{
		// Level 2 adds a centred S bullet whose first and last numbers are 0. It is flanked by SS
		// bullets at ±0.2 and ±1.2, which sit 0.3 lower than the centre one.
		m_Laser = new CKiniroBullet( KinLaser_SInt_Lv_2, 
									 new CKiniroFireEffectData[]{ 
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.S, 0f, 0.3f, 0f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.S, -0.2f, 0f, 1.2f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.S, 0.2f, 0f, -1.2f ),
																},
									 new CKiniroBulletData[]{	new CKiniroBulletData( KinLaser_S_Dmg_Lv_2, KINIRO_LASER.S, KINIRO_LASER_COLLISION_EFFECT.S, KinLaser_S_Spd_Lv_2, KinLaser_S_Add, 0f, 0.6f, 0f ),
									 							new CKiniroBulletData( KinLaser_SS_Dmg_Lv_2, KINIRO_LASER.SS, KINIRO_LASER_COLLISION_EFFECT.S, KinLaser_SS_Spd_Lv_2, KinLaser_SS_Add, -0.2f, 0.3f, 1.2f ),
									 							new CKiniroBulletData( KinLaser_SS_Dmg_Lv_2, KINIRO_LASER.SS, KINIRO_LASER_COLLISION_EFFECT.S, KinLaser_SS_Spd_Lv_2, KinLaser_SS_Add, 0.2f, 0.3f, -1.2f ) } );
	}
}

public class CKiniroLaserLevelData_3 : CKiniroLaserLevelData
{
	public CKiniroLaserLevelData_3()
	{
		// Level 3 has no centre shot. An inner S pair sits at ±0.1, ±0.8 and an outer SS pair at
		// ±0.3, ±2; the outer pair is 0.3 lower and spread wider.
		m_Laser = new CKiniroBullet( KinLaser_SInt_Lv_3, 
									 new CKiniroFireEffectData[]{									 							
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.S, -0.1f, 0.3f, 0.8f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.S, 0.1f, 0.3f, -0.8f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.S, -0.3f, 0f, 2f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.S, 0.3f, 0f, -2f ),
																},
									 new CKiniroBulletData[]{	new CKiniroBulletData( KinLaser_S_Dmg_Lv_3, KINIRO_LASER.S, KINIRO_LASER_COLLISION_EFFECT.S, KinLaser_S_Spd_Lv_3, KinLaser_S_Add, -0.1f, 0.6f, 0.8f ),
									 							new CKiniroBulletData( KinLaser_S_Dmg_Lv_3, KINIRO_LASER.S, KINIRO_LASER_COLLISION_EFFECT.S, KinLaser_S_Spd_Lv_3, KinLaser_S_Add, 0.1f, 0.6f, -0.8f ),
									 							new CKiniroBulletData( KinLaser_SS_Dmg_Lv_3, KINIRO_LASER.SS, KINIRO_LASER_COLLISION_EFFECT.S, KinLaser_SS_Spd_Lv_3, KinLaser_SS_Add, -0.3f, 0.3f, 2f ),
									 							new CKiniroBulletData( KinLaser_SS_Dmg_Lv_3, KINIRO_LASER.SS, KINIRO_LASER_COLLISION_EFFECT.S, KinLaser_SS_Spd_Lv_3, KinLaser_SS_Add, 0.3f, 0.3f, -2f ) } );
	}
}

public class CKiniroLaserLevelData_4 : CKiniroLaserLevelData
{
	public CKiniroLaserLevelData_4()
	{
		// Level 4 brings back a centre shot, now M, with an S pair at ±0.4 and ±2.8. The centre
		// effect is M and the side effects are S to match.
		m_Laser = new CKiniroBullet( KinLaser_SInt_Lv_4, 
									 new CKiniroFireEffectData[]{
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.M, 0f, 0.3f, 0f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.S, -0.4f, 0f, 2.8f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.S, 0.4f, 0f, -2.8f ),
																},
									 new CKiniroBulletData[]{	new CKiniroBulletData( KinLaser_M_Dmg_Lv_4, KINIRO_LASER.M, KINIRO_LASER_COLLISION_EFFECT.M, KinLaser_M_Spd_Lv_4, KinLaser_M_Add, 0f, 0.6f, 0f ),
									 							new CKiniroBulletData( KinLaser_S_Dmg_Lv_4, KINIRO_LASER.S, KINIRO_LASER_COLLISION_EFFECT.S, KinLaser_S_Spd_Lv_4, KinLaser_S_Add, -0.4f, 0.3f, 2.8f ),
									 							new CKiniroBulletData( KinLaser_S_Dmg_Lv_4, KINIRO_LASER.S, KINIRO_LASER_COLLISION_EFFECT.S, KinLaser_S_Spd_Lv_4, KinLaser_S_Add, 0.4f, 0.3f, -2.8f ) } );
	}
}

public class CKiniroLaserLevelData_5 : CKiniroLaserLevelData
{
	public CKiniroLaserLevelData_5()
	{
		// Level 5 makes all three bullets and effects M, widening the pair to ±0.45 and ±3.5.
		m_Laser = new CKiniroBullet( KinLaser_SInt_Lv_5, 
									 new CKiniroFireEffectData[]{									 							
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.M, 0f, 0.3f, 0f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.M, -0.45f, 0f, 3.5f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.M, 0.45f, 0f, -3.5f ),
																},
									 new CKiniroBulletData[]{	new CKiniroBulletData( KinLaser_M_Dmg_Lv_5, KINIRO_LASER.M, KINIRO_LASER_COLLISION_EFFECT.M, KinLaser_M_Spd_Lv_5, KinLaser_M_Add, 0f, 0.6f, 0f ),
									 							new CKiniroBulletData( KinLaser_M_Dmg_Lv_5, KINIRO_LASER.M, KINIRO_LASER_COLLISION_EFFECT.M, KinLaser_M_Spd_Lv_5, KinLaser_M_Add, -0.45f, 0.3f, 3.5f ),
									 							new CKiniroBulletData( KinLaser_M_Dmg_Lv_5, KINIRO_LASER.M, KINIRO_LASER_COLLISION_EFFECT.M, KinLaser_M_Spd_Lv_5, KinLaser_M_Add, 0.45f, 0.3f, -3.5f ) } );
	}
}

public class CKiniroLaserLevelData_6 : CKiniroLaserLevelData
{
	public CKiniroLaserLevelData_6()
	{
		// Level 6 fires four M bullets, an inner pair at ±0.16, ±1.2 and an outer pair at ±0.48,
		// ±3.6, with no centre shot.
		m_Laser = new CKiniroBullet( KinLaser_SInt_Lv_6, 
									 new CKiniroFireEffectData[]{	
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.M, -0.16f, 0.3f, 1.2f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.M, 0.16f, 0.3f, -1.2f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.M, -0.48f, 0f, 3.6f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.M, 0.48f, 0f, -3.6f ),
																},
									 new CKiniroBulletData[]{	new CKiniroBulletData( KinLaser_M_Dmg_Lv_6, KINIRO_LASER.M, KINIRO_LASER_COLLISION_EFFECT.M, KinLaser_M_Spd_Lv_6, KinLaser_M_Add, -0.16f, 0.6f, 1.2f ),
									 							new CKiniroBulletData( KinLaser_M_Dmg_Lv_6, KINIRO_LASER.M, KINIRO_LASER_COLLISION_EFFECT.M, KinLaser_M_Spd_Lv_6, KinLaser_M_Add, 0.16f, 0.6f, -1.2f ),
									 							new CKiniroBulletData( KinLaser_M_Dmg_Lv_6, KINIRO_LASER.M, KINIRO_LASER_COLLISION_EFFECT.M, KinLaser_M_Spd_Lv_6, KinLaser_M_Add, -0.48f, 0.3f, 3.6f ),
									 							new CKiniroBulletData( KinLaser_M_Dmg_Lv_6, KINIRO_LASER.M, KINIRO_LASER_COLLISION_EFFECT.M, KinLaser_M_Spd_Lv_6, KinLaser_M_Add, 0.48f, 0.3f, -3.6f ) } );
	}
}

public class CKiniroLaserLevelData_7 : CKiniroLaserLevelData
{
	public CKiniroLaserLevelData_7()
	{
		// Level 7 fires the first L bullet, centred and raised to 0.9, with an M pair at ±0.55 and
		// ±3.7.
		m_Laser = new CKiniroBullet( KinLaser_SInt_Lv_7, 
									 new CKiniroFireEffectData[]{									 							
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.L, 0f, 0.59999996f, 0f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.M, -0.55f, 0f, 3.7f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.M, 0.55f, 0f, -3.7f ),
																},
									 new CKiniroBulletData[]{	new CKiniroBulletData( KinLaser_L_Dmg_Lv_7, KINIRO_LASER.L, KINIRO_LASER_COLLISION_EFFECT.L, KinLaser_L_Spd_Lv_7, KinLaser_L_Add, 0f, 0.9f, 0f ),
									 							new CKiniroBulletData( KinLaser_M_Dmg_Lv_7, KINIRO_LASER.M, KINIRO_LASER_COLLISION_EFFECT.M, KinLaser_M_Spd_Lv_7, KinLaser_M_Add, -0.55f, 0.3f, 3.7f ),
									 							new CKiniroBulletData( KinLaser_M_Dmg_Lv_7, KINIRO_LASER.M, KINIRO_LASER_COLLISION_EFFECT.M, KinLaser_M_Spd_Lv_7, KinLaser_M_Add, 0.55f, 0.3f, -3.7f ) } );
	}
}

public class CKiniroLaserLevelData_8 : CKiniroLaserLevelData
{
	public CKiniroLaserLevelData_8()
	{
		// Level 8 fires five bullets: the L centre plus two M pairs at ±0.35, ±2.2 and ±0.7, ±5.
		// The inner pair's effects sit at about 0.2, which is 0.4 below their bullets rather than
		// 0.3.
		m_Laser = new CKiniroBullet( KinLaser_SInt_Lv_8, 
									 new CKiniroFireEffectData[]{									 							
                                                                    new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.L, 0f, 0.59999996f, 0f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.M, -0.35f, 0.19999999f, 2.2f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.M, 0.35f, 0.19999999f, -2.2f ),
                                                                    new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.M, -0.7f, -0.10000001f, 5f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.M, 0.7f, -0.10000001f, -5f ),
																},
									 new CKiniroBulletData[]{	new CKiniroBulletData( KinLaser_L_Dmg_Lv_8, KINIRO_LASER.L, KINIRO_LASER_COLLISION_EFFECT.L, KinLaser_L_Spd_Lv_8, KinLaser_L_Add, 0f, 0.9f, 0f ),
									 							new CKiniroBulletData( KinLaser_M_Dmg_Lv_8, KINIRO_LASER.M, KINIRO_LASER_COLLISION_EFFECT.M, KinLaser_M_Spd_Lv_8, KinLaser_M_Add, -0.35f, 0.6f, 2.2f ),
									 							new CKiniroBulletData( KinLaser_M_Dmg_Lv_8, KINIRO_LASER.M, KINIRO_LASER_COLLISION_EFFECT.M, KinLaser_M_Spd_Lv_8, KinLaser_M_Add, 0.35f, 0.6f, -2.2f ),
                                                                new CKiniroBulletData( KinLaser_M_Dmg_Lv_8, KINIRO_LASER.M, KINIRO_LASER_COLLISION_EFFECT.M, KinLaser_M_Spd_Lv_8, KinLaser_M_Add, -0.7f, 0.2f, 5f ),
									 							new CKiniroBulletData( KinLaser_M_Dmg_Lv_8, KINIRO_LASER.M, KINIRO_LASER_COLLISION_EFFECT.M, KinLaser_M_Spd_Lv_8, KinLaser_M_Add, 0.7f, 0.2f, -5f ) } );
	}
}

public class CKiniroLaserLevelData_9 : CKiniroLaserLevelData
{
	public CKiniroLaserLevelData_9()
	{
		// Level 9 fires the L centre and an inner L pair at ±0.43, ±2.8, plus an outer M pair at
		// ±0.86, ±5.8 whose effects sit at about -0.2. The centre bullet takes KinLaser_M_Spd_Lv_9
		// (19), while the inner pair takes KinLaser_L_Spd_Lv_9 (20).
		m_Laser = new CKiniroBullet( KinLaser_SInt_Lv_9, 
									 new CKiniroFireEffectData[]{	
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.L, 0f, 0.59999996f, 0f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.L, -0.43f, 0.25f, 2.8f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.L, 0.43f, 0.25f, -2.8f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.M, -0.86f, -0.20000002f, 5.8f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.M, 0.86f, -0.20000002f, -5.8f ),
																},
									 new CKiniroBulletData[]{	new CKiniroBulletData( KinLaser_L_Dmg_Lv_9, KINIRO_LASER.L, KINIRO_LASER_COLLISION_EFFECT.L, KinLaser_M_Spd_Lv_9, KinLaser_L_Add, 0f, 0.9f, 0f ),
									 							new CKiniroBulletData( KinLaser_L_Dmg_Lv_9, KINIRO_LASER.L, KINIRO_LASER_COLLISION_EFFECT.L, KinLaser_L_Spd_Lv_9, KinLaser_L_Add, -0.43f, 0.55f, 2.8f ),
									 							new CKiniroBulletData( KinLaser_L_Dmg_Lv_9, KINIRO_LASER.L, KINIRO_LASER_COLLISION_EFFECT.L, KinLaser_L_Spd_Lv_9, KinLaser_L_Add, 0.43f, 0.55f, -2.8f ),
									 							new CKiniroBulletData( KinLaser_M_Dmg_Lv_9, KINIRO_LASER.M, KINIRO_LASER_COLLISION_EFFECT.M, KinLaser_M_Spd_Lv_9, KinLaser_M_Add, -0.86f, 0.1f, 5.8f ),
									 							new CKiniroBulletData( KinLaser_M_Dmg_Lv_9, KINIRO_LASER.M, KINIRO_LASER_COLLISION_EFFECT.M, KinLaser_M_Spd_Lv_9, KinLaser_M_Add, 0.86f, 0.1f, -5.8f ) } );
	}
}

public class CKiniroLaserLevelData_10 : CKiniroLaserLevelData
{
	public CKiniroLaserLevelData_10()
	{
		// Level 10 makes all five bullets and effects L, at 73 damage each. The centre is raised
		// to 1, and the pairs sit at ±0.46, ±3.3 and ±0.92, ±6.2.
		m_Laser = new CKiniroBullet( KinLaser_SInt_Lv_10, 
									 new CKiniroFireEffectData[]{	
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.L, 0f, 0.7f, 0f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.L, -0.46f, 0.3f, 3.3f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.L, 0.46f, 0.3f, -3.3f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.L, -0.92f, -0.20000002f, 6.2f ),
																	new CKiniroFireEffectData( KINIRO_LASER_FIRE_EFFECT.L, 0.92f, -0.20000002f, -6.2f ),
																},
									 new CKiniroBulletData[]{	new CKiniroBulletData( KinLaser_L_Dmg_Lv_10, KINIRO_LASER.L, KINIRO_LASER_COLLISION_EFFECT.L, KinLaser_L_Spd_Lv_10, KinLaser_L_Add, 0f, 1f, 0f ),
									 							new CKiniroBulletData( KinLaser_L_Dmg_Lv_10, KINIRO_LASER.L, KINIRO_LASER_COLLISION_EFFECT.L, KinLaser_L_Spd_Lv_10, KinLaser_L_Add, -0.46f, 0.6f, 3.3f ),
									 							new CKiniroBulletData( KinLaser_L_Dmg_Lv_10, KINIRO_LASER.L, KINIRO_LASER_COLLISION_EFFECT.L, KinLaser_L_Spd_Lv_10, KinLaser_L_Add, 0.46f, 0.6f, -3.3f ),
									 							new CKiniroBulletData( KinLaser_L_Dmg_Lv_10, KINIRO_LASER.L, KINIRO_LASER_COLLISION_EFFECT.L, KinLaser_L_Spd_Lv_10, KinLaser_L_Add, -0.92f, 0.1f, 6.2f ),
									 							new CKiniroBulletData( KinLaser_L_Dmg_Lv_10, KINIRO_LASER.L, KINIRO_LASER_COLLISION_EFFECT.L, KinLaser_L_Spd_Lv_10, KinLaser_L_Add, 0.92f, 0.1f, -6.2f ) } );
	}
}
