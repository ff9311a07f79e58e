/// <summary>
/// Indexes BurusiBulletData.CBulletPrefabsPath.g_burusi_shot_a, so its order follows that table.
/// </summary>
public enum BURUSI_SHOT_A
{
	S,
	M,
}
