using UnityEngine;

/// <summary>
/// The tutorial's steps: once the play sets a step's event, its talk box opens (one at a time, the lowest
/// step first) with the play stopped and the buttons off; the box starts the play again when it closes.
/// A step that waits for the player's action closes when the fighter runs its skill or the laser button is pressed.
/// </summary>
public class CTutorialSystem : MonoBehaviour
{
	public CTutorialSequence[] m_TutorialSequence = new CTutorialSequence[0];

	private bool[] m_bShown = new bool[0];

	/// <summary>
	/// The first step opens as the tutorial starts.
	/// </summary>
	public void Begin()
	{
		m_bShown = new bool[m_TutorialSequence.Length];
		if(m_TutorialSequence.Length > 0)
		{
			m_TutorialSequence[0].m_bEventSet = true;
		}
	}

	public void ActionDone()
	{
		CInGameTutorialTextControl text = CGameUI.Instance.m_TutorialText;
		if(text.gameObject.activeSelf && text.m_Sequence.m_bWaitAction)
		{
			text.ActionComplete();
		}
	}

	void Update()
	{
		CInGameTutorialTextControl text = CGameUI.Instance.m_TutorialText;
		for(int i = 0; i < m_bShown.Length && !text.gameObject.activeSelf; i++)
		{
			if(m_TutorialSequence[i].m_bEventSet && !m_bShown[i])
			{
				m_bShown[i] = true;
				text.m_Sequence = m_TutorialSequence[i];
				text.m_bEnableButton = true;
				CGameUI.Instance.EnableButton(false);
				Time.timeScale = 0f;
				text.gameObject.SetActive(true);
			}
		}
	}
}
