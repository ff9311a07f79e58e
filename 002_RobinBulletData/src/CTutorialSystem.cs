using UnityEngine;

/// <summary>
/// The tutorial's steps, shown in order: once the play sets a step's event, its talk box opens with the
/// play stopped and the buttons off; the box starts the play again when it closes. A step that waits for
/// the player's action closes when the fighter runs its skill.
/// </summary>
public class CTutorialSystem : MonoBehaviour
{
	public CTutorialSequence[] m_TutorialSequence = new CTutorialSequence[0];

	private int m_nNextSequence;

	/// <summary>
	/// The first step opens as the tutorial starts.
	/// </summary>
	public void Begin()
	{
		m_nNextSequence = 0;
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
		if(text.gameObject.activeSelf || m_nNextSequence >= m_TutorialSequence.Length || !m_TutorialSequence[m_nNextSequence].m_bEventSet)
		{
			return;
		}
		text.m_Sequence = m_TutorialSequence[m_nNextSequence++];
		text.m_bEnableButton = true;
		CGameUI.Instance.EnableButton(false);
		Time.timeScale = 0f;
		text.gameObject.SetActive(true);
	}
}
