/*
 * Holds Burusi shot tuning as compile-time constants for damage, speed and SInt at each of ten
 * levels, plus two bullet slots that each level subclass fills in its constructor. Speeds are
 * derived from a base of 17 plus 0.8 times a per-level step count. Damage and SInt values are
 * plain literals. CBurusiShotLevelData_1 builds its bullet from literal values rather than from
 * these constants, so the two must be kept in step by hand.
 */
using UnityEngine;

// Burusi用ショットレベルデータ
using BurusiBulletData;

/// <summary>
/// Base of the numbered level classes that CreateShotAttack hands to CBurusiShotAttack; because the
/// values below are const, each one is baked in at compile time wherever it is read.
/// </summary>
public class CBurusiShotLevelData
{
	// ショット攻撃ランダム定数
	public const int BuruShot_Def = 50;			// 基本値
	public const int BuruShot_Add = 35;			// 最大値Randum

	// Level別ダメージ値
	public const int BuruShot_M_1_Dmg_Lv_1 = 71;					// Level1

	/// <summary>
	/// Levels 1 to 3 have one damage value each, while later levels split damage across several M
	/// and S names; level 10, for example, has four.
	/// </summary>
	public const int BuruShot_M_1_Dmg_Lv_2 = 43;					// Level2

	public const int BuruShot_M_1_Dmg_Lv_3 = 102;					// Level3

	public const int BuruShot_M_0110_Dmg_Lv_4 = 35;				    // Level4
	public const int BuruShot_S_1001_Dmg_Lv_4 = 22;
	public const int BuruShot_M_00100_Dmg_Lv_5 = 31;					// Level5
	public const int BuruShot_M_01010_Dmg_Lv_5 = 29;
	public const int BuruShot_S_10001_Dmg_Lv_5 = 23;
	public const int BuruShot_M_010_Dmg_Lv_6 = 73;					// Level6
	public const int BuruShot_S_101_Dmg_Lv_6 = 47;
	public const int BuruShot_M_0110_Dmg_Lv_7 = 60;					// Level7
	public const int BuruShot_S_1001_Dmg_Lv_7 = 36;
	public const int BuruShot_M_0110_Dmg_Lv_8 = 68;					// Level8
	public const int BuruShot_S_1001_Dmg_Lv_8 = 40;					
	public const int BuruShot_M_00100_Dmg_Lv_9 = 73;					// Level9
	public const int BuruShot_M_01010_Dmg_Lv_9 = 47;
	public const int BuruShot_S_10001_Dmg_Lv_9 = 39;
	public const int BuruShot_M_0001000_Dmg_Lv_10 = 54;				// Level10
	public const int BuruShot_M_0010100_Dmg_Lv_10 = 40;
	public const int BuruShot_S_0100010_Dmg_Lv_10 = 40;
	public const int BuruShot_S_1000001_Dmg_Lv_10 = 33;


	// Level別速度値
	public const float BuruShot_M_Def = 17f;		// 速度基本値
	public const float BuruShot_S_Def = 17f;
	/// <summary>
	/// Each speed is Def plus Add times a step count: the level 10 M speed is 17 + 0.8 × 5 = 21,
	/// and the level 10 S speed is 17 + 0.8 × 4 = 20.2.
	/// </summary>
	public const float BuruShot_M_Add = 0.8f;		// 速度上昇値
	public const float BuruShot_S_Add = 0.8f;

	public const float BuruShot_M_Spd_Lv_1 = BuruShot_M_Def;				// 誘導Level1
	/// <summary>
	/// Levels 2 and 3 use the same single step, so both are 17.8. From there the M step rises every
	/// other level, e.g. levels 4 and 5 are both 17 + 1.6 = 18.6.
	/// </summary>
	public const float BuruShot_M_Spd_Lv_2 = BuruShot_M_Def + BuruShot_M_Add;				// 誘導Level2
	public const float BuruShot_M_Spd_Lv_3 = BuruShot_M_Def + BuruShot_M_Add;				// 誘導Level3

	public const float BuruShot_M_Spd_Lv_4 = BuruShot_M_Def + (BuruShot_M_Add * 2);				// 誘導Level4
	/// <summary>
	/// S speeds begin at level 4 with no step, two fewer than M. From level 5 on they use one step
	/// fewer than M, e.g. 17.8 against 18.6 at level 5.
	/// </summary>
	public const float BuruShot_S_Spd_Lv_4 = BuruShot_S_Def;				// 直進追い打ち弾Level4

	public const float BuruShot_M_Spd_Lv_5 = BuruShot_M_Def + (BuruShot_M_Add * 2);				// 誘導Level5
	public const float BuruShot_S_Spd_Lv_5 = BuruShot_S_Def + BuruShot_S_Add;				// 直進追い打ち弾Level5

