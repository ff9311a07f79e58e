/*
 * Declares the laser layout for each of ten levels. A shared base holds the damage constants and
 * the m_Laser array, and each numbered subclass fills that array in its constructor with one
 * CBurusiLaser per beam. CBurusiLaserAttack loops over this array in Init, StartAttack, StopAttack
 * and Release, so its length is the number of beams at that level. In every entry the fire and
 * collision effect types match the BURUSI_LASER type, and the third and fourth arguments are 0.5f
 * and 30; only the damage constant, the second argument and the type vary.
 */
using UnityEngine;

public class CBurusiLaserLevelData{
	public const int BuruLaser_Def = 62;
	public const int BuruLaser_Add = 43;
	
	/// <summary>
	/// There is one damage constant per type and level, named by type letter and level number;
	/// levels 8, 9 and 10 use two because they mix beam types. Summed over each level's beams the
	/// totals rise every level: 99, 146, 199, 240, 285, 324, 374, 419, 451, 496.
	/// </summary>
	public const int BuruLaser_S_Dmg_Lv_1 = 99;
	public const int BuruLaser_S_Dmg_Lv_2 = 73;
	public const int BuruLaser_M_Dmg_Lv_3 = 199;
	public const int BuruLaser_S_Dmg_Lv_4 = 80;
	public const int BuruLaser_L_Dmg_Lv_5 = 285;
	public const int BuruLaser_S_Dmg_Lv_6 = 81;
	public const int BuruLaser_M_Dmg_Lv_7 = 187;
	public const int BuruLaser_L_Dmg_Lv_8 = 219;
	public const int BuruLaser_S_Dmg_Lv_8 = 100;
	public const int BuruLaser_L_Dmg_Lv_9 = 159;
	public const int BuruLaser_S_Dmg_Lv_9 = 73;
	public const int BuruLaser_L_Dmg_Lv_10 = 250;
	public const int BuruLaser_M_Dmg_Lv_10 = 123;
	
	/// <summary>
	/// Only a subclass constructor fills this array; the base leaves it null, so a plain
	/// CBurusiLaserLevelData handed to CBurusiLaserAttack would fail at the first m_Laser.Length.
	/// </summary>
	public BurusiBulletData.CBurusiLaser[] m_Laser;
}
	
public class CBurusiLaserLevelData_1 : CBurusiLaserLevelData{
	/// <summary>
	/// Level 1 has a single S beam with a second argument of 0.0f.
	/// </summary>
	public CBurusiLaserLevelData_1(){
		m_Laser = new BurusiBulletData.CBurusiLaser[ 1 ];
		// Every entry builds its own fire and collision effect data objects, so no two beams share
		// an effect data instance.
		m_Laser[ 0 ] = new BurusiBulletData.CBurusiLaser( BuruLaser_S_Dmg_Lv_1, 0.0f, 0.5f, 30, BurusiBulletData.BURUSI_LASER.S, new BurusiBulletData.CBurusiLaserFireEffectData( BurusiBulletData.BURUSI_LASER_FIRE_EFFECT.S ), new BurusiBulletData.CBurusiLaserCollisionEffectData( BurusiBulletData.BURUSI_LASER_COLLISION_EFFECT.S));
	}
}

