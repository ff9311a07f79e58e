/// <summary>
/// Indexes HirowBulletData.CBulletPrefabsPath.g_hirow_shot_d, so its order follows that table.
/// </summary>
public enum HIROW_SHOT_D
{
	S,
	M,
	L,
}
