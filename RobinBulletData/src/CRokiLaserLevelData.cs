/*
 * Holds the per-level laser layouts for Roki's main weapon. The base class carries the damage
 * constants and the m_Laser array, and each of the ten numbered subclasses fills that array in its
 * constructor. CRokiLaserAttack receives one of these objects and works through every entry in
 * m_Laser. In Init it parents the entry's control object to the fighter at the entry's
 * m_fPositionX/m_fPositionY offset; StartAttack activates it, StopAttack deactivates it and
 * Release destroys it. Each entry builds its own fire and collision effect data with the same
 * S/M/L value as the laser itself.
 */
using UnityEngine;
using RokiBulletData;

public class CRokiLaserLevelData
{
	public const int RokiLaser_Def = 59;
	public const int RokiLaser_Add = 41;

	/// <summary>
	/// Damage values are named by size letter and level. Each one is the first argument of an entry
	/// whose ROKI_LASER size has the same letter, so keep the letter and the size in step when
	/// editing a level.
	/// </summary>
	public const int RokiLaser_M_Dmg_Lv_1 = 93;

	public const int RokiLaser_M_Dmg_Lv_2 = 77;
	public const int RokiLaser_S_Dmg_Lv_2 = 29;

	public const int RokiLaser_M_Dmg_Lv_3 = 93;

	public const int RokiLaser_M_Dmg_Lv_4 = 86;
	public const int RokiLaser_S_Dmg_Lv_4 = 60;

	public const int RokiLaser_M_Dmg_Lv_5 = 88;

	public const int RokiLaser_L_Dmg_Lv_6 = 310;

	public const int RokiLaser_L_Dmg_Lv_7 = 191;
	public const int RokiLaser_S_Dmg_Lv_7 = 84;

	public const int RokiLaser_L_Dmg_Lv_8 = 208;
	public const int RokiLaser_M_Dmg_Lv_8 = 95;

	public const int RokiLaser_L_Dmg_Lv_9 = 217;

	public const int RokiLaser_L_Dmg_Lv_10 = 165;
	public const int RokiLaser_M_Dmg_Lv_10 = 142;


	/// <summary>
	/// Stays null unless a subclass constructor assigns it. CRokiLaserAttack reads its Length in
	/// Init, StartAttack, StopAttack and Release, so only a subclass instance can be handed to it.
	/// </summary>
	public CRokiLaser[]	m_Laser;
}

public class CRokiLaserLevelData_1 : CRokiLaserLevelData
{
	public CRokiLaserLevelData_1()
	{
		// Level 1 has a single M entry whose second argument is 0, unlike the mirrored pairs used
		// by most later levels.
		m_Laser = new CRokiLaser[]{
			new CRokiLaser(RokiLaser_M_Dmg_Lv_1, 0, 0.5f , 30, ROKI_LASER.M, new CRokiLaserFireEffectData(ROKI_LASER_FIRE_EFFECT.M), new CRokiLaserCollisionEffectData(ROKI_LASER_COLLISION_EFFECT.M))
		};
	}
}

public class CRokiLaserLevelData_2 : CRokiLaserLevelData
{
	public CRokiLaserLevelData_2()
	{
		// Three entries: one M at 0 plus two S entries whose second argument is -0.23f and 0.23f.
		// The S entries' third argument is 0.4f, while every other entry in these levels uses
		// 0.5f.
		m_Laser = new CRokiLaser[]{
			new CRokiLaser(RokiLaser_M_Dmg_Lv_2, 0, 0.5f, 30, ROKI_LASER.M, new CRokiLaserFireEffectData(ROKI_LASER_FIRE_EFFECT.M), new CRokiLaserCollisionEffectData(ROKI_LASER_COLLISION_EFFECT.M)),
			new CRokiLaser(RokiLaser_S_Dmg_Lv_2, -0.23f, 0.4f, 30, ROKI_LASER.S, new CRokiLaserFireEffectData(ROKI_LASER_FIRE_EFFECT.S), new CRokiLaserCollisionEffectData(ROKI_LASER_COLLISION_EFFECT.S)),
			new CRokiLaser(RokiLaser_S_Dmg_Lv_2, 0.23f, 0.4f, 30, ROKI_LASER.S, new CRokiLaserFireEffectData(ROKI_LASER_FIRE_EFFECT.S), new CRokiLaserCollisionEffectData(ROKI_LASER_COLLISION_EFFECT.S))
		};
	}
}

