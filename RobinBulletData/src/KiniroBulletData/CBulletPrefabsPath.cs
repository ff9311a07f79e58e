/*
 * Static tables of resource names for a pet's shot and laser sprites and their fire and collision
 * effects. Each string is a prefix, a colon and an item name. The bullet arrays hold four sizes in
 * ss, s, m, l order and the effect arrays three in s, m, l order, which fits the level data
 * pairing SS bullets with S effects.
 */
using UnityEngine;

namespace KiniroBulletData
{
	public class CBulletPrefabsPath
	{
		/* 이펙트 */
		public static string[] g_kiniro_shot_fire_effect = 
		{ 
			"PetAttack:kiniro_shot_fire_effect_s", 
			"PetAttack:kiniro_shot_fire_effect_m", 
			"PetAttack:kiniro_shot_fire_effect_l"
		};
	
		public static string[] g_kiniro_shot_a = 
		{ 
			"PetAttack:kiniro_shot_a_ss", 
			"PetAttack:kiniro_shot_a_s", 
			"PetAttack:kiniro_shot_a_m",
			"PetAttack:kiniro_shot_a_l"
		};
	
		public static string[] g_kiniro_shot_b = 
		{ 
			"PetAttack:kiniro_shot_b_ss", 
			"PetAttack:kiniro_shot_b_s", 
			"PetAttack:kiniro_shot_b_m", 
			"PetAttack:kiniro_shot_b_l"
		};
	
		/// <summary>
		/// This array has four entries with the last two equal, so indices 2 and 3 both give the l
		/// collision effect; the b array below is built the same way.
		/// </summary>
		public static string[] g_kiniro_shot_a_collision_effect = 
		{ 
			"PetAttack:kiniro_shot_a_collision_effect_s", 
			"PetAttack:kiniro_shot_a_collision_effect_m", 
			"PetAttack:kiniro_shot_a_collision_effect_l",
			"PetAttack:kiniro_shot_a_collision_effect_l"
		};
	
		public static string[] g_kiniro_shot_b_collision_effect = 
		{ 
			"PetAttack:kiniro_shot_b_collision_effect_s", 
			"PetAttack:kiniro_shot_b_collision_effect_m", 
			"PetAttack:kiniro_shot_b_collision_effect_l",
			"PetAttack:kiniro_shot_b_collision_effect_l" 
		};
	
		/* 레이저 */
		public static string[] g_kiniro_laser_fire_effect = 
		{ 
			"PetAttack:kiniro_laser_fire_effect_s", 
			"PetAttack:kiniro_laser_fire_effect_m", 
			"PetAttack:kiniro_laser_fire_effect_l"
		};
						
		public static string[] g_kiniro_laser = 
		{ 
			"PetAttack:kiniro_laser_ss", 
			"PetAttack:kiniro_laser_s", 
			"PetAttack:kiniro_laser_m", 
			"PetAttack:kiniro_laser_l"
		};
	
		/// <summary>
		/// This array has only three entries, indices 0 to 2, while g_kiniro_laser has four.
		/// </summary>
		public static string[] g_kiniro_laser_collision_effect = 
		{ 
			"PetAttack:kiniro_laser_collision_effect_s", 
			"PetAttack:kiniro_laser_collision_effect_m", 
			"PetAttack:kiniro_laser_collision_effect_l"
		};
	}
}
