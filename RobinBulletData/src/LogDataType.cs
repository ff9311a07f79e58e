/// <summary>
/// What a usage log entry records (BP2Net.collectLogData).
/// </summary>
public enum LogDataType
{
	LOGTYPE_OPEN,
}
