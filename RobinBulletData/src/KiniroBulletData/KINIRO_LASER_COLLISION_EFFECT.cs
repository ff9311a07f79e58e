/// <summary>
/// Indexes KiniroBulletData.CBulletPrefabsPath.g_kiniro_laser_collision_effect, so its order follows that table.
/// </summary>
public enum KINIRO_LASER_COLLISION_EFFECT
{
	S,
	M,
	L,
}
