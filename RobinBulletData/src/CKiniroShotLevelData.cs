/*
 * Holds the shot attack's tuning values as constants, plus the two patterns that a level builds
 * from them. The level subclasses fill m_ShotA from M constants and m_ShotB from S constants,
 * choosing damage and speed for each bullet and an interval for each shot. CKiniroShotAttack then
 * fires whichever of the two is non-null. Every value is a literal, so editing one constant
 * changes only the patterns that name it.
 */
using UnityEngine;

public class CKiniroShotLevelData
{
	public const int KinShot_Def									= 50;
	public const int KinShot_Add									= 35;

	/// <summary>
	/// Damage for each bullet, passed as the first argument of CKiniroBulletData; one constant can
	/// serve several bullets in a volley, e.g. level 10's shot A uses 61 once and 49 and 45 twice
	/// each, 249 in all.
	/// </summary>
	public const int KinShot_M_010_Dmg_Lv_1							= 25;
	public const int KinShot_S_101_Dmg_Lv_1							= 16;
	public const int KinShot_M_0110_Dmg_Lv_2						= 22;
	public const int KinShot_S_1001_Dmg_Lv_2						= 19;
	public const int KinShot_M_01010_Dmg_Lv_3						= 26;
	public const int KinShot_S_00100_Dmg_Lv_3						= 24;
	public const int KinShot_S_10001_Dmg_Lv_3						= 21;
	public const int KinShot_M_01010_Dmg_Lv_4						= 35;
	public const int KinShot_S_00100_Dmg_Lv_4						= 31;
	public const int KinShot_S_10001_Dmg_Lv_4						= 26;
	public const int KinShot_M_00100_Dmg_Lv_5						= 49;
	public const int KinShot_M_01010_Dmg_Lv_5						= 38;
	public const int KinShot_S_10001_Dmg_Lv_5						= 32;
	public const int KinShot_M_0001000_Dmg_Lv_6						= 42;
	public const int KinShot_M_0010100_Dmg_Lv_6						= 34;
	public const int KinShot_S_0010100_Dmg_Lv_6						= 29;
	public const int KinShot_S_1000001_Dmg_Lv_6						= 27;
	public const int KinShot_M_00011000_Dmg_Lv_7					= 43;
	public const int KinShot_M_00100100_Dmg_Lv_7					= 34;
	public const int KinShot_S_01000010_Dmg_Lv_7					= 29;
	public const int KinShot_S_10000001_Dmg_Lv_7					= 27;
	public const int KinShot_M_000101000_Dmg_Lv_8					= 42;
	public const int KinShot_M_001000100_Dmg_Lv_8					= 39;
	public const int KinShot_S_000010000_Dmg_Lv_8					= 32;
	public const int KinShot_S_010000010_Dmg_Lv_8					= 29;
	public const int KinShot_S_100000001_Dmg_Lv_8					= 26;
	public const int KinShot_M_000010000_Dmg_Lv_9					= 55;
	public const int KinShot_M_000101000_Dmg_Lv_9					= 44;
	public const int KinShot_M_001000100_Dmg_Lv_9					= 41;
	public const int KinShot_S_010000010_Dmg_Lv_9					= 33;
	public const int KinShot_S_100000001_Dmg_Lv_9					= 29;
	public const int KinShot_M_000010000_Dmg_Lv_10					= 61;
	public const int KinShot_M_000101000_Dmg_Lv_10					= 49;
	public const int KinShot_M_001000100_Dmg_Lv_10					= 45;
	public const int KinShot_S_010000010_Dmg_Lv_10					= 36;
	public const int KinShot_S_100000001_Dmg_Lv_10					= 33;

	/// <summary>
	/// Each speed below equals Def plus Add times the level halved and rounded down, but the speeds
	/// are written out, so changing these two values alone moves none of them.
	/// </summary>
	public const float KinShot_M_Def								= 12.5f;
	public const float KinShot_S_Def								= 12.5f;
	public const float KinShot_M_Add								= 0.85f;
	public const float KinShot_S_Add								= 0.85f;

