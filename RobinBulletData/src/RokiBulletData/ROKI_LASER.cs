/// <summary>
/// Indexes RokiBulletData.CBulletPrefabsPath.g_roki_laser, so its order follows that table.
/// </summary>
public enum ROKI_LASER
{
	S,
	M,
	L,
}
