// Stand-in for HSPScore (the HSP SDK, hangame Smart Platform: one ranking entry), for running the game's scripts outside Unity.

public class HSPScore
{
	private readonly long m_memberNo;
	private readonly long m_score;
	private readonly int m_grade;

	internal HSPScore(long memberNo, long score, int grade)
	{
		m_memberNo = memberNo;
		m_score = score;
		m_grade = grade;
	}

	/// <summary>The rank, 1 for the best; 0 for a member with no score.</summary>
	public int GetGrade()
	{
		return m_grade;
	}

	public long GetScore()
	{
		return m_score;
	}

	public long GetMemberNo()
	{
		return m_memberNo;
	}
}
