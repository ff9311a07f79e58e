/// <summary>
/// Indexes BurusiBulletData.CBulletPrefabsPath.g_burusi_shot_b, so its order follows that table.
/// </summary>
public enum BURUSI_SHOT_B
{
	S,
	M,
}
