// Stand-in for HSPResult (the HSP SDK, hangame Smart Platform), for running the game's scripts outside Unity.

/// <summary>The outcome of an SDK call, as the stand-in decided it from the call.</summary>
public class HSPResult
{
	public enum HSPResultCode
	{
		HSP_RESULT_SUCCESS = 0,
		HSP_RESULT_INVALID_PARAMETER = 1,
		HSP_RESULT_PAYMENT_NOT_PAID = 2,
		HSP_RESULT_NETWORK_ERROR = 3,
		HSP_RESULT_AUTH_REMAP_ALREADY_EXISTED_ACCOUNT = 1310829,
	}

	private readonly HSPResultCode m_code;
	private readonly string m_detail;

	internal HSPResult(HSPResultCode code, string detail)
	{
		m_code = code;
		m_detail = detail;
	}

	public int GetCode()
	{
		return (int)m_code;
	}

	public string GetDetail()
	{
		return m_detail;
	}

	public bool IsSuccess()
	{
		return m_code == HSPResultCode.HSP_RESULT_SUCCESS;
	}

	/// <summary>Nothing native to release here.</summary>
	public void Dispose()
	{
	}

	public override string ToString()
	{
		return "HSPResult(" + GetCode() + ": " + m_detail + ")";
	}
}
