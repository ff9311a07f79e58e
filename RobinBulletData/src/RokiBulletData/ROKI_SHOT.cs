/// <summary>
/// Indexes RokiBulletData.CBulletPrefabsPath.g_roki_shot, so its order follows that table.
/// </summary>
public enum ROKI_SHOT
{
	S,
	M,
	L,
}