	/// <summary>
	/// Level 7 gets 12.5 + 3 × 0.85 = 15.05 and level 10 gets 12.5 + 5 × 0.85 = 16.75; speed steps
	/// up on each even level and holds on the odd level after it.
	/// </summary>
	public const float KinShot_M_010_Spd_Lv_1						= 12.5f;
	public const float KinShot_S_101_Spd_Lv_1						= 12.5f;
	public const float KinShot_M_0110_Spd_Lv_2						= 13.35f;
	public const float KinShot_S_1001_Spd_Lv_2						= 13.35f;
	public const float KinShot_M_01010_Spd_Lv_3						= 13.35f;
	public const float KinShot_S_00100_Spd_Lv_3						= 13.35f;
	public const float KinShot_S_10001_Spd_Lv_3						= 13.35f;
	public const float KinShot_M_01010_Spd_Lv_4						= 14.2f;
	public const float KinShot_S_00100_Spd_Lv_4						= 14.2f;
	public const float KinShot_S_10001_Spd_Lv_4						= 14.2f;
	public const float KinShot_M_00100_Spd_Lv_5						= 14.2f;
	public const float KinShot_M_01010_Spd_Lv_5						= 14.2f;
	public const float KinShot_S_00100_Spd_Lv_5						= 14.2f;
	public const float KinShot_S_10001_Spd_Lv_5						= 14.2f;
	public const float KinShot_M_0001000_Spd_Lv_6					= 15.05f;
	public const float KinShot_M_0010100_Spd_Lv_6					= 15.05f;
	public const float KinShot_S_0010100_Spd_Lv_6					= 15.05f;
	public const float KinShot_S_1000001_Spd_Lv_6					= 15.05f;
	public const float KinShot_M_00011000_Spd_Lv_7					= 15.05f;
	public const float KinShot_M_00100100_Spd_Lv_7					= 15.05f;
	public const float KinShot_S_01000010_Spd_Lv_7					= 15.05f;
	public const float KinShot_S_10000001_Spd_Lv_7					= 15.05f;
	public const float KinShot_M_000101000_Spd_Lv_8					= 15.9f;
	public const float KinShot_M_001000100_Spd_Lv_8					= 15.9f;
	public const float KinShot_S_000010000_Spd_Lv_8					= 15.9f;
	public const float KinShot_S_010000010_Spd_Lv_8					= 15.9f;
	public const float KinShot_S_100000001_Spd_Lv_8					= 15.9f;
	public const float KinShot_M_000010000_Spd_Lv_9					= 15.9f;
	public const float KinShot_M_000101000_Spd_Lv_9					= 15.9f;
	public const float KinShot_M_001000100_Spd_Lv_9					= 15.9f;
	public const float KinShot_S_010000010_Spd_Lv_9					= 15.9f;
	public const float KinShot_S_100000001_Spd_Lv_9					= 15.9f;
	public const float KinShot_M_000010000_Spd_Lv_10				= 16.75f;
	public const float KinShot_M_000101000_Spd_Lv_10				= 16.75f;
	public const float KinShot_M_001000100_Spd_Lv_10				= 16.75f;
	public const float KinShot_S_010000010_Spd_Lv_10				= 16.75f;
	public const float KinShot_S_100000001_Spd_Lv_10				= 16.75f;

	/// <summary>
	/// Interval constants for each shot, all 0.03 and passed as the first CKiniroBullet argument;
	/// the level 1 class uses the _Def pair, which has the same value as Lv_1.
	/// </summary>
	public const float KinShot_M_SInt_Def							= 0.03f;
	public const float KinShot_S_SInt_Def							= 0.03f;
	public const float KinShot_M_SInt_Lv_1							= 0.03f;
	public const float KinShot_S_SInt_Lv_1							= 0.03f;
	public const float KinShot_M_SInt_Lv_2							= 0.03f;
	public const float KinShot_S_SInt_Lv_2							= 0.03f;
	public const float KinShot_M_SInt_Lv_3							= 0.03f;
	public const float KinShot_S_SInt_Lv_3							= 0.03f;
	public const float KinShot_M_SInt_Lv_4							= 0.03f;
	public const float KinShot_S_SInt_Lv_4							= 0.03f;
	public const float KinShot_M_SInt_Lv_5							= 0.03f;
	public const float KinShot_S_SInt_Lv_5							= 0.03f;
	public const float KinShot_M_SInt_Lv_6							= 0.03f;
	public const float KinShot_S_SInt_Lv_6							= 0.03f;
	public const float KinShot_M_SInt_Lv_7							= 0.03f;
	public const float KinShot_S_SInt_Lv_7							= 0.03f;
	public const float KinShot_M_SInt_Lv_8							= 0.03f;
	public const float KinShot_S_SInt_Lv_8							= 0.03f;
	public const float KinShot_M_SInt_Lv_9							= 0.03f;
	public const float KinShot_S_SInt_Lv_9							= 0.03f;
	public const float KinShot_M_SInt_Lv_10							= 0.03f;
	public const float KinShot_S_SInt_Lv_10							= 0.03f;

	/// <summary>
	/// Both default to null. CKiniroShotAttack skips a null shot when starting or stopping, and
	/// Release sets both back to null, after which starting the attack fires nothing.
	/// </summary>
	public KiniroBulletData.CKiniroBullet m_ShotA					= null;
	public KiniroBulletData.CKiniroBullet m_ShotB					= null;
}
