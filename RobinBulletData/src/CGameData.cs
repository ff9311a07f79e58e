/// <summary>
/// The data of the play in progress: the enemy health rates, the boss health of a match and what each
/// player has gathered. CGameSystem sets it up when the game scene starts.
/// </summary>
public class CGameData : Singleton<CGameData>
{
	/// <summary>
	/// Score, kills and the four kinds of amber (sky small, sky big, ground small, ground big) of one player.
	/// </summary>
	public class CPlayerData
	{
		public int m_nScore;
		public int m_nKillCount;
		public int m_nAmber1;
		public int m_nAmber2;
		public int m_nAmber3;
		public int m_nAmber4;

		public void AddKillCount()
		{
			m_nKillCount++;
		}
	}

	public CPlayerData m_1P = new CPlayerData();
	public CPlayerData m_2P = new CPlayerData();

	/// <summary>
	/// Read by the enemies instead of their base data when set.
	/// </summary>
	public bool m_bDevelopmentMode;

	public float m_fLevelEnemyHPRate = 1f;
	public float[] m_fRoundEnemyHPRate = new float[] { 1f, 1f, 1f, 1f, 1f };

	public int m_nStage;

	public uint m_nBossHP;
	public uint m_nBossHP1;
	public uint m_nBossHP2;
}
