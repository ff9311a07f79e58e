/*
 * Defines the player's shot setup for ten power levels. A base class holds the tuning constants
 * and three shot slots, and each of ten subclasses fills those slots in its constructor. Every
 * slot gets a CHirowBullet built from one SInt constant, an array of CHirowFireEffectData and an
 * array of CHirowBulletData, with damage and speed values read from the base constants. Higher
 * levels fill more slots and put more entries in each array: level 1 sets only m_ShotA, levels 2
 * and 3 add m_ShotB, and levels 4 to 10 set all three. Slots a constructor does not assign stay
 * null, so code reading a level object has to check them before use.
 */
using UnityEngine;
using HirowBulletData;

/// <summary>
/// Base for the ten level classes: it holds the shared constants and the three slots the subclasses
/// fill. The members are const, so their values are compiled into every place that reads them, and
/// changing one means rebuilding those callers. A plain CHirowShotLevelData has all three slots
/// null.
/// </summary>
public class CHirowShotLevelData
{
	public	const	int	HiroShot_Def	= 40;
	public	const	int	HiroShot_Add	= 28;
	/// <summary>
	/// Integer damage values, each passed as the first CHirowBulletData argument in the
	/// constructors below. One constant can feed several bullets; for example,
	/// HiroShot_S_101_Dmg_Lv_3 (31) feeds both side bullets of level 3. Editing a constant
	/// therefore changes every bullet that names it, across all the levels that read it.
	/// </summary>
	public	const	int	HiroShot_M_1_Dmg_Lv_1	=	56;
	public	const	int	HiroShot_M_1_Dmg_Lv_2	=	37;
	public	const	int	HiroShot_S_1_Dmg_Lv_2	=	37;
	public	const	int	HiroShot_M_010_Dmg_Lv_3	=	31;
	public	const	int	HiroShot_S_101_Dmg_Lv_3	=	31;
	public	const	int	HiroShot_M_010_Dmg_Lv_4	=	37;
	public	const	int	HiroShot_S_101_Dmg_Lv_4	=	31;
	public	const	int	HiroShot_B_010_Dmg_Lv_4	=	24;
	public	const	int	HiroShot_M_00100_Dmg_Lv_5	=	32;
	public	const	int	HiroShot_S_00100_Dmg_Lv_5	=	32;
	public	const	int	HiroShot_S_01010_Dmg_Lv_5	=	20;
	public	const	int	HiroShot_B_10001_Dmg_Lv_5	=	20;
	public	const	int	HiroShot_M_00100_Dmg_Lv_6	=	43;
	public	const	int	HiroShot_S_00100_Dmg_Lv_6	=	38;
	public	const	int	HiroShot_S_01010_Dmg_Lv_6	=	24;
	public	const	int	HiroShot_B_10001_Dmg_Lv_6	=	22;
	public	const	int	HiroShot_M_0110_Dmg_Lv_7	=	36;
	public	const	int	HiroShot_S_0110_Dmg_Lv_7	=	24;
	public	const	int	HiroShot_S_1001_Dmg_Lv_7	=	14;
	public	const	int	HiroShot_B_0110_Dmg_Lv_7	=	12;
	public	const	int	HiroShot_B_1001_Dmg_Lv_7	=	12;
	public	const	int	HiroShot_M_01010_Dmg_Lv_8	=	36;
	public	const	int	HiroShot_S_00100_Dmg_Lv_8	=	31;
	public	const	int	HiroShot_S_01010_Dmg_Lv_8	=	19;
	public	const	int	HiroShot_S_10001_Dmg_Lv_8	=	17;
	public	const	int	HiroShot_B_00100_Dmg_Lv_8	=	15;
	public	const	int	HiroShot_B_01010_Dmg_Lv_8	=	15;
	public	const	int	HiroShot_M_00100_Dmg_Lv_9	=	35;
	public	const	int	HiroShot_M_01010_Dmg_Lv_9	=	29;
	public	const	int	HiroShot_S_01010_Dmg_Lv_9	=	25;
	public	const	int	HiroShot_S_10001_Dmg_Lv_9	=	17;
	public	const	int	HiroShot_B_01010_Dmg_Lv_9	=	16;
	public	const	int	HiroShot_B_10001_Dmg_Lv_9	=	16;
	public	const	int	HiroShot_M_00100_Dmg_Lv_10	=	32;
	public	const	int	HiroShot_M_01010_Dmg_Lv_10	=	27;
	public	const	int	HiroShot_S_00100_Dmg_Lv_10	=	30;
	public	const	int	HiroShot_S_01010_Dmg_Lv_10	=	18;
	public	const	int	HiroShot_S_10001_Dmg_Lv_10	=	16;
	public	const	int	HiroShot_B_00100_Dmg_Lv_10	=	14;
	public	const	int	HiroShot_B_01010_Dmg_Lv_10	=	14;
	public	const	int	HiroShot_B_10001_Dmg_Lv_10	=	14;
	/// <summary>
	/// HiroShot_M_Def (15.0) is the fourth CHirowBulletData argument of level 1's only bullet. The
	/// later levels fill that same position from the HiroShot_M_Spd_Lv constants, and it equals
	/// HiroShot_M_Spd_Lv_1.
	/// </summary>
	public	const	float	HiroShot_M_Def	= 15.0f;
	public	const	float	HiroShot_S_Def	= 0.05f;
	public	const	float	HiroShot_S_Add_Def	= 0.1f;
	public	const	float	HiroShot_B_Def	= 18.0f;
	public	const	float	HiroShot_M_Add	= 0.5f;
	public	const	float	HiroShot_S_Add	= 0.01f;
	public	const	float	HiroShot_S_Add_Add	= 0.01f;
	/// <summary>
	/// HiroShot_B_Add (0.2) is read by level 5 as the sixth argument of its right-hand m_ShotD
	/// bullet. It pairs with the literal -0.2 on the left-hand bullet, so changing it moves only
	/// one side.
	/// </summary>
	public	const	float	HiroShot_B_Add	= 0.2f;