public class CBurusiLaserLevelData_2 : CBurusiLaserLevelData{
	/// <summary>
	/// Level 2 has two S beams whose second arguments mirror each other at -0.08f and 0.08f; each
	/// uses 73, so the pair totals 146.
	/// </summary>
	public CBurusiLaserLevelData_2(){
		m_Laser = new BurusiBulletData.CBurusiLaser[ 2 ];
		m_Laser[ 0 ] = new BurusiBulletData.CBurusiLaser( BuruLaser_S_Dmg_Lv_2, -0.08f, 0.5f, 30, BurusiBulletData.BURUSI_LASER.S, new BurusiBulletData.CBurusiLaserFireEffectData( BurusiBulletData.BURUSI_LASER_FIRE_EFFECT.S ), new BurusiBulletData.CBurusiLaserCollisionEffectData(  BurusiBulletData.BURUSI_LASER_COLLISION_EFFECT.S));
		m_Laser[ 1 ] = new BurusiBulletData.CBurusiLaser( BuruLaser_S_Dmg_Lv_2, 0.08f, 0.5f, 30, BurusiBulletData.BURUSI_LASER.S, new BurusiBulletData.CBurusiLaserFireEffectData( BurusiBulletData.BURUSI_LASER_FIRE_EFFECT.S ), new BurusiBulletData.CBurusiLaserCollisionEffectData( BurusiBulletData.BURUSI_LASER_COLLISION_EFFECT.S ));
	}
}

public class CBurusiLaserLevelData_3 : CBurusiLaserLevelData{
	/// <summary>
	/// Level 3 has a single M beam at 0.0f, which uses the M fire and collision effects.
	/// </summary>
	public CBurusiLaserLevelData_3(){
		m_Laser = new BurusiBulletData.CBurusiLaser[ 1 ];
		m_Laser[ 0 ] = new BurusiBulletData.CBurusiLaser( BuruLaser_M_Dmg_Lv_3, 0.0f, 0.5f, 30, BurusiBulletData.BURUSI_LASER.M, new BurusiBulletData.CBurusiLaserFireEffectData( BurusiBulletData.BURUSI_LASER_FIRE_EFFECT.M ), new BurusiBulletData.CBurusiLaserCollisionEffectData( BurusiBulletData.BURUSI_LASER_COLLISION_EFFECT.M ));
	}
}

public class CBurusiLaserLevelData_4 : CBurusiLaserLevelData{
	/// <summary>
	/// Level 4 has three S beams: one at 0.0f and a mirrored pair at -0.16f and 0.16f, twice the
	/// spacing of level 2.
	/// </summary>
	public CBurusiLaserLevelData_4(){
		m_Laser = new BurusiBulletData.CBurusiLaser[ 3 ];
		m_Laser[ 0 ] = new BurusiBulletData.CBurusiLaser( BuruLaser_S_Dmg_Lv_4, 0.0f, 0.5f, 30, BurusiBulletData.BURUSI_LASER.S, new BurusiBulletData.CBurusiLaserFireEffectData( BurusiBulletData.BURUSI_LASER_FIRE_EFFECT.S ), new BurusiBulletData.CBurusiLaserCollisionEffectData( BurusiBulletData.BURUSI_LASER_COLLISION_EFFECT.S ));
		m_Laser[ 1 ] = new BurusiBulletData.CBurusiLaser( BuruLaser_S_Dmg_Lv_4, -0.16f, 0.5f, 30, BurusiBulletData.BURUSI_LASER.S, new BurusiBulletData.CBurusiLaserFireEffectData( BurusiBulletData.BURUSI_LASER_FIRE_EFFECT.S ), new BurusiBulletData.CBurusiLaserCollisionEffectData( BurusiBulletData.BURUSI_LASER_COLLISION_EFFECT.S) );
		m_Laser[ 2 ] = new BurusiBulletData.CBurusiLaser( BuruLaser_S_Dmg_Lv_4, 0.16f, 0.5f, 30, BurusiBulletData.BURUSI_LASER.S, new BurusiBulletData.CBurusiLaserFireEffectData( BurusiBulletData.BURUSI_LASER_FIRE_EFFECT.S ), new BurusiBulletData.CBurusiLaserCollisionEffectData( BurusiBulletData.BURUSI_LASER_COLLISION_EFFECT.S ));
	}
}
	
