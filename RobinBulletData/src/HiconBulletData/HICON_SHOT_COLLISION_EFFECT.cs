namespace HiconBulletData
{
	/// <summary>
	/// Indexes CBulletPrefabsPath.g_hicon_shot_collision_effect, so its order follows that table.
	/// </summary>
	public enum HICON_SHOT_COLLISION_EFFECT
	{
		S,
		M,
		L,
		LL,
	}
}