	public const float BuruShot_M_Spd_Lv_6 = BuruShot_M_Def + (BuruShot_M_Add * 3);				// 誘導Level6
	public const float BuruShot_S_Spd_Lv_6 = BuruShot_S_Def + (BuruShot_S_Add * 2);				// 直進追い打ち弾Level6

	public const float BuruShot_M_Spd_Lv_7 = BuruShot_M_Def + (BuruShot_M_Add * 3);				// 誘導Level7
	public const float BuruShot_S_Spd_Lv_7 = BuruShot_S_Def + (BuruShot_S_Add * 2);				// 直進追い打ち弾Level7

	public const float BuruShot_M_Spd_Lv_8 = BuruShot_M_Def + (BuruShot_M_Add * 4);				// 誘導Level8
	public const float BuruShot_S_Spd_Lv_8 = BuruShot_S_Def + (BuruShot_S_Add * 3);				// 直進追い打ち弾Level8

	public const float BuruShot_M_Spd_Lv_9 = BuruShot_M_Def + (BuruShot_M_Add * 4);				// 誘導Level9
	public const float BuruShot_S_Spd_Lv_9 = BuruShot_S_Def + (BuruShot_S_Add * 3);				// 直進追い打ち弾Level9

	public const float BuruShot_M_Spd_Lv_10 = BuruShot_M_Def + (BuruShot_M_Add * 5);				// 誘導Level10
	public const float BuruShot_S_Spd_Lv_10 = BuruShot_S_Def + (BuruShot_S_Add * 4);				// 直進追い打ち弾Level10



	// Level別集弾
	public const float BuruShot_M_SInt_Def = 0.03f;			// 集弾基本値
	public const float BuruShot_S_SInt_Def = 0.03f;
	
	/// <summary>
	/// Every per-level SInt value is written as the literal 0.03 rather than derived from the
	/// SInt_Def constants, so editing a default changes none of them.
	/// </summary>
	public const float BuruShot_M_SInt_Lv_1 = 0.03f;			// 基本			Level1
	public const float BuruShot_M_SInt_Lv_2 = 0.03f;			// 基本			Level2
	public const float BuruShot_M_SInt_Lv_3 = 0.03f;			// 基本			Level3

	public const float BuruShot_M_SInt_Lv_4 = 0.03f;			// 基本			Level4
	public const float BuruShot_S_SInt_Lv_4 = 0.03f;
	public const float BuruShot_M_SInt_Lv_5 = 0.03f;			// 基本			Level5
	public const float BuruShot_S_SInt_Lv_5 = 0.03f;
	public const float BuruShot_M_SInt_Lv_6 = 0.03f;			// 基本			Level6
	public const float BuruShot_S_SInt_Lv_6 = 0.03f;
	public const float BuruShot_M_SInt_Lv_7 = 0.03f;			// 基本			Level7
	public const float BuruShot_S_SInt_Lv_7 = 0.03f;
	public const float BuruShot_M_SInt_Lv_8 = 0.03f;			// 基本			Level8
	public const float BuruShot_S_SInt_Lv_8 = 0.03f;
	public const float BuruShot_M_SInt_Lv_9 = 0.03f;			// 基本			Level9
	public const float BuruShot_S_SInt_Lv_9 = 0.03f;
	public const float BuruShot_M_SInt_Lv_10 = 0.03f;			// 基本			Level10
	public const float BuruShot_S_SInt_Lv_10 = 0.03f;

	/// <summary>
	/// Set by the level subclass constructor; the level 1 class sets only m_ShotA, so m_ShotB stays
	/// null there.
	/// </summary>
	public CBurusiBullet m_ShotA;
	public CBurusiBullet m_ShotB;
}


//--------------------------------------------------
//	レベル1データ

public class CBurusiShotLevelData_1 : CBurusiShotLevelData
{
	/// <summary>
	/// Its damage 71 and speed 17f equal BuruShot_M_1_Dmg_Lv_1 and BuruShot_M_Spd_Lv_1 but are
	/// typed in directly, so changing those constants leaves level 1 as it is.
	/// </summary>
	public CBurusiShotLevelData_1()
	{
		// The leading 0.03f also equals BuruShot_M_SInt_Lv_1 and is likewise written out rather
		// than referenced.
		m_ShotA	= new CBurusiBullet( 
			0.03f
			,new CBurusiFireEffectData[]
				{ new CBurusiFireEffectData( BURUSI_SHOT_FIRE_EFFECT.S,0,0.5f,0 ) } 
			,new CBurusiBulletData[]	// 弾毎のデータ
			{
				new CBurusiBulletData(	// 弾データ
										 71							// ダメージ
										,BURUSI_SHOT_B.S			// ボス攻撃アクションタイプ
										,BURUSI_SHOT_COLLISION_EFFECT.S			// 被弾エフェクトタイプ
										,17f						// 初速
										,0							// パシュって出る弾数
										,0							// パシュの数				
										,0.6f						// パシュのインターバル
										,0							// パシュの開始時間
									  )
			});
	}
}