public class CBurusiLaserLevelData_5 : CBurusiLaserLevelData{
	/// <summary>
	/// Level 5 has one L beam at 0.0f, whose single constant of 285 exceeds every earlier level's
	/// total.
	/// </summary>
	public CBurusiLaserLevelData_5(){
		m_Laser = new BurusiBulletData.CBurusiLaser[ 1 ];
		m_Laser[ 0 ] = new BurusiBulletData.CBurusiLaser( BuruLaser_L_Dmg_Lv_5, 0.0f, 0.5f, 30, BurusiBulletData.BURUSI_LASER.L, new BurusiBulletData.CBurusiLaserFireEffectData( BurusiBulletData.BURUSI_LASER_FIRE_EFFECT.L ), new BurusiBulletData.CBurusiLaserCollisionEffectData( BurusiBulletData.BURUSI_LASER_COLLISION_EFFECT.L ));
	}
}

public class CBurusiLaserLevelData_6 : CBurusiLaserLevelData{
	/// <summary>
	/// Level 6 has four S beams in two mirrored pairs at 0.08f and 0.24f either side, so
	/// neighbouring beams are a constant 0.16f apart.
	/// </summary>
	public CBurusiLaserLevelData_6(){
		m_Laser = new BurusiBulletData.CBurusiLaser[ 4 ];
		m_Laser[ 0 ] = new BurusiBulletData.CBurusiLaser( BuruLaser_S_Dmg_Lv_6, -0.08f, 0.5f, 30, BurusiBulletData.BURUSI_LASER.S, new BurusiBulletData.CBurusiLaserFireEffectData( BurusiBulletData.BURUSI_LASER_FIRE_EFFECT.S ), new BurusiBulletData.CBurusiLaserCollisionEffectData( BurusiBulletData.BURUSI_LASER_COLLISION_EFFECT.S ));
		m_Laser[ 1 ] = new BurusiBulletData.CBurusiLaser( BuruLaser_S_Dmg_Lv_6, 0.08f, 0.5f, 30, BurusiBulletData.BURUSI_LASER.S, new BurusiBulletData.CBurusiLaserFireEffectData( BurusiBulletData.BURUSI_LASER_FIRE_EFFECT.S ), new BurusiBulletData.CBurusiLaserCollisionEffectData( BurusiBulletData.BURUSI_LASER_COLLISION_EFFECT.S ));
		m_Laser[ 2 ] = new BurusiBulletData.CBurusiLaser( BuruLaser_S_Dmg_Lv_6, -0.24f, 0.5f, 30, BurusiBulletData.BURUSI_LASER.S, new BurusiBulletData.CBurusiLaserFireEffectData( BurusiBulletData.BURUSI_LASER_FIRE_EFFECT.S ), new BurusiBulletData.CBurusiLaserCollisionEffectData( BurusiBulletData.BURUSI_LASER_COLLISION_EFFECT.S ));
		m_Laser[ 3 ] = new BurusiBulletData.CBurusiLaser( BuruLaser_S_Dmg_Lv_6, 0.24f, 0.5f, 30, BurusiBulletData.BURUSI_LASER.S, new BurusiBulletData.CBurusiLaserFireEffectData( BurusiBulletData.BURUSI_LASER_FIRE_EFFECT.S ), new BurusiBulletData.CBurusiLaserCollisionEffectData( BurusiBulletData.BURUSI_LASER_COLLISION_EFFECT.S ));
	}
}
	
public class CBurusiLaserLevelData_7 : CBurusiLaserLevelData{
	/// <summary>
	/// Level 7 has only a mirrored pair of M beams at -0.16f and 0.16f, with no beam at 0.0f.
	/// </summary>
	public CBurusiLaserLevelData_7(){
		m_Laser = new BurusiBulletData.CBurusiLaser[ 2 ];
		m_Laser[ 0 ] = new BurusiBulletData.CBurusiLaser( BuruLaser_M_Dmg_Lv_7, -0.16f, 0.5f, 30, BurusiBulletData.BURUSI_LASER.M, new BurusiBulletData.CBurusiLaserFireEffectData( BurusiBulletData.BURUSI_LASER_FIRE_EFFECT.M ), new BurusiBulletData.CBurusiLaserCollisionEffectData( BurusiBulletData.BURUSI_LASER_COLLISION_EFFECT.M ));
		m_Laser[ 1 ] = new BurusiBulletData.CBurusiLaser( BuruLaser_M_Dmg_Lv_7, 0.16f, 0.5f, 30, BurusiBulletData.BURUSI_LASER.M, new BurusiBulletData.CBurusiLaserFireEffectData( BurusiBulletData.BURUSI_LASER_FIRE_EFFECT.M ), new BurusiBulletData.CBurusiLaserCollisionEffectData( BurusiBulletData.BURUSI_LASER_COLLISION_EFFECT.M ));
	}
}
	