	/// <summary>
	/// Per-level speed values. The M and B ones go to the fourth CHirowBulletData argument of the
	/// m_ShotA and m_ShotD bullets, which pass 0.0f as the fifth. For m_ShotB, S_Spd goes to the
	/// fourth argument and S_Spd_Add to the fifth. Values often hold for two levels; for example, M
	/// is 16.0 at levels 4 and 5 and 16.5 at levels 6 and 7.
	/// </summary>
	public	const	float	HiroShot_M_Spd_Lv_1	= 15.0f;
	public	const	float	HiroShot_M_Spd_Lv_2	= 15.5f;
	public	const	float	HiroShot_S_Spd_Lv_2	= 0.05f;
	public	const	float	HiroShot_S_Spd_Add_Lv_2	= 0.1f;
	public	const	float	HiroShot_M_Spd_Lv_3	= 15.5f;
	public	const	float	HiroShot_S_Spd_Lv_3	= 0.06f;
	public	const	float	HiroShot_S_Spd_Add_Lv_3	= 0.11f;
	public	const	float	HiroShot_M_Spd_Lv_4	= 16.0f;
	public	const	float	HiroShot_S_Spd_Lv_4	= 0.07f;
	public	const	float	HiroShot_S_Spd_Add_Lv_4	= 0.12f;
	public	const	float	HiroShot_B_Spd_Lv_4	= 18.0f;
	public	const	float	HiroShot_M_Spd_Lv_5	= 16.0f;
	public	const	float	HiroShot_S_Spd_Lv_5	= 0.07f;
	public	const	float	HiroShot_S_Spd_Add_Lv_5	= 0.12f;
	public	const	float	HiroShot_B_Spd_Lv_5	= 18.2f;
	public	const	float	HiroShot_M_Spd_Lv_6	= 16.5f;
	public	const	float	HiroShot_S_Spd_Lv_6	= 0.08f;
	public	const	float	HiroShot_S_Spd_Add_Lv_6	= 0.13f;
	public	const	float	HiroShot_B_Spd_Lv_6	= 18.4f;
	public	const	float	HiroShot_M_Spd_Lv_7	= 16.5f;
	public	const	float	HiroShot_S_Spd_Lv_7	= 0.08f;
	public	const	float	HiroShot_S_Spd_Add_Lv_7	= 0.13f;
	public	const	float	HiroShot_B_Spd_Lv_7	= 18.4f;
	public	const	float	HiroShot_M_Spd_Lv_8	= 17.0f;
	public	const	float	HiroShot_S_Spd_Lv_8	= 0.09f;
	public	const	float	HiroShot_S_Spd_Add_Lv_8	= 0.14f;
	public	const	float	HiroShot_B_Spd_Lv_8	= 18.6f;
	public	const	float	HiroShot_M_Spd_Lv_9	= 17.0f;
	public	const	float	HiroShot_S_Spd_Lv_9	= 0.09f;
	public	const	float	HiroShot_S_Spd_Add_Lv_9	= 0.14f;
	public	const	float	HiroShot_B_Spd_Lv_9	= 18.6f;
	public	const	float	HiroShot_M_Spd_Lv_10	= 17.5f;
	public	const	float	HiroShot_S_Spd_Lv_10	= 0.099999994f;
	public	const	float	HiroShot_S_Spd_Add_Lv_10	= 0.15f;
	public	const	float	HiroShot_B_Spd_Lv_10	= 18.8f;

	/// <summary>
	/// Every CHirowBullet built below takes one of the three _SInt_Def values as its first
	/// argument: M for m_ShotA, S for m_ShotB and B for m_ShotD. A change to one of these three
	/// therefore reaches that slot at every level at once.
	/// </summary>
	public	const	float	HiroShot_M_SInt_Def	= 0.029f;
	public	const	float	HiroShot_S_SInt_Def	= 0.06f;
	public	const	float	HiroShot_B_SInt_Def	= 0.015f;
	public	const	float	HiroShot_M_SInt_Lv_1	= 0.029f;
	public	const	float	HiroShot_M_SInt_Lv_2	= 0.029f;
	public	const	float	HiroShot_S_SInt_Lv_2	= 0.06f;
	public	const	float	HiroShot_M_SInt_Lv_3	= 0.029f;
	public	const	float	HiroShot_S_SInt_Lv_3	= 0.06f;
	public	const	float	HiroShot_M_SInt_Lv_4	= 0.029f;
	public	const	float	HiroShot_S_SInt_Lv_4	= 0.06f;
	public	const	float	HiroShot_B_SInt_Lv_4	= 0.015f;
	public	const	float	HiroShot_M_SInt_Lv_5	= 0.029f;
	public	const	float	HiroShot_S_SInt_Lv_5	= 0.06f;
	public	const	float	HiroShot_B_SInt_Lv_5	= 0.015f;
	public	const	float	HiroShot_M_SInt_Lv_6	= 0.029f;
	public	const	float	HiroShot_S_SInt_Lv_6	= 0.06f;
	public	const	float	HiroShot_B_SInt_Lv_6	= 0.015f;
	public	const	float	HiroShot_M_SInt_Lv_7	= 0.029f;
	public	const	float	HiroShot_S_SInt_Lv_7	= 0.06f;
	public	const	float	HiroShot_B_SInt_Lv_7	= 0.015f;
	public	const	float	HiroShot_M_SInt_Lv_8	= 0.029f;
	public	const	float	HiroShot_S_SInt_Lv_8	= 0.06f;
	public	const	float	HiroShot_B_SInt_Lv_8	= 0.015f;
	public	const	float	HiroShot_M_SInt_Lv_9	= 0.029f;
	public	const	float	HiroShot_S_SInt_Lv_9	= 0.06f;
	public	const	float	HiroShot_B_SInt_Lv_9	= 0.015f;
	public	const	float	HiroShot_M_SInt_Lv_10	= 0.029f;
	public	const	float	HiroShot_S_SInt_Lv_10	= 0.06f;
	public	const	float	HiroShot_B_SInt_Lv_10	= 0.015f;

	/// <summary>
	/// Set by every level constructor, using HiroShot_M_SInt_Def and the HIROW_SHOT_A enum types.
	/// </summary>
	public	CHirowBullet			m_ShotA;
	/// <summary>
	/// Null at level 1; set from level 2 up with HiroShot_S_SInt_Def. Its bullets are the only ones
	/// that pass a nonzero fifth argument, taken from the S_Spd_Add constants.
	/// </summary>
	public	CHirowBullet			m_ShotB;
	/// <summary>
	/// Null at levels 1 to 3; set from level 4 up. It is fed by the HiroShot_B_ constants and the
	/// HIROW_SHOT_D enums, so the slot letter and the constant prefix differ.
	/// </summary>
	public	CHirowBullet			m_ShotD;
}

