/*
 * Runs a tutorial dialog popup on real time, so it is not affected by Time.timeScale. OnEnable
 * parks the text boxes and speaker portraits off-screen. Update then drives m_nStep through three
 * stages: 0 slides the boxes and speaker in, 1 types out the current line of m_Sequence.m_strText,
 * and 2 waits for a tap. TouchEvent handles taps: it finishes the typing early, moves to the next
 * line, or closes the popup on the last line. Closing restores Time.timeScale to 1, re-enables the
 * UI buttons when m_bEnableButton is set, and hides the arrow shown for m_Sequence.m_nArrowIndex.
 */
using UnityEngine;

public class CInGameTutorialTextControl : MonoBehaviour
{
	public Transform[] m_Arrow;
	public TextMesh m_Text;
	public tk2dSpriteAnimator m_Touch;
	public GameObject m_TouchText;
	
	public Transform m_Reco;
	public Transform m_Rasa;
	public Transform m_TextBoxTop;
	public Transform m_TextBoxBottom;	
	
	public bool m_bEnableButton;
	
	public CTutorialSequence m_Sequence;
	
	/// <summary>
	/// Holds Time.realtimeSinceStartup from the end of the previous Update, so m_fDeltaTime is
	/// wall-clock time rather than scaled game time.
	/// </summary>
	private float m_fRealTime;
	private float m_fDeltaTime;	
	private float m_fCheckTime;
	private int m_nStep;

	private int m_nTextIndex;
	private float m_fTextDrawTime;
	private int m_nTextLine;
	
	private bool m_bTouchEnable;
	
	private Vector3 m_vecTemp = new Vector3();
	
	void OnEnable()
	{
		m_Text.gameObject.SetActive(false);
		m_Reco.localPosition = new Vector3(7.0f, 0.25f, 0.0f);
		m_Rasa.localPosition = new Vector3(-7.0f, 0.25f, 0.0f);
		m_TextBoxTop.localPosition = new Vector3(10.0f, 0.0f, 0.0f);
		m_TextBoxBottom.localPosition = new Vector3(-10.0f, -1.0f, 0.0f);
		
		m_fCheckTime = 0.0f;
		m_nStep = 0;
		
		// Resetting here keeps the first frame's delta near zero instead of counting the time the
		// popup was disabled.
		m_fRealTime = Time.realtimeSinceStartup;
		m_fDeltaTime = 0.0f;
		
		m_nTextIndex = 0;
		m_fTextDrawTime = 0.0f;
		
		m_Touch.gameObject.SetActive(false);
		
		m_bTouchEnable = false;
		
		m_TouchText.SetActive(false);
		
		m_nTextLine = 0;
		
		m_Touch.Stop();
		
		m_Touch.SetFrame(5);
		
		m_Touch.gameObject.SetActive(true);
		
		if(m_Sequence.m_nTalker == 0)
		{
			m_Text.transform.localPosition = new Vector3(-3.2f, -0.5f, 0.0f);
		}
		else
		{
			m_Text.transform.localPosition = new Vector3(-0.2f, -0.5f, 0.0f);		
		}
	}
	
	/// <summary>
	/// Does the same closing work as a tap on the last line, and can be called from outside when
	/// the sequence waits for an action.
	/// </summary>
	public void ActionComplete()
	{
		gameObject.SetActive(false);
		
		if (m_bEnableButton)
		{
			CGameUI.Instance.EnableButton(true);
		}
		Time.timeScale = 1.0f;
		
		if(m_Sequence.m_bArrow)
		{
			if(m_Sequence.m_nArrowIndex == 0)
			{
				m_Arrow[1].gameObject.SetActive(false);
			}
			else if(m_Sequence.m_nArrowIndex == 2)
			{
				m_Arrow[2].gameObject.SetActive(false);
			}
		}
	}
	
	private void TouchEvent()
	{
		if(m_nStep == 1)
		{
			// Sets the index to the full length, so the next ShowText tick draws the whole line
			// and the tick after that returns true.
			m_nTextIndex = m_Sequence.m_strText[m_nTextLine].Length;
		}
		else if(m_nStep == 2)
		{
			// On the last line with m_bWaitAction set, a tap does nothing and the popup stays
			// open.
			if(m_nTextLine >= m_Sequence.m_strText.Length - 1)
			{
				if(!m_Sequence.m_bWaitAction)
				{
					gameObject.SetActive(false);
					if (m_bEnableButton)
					{
						CGameUI.Instance.EnableButton(true);
					}
					Time.timeScale = 1.0f;
				
					if(m_Sequence.m_bArrow)
					{
						if(m_Sequence.m_nArrowIndex == 0)
						{
							m_Arrow[1].gameObject.SetActive(false);
						}
						else if(m_Sequence.m_nArrowIndex == 2)
						{
							m_Arrow[2].gameObject.SetActive(false);
						}
					}
				}
			}
			else
			{
				// On the next line, index 0 makes the first tick draw an empty string. For arrow
				// index 0, arrow 0 is swapped for arrow 1.
				m_nTextIndex = 0;
				m_nTextLine++;
				m_nStep = 1;
				if(m_Sequence.m_bArrow)
				{
					if(m_Sequence.m_nArrowIndex == 0)
					{
						m_Arrow[0].gameObject.SetActive(false);
						m_Arrow[1].gameObject.SetActive(true);
					}
					else if(m_Sequence.m_nArrowIndex == 2)
					{
						m_Arrow[2].gameObject.SetActive(false);
					}
				}
			}
		}
	}
		
