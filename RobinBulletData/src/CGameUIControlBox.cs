/*
 * Drives a control box sprite through display states. Show picks the state and sets up the sprites
 * and colours, and Update then animates them each frame: for Warning or Damaged it pulses the
 * state overlay's alpha, and for Skill it fades a text sprite in and out. Update does nothing
 * until Show has set m_bShow or m_bEnableSkill, because both start false.
 */
using UnityEngine;

public class CGameUIControlBox : MonoBehaviour {

	public tk2dSprite m_SpriteDefault;
	public tk2dSprite m_SpriteState;
	public tk2dSprite m_SpriteText;

	public enum ControlBoxState {
		Default = 0, 
		Warning,
		Damaged,
		Skill,
		SkillRun
	}

	private ControlBoxState m_nState;
	private bool m_bShow;

	private int m_Dir;
	private int m_DirText;
	private int m_nTextCount;
	private bool m_bEnableSkill;
	private string m_strSkillDouble = "touch_doubletouch";
	private string m_strSkillReady = "touch_text_skill";

	/// <summary>
	/// Colour channels are given as 0–255 values divided by 255, because Unity Color channels run
	/// from 0 to 1.
	/// </summary>
	private Color m_colorWarning = new Color(255f / 255f, 81f / 255f, 30f / 255f, 1f);
	private Color m_colorSkill = new Color(255f / 255f, 227f / 255f, 0 / 255f, 1f);
	private Color m_colorDefault = new Color(255f / 255f, 255f / 255f, 255f / 255f, 1f);

	private Color m_colorAlpha = new Color(1f, 1f, 1f, 0f);
	private Color m_colorText = new Color(1f, 1f, 1f, 0f);

	// Use this for initialization
	void Start () {
		m_nState = ControlBoxState.Default;
	}
	
	/// <summary>
	/// Hiding turns off only the state overlay. The skill text keeps animating while m_bEnableSkill
	/// stays set from an earlier Skill call.
	/// </summary>
	public void Show(bool bShow, ControlBoxState state = ControlBoxState.Default) {
		m_bShow = bShow;
		m_nState = state;

		if(m_bShow == false) {
			m_SpriteState.gameObject.SetActive(false);
		}
		else {
			if(m_nState == ControlBoxState.Default) {
				if(m_SpriteState.gameObject.activeSelf) {
					m_SpriteState.gameObject.SetActive(false);
				}
				if(m_SpriteText.gameObject.activeSelf) {
					m_SpriteText.gameObject.SetActive(false);
				}
				m_bEnableSkill = false;
				m_SpriteDefault.color = m_colorDefault;
			}
			else {
				if(m_nState == ControlBoxState.Skill) {
					if(m_SpriteText.gameObject.activeSelf == false) {
						m_SpriteText.gameObject.SetActive(true);
					}
					m_SpriteDefault.color = m_colorSkill;
					// The text starts fully transparent with m_DirText set to 1, so the first
					// thing it does is fade in, showing the ready sprite.
					m_colorText.a = 0f;
					m_SpriteText.SetSprite(m_strSkillReady);
					m_SpriteText.color = m_colorText;
					m_DirText = 1;
					m_nTextCount = 0;
					m_bEnableSkill = true;
				}
				else if(m_nState == ControlBoxState.Warning || m_nState == ControlBoxState.Damaged) {
					if(m_SpriteState.gameObject.activeSelf == false) {
						m_SpriteState.gameObject.SetActive(true);
					}
					m_colorAlpha = m_SpriteState.color = m_colorWarning;
				}

				m_Dir = 1;

				// For every non-Default state, this copies the overlay's current colour with alpha
				// 0, so the pulse in Update starts transparent and rises.
				m_colorAlpha = m_SpriteState.color;
				m_colorAlpha.a = 0f;
				m_SpriteState.color = m_colorAlpha;
			}
		}
	}

	void Update () {
		if(m_bShow == true) {
			if(m_nState == ControlBoxState.Damaged || m_nState == ControlBoxState.Warning) {
				if(m_nState == ControlBoxState.Damaged) {
					// Damaged pulses at 3 alpha per second and Warning at 2, so a full rise and
					// fall takes about 0.67 s or 1 s. The direction flips only after alpha passes
					// a bound, so it can overshoot slightly.
					m_colorAlpha.a += (3 * m_Dir) * Time.deltaTime;
				}
				else {
					m_colorAlpha.a += (2 * m_Dir) * Time.deltaTime;
				}
				
				if(m_colorAlpha.a >= 1f) {
					m_Dir = -1;
				}
				else if(m_colorAlpha.a < 0f) {
					m_Dir = 1;
				}
				m_SpriteState.color = m_colorAlpha;
			}
		}

		if(m_bEnableSkill == true) {
			m_colorText.a += (2 * m_DirText) * Time.deltaTime;
				
			if(m_colorText.a >= 1f) {
				m_DirText = -1;
			}
			else if(m_colorText.a < 0f) {
				m_DirText = 1;
				m_nTextCount++;
				m_SpriteText.SetSprite(((m_nTextCount % 2) == 0) ? m_strSkillReady : m_strSkillDouble);
			}
			m_SpriteText.color = m_colorText;
		}
	}
}