public class CBurusiLaserLevelData_8 : CBurusiLaserLevelData{
	/// <summary>
	/// Level 8 is the first mixed layout: an L beam at 0.0f flanked by S beams at -0.35f and 0.35f,
	/// and each type has its own damage constant.
	/// </summary>
	public CBurusiLaserLevelData_8(){
		m_Laser = new BurusiBulletData.CBurusiLaser[ 3 ];
		m_Laser[ 0 ] = new BurusiBulletData.CBurusiLaser( BuruLaser_L_Dmg_Lv_8, 0.0f, 0.5f, 30, BurusiBulletData.BURUSI_LASER.L, new BurusiBulletData.CBurusiLaserFireEffectData( BurusiBulletData.BURUSI_LASER_FIRE_EFFECT.L ), new BurusiBulletData.CBurusiLaserCollisionEffectData( BurusiBulletData.BURUSI_LASER_COLLISION_EFFECT.L ));
		m_Laser[ 1 ] = new BurusiBulletData.CBurusiLaser( BuruLaser_S_Dmg_Lv_8, -0.35f, 0.5f, 30, BurusiBulletData.BURUSI_LASER.S, new BurusiBulletData.CBurusiLaserFireEffectData( BurusiBulletData.BURUSI_LASER_FIRE_EFFECT.S ), new BurusiBulletData.CBurusiLaserCollisionEffectData( BurusiBulletData.BURUSI_LASER_COLLISION_EFFECT.S ));
		m_Laser[ 2 ] = new BurusiBulletData.CBurusiLaser( BuruLaser_S_Dmg_Lv_8, 0.35f, 0.5f, 30, BurusiBulletData.BURUSI_LASER.S, new BurusiBulletData.CBurusiLaserFireEffectData( BurusiBulletData.BURUSI_LASER_FIRE_EFFECT.S ), new BurusiBulletData.CBurusiLaserCollisionEffectData( BurusiBulletData.BURUSI_LASER_COLLISION_EFFECT.S ));
	}
}