/// <summary>
/// Level 1 has one fire effect and one bullet, both in m_ShotA; m_ShotB and m_ShotD stay null.
/// </summary>
public class CHirowShotLevelData_1 : CHirowShotLevelData
{
	/// <summary>
	/// Each call allocates new arrays and a new CHirowBullet, so separate level-1 instances do not
	/// share these objects.
	/// </summary>
	public CHirowShotLevelData_1( )
	{
		// A CHirowBullet takes three arguments: the SInt value, the fire-effect array and the
		// bullet-data array. A fire effect takes one enum and three floats; a bullet takes a
		// damage int, a shot enum, a collision enum and five floats. Level 1's bullet does 56
		// damage at HiroShot_M_Def speed.
		m_ShotA	= new	CHirowBullet
				(
					HiroShot_M_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_A_FIRE_EFFECT.SS,		0.0f		,	0.5f,	0.0f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_M_1_Dmg_Lv_1,	HIROW_SHOT_A.SS,	HIROW_SHOT_A_COLLISION_EFFECT.S ,	HiroShot_M_Def ,	0.0f	,	0.0f	,	0.6f	,	0.0f ),
					}
				);
	}
}
/// <summary>
/// Level 2 adds a single m_ShotB bullet beside the one m_ShotA bullet; m_ShotD is still null.
/// </summary>
public class CHirowShotLevelData_2 : CHirowShotLevelData
{
	public CHirowShotLevelData_2( )
	{
		// Same layout as level 1, but the damage is 37 instead of 56 and the speed comes from
		// HiroShot_M_Spd_Lv_2 (15.5 instead of 15.0).
		m_ShotA	= new	CHirowBullet
				(
					HiroShot_M_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_A_FIRE_EFFECT.SS,		0.0f		,	0.5f,	0.0f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_S_1_Dmg_Lv_2,	HIROW_SHOT_A.SS,	HIROW_SHOT_A_COLLISION_EFFECT.S ,	HiroShot_M_Spd_Lv_2 ,	0.0f	,	0.0f	,	0.6f	,	0.0f ),
					}
				);

		// Its fourth argument is small (0.05) and its fifth is HiroShot_S_Spd_Add_Lv_2 (0.1). The
		// fire effect and bullet sit at negative third arguments, -0.70000005 and -0.4, where
		// m_ShotA uses 0.5 and 0.6.
		m_ShotB	= new	CHirowBullet
				(
					HiroShot_S_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.S		,	0.0f	,	-0.70000005f,	0.0f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_S_1_Dmg_Lv_2,	HIROW_SHOT_B.S,	HIROW_SHOT_B_COLLISION_EFFECT.S ,	HiroShot_S_Spd_Lv_2 ,	HiroShot_S_Spd_Add_Lv_2	,	-0.0f	,	-0.4f	,	0.0f ),
					}
				);
	}
}
/// <summary>
/// Level 3 turns m_ShotB into a left/right pair; m_ShotD is still null.
/// </summary>
public class CHirowShotLevelData_3 : CHirowShotLevelData
{
	public CHirowShotLevelData_3( )
	{
		m_ShotA	= new	CHirowBullet
				(
					HiroShot_M_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_A_FIRE_EFFECT.SS,		0.0f		,	0.5f,	0.0f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_M_010_Dmg_Lv_3,	HIROW_SHOT_A.SS,	HIROW_SHOT_A_COLLISION_EFFECT.S ,	HiroShot_M_Spd_Lv_3 ,	0.0f	,	0.0f	,	0.6f	,	0.0f ),
					}
				);

		// Each bullet's sixth argument matches the second argument of the fire effect at the same
		// index (-0.22 and 0.22). Its last argument (1.0 or -1.0) has the sign opposite to that
		// offset. Both bullets share HiroShot_S_101_Dmg_Lv_3, so they always deal equal damage.
		m_ShotB	= new	CHirowBullet
				(
					HiroShot_S_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.S			,	-0.22f	,	-0.70000005f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.S			,	0.22f	,	-0.70000005f,	0.0f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_S_101_Dmg_Lv_3,	HIROW_SHOT_B.S,	HIROW_SHOT_B_COLLISION_EFFECT.S ,	HiroShot_S_Spd_Lv_3 ,	HiroShot_S_Spd_Add_Lv_3	,	-0.22f	,	-0.4f	,	1.0f	),
						new	CHirowBulletData( HiroShot_S_101_Dmg_Lv_3,	HIROW_SHOT_B.S,	HIROW_SHOT_B_COLLISION_EFFECT.S ,	HiroShot_S_Spd_Lv_3 ,	HiroShot_S_Spd_Add_Lv_3	,	0.22f		,	-0.4f	,	-1.0f	),
					}
				);
	}
}
/// <summary>
/// Level 4 is the first to set all three slots. m_ShotA also moves from the SS enum members to S.
/// </summary>
public class CHirowShotLevelData_4 : CHirowShotLevelData
{
	public CHirowShotLevelData_4( )
	{
		m_ShotA	= new	CHirowBullet
				(
					HiroShot_M_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_A_FIRE_EFFECT.S		,	0.0f	,	0.5f,	0.0f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_M_010_Dmg_Lv_4,	HIROW_SHOT_A.S,	HIROW_SHOT_A_COLLISION_EFFECT.S ,	HiroShot_M_Spd_Lv_4 ,	0.0f	,	0.0f	,	0.6f	,	0.0f ),
					}
				);

		// Same pair as level 3, but wider: the offsets grow from ±0.22 to ±0.3 and the last
		// arguments from ±1.0 to ±1.4. The speeds come from the Lv_4 constants (0.07 and 0.12).
		m_ShotB	= new	CHirowBullet
				(
					HiroShot_S_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.S			,	-0.3f	,	-0.70000005f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.S			,	0.3f	,	-0.70000005f,	0.0f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_S_101_Dmg_Lv_4,	HIROW_SHOT_B.S,	HIROW_SHOT_B_COLLISION_EFFECT.S ,	HiroShot_S_Spd_Lv_4 ,	HiroShot_S_Spd_Add_Lv_4	,	-0.3f	,	-0.4f	,	1.4f	),
						new	CHirowBulletData( HiroShot_S_101_Dmg_Lv_4,	HIROW_SHOT_B.S,	HIROW_SHOT_B_COLLISION_EFFECT.S ,	HiroShot_S_Spd_Lv_4 ,	HiroShot_S_Spd_Add_Lv_4	,	0.3f	,	-0.4f	,	-1.4f	),
					}
				);

		// The first m_ShotD is one centred bullet: 24 damage, fourth argument 18.0 from
		// HiroShot_B_Spd_Lv_4 and third argument 0.8.
		m_ShotD	= new	CHirowBullet
				(
					HiroShot_B_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_D_FIRE_EFFECT.S ,	0.0f	,	0.5f,	0.0f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_B_010_Dmg_Lv_4,	HIROW_SHOT_D.S,	HIROW_SHOT_D_COLLISION_EFFECT.S ,	HiroShot_B_Spd_Lv_4	,	0.0f	,	0.0f	,	0.8f	,	0.0f ),
					}
				);
	}
}
/// <summary>
/// Level 5 grows m_ShotB to a centre bullet plus a side pair and turns m_ShotD into a pair.
/// </summary>
public class CHirowShotLevelData_5 : CHirowShotLevelData
{
	public CHirowShotLevelData_5( )
	{
		m_ShotA	= new	CHirowBullet
				(
					HiroShot_M_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_A_FIRE_EFFECT.S		,	0.0f	,	0.5f,	0.0f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_M_00100_Dmg_Lv_5,	HIROW_SHOT_A.S,	HIROW_SHOT_A_COLLISION_EFFECT.S ,	HiroShot_M_Spd_Lv_5 ,	0.0f	,	0.0f	,	0.8f	,	0.0f ),
					}
				);

		// The fire effects follow the same order as the bullets: centre, left, right. The centre
		// bullet deals 32 and each side bullet 20, with the sides at ±0.35 and last arguments
		// ±1.7. Each effect's third argument (-0.70000005, -0.5) differs from that of its bullet
		// (-0.4, -0.2).
		m_ShotB	= new	CHirowBullet
				(
					HiroShot_S_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.S			,	0.0f	,	-0.70000005f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.S			,	-0.35f	,	-0.5f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.S			,	0.35f	,	-0.5f,	0.0f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_S_00100_Dmg_Lv_5,	HIROW_SHOT_B.S,	HIROW_SHOT_B_COLLISION_EFFECT.S ,	HiroShot_S_Spd_Lv_5 ,	HiroShot_S_Spd_Add_Lv_5	,	0.0f	,	-0.4f	,	0.0f ),
						new	CHirowBulletData( HiroShot_S_01010_Dmg_Lv_5,	HIROW_SHOT_B.S,	HIROW_SHOT_B_COLLISION_EFFECT.S ,	HiroShot_S_Spd_Lv_5 ,	HiroShot_S_Spd_Add_Lv_5	,	-0.35f	,	-0.2f	,	1.7f	),
						new	CHirowBulletData( HiroShot_S_01010_Dmg_Lv_5,	HIROW_SHOT_B.S,	HIROW_SHOT_B_COLLISION_EFFECT.S ,	HiroShot_S_Spd_Lv_5 ,	HiroShot_S_Spd_Add_Lv_5	,	0.35f		,	-0.2f	,	-1.7f	),
					}
				);

		// Sixth arguments are -0.2 and HiroShot_B_Add (0.2), and last arguments are -2.5 and 2.5.
		// Here the last argument shares the offset's sign, the reverse of the m_ShotB pairs. Both
		// bullets use HiroShot_B_10001_Dmg_Lv_5 (20).
		m_ShotD	= new	CHirowBullet
				(
					HiroShot_B_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_D_FIRE_EFFECT.S ,	-0.2f	,	0.3f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_D_FIRE_EFFECT.S ,	0.2f	,	0.3f,	0.0f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_B_10001_Dmg_Lv_5,	HIROW_SHOT_D.S,	HIROW_SHOT_D_COLLISION_EFFECT.S ,	HiroShot_B_Spd_Lv_5	,	0.0f	,	-0.2f	,	0.6f	,	-2.5f	),
						new	CHirowBulletData( HiroShot_B_10001_Dmg_Lv_5,	HIROW_SHOT_D.S,	HIROW_SHOT_D_COLLISION_EFFECT.S ,	HiroShot_B_Spd_Lv_5	,	0.0f	,	HiroShot_B_Add	,	0.6f	,	2.5f	),
					}
				);
	}
}
/// <summary>
/// Level 6 keeps level 5's shape but switches every enum member from S to M.
/// </summary>
public class CHirowShotLevelData_6 : CHirowShotLevelData
{
	public CHirowShotLevelData_6( )
	{
		// The fire effect moves to 0.7 and the bullet's third argument to 1.0. Damage is 43
		// (HiroShot_M_00100_Dmg_Lv_6) at 16.5 speed.
		m_ShotA	= new	CHirowBullet
				(
					HiroShot_M_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_A_FIRE_EFFECT.M		,	0.0f	,	0.7f,	0.0f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_M_00100_Dmg_Lv_6,	HIROW_SHOT_A.M,	HIROW_SHOT_A_COLLISION_EFFECT.M ,	HiroShot_M_Spd_Lv_6 ,	0.0f	,	0.0f	,	1.0f	,	0.0f ),
					}
				);

		// The centre bullet deals 38 and the side pair 24 each. Offsets widen to ±0.45 and last
		// arguments to ±2.2, with speeds 0.08 and 0.13.
		m_ShotB	= new	CHirowBullet
				(
					HiroShot_S_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.M			,	0.0f	,	-0.8f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.M			,	-0.45f	,	-0.6f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.M			,	0.45f	,	-0.6f,	0.0f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_S_00100_Dmg_Lv_6,	HIROW_SHOT_B.M,	HIROW_SHOT_B_COLLISION_EFFECT.M ,	HiroShot_S_Spd_Lv_6 ,	HiroShot_S_Spd_Add_Lv_6	,	0.0f	,	-0.5f	,	0.0f ),
						new	CHirowBulletData( HiroShot_S_01010_Dmg_Lv_6,	HIROW_SHOT_B.M,	HIROW_SHOT_B_COLLISION_EFFECT.M ,	HiroShot_S_Spd_Lv_6 ,	HiroShot_S_Spd_Add_Lv_6	,	-0.45f	,	-0.3f	,	2.2f	),
						new	CHirowBulletData( HiroShot_S_01010_Dmg_Lv_6,	HIROW_SHOT_B.M,	HIROW_SHOT_B_COLLISION_EFFECT.M ,	HiroShot_S_Spd_Lv_6 ,	HiroShot_S_Spd_Add_Lv_6	,	0.45f		,	-0.3f	,	-2.2f	),
					}
				);

		// The pair sits at ±0.25 with last arguments ±3.5. Both bullets deal 22 at
		// HiroShot_B_Spd_Lv_6 (18.4).
		m_ShotD	= new	CHirowBullet
				(
					HiroShot_B_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_D_FIRE_EFFECT.M ,	-0.25f	,	0.3f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_D_FIRE_EFFECT.M ,	0.25f	,	0.3f,	0.0f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_B_10001_Dmg_Lv_6,	HIROW_SHOT_D.M,	HIROW_SHOT_D_COLLISION_EFFECT.M ,	HiroShot_B_Spd_Lv_6	,	0.0f	,	-0.25f	,	0.6f	,	-3.5f	),
						new	CHirowBulletData( HiroShot_B_10001_Dmg_Lv_6,	HIROW_SHOT_D.M,	HIROW_SHOT_D_COLLISION_EFFECT.M ,	HiroShot_B_Spd_Lv_6	,	0.0f	,	0.25f	,	0.6f	,	3.5f	),
					}
				);
	}
}
/// <summary>
/// Level 7 gives m_ShotA three bullets and m_ShotD four, and lists nine fire effects for m_ShotB.
/// </summary>
public class CHirowShotLevelData_7 : CHirowShotLevelData
{
	public CHirowShotLevelData_7( )
	{
		// A centre bullet plus a pair at ±0.1 with last arguments ±0.8. All three share
		// HiroShot_M_0110_Dmg_Lv_7 (36) and speed 16.5.
		m_ShotA	= new	CHirowBullet
				(
					HiroShot_M_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_A_FIRE_EFFECT.M		,	0.0f	,	0.7f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_A_FIRE_EFFECT.M		,	0.1f	,	0.4f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_A_FIRE_EFFECT.M		,	-0.1f	,	0.4f,	0.0f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_M_0110_Dmg_Lv_7,	HIROW_SHOT_A.M,	HIROW_SHOT_A_COLLISION_EFFECT.M ,	HiroShot_M_Spd_Lv_7 ,	0.0f	,	0.0f	,	1.0f	,	0.0f ),
						new	CHirowBulletData( HiroShot_M_0110_Dmg_Lv_7,	HIROW_SHOT_A.M,	HIROW_SHOT_A_COLLISION_EFFECT.M ,	HiroShot_M_Spd_Lv_7 ,	0.0f	,	0.1f	,	0.8f	,	0.8f	),
						new	CHirowBulletData( HiroShot_M_0110_Dmg_Lv_7,	HIROW_SHOT_A.M,	HIROW_SHOT_A_COLLISION_EFFECT.M ,	HiroShot_M_Spd_Lv_7 ,	0.0f	,	-0.1f	,	0.8f	,	-0.8f	),
					}
				);

		// The nine fire effects form three rows of three whose fourth float is 0.0, -0.15 and
		// 0.15, while the bullet array holds five entries. The two array lengths differ here, and
		// nothing in this file ties them together. Both side pairs start at ±0.4, with last
		// arguments ±2.2 for one pair and ±3.5 for the other.
		m_ShotB	= new	CHirowBullet
				(
					HiroShot_S_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.M			,	0.0f	,	-0.8f	,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.M			,	-0.4f	,	-0.6f	,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.M			,	0.4f	,	-0.6f	,	0.0f ),

						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.M			,	0.0f	,	-0.7f	,	-0.15f ),
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.M			,	-0.15f	,	-0.5f	,	-0.15f ),
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.M			,	0.15f	,	-0.5f	,	-0.15f ),

						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.M			,	0.0f	,	-0.7f	,	0.15f ),
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.M			,	-0.15f	,	-0.5f	,	0.15f ),
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.M			,	0.15f	,	-0.5f	,	0.15f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_S_00100_Dmg_Lv_6,	HIROW_SHOT_B.M,	HIROW_SHOT_B_COLLISION_EFFECT.M ,	HiroShot_S_Spd_Lv_6 ,	HiroShot_S_Spd_Add_Lv_6	,	0.0f	,	-0.5f	,	0.0f ),
						new	CHirowBulletData( HiroShot_S_0110_Dmg_Lv_7,		HIROW_SHOT_B.M,	HIROW_SHOT_B_COLLISION_EFFECT.M ,	HiroShot_S_Spd_Lv_7 ,	HiroShot_S_Spd_Add_Lv_7	,	-0.4f	,	-0.3f	,	2.2f	),
						new	CHirowBulletData( HiroShot_S_0110_Dmg_Lv_7,		HIROW_SHOT_B.M,	HIROW_SHOT_B_COLLISION_EFFECT.M ,	HiroShot_S_Spd_Lv_7 ,	HiroShot_S_Spd_Add_Lv_7	,	0.4f	,	-0.3f	,	-2.2f	),
						new	CHirowBulletData( HiroShot_S_0110_Dmg_Lv_7,		HIROW_SHOT_B.M,	HIROW_SHOT_B_COLLISION_EFFECT.M ,	HiroShot_S_Spd_Lv_7 ,	HiroShot_S_Spd_Add_Lv_7	,	-0.4f	,	-0.3f	,	3.5f	),
						new	CHirowBulletData( HiroShot_S_0110_Dmg_Lv_7,		HIROW_SHOT_B.M,	HIROW_SHOT_B_COLLISION_EFFECT.M ,	HiroShot_S_Spd_Lv_7 ,	HiroShot_S_Spd_Add_Lv_7	,	0.4f	,	-0.3f	,	-3.5f	),
					}
				);

		// Two fire effects feed four bullets, each offset of ±0.25 appearing twice: once with last
		// argument ±3.5 and once with ±2.5. All four deal 12 at 18.4 speed.
		m_ShotD	= new	CHirowBullet
				(
					HiroShot_B_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_D_FIRE_EFFECT.M ,	-0.25f	,	0.3f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_D_FIRE_EFFECT.M ,	0.25f	,	0.3f,	0.0f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_B_0110_Dmg_Lv_7,	HIROW_SHOT_D.M,	HIROW_SHOT_D_COLLISION_EFFECT.M ,	HiroShot_B_Spd_Lv_7	,	0.0f	,	-0.25f	,	0.6f	,	-3.5f	),
						new	CHirowBulletData( HiroShot_B_0110_Dmg_Lv_7,	HIROW_SHOT_D.M,	HIROW_SHOT_D_COLLISION_EFFECT.M ,	HiroShot_B_Spd_Lv_7	,	0.0f	,	0.25f	,	0.6f	,	3.5f	),
						new	CHirowBulletData( HiroShot_B_0110_Dmg_Lv_7,	HIROW_SHOT_D.M,	HIROW_SHOT_D_COLLISION_EFFECT.M ,	HiroShot_B_Spd_Lv_7	,	0.0f	,	-0.25f	,	0.6f	,	-2.5f	),
						new	CHirowBulletData( HiroShot_B_0110_Dmg_Lv_7,	HIROW_SHOT_D.M,	HIROW_SHOT_D_COLLISION_EFFECT.M ,	HiroShot_B_Spd_Lv_7	,	0.0f	,	0.25f	,	0.6f	,	2.5f	),
					}
				);
	}
}
/// <summary>
/// Level 8 mixes S, M and L enum members inside the same arrays, instead of one size per slot.
/// </summary>
public class CHirowShotLevelData_8 : CHirowShotLevelData
{ 
	public CHirowShotLevelData_8( )
	{
		// The centre bullet is M-sized with 36 damage (HiroShot_M_01010_Dmg_Lv_8). The two side
		// bullets are S-sized with 31 (HiroShot_S_00100_Dmg_Lv_8), placed at ±0.15 with last
		// arguments ±0.8. All three use HiroShot_M_Spd_Lv_8 (17.0).
		m_ShotA	= new	CHirowBullet
				(
					HiroShot_M_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_A_FIRE_EFFECT.M		,	0.0f	,	0.7f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_A_FIRE_EFFECT.S		,	0.15f	,	0.4f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_A_FIRE_EFFECT.S		,	-0.15f	,	0.4f,	0.0f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_M_01010_Dmg_Lv_8,	HIROW_SHOT_A.M,	HIROW_SHOT_A_COLLISION_EFFECT.M ,	HiroShot_M_Spd_Lv_8 ,	0.0f	,	0.0f	,	1.0f	,	0.0f ),
						new	CHirowBulletData( HiroShot_S_00100_Dmg_Lv_8,	HIROW_SHOT_A.S,	HIROW_SHOT_A_COLLISION_EFFECT.S ,	HiroShot_M_Spd_Lv_8 ,	0.0f	,	0.15f	,	0.8f	,	0.8f	),
						new	CHirowBulletData( HiroShot_S_00100_Dmg_Lv_8,	HIROW_SHOT_A.S,	HIROW_SHOT_A_COLLISION_EFFECT.S ,	HiroShot_M_Spd_Lv_8 ,	0.0f	,	-0.15f	,	0.8f	,	-0.8f	),
					}
				);

		// Every bullet after the first passes nine arguments instead of eight, so C# binds those
		// calls to a different CHirowBulletData constructor overload. The meaning of each position
		// there comes from that overload, not from the eight-argument pattern. Their final
		// arguments pair up as ±1.0 (19 damage) and ±3.5 (17 damage).
		m_ShotB	= new	CHirowBullet
				(
					HiroShot_S_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.M			,	0.0f	,	-0.8f	,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.M			,	-0.4f	,	-0.6f	,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.M			,	0.4f	,	-0.6f	,	0.0f ),

						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.S			,	0.0f	,	-0.2f	,	-0.15f ),
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.S			,	-0.55f	,	0.0f	,	-0.15f ),
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.S			,	0.55f	,	0.0f	,	-0.15f ),

						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.S			,	0.0f	,	-0.2f	,	0.15f ),
						new	CHirowFireEffectData( HIROW_SHOT_D_FIRE_EFFECT.S			,	-0.55f	,	0.0f	,	0.15f ),
						new	CHirowFireEffectData( HIROW_SHOT_D_FIRE_EFFECT.S			,	0.55f	,	0.0f	,	0.15f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_S_00100_Dmg_Lv_8,	HIROW_SHOT_B.M,	HIROW_SHOT_B_COLLISION_EFFECT.M ,	HiroShot_S_Spd_Lv_8 ,	HiroShot_S_Spd_Add_Lv_8	,	0.0f	,	-0.5f	,	0.0f ),
						new	CHirowBulletData( HiroShot_S_01010_Dmg_Lv_8,		HIROW_SHOT_B.M,	HIROW_SHOT_B_COLLISION_EFFECT.M ,	HiroShot_S_Spd_Lv_8 ,	HiroShot_S_Spd_Add_Lv_8	,	0.0f	,	0.5f	,	2.5f	,	1.0f	),
						new	CHirowBulletData( HiroShot_S_01010_Dmg_Lv_8,		HIROW_SHOT_B.M,	HIROW_SHOT_B_COLLISION_EFFECT.M ,	HiroShot_S_Spd_Lv_8 ,	HiroShot_S_Spd_Add_Lv_8	,	0.0f	,	0.5f	,	2.5f	,	-1.0f	),
						new	CHirowBulletData( HiroShot_S_10001_Dmg_Lv_8,		HIROW_SHOT_B.M,	HIROW_SHOT_B_COLLISION_EFFECT.M ,	HiroShot_S_Spd_Lv_8 ,	HiroShot_S_Spd_Add_Lv_8	,	0.0f	,	0.5f	,	2.5f	,	3.5f	),
						new	CHirowBulletData( HiroShot_S_10001_Dmg_Lv_8,		HIROW_SHOT_B.M,	HIROW_SHOT_B_COLLISION_EFFECT.M ,	HiroShot_S_Spd_Lv_8 ,	HiroShot_S_Spd_Add_Lv_8	,	0.0f	,	0.5f	,	2.5f	,	-3.5f	),
					}
				);

		// Three fire effects with sizes M, L and S come before three bullets. The first bullet
		// uses HiroShot_B_00100_Dmg_Lv_8 and the other two HiroShot_B_01010_Dmg_Lv_8; both
		// constants are 15. All three use speed 18.6 and third argument 0.5.
		m_ShotD	= new	CHirowBullet
				(
					HiroShot_B_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_D_FIRE_EFFECT.M ,	-0.25f	,	0.3f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_D_FIRE_EFFECT.L ,	0.25f	,	0.3f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_D_FIRE_EFFECT.S ,	-0.25f	,	0.4f,	0.0f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_B_00100_Dmg_Lv_8,	HIROW_SHOT_D.M,	HIROW_SHOT_D_COLLISION_EFFECT.M ,	HiroShot_B_Spd_Lv_8	,	0.0f	,	-0.25f	,	0.5f	,	-2.5f	),
						new	CHirowBulletData( HiroShot_B_01010_Dmg_Lv_8,	HIROW_SHOT_D.S,	HIROW_SHOT_D_COLLISION_EFFECT.S ,	HiroShot_B_Spd_Lv_8	,	0.0f	,	0.25f	,	0.5f	,	3.5f	),
						new	CHirowBulletData( HiroShot_B_01010_Dmg_Lv_8,	HIROW_SHOT_D.S,	HIROW_SHOT_D_COLLISION_EFFECT.S ,	HiroShot_B_Spd_Lv_8	,	0.0f	,	-0.25f	,	0.5f	,	3.5f	),
					}
				);
	}
}
/// <summary>
/// Level 9 keeps level 8's three-bullet m_ShotA and five-bullet m_ShotB, but changes the sizes and
/// damage values.
/// </summary>
public class CHirowShotLevelData_9 : CHirowShotLevelData
{ 
	public CHirowShotLevelData_9( )
	{
		// All three bullets are now M-sized: the centre deals 35 and the sides 29 each, at ±0.15
		// with speed 17.0.
		m_ShotA	= new	CHirowBullet
				(
					HiroShot_M_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_A_FIRE_EFFECT.M		,	0.0f	,	0.7f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_A_FIRE_EFFECT.S		,	0.15f	,	0.4f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_A_FIRE_EFFECT.S		,	-0.15f	,	0.4f,	0.0f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_M_00100_Dmg_Lv_9,	HIROW_SHOT_A.M,	HIROW_SHOT_A_COLLISION_EFFECT.M ,	HiroShot_M_Spd_Lv_9 ,	0.0f	,	0.0f	,	1.0f	,	0.0f ),
						new	CHirowBulletData( HiroShot_M_01010_Dmg_Lv_9,	HIROW_SHOT_A.M,	HIROW_SHOT_A_COLLISION_EFFECT.M ,	HiroShot_M_Spd_Lv_9 ,	0.0f	,	0.15f	,	0.8f	,	0.8f	),
						new	CHirowBulletData( HiroShot_M_01010_Dmg_Lv_9,	HIROW_SHOT_A.M,	HIROW_SHOT_A_COLLISION_EFFECT.M ,	HiroShot_M_Spd_Lv_9 ,	0.0f	,	-0.15f	,	0.8f	,	-0.8f	),
					}
				);

		// One L fire effect is followed by two rows of S effects with fourth floats -0.15 and
		// 0.15. The first bullet takes its damage from HiroShot_M_00100_Dmg_Lv_9 (35), so editing
		// that constant also changes m_ShotA's centre bullet. The remaining four bullets use the
		// nine-argument overload as at level 8.
		m_ShotB	= new	CHirowBullet
				(
					HiroShot_S_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.L		,	0.0f	,	-0.9f,	0.0f ),

						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.S		,	0.0f	,	-0.2f	,	-0.15f ),
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.S		,	-0.55f	,	0.0f	,	-0.15f ),
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.S		,	0.55f	,	0.0f	,	-0.15f ),

						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.S		,	0.0f	,	-0.2f	,	0.15f ),
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.S		,	-0.55f	,	0.0f	,	0.15f ),
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.S		,	0.55f	,	0.0f	,	0.15f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_M_00100_Dmg_Lv_9,	HIROW_SHOT_B.M,	HIROW_SHOT_B_COLLISION_EFFECT.M ,		HiroShot_S_Spd_Lv_9 ,	HiroShot_S_Spd_Add_Lv_9	,	0.0f	,	-0.5f	,	0.0f ),
						new	CHirowBulletData( HiroShot_S_01010_Dmg_Lv_9,	HIROW_SHOT_B.M,	HIROW_SHOT_B_COLLISION_EFFECT.M ,		HiroShot_S_Spd_Lv_9 ,	HiroShot_S_Spd_Add_Lv_9	,	0.0f	,	0.5f	,	2.5f	,	1.0f	),
						new	CHirowBulletData( HiroShot_S_01010_Dmg_Lv_9,	HIROW_SHOT_B.M,	HIROW_SHOT_B_COLLISION_EFFECT.M ,		HiroShot_S_Spd_Lv_9 ,	HiroShot_S_Spd_Add_Lv_9	,	0.0f	,	0.5f	,	2.5f	,	-1.0f	),
						new	CHirowBulletData( HiroShot_S_10001_Dmg_Lv_9,	HIROW_SHOT_B.M,	HIROW_SHOT_B_COLLISION_EFFECT.M ,		HiroShot_S_Spd_Lv_9 ,	HiroShot_S_Spd_Add_Lv_9	,	0.0f	,	0.5f	,	2.5f	,	3.5f	),
						new	CHirowBulletData( HiroShot_S_10001_Dmg_Lv_9,	HIROW_SHOT_B.M,	HIROW_SHOT_B_COLLISION_EFFECT.M ,		HiroShot_S_Spd_Lv_9 ,	HiroShot_S_Spd_Add_Lv_9	,	0.0f	,	0.5f	,	2.5f	,	-3.5f	),
					}
				);

		// Fire effects are L, S, S. The first bullet deals 16 via HiroShot_B_01010_Dmg_Lv_9; the
		// other two deal 16 via HiroShot_B_10001_Dmg_Lv_9. Speed is 18.6.
		m_ShotD	= new	CHirowBullet
				(
					HiroShot_B_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_D_FIRE_EFFECT.L ,	-0.25f	,	0.3f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_D_FIRE_EFFECT.S ,	0.25f	,	0.3f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_D_FIRE_EFFECT.S ,	-0.25f	,	0.4f,	0.0f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_B_01010_Dmg_Lv_9,	HIROW_SHOT_D.M,	HIROW_SHOT_D_COLLISION_EFFECT.M ,	HiroShot_B_Spd_Lv_9	,	0.0f	,	-0.25f	,	0.5f	,	-3.5f	),
						new	CHirowBulletData( HiroShot_B_10001_Dmg_Lv_9,	HIROW_SHOT_D.S,	HIROW_SHOT_D_COLLISION_EFFECT.S ,	HiroShot_B_Spd_Lv_9	,	0.0f	,	-0.25f	,	0.5f	,	-3.5f	),
						new	CHirowBulletData( HiroShot_B_10001_Dmg_Lv_9,	HIROW_SHOT_D.S,	HIROW_SHOT_D_COLLISION_EFFECT.S ,	HiroShot_B_Spd_Lv_9	,	0.0f	,	0.25f	,	0.5f	,	3.5f	),
					}
				);
	}
}
/// <summary>
/// Level 10 is the largest set: three m_ShotA bullets, five m_ShotB bullets and five m_ShotD
/// bullets, mostly using L enum members.
/// </summary>
public class CHirowShotLevelData_10 : CHirowShotLevelData
{ 
	public CHirowShotLevelData_10( )
	{
		// The centre bullet is L-sized with 32 damage and third argument 1.2. The side pair is
		// M-sized with 27 each, at ±0.28 with last arguments ±1.5. All three use speed 17.5.
		m_ShotA	= new	CHirowBullet
				(
					HiroShot_M_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_A_FIRE_EFFECT.L		,	0.0f	,	0.90000004f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_A_FIRE_EFFECT.M		,	0.28f	,	0.3f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_A_FIRE_EFFECT.M		,	-0.28f	,	0.3f,	0.0f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_M_00100_Dmg_Lv_10,	HIROW_SHOT_A.L,	HIROW_SHOT_A_COLLISION_EFFECT.L ,	HiroShot_M_Spd_Lv_10 ,	0.0f	,	0.0f	,	1.2f	,	0.0f ),
						new	CHirowBulletData( HiroShot_M_01010_Dmg_Lv_10,	HIROW_SHOT_A.M,	HIROW_SHOT_A_COLLISION_EFFECT.M ,	HiroShot_M_Spd_Lv_10 ,	0.0f	,	0.28f	,	0.6f	,	1.5f	),
						new	CHirowBulletData( HiroShot_M_01010_Dmg_Lv_10,	HIROW_SHOT_A.M,	HIROW_SHOT_A_COLLISION_EFFECT.M ,	HiroShot_M_Spd_Lv_10 ,	0.0f	,	-0.28f	,	0.6f	,	-1.5f	),
					}
				);

		// Five fire effects match five bullets in the same order: centre, the pair at ±0.55, then
		// the pair at ±0.95. The centre deals 30 and the inner L pair 18 with last arguments ±2.8.
		// The outer M pair deals 16 with last arguments ±3.4.
		m_ShotB	= new	CHirowBullet
				(
					HiroShot_S_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.L		,	0.0f	,	-1.1f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.L		,	-0.55f	,	-0.95000005f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.L		,	0.55f	,	-0.95000005f,	0.0f ),

						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.M		,	-0.95f	,	-0.7f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT.M		,	0.95f	,	-0.7f,	0.0f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_S_00100_Dmg_Lv_10,	HIROW_SHOT_B.L,	HIROW_SHOT_B_COLLISION_EFFECT.L ,	HiroShot_S_Spd_Lv_10 ,	HiroShot_S_Spd_Add_Lv_10	,	0.0f	,	-0.5f	,	0.0f ),
						new	CHirowBulletData( HiroShot_S_01010_Dmg_Lv_10,	HIROW_SHOT_B.L,	HIROW_SHOT_B_COLLISION_EFFECT.L ,	HiroShot_S_Spd_Lv_10 ,	HiroShot_S_Spd_Add_Lv_10	,	-0.55f	,	-0.35f	,	2.8f	),
						new	CHirowBulletData( HiroShot_S_01010_Dmg_Lv_10,	HIROW_SHOT_B.L,	HIROW_SHOT_B_COLLISION_EFFECT.L ,	HiroShot_S_Spd_Lv_10 ,	HiroShot_S_Spd_Add_Lv_10	,	0.55f	,	-0.35f	,	-2.8f	),

						new	CHirowBulletData( HiroShot_S_10001_Dmg_Lv_10,	HIROW_SHOT_B.M,	HIROW_SHOT_B_COLLISION_EFFECT.M ,	HiroShot_S_Spd_Lv_10 ,	HiroShot_S_Spd_Add_Lv_10	,	-0.95f	,	-0.2f	,	3.4f	),
						new	CHirowBulletData( HiroShot_S_10001_Dmg_Lv_10,	HIROW_SHOT_B.M,	HIROW_SHOT_B_COLLISION_EFFECT.M ,	HiroShot_S_Spd_Lv_10 ,	HiroShot_S_Spd_Add_Lv_10	,	0.95f	,	-0.2f	,	-3.4f	),
					}
				);

		// Five fire effects again match five bullets in order. The centre bullet has third
		// argument 1.6. One pair sits at ±0.68 with last arguments ±1.5 and the other at ±0.75
		// with ±4.5, each sharing its offset's sign. All five deal 14 at 18.8 speed.
		m_ShotD	= new	CHirowBullet
				(
					HiroShot_B_SInt_Def,
					new	CHirowFireEffectData[]
					{
						new	CHirowFireEffectData( HIROW_SHOT_D_FIRE_EFFECT.L ,	0.0f	,	1.1f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_D_FIRE_EFFECT.L ,	-0.68f	,	0.5f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_D_FIRE_EFFECT.L ,	0.68f	,	0.5f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_D_FIRE_EFFECT.L ,	-0.75f	,	-0.19999999f,	0.0f ),
						new	CHirowFireEffectData( HIROW_SHOT_D_FIRE_EFFECT.L ,	0.75f	,	-0.19999999f,	0.0f ),
					},
					new CHirowBulletData[]
					{
						new	CHirowBulletData( HiroShot_B_00100_Dmg_Lv_10,	HIROW_SHOT_D.L,	HIROW_SHOT_D_COLLISION_EFFECT.L ,	HiroShot_B_Spd_Lv_10	,	0.0f	,	0.0f	,	1.6f	,	0.0f ),
						new	CHirowBulletData( HiroShot_B_01010_Dmg_Lv_10,	HIROW_SHOT_D.L,	HIROW_SHOT_D_COLLISION_EFFECT.L ,	HiroShot_B_Spd_Lv_10	,	0.0f	,	-0.68f	,	1.0f	,	-1.5f	),
						new	CHirowBulletData( HiroShot_B_01010_Dmg_Lv_10,	HIROW_SHOT_D.L,	HIROW_SHOT_D_COLLISION_EFFECT.L ,	HiroShot_B_Spd_Lv_10	,	0.0f	,	0.68f	,	1.0f	,	1.5f	),
						new	CHirowBulletData( HiroShot_B_01010_Dmg_Lv_10,	HIROW_SHOT_D.L,	HIROW_SHOT_D_COLLISION_EFFECT.L ,	HiroShot_B_Spd_Lv_10	,	0.0f	,	-0.75f	,	0.3f	,	-4.5f	),
						new	CHirowBulletData( HiroShot_B_01010_Dmg_Lv_10,	HIROW_SHOT_D.L,	HIROW_SHOT_D_COLLISION_EFFECT.L ,	HiroShot_B_Spd_Lv_10	,	0.0f	,	0.75f	,	0.3f	,	4.5f	),
					}
				);
	}
}
