/// <summary>
/// Indexes HirowBulletData.CBulletPrefabsPath.g_hirow_shot_a, so its order follows that table.
/// </summary>
public enum HIROW_SHOT_A
{
	SS,
	S,
	M,
	L,
}