public class CBurusiLaserLevelData_9 : CBurusiLaserLevelData{
	/// <summary>
	/// Level 9 takes level 8's layout and adds a second S pair further out at -0.5f and 0.5f,
	/// giving five beams, the most of any level; all four S beams share BuruLaser_S_Dmg_Lv_9.
	/// </summary>
	public CBurusiLaserLevelData_9(){
		m_Laser = new BurusiBulletData.CBurusiLaser[ 5 ];
		m_Laser[ 0 ] = new BurusiBulletData.CBurusiLaser( BuruLaser_L_Dmg_Lv_9, 0.0f, 0.5f, 30, BurusiBulletData.BURUSI_LASER.L, new BurusiBulletData.CBurusiLaserFireEffectData( BurusiBulletData.BURUSI_LASER_FIRE_EFFECT.L ), new BurusiBulletData.CBurusiLaserCollisionEffectData( BurusiBulletData.BURUSI_LASER_COLLISION_EFFECT.L ));
		m_Laser[ 1 ] = new BurusiBulletData.CBurusiLaser( BuruLaser_S_Dmg_Lv_9, -0.35f, 0.5f, 30, BurusiBulletData.BURUSI_LASER.S, new BurusiBulletData.CBurusiLaserFireEffectData( BurusiBulletData.BURUSI_LASER_FIRE_EFFECT.S ), new BurusiBulletData.CBurusiLaserCollisionEffectData( BurusiBulletData.BURUSI_LASER_COLLISION_EFFECT.S ));
		m_Laser[ 2 ] = new BurusiBulletData.CBurusiLaser( BuruLaser_S_Dmg_Lv_9, 0.35f, 0.5f, 30, BurusiBulletData.BURUSI_LASER.S, new BurusiBulletData.CBurusiLaserFireEffectData( BurusiBulletData.BURUSI_LASER_FIRE_EFFECT.S ), new BurusiBulletData.CBurusiLaserCollisionEffectData( BurusiBulletData.BURUSI_LASER_COLLISION_EFFECT.S ));
		m_Laser[ 3 ] = new BurusiBulletData.CBurusiLaser( BuruLaser_S_Dmg_Lv_9, -0.5f, 0.5f, 30, BurusiBulletData.BURUSI_LASER.S, new BurusiBulletData.CBurusiLaserFireEffectData( BurusiBulletData.BURUSI_LASER_FIRE_EFFECT.S ), new BurusiBulletData.CBurusiLaserCollisionEffectData( BurusiBulletData.BURUSI_LASER_COLLISION_EFFECT.S ));
		m_Laser[ 4 ] = new BurusiBulletData.CBurusiLaser( BuruLaser_S_Dmg_Lv_9, 0.5f, 0.5f, 30, BurusiBulletData.BURUSI_LASER.S, new BurusiBulletData.CBurusiLaserFireEffectData( BurusiBulletData.BURUSI_LASER_FIRE_EFFECT.S ), new BurusiBulletData.CBurusiLaserCollisionEffectData( BurusiBulletData.BURUSI_LASER_COLLISION_EFFECT.S ));
	}
}
	
public class CBurusiLaserLevelData_10 : CBurusiLaserLevelData{
	/// <summary>
	/// Level 10 has an L beam at 0.0f flanked by M beams at -0.42f and 0.42f, which is three beams
	/// against level 9's five.
	/// </summary>
	public CBurusiLaserLevelData_10(){
		m_Laser = new BurusiBulletData.CBurusiLaser[ 3 ];
		m_Laser[ 0 ] = new BurusiBulletData.CBurusiLaser( BuruLaser_L_Dmg_Lv_10, 0.0f, 0.5f, 30, BurusiBulletData.BURUSI_LASER.L, new BurusiBulletData.CBurusiLaserFireEffectData( BurusiBulletData.BURUSI_LASER_FIRE_EFFECT.L ), new BurusiBulletData.CBurusiLaserCollisionEffectData( BurusiBulletData.BURUSI_LASER_COLLISION_EFFECT.L ));
		m_Laser[ 1 ] = new BurusiBulletData.CBurusiLaser( BuruLaser_M_Dmg_Lv_10, -0.42f, 0.5f, 30, BurusiBulletData.BURUSI_LASER.M, new BurusiBulletData.CBurusiLaserFireEffectData( BurusiBulletData.BURUSI_LASER_FIRE_EFFECT.M ), new BurusiBulletData.CBurusiLaserCollisionEffectData( BurusiBulletData.BURUSI_LASER_COLLISION_EFFECT.M ));
		m_Laser[ 2 ] = new BurusiBulletData.CBurusiLaser( BuruLaser_M_Dmg_Lv_10, 0.42f, 0.5f, 30, BurusiBulletData.BURUSI_LASER.M, new BurusiBulletData.CBurusiLaserFireEffectData( BurusiBulletData.BURUSI_LASER_FIRE_EFFECT.M ), new BurusiBulletData.CBurusiLaserCollisionEffectData( BurusiBulletData.BURUSI_LASER_COLLISION_EFFECT.M ));
	}
}
