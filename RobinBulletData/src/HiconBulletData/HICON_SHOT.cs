namespace HiconBulletData
{
	/// <summary>
	/// Indexes CBulletPrefabsPath.g_hicon_shot, so its order follows that table.
	/// </summary>
	public enum HICON_SHOT
	{
		HICON_01,
		HICON_02,
		HICON_03,
		HICON_04,
		HICON_05,
		HICON_06,
		HICON_07,
		HICON_08,
		HICON_09,
		HICON_10,
	}
}
