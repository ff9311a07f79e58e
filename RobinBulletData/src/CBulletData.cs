/// <summary>
/// One kind of enemy bullet: its name, its width and height scale, its flight clip and the colour of
/// its burst.
/// </summary>
public class CBulletData
{
	public enum DESTROY_TYPE
	{
		BUL_EXT_BLUE,
		BUL_EXT_PINK,
		BUL_EXT_RED,
	}

	public string		m_strName;
	public float		m_fWidth;
	public float		m_fHeight;
	public string		m_strClip;
	public DESTROY_TYPE	m_DestroyType;

	public CBulletData(string strName, float fWidth, float fHeight, string strClip, DESTROY_TYPE destroyType)
	{
		m_strName = strName;
		m_fWidth = fWidth;
		m_fHeight = fHeight;
		m_strClip = strClip;
		m_DestroyType = destroyType;
	}

	/// <summary>
	/// The burst clip is named after its colour.
	/// </summary>
	public string GetDestroyClip()
	{
		return m_DestroyType.ToString();
	}
}