public class CRokiLaserLevelData_3 : CRokiLaserLevelData
{
	public CRokiLaserLevelData_3()
	{
		// Two M entries only, mirrored at -0.14f and 0.14f, with no entry at 0; both share
		// RokiLaser_M_Dmg_Lv_3.
		m_Laser = new CRokiLaser[]{
			new CRokiLaser(RokiLaser_M_Dmg_Lv_3, -0.14f, 0.5f, 30, ROKI_LASER.M, new CRokiLaserFireEffectData(ROKI_LASER_FIRE_EFFECT.M), new CRokiLaserCollisionEffectData(ROKI_LASER_COLLISION_EFFECT.M)),
			new CRokiLaser(RokiLaser_M_Dmg_Lv_3, 0.14f, 0.5f, 30, ROKI_LASER.M, new CRokiLaserFireEffectData(ROKI_LASER_FIRE_EFFECT.M), new CRokiLaserCollisionEffectData(ROKI_LASER_COLLISION_EFFECT.M))
		};
	}
}

public class CRokiLaserLevelData_4 : CRokiLaserLevelData
{
	public CRokiLaserLevelData_4()
	{
		// Here the entry at 0 is the S laser and the mirrored pair at ±0.23f are M lasers, the
		// reverse of level 2.
		m_Laser = new CRokiLaser[]{
			new CRokiLaser(RokiLaser_S_Dmg_Lv_4, 0, 0.5f, 30, ROKI_LASER.S, new CRokiLaserFireEffectData(ROKI_LASER_FIRE_EFFECT.S), new CRokiLaserCollisionEffectData(ROKI_LASER_COLLISION_EFFECT.S)),
			new CRokiLaser(RokiLaser_M_Dmg_Lv_4, -0.23f, 0.5f, 30, ROKI_LASER.M, new CRokiLaserFireEffectData(ROKI_LASER_FIRE_EFFECT.M), new CRokiLaserCollisionEffectData(ROKI_LASER_COLLISION_EFFECT.M)),
			new CRokiLaser(RokiLaser_M_Dmg_Lv_4, 0.23f, 0.5f, 30, ROKI_LASER.M, new CRokiLaserFireEffectData(ROKI_LASER_FIRE_EFFECT.M), new CRokiLaserCollisionEffectData(ROKI_LASER_COLLISION_EFFECT.M))
		};
	}
}

public class CRokiLaserLevelData_5 : CRokiLaserLevelData
{
	public CRokiLaserLevelData_5()
	{
		// Three M entries sharing one damage constant, with the pair spread to ±0.28f.
		m_Laser = new CRokiLaser[]{
			new CRokiLaser(RokiLaser_M_Dmg_Lv_5, 0, 0.5f, 30, ROKI_LASER.M, new CRokiLaserFireEffectData(ROKI_LASER_FIRE_EFFECT.M), new CRokiLaserCollisionEffectData(ROKI_LASER_COLLISION_EFFECT.M)),
			new CRokiLaser(RokiLaser_M_Dmg_Lv_5, -0.28f, 0.5f, 30, ROKI_LASER.M, new CRokiLaserFireEffectData(ROKI_LASER_FIRE_EFFECT.M), new CRokiLaserCollisionEffectData(ROKI_LASER_COLLISION_EFFECT.M)),
			new CRokiLaser(RokiLaser_M_Dmg_Lv_5, 0.28f, 0.5f, 30, ROKI_LASER.M, new CRokiLaserFireEffectData(ROKI_LASER_FIRE_EFFECT.M), new CRokiLaserCollisionEffectData(ROKI_LASER_COLLISION_EFFECT.M))
		};
	}
}

public class CRokiLaserLevelData_6 : CRokiLaserLevelData
{
	public CRokiLaserLevelData_6()
	{
		// First level that uses an L laser; like level 1 it has a single entry at 0.
		m_Laser = new CRokiLaser[]{
			new CRokiLaser(RokiLaser_L_Dmg_Lv_6, 0, 0.5f, 30, ROKI_LASER.L, new CRokiLaserFireEffectData(ROKI_LASER_FIRE_EFFECT.L), new CRokiLaserCollisionEffectData(ROKI_LASER_COLLISION_EFFECT.L))
		};
	}
}

