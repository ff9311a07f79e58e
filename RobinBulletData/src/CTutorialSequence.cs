using System;

/// <summary>
/// One step of the tutorial: the lines a talker says, the arrow it points with, and whether the box
/// waits for the player's action to close. m_bEventSet is set by the play when the step's moment comes.
/// </summary>
[Serializable]
public class CTutorialSequence
{
	public string[]	m_strText = new string[0];
	public int		m_nTalker;
	public bool		m_bArrow;
	public int		m_nArrowIndex;
	public bool		m_bWaitAction;
	public bool		m_bEventSet;
}
