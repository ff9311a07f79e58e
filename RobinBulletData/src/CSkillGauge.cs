/*
 * Shows a 0 to 1 value as one of eleven gauge frames, one per tenth. When the value sits at a half
 * step or more below full and no skill is active, successive SetGauge calls alternate between the
 * A frame and the B frame. EnableSkill swaps the character object for the skill effect.
 */
using UnityEngine;

public class CSkillGauge : MonoBehaviour {
	public GameObject m_Character = null;
	public GameObject m_SkillEffect = null;
	public GameObject m_SkillWaitEffect = null;
	public tk2dSprite m_Gauge = null;
	public int m_nGaugeValue = 0;
	private int m_nGauge = 0;
	private bool m_bGaugeNext = false;
	private string[] m_strGageA = new string[]{"gauge_00", "gauge_a01", "gauge_a02", "gauge_a03", "gauge_a04", "gauge_a05", "gauge_a06", "gauge_a07", "gauge_a08", "gauge_a09", "gauge_a10"};
	private string[] m_strGageB = new string[]{"gauge_b01", "gauge_b02", "gauge_b03", "gauge_b04", "gauge_b05", "gauge_b06", "gauge_b07", "gauge_b08", "gauge_b09", "gauge_b10"};
	public float m_fSkillTime = 0.0f;
	private bool m_bCheck = false;
	private bool m_bEnableSkill = false;

	public void SetGauge(float fValue) {
		// Values are scaled to whole percent and capped at 100. For example, 0.57 gives 57: frame
		// index 5, and remainder 7 marks a half step.
		m_nGaugeValue = (int)(fValue * 100.0f);
		if(m_nGaugeValue > 100) {
			m_nGaugeValue = 100;
		}
		m_nGauge = m_nGaugeValue / 10;
		if(m_nGaugeValue < 100 && m_nGaugeValue % 10 >= 5) {
			m_bGaugeNext = true;
		}
		else {
			m_bGaugeNext = false;
		}
		// Each call flips m_bCheck, so the display blinks between "gauge_a05" and "gauge_b06" for
		// 57, since the B array starts at b01.
		if(m_bGaugeNext && !m_bEnableSkill) {
			if(m_bCheck) {
				m_Gauge.SetSprite(m_strGageB[m_nGauge]);
			}
			else {
				m_Gauge.SetSprite(m_strGageA[m_nGauge]);
			}
			m_bCheck = !m_bCheck;
		}
		else {
			// At exactly 100 the remainder test fails, so index 10 is used only in the A array.
			m_Gauge.SetSprite(m_strGageA[m_nGauge]);
			m_bCheck = false;
		}
	}
	
	public void EnableSkill(bool bEnable) {
		m_bEnableSkill = bEnable;
		if(m_bEnableSkill) {
			m_Character.gameObject.SetActive(false);
			m_SkillEffect.gameObject.SetActive(true);
		}
		else {
			m_Character.gameObject.SetActive(true);
			m_SkillEffect.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Draws the initial frame from the inspector value, choosing the B frame directly for a half
	/// step.
	/// </summary>
	private void Start() {
		m_Character.gameObject.SetActive(true);
		m_SkillEffect.gameObject.SetActive(false);
		m_nGauge = m_nGaugeValue / 10;
		if(m_nGaugeValue % 10 >= 5) {
			m_bGaugeNext = true;
		}
		else {
			m_bGaugeNext = false;
		}
		if(m_bGaugeNext) {
			m_Gauge.SetSprite(m_strGageB[m_nGauge]);
		}
		else {
			m_Gauge.SetSprite(m_strGageA[m_nGauge]);
		}
	}
}
