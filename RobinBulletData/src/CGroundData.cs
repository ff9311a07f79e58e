using System;

/// <summary>
/// A layer of the ground of the stage being played.
/// </summary>
[Serializable]
public class CGroundData
{
	public CGroundLayer m_Layer;
}
