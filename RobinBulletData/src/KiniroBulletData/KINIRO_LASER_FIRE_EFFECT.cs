/// <summary>
/// Indexes KiniroBulletData.CBulletPrefabsPath.g_kiniro_laser_fire_effect, so its order follows that table.
/// </summary>
public enum KINIRO_LASER_FIRE_EFFECT
{
	S,
	M,
	L,
}