public class CRokiLaserLevelData_7 : CRokiLaserLevelData
{
	public CRokiLaserLevelData_7()
	{
		// L at 0 flanked by S entries at ±0.35f.
		m_Laser = new CRokiLaser[]{
			new CRokiLaser(RokiLaser_L_Dmg_Lv_7, 0, 0.5f, 30, ROKI_LASER.L, new CRokiLaserFireEffectData(ROKI_LASER_FIRE_EFFECT.L), new CRokiLaserCollisionEffectData(ROKI_LASER_COLLISION_EFFECT.L)),
			new CRokiLaser(RokiLaser_S_Dmg_Lv_7, -0.35f, 0.5f, 30, ROKI_LASER.S, new CRokiLaserFireEffectData(ROKI_LASER_FIRE_EFFECT.S), new CRokiLaserCollisionEffectData(ROKI_LASER_COLLISION_EFFECT.S)),
			new CRokiLaser(RokiLaser_S_Dmg_Lv_7, 0.35f, 0.5f, 30, ROKI_LASER.S, new CRokiLaserFireEffectData(ROKI_LASER_FIRE_EFFECT.S), new CRokiLaserCollisionEffectData(ROKI_LASER_COLLISION_EFFECT.S))
		};
	}
}

public class CRokiLaserLevelData_8 : CRokiLaserLevelData
{
	public CRokiLaserLevelData_8()
	{
		// L at 0 flanked by M entries at ±0.4f.
		m_Laser = new CRokiLaser[]{
			new CRokiLaser(RokiLaser_L_Dmg_Lv_8, 0, 0.5f, 30, ROKI_LASER.L, new CRokiLaserFireEffectData(ROKI_LASER_FIRE_EFFECT.L), new CRokiLaserCollisionEffectData(ROKI_LASER_COLLISION_EFFECT.L)),
			new CRokiLaser(RokiLaser_M_Dmg_Lv_8, -0.4f, 0.5f, 30, ROKI_LASER.M, new CRokiLaserFireEffectData(ROKI_LASER_FIRE_EFFECT.M), new CRokiLaserCollisionEffectData(ROKI_LASER_COLLISION_EFFECT.M)),
			new CRokiLaser(RokiLaser_M_Dmg_Lv_8, 0.4f, 0.5f, 30, ROKI_LASER.M, new CRokiLaserFireEffectData(ROKI_LASER_FIRE_EFFECT.M), new CRokiLaserCollisionEffectData(ROKI_LASER_COLLISION_EFFECT.M))
		};
	}
}

public class CRokiLaserLevelData_9 : CRokiLaserLevelData
{
	public CRokiLaserLevelData_9()
	{
		// Two L entries at ±0.27f and none at 0, the same shape as level 3.
		m_Laser = new CRokiLaser[]{
			new CRokiLaser(RokiLaser_L_Dmg_Lv_9, -0.27f, 0.5f, 30, ROKI_LASER.L, new CRokiLaserFireEffectData(ROKI_LASER_FIRE_EFFECT.L), new CRokiLaserCollisionEffectData(ROKI_LASER_COLLISION_EFFECT.L)),
			new CRokiLaser(RokiLaser_L_Dmg_Lv_9, 0.27f, 0.5f, 30, ROKI_LASER.L, new CRokiLaserFireEffectData(ROKI_LASER_FIRE_EFFECT.L), new CRokiLaserCollisionEffectData(ROKI_LASER_COLLISION_EFFECT.L))
		};
	}
}

public class CRokiLaserLevelData_10 : CRokiLaserLevelData
{
	public CRokiLaserLevelData_10()
	{
		// The entry at 0 drops back to M (142 damage) while the pair at ±0.55f, the widest spread
		// of any level, are L lasers at 165.
		m_Laser = new CRokiLaser[]{
			new CRokiLaser(RokiLaser_M_Dmg_Lv_10, 0, 0.5f, 30, ROKI_LASER.M, new CRokiLaserFireEffectData(ROKI_LASER_FIRE_EFFECT.M), new CRokiLaserCollisionEffectData(ROKI_LASER_COLLISION_EFFECT.M)),
			new CRokiLaser(RokiLaser_L_Dmg_Lv_10, -0.55f, 0.5f, 30, ROKI_LASER.L, new CRokiLaserFireEffectData(ROKI_LASER_FIRE_EFFECT.L), new CRokiLaserCollisionEffectData(ROKI_LASER_COLLISION_EFFECT.L)),
			new CRokiLaser(RokiLaser_L_Dmg_Lv_10, 0.55f, 0.5f, 30, ROKI_LASER.L, new CRokiLaserFireEffectData(ROKI_LASER_FIRE_EFFECT.L), new CRokiLaserCollisionEffectData(ROKI_LASER_COLLISION_EFFECT.L))
		};
	}
}
