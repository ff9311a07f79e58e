/// <summary>
/// Indexes KiniroBulletData.CBulletPrefabsPath.g_kiniro_laser, so its order follows that table.
/// </summary>
public enum KINIRO_LASER
{
	SS,
	S,
	M,
	L,
}