	void Update()
	{
		m_fDeltaTime = Time.realtimeSinceStartup - m_fRealTime;
		m_fCheckTime += m_fDeltaTime;
		
		if(m_nStep == 0)
		{
			if(ShowTextBox())
			{
				m_TouchText.SetActive(true);
				if(m_Sequence.m_nArrowIndex != 2)
				{
					m_Touch.gameObject.SetActive(true);		
				}
				m_bTouchEnable = true;
				m_nStep = 1;				
			}
		}
		else if(m_nStep == 1)
		{
			if(ShowText())
			{
				m_Touch.Play("ui_tutorial_touch_appear");
				m_nStep = 2;
			}
		}
				
		// Taps are only read once the text box has finished appearing.
		if(m_bTouchEnable && Input.GetMouseButtonUp(0))
		{
			TouchEvent();
		}
		
		if(m_Touch.gameObject.activeSelf)
		{
			// The animator is advanced by hand with the real-time delta.
			m_Touch.UpdateAnimation(m_fDeltaTime);
		}
		
		m_fRealTime = Time.realtimeSinceStartup;
	}
	
	private bool ShowText()
	{
		m_fTextDrawTime += m_fDeltaTime;
		// Draws one more character every 0.03 s or so. Example: "Hi" shows "", "H" and "Hi" while
		// the index goes 0, 1, 2; the index then becomes 3, and the next call returns true.
		if(m_fTextDrawTime > 0.03f && m_nTextIndex <= m_Sequence.m_strText[m_nTextLine].Length)
		{
			m_fTextDrawTime = 0.0f;
			m_Text.text = m_Sequence.m_strText[m_nTextLine].Substring(0,m_nTextIndex);
			
			m_nTextIndex ++;	
		}
		else if(m_nTextIndex > m_Sequence.m_strText[m_nTextLine].Length)
		{
			return true;
		}
		
		return false;
	}
	
	private bool ShowTextBox()
	{
		// Each frame the boxes move a fraction of m_fDeltaTime*10 toward their targets, about 0.17
		// at 60 fps. Vector3.Lerp clamps that fraction, so a long frame snaps the box to its
		// target. After 0.4 s the boxes are set exactly.
		if(m_fCheckTime < 0.4f)
		{
			m_vecTemp.Set(0.0f, -1.0f, 0.0f);
			m_TextBoxBottom.transform.localPosition = Vector3.Lerp(m_TextBoxBottom.transform.localPosition,m_vecTemp,m_fDeltaTime*10.0f);
			m_vecTemp.Set(0.0f, 0.0f, 0.0f);
			m_TextBoxTop.transform.localPosition = Vector3.Lerp(m_TextBoxTop.transform.localPosition,m_vecTemp,m_fDeltaTime*10.0f);
		}
		else
		{
			m_vecTemp.Set(0.0f, -1.0f, 0.0f);
			m_TextBoxBottom.transform.localPosition = m_vecTemp;
			m_vecTemp.Set(0.0f, 0.0f, 0.0f);
			m_TextBoxTop.transform.localPosition = m_vecTemp;
		}
		
		// Between 0.4 and 0.9 s the speaker slides in: talker 0 moves m_Reco from x=7 to 2.35, and
		// any other talker moves m_Rasa from x=-7 to -2.
		if(m_fCheckTime > 0.4f && m_fCheckTime < 0.9f)
		{		
			if(m_Sequence.m_nTalker == 0)
			{
				m_vecTemp.Set(2.35f, 0.25f, 0.0f);
				m_Reco.transform.localPosition = Vector3.Lerp(m_Reco.transform.localPosition,m_vecTemp,m_fDeltaTime*8.0f);
			}
			else
			{
				m_vecTemp.Set(-2.0f, 0.58f, 0.0f);
				m_Rasa.transform.localPosition = Vector3.Lerp(m_Rasa.transform.localPosition,m_vecTemp,m_fDeltaTime*8.0f);
			}
		}
		else if(m_fCheckTime >= 0.9f)
		{
			if(m_Sequence.m_nTalker == 0)
			{
				m_vecTemp.Set(2.35f, 0.25f, 0.0f);
				m_Reco.transform.localPosition = m_vecTemp;
			}
			else
			{
				m_vecTemp.Set(-2.0f, 0.58f, 0.0f);
				m_Rasa.transform.localPosition = m_vecTemp;
			}
			
			m_Text.text = string.Empty;
			m_Text.gameObject.SetActive(true);			
			
			if(m_Sequence.m_bArrow)
			{
				if(m_Sequence.m_nArrowIndex == 0)
				{
					m_Arrow[0].gameObject.SetActive(true);
				}
				else if(m_Sequence.m_nArrowIndex == 2)
				{
					m_Arrow[2].gameObject.SetActive(true);
					m_Touch.gameObject.SetActive(false);
					CGameUI.Instance.m_LaserButton.collider.enabled = true;
				}
			}
			
			return true;
		}
		
		return false;
	}
}
