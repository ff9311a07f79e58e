// Stand-in for HSPRanking (the HSP SDK, hangame Smart Platform: leaderboards), for running the game's scripts outside Unity.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

/// <summary>
/// Leaderboards made of the scores that the game server took: as the real server feeds the platform's
/// leaderboards, each query asks the game server stand-in for them. A query ranks each member's best score in
/// the period (grade 1 for the highest; equal scores by who reported first) and answers the grades in
/// the range asked. The week resets on Monday 00:00 Korean time (UTC+9). The stand-in keeps no friend
/// list, so a friend ranking holds the member alone. Every callback arrives on the next frame; with no
/// game server, a query answers HSP_RESULT_NETWORK_ERROR.
/// </summary>
public class HSPRanking
{
	public enum HSPRankingPeriod
	{
		ALL_TIME,
		WEEKLY,
		ALLTIME = ALL_TIME,
		PERIOD_ALL = ALL_TIME,
		PERIOD_TOTAL = ALL_TIME,
		THIS_WEEK = WEEKLY,
		Weekly = WEEKLY,
	}

	public enum HSPRankingScope
	{
		WORLD,
		FRIEND,
		ALL = WORLD,
		GLOBAL = WORLD,
		SCOPE_GLOBAL = WORLD,
		Geo = WORLD,
		TOP_PLAYERS_NEIGHBOURS = WORLD,
		SCOPE_FRIEND = FRIEND,
	}

	public interface HSPLoadRankingCB
	{
		void OnRankingLoad(HSPRanking ranking, HSPResult result);
	}

	public interface HSPQueryScoresByScopeCB
	{
		/// <summary>myScore: the member's own entry in the whole ranking (grade 0 if it has no score).</summary>
		void OnScoresReceive(HSPScore myScore, List<HSPScore> scores, HSPResult result);
	}

	private struct Report
	{
		public long memberNo;
		public long score;
		public DateTime time;
		public int order;
	}

	private static readonly TimeSpan KoreaOffset = TimeSpan.FromHours(9);

	private readonly int m_leaderboardId;

	private HSPRanking(int leaderboardId)
	{
		m_leaderboardId = leaderboardId;
	}

	/// <summary>Any positive leaderboard id of this game loads, whether or not scores were reported to it.</summary>
	public static void LoadRanking(int gameNo, int leaderboardId, HSPLoadRankingCB callback)
	{
		HSPRanking ranking = null;
		HSPResult result;
		if (gameNo != HSPCore.GetInstance().GetGameNo())
		{
			result = new HSPResult(HSPResult.HSPResultCode.HSP_RESULT_INVALID_PARAMETER, "unknown game " + gameNo);
		}
		else if (leaderboardId <= 0)
		{
			result = new HSPResult(HSPResult.HSPResultCode.HSP_RESULT_INVALID_PARAMETER, "unknown leaderboard " + leaderboardId);
		}
		else
		{
			ranking = new HSPRanking(leaderboardId);
			result = new HSPResult(HSPResult.HSPResultCode.HSP_RESULT_SUCCESS, "leaderboard " + leaderboardId + " loaded");
		}
		HSPCore.Answer(() => callback.OnRankingLoad(ranking, result));
	}

	/// <summary>startIndex is the first grade wanted (1 or more), count how many (1 or more).</summary>
	public void QueryScoresByScope(HSPRankingScope scope, HSPRankingPeriod period, int startIndex, int count, HSPQueryScoresByScopeCB callback)
	{
		Query(scope, period, false, startIndex, count, callback);
	}

	/// <summary>The period before the current one; all-time has none, so it answers no scores.</summary>
	public void QueryPreviousScoresByScope(HSPRankingScope scope, HSPRankingPeriod period, int startIndex, int count, HSPQueryScoresByScopeCB callback)
	{
		Query(scope, period, true, startIndex, count, callback);
	}

	/// <summary>When the period next resets, on the Korean clock (the callers take 9 hours off for UTC).</summary>
	public DateTime GetResetDate(HSPRankingPeriod period)
	{
		if (period == HSPRankingPeriod.ALL_TIME)
		{
			return DateTime.MaxValue;
		}
		return DateTime.SpecifyKind(NextWeeklyResetUtc() + KoreaOffset, DateTimeKind.Unspecified);
	}

	private static DateTime NextWeeklyResetUtc()
	{
		DateTime koreaNow = DateTime.UtcNow + KoreaOffset;
		int days = ((int)DayOfWeek.Monday - (int)koreaNow.DayOfWeek + 7) % 7;
		return koreaNow.Date.AddDays(days == 0 ? 7 : days) - KoreaOffset;
	}

	private void Query(HSPRankingScope scope, HSPRankingPeriod period, bool previous, int startIndex, int count, HSPQueryScoresByScopeCB callback)
	{
		if (startIndex < 1 || count < 1)
		{
			HSPResult invalid = new HSPResult(HSPResult.HSPResultCode.HSP_RESULT_INVALID_PARAMETER, "range " + startIndex + ", " + count);
			HSPCore.Answer(() => callback.OnScoresReceive(null, null, invalid));
			return;
		}
		JsonNode fed = HSPCore.AskGameServer("cmd", "leaderboard", "leaderboardId", m_leaderboardId.ToString());
		if (fed == null)
		{
			HSPResult failed = new HSPResult(HSPResult.HSPResultCode.HSP_RESULT_NETWORK_ERROR, "no game server");
			HSPCore.Answer(() => callback.OnScoresReceive(null, null, failed));
			return;
		}
		DateTime start = DateTime.MinValue;
		DateTime end = previous ? DateTime.MinValue : DateTime.MaxValue;
		if (period == HSPRankingPeriod.WEEKLY)
		{
			end = previous ? NextWeeklyResetUtc().AddDays(-7) : NextWeeklyResetUtc();
			start = end.AddDays(-7);
		}
		long memberNo = HSPCore.GetInstance().GetMemberNo();
		List<Report> best = new List<Report>();
		JsonArray taken = fed["scores"].AsArray();
		for (int order = 0; order < taken.Count; order++)
		{
			JsonNode play = taken[order];
			Report report = new Report { memberNo = long.Parse((string)play["memberNo"]), score = (long)play["score"], time = (DateTime)play["time"], order = order };
			if (report.time < start || report.time >= end
				|| (scope == HSPRankingScope.FRIEND && report.memberNo != memberNo))
			{
				continue;
			}
			int index = best.FindIndex(entry => entry.memberNo == report.memberNo);
			if (index < 0)
			{
				best.Add(report);
			}
			else if (report.score > best[index].score)
			{
				best[index] = report;
			}
		}
		best.Sort((a, b) => a.score != b.score ? b.score.CompareTo(a.score) : a.order.CompareTo(b.order));
		HSPScore myScore = new HSPScore(memberNo, 0, 0);
		List<HSPScore> scores = new List<HSPScore>();
		for (int i = 0; i < best.Count; i++)
		{
			HSPScore score = new HSPScore(best[i].memberNo, best[i].score, i + 1);
			if (best[i].memberNo == memberNo)
			{
				myScore = score;
			}
			if (i + 1 >= startIndex && i + 1 - startIndex < count)
			{
				scores.Add(score);
			}
		}
		HSPResult result = new HSPResult(HSPResult.HSPResultCode.HSP_RESULT_SUCCESS, scores.Count + " of " + best.Count + " scores");
		HSPCore.Answer(() => callback.OnScoresReceive(myScore, scores, result));
	}
}
