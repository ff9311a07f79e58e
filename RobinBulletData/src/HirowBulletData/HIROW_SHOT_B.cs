/// <summary>
/// Indexes HirowBulletData.CBulletPrefabsPath.g_hirow_shot_b, so its order follows that table.
/// </summary>
public enum HIROW_SHOT_B
{
	S,
	M,
	L,
}
