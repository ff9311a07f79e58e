/// <summary>
/// Which screen or popup a usage log entry is about (BP2Net.collectLogData).
/// </summary>
public enum LogDataIndex
{
	LOG_POPUP_BUYLUCKY,
}
