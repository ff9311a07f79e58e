using BurusiBulletData;

/// <summary>
/// No file holds this level's table: it takes level 1's form, one bullet from the pet's centre, with
/// this level's M damage (the centre one where the level names several), speed and interval.
/// </summary>
public class CBurusiShotLevelData_3 : CBurusiShotLevelData
{
	public CBurusiShotLevelData_3()
	{
		m_ShotA	= new CBurusiBullet(
			BuruShot_M_SInt_Lv_3
			,new CBurusiFireEffectData[]
				{ new CBurusiFireEffectData( BURUSI_SHOT_FIRE_EFFECT.S,0,0.5f,0 ) }
			,new CBurusiBulletData[]
			{
				new CBurusiBulletData( BuruShot_M_1_Dmg_Lv_3, BURUSI_SHOT_B.S, BURUSI_SHOT_COLLISION_EFFECT.S, BuruShot_M_Spd_Lv_3, 0, 0, 0.6f, 0 )
			});
	}
}
