/*
 * Plays a timed banner animation for the boss attack and then hides itself. OnEnable parks the BG
 * and Top sprites at x = -10 and Bottom at x = 10, all transparent. Update steps through phases by
 * elapsed time: by 0.5 s the BG fades in and eases toward centre; by 1.5 s Top and Bottom fade in
 * and ease in. Until 2.5 s the values are snapped exact; until 3.5 s everything fades and speeds
 * off screen. After that the object deactivates.
 */
using UnityEngine;

public class CInGameBossAttack : MonoBehaviour {

	public tk2dSprite m_BG = null;
	public tk2dSprite m_Top = null;
	public tk2dSprite m_Bottom = null;
	private Transform m_tBG = null;
	private Transform m_tTop = null;
	private Transform m_tBottom = null;
	private Vector3 m_vecBG = new Vector3();
	private Vector3 m_vecTop = new Vector3();
	private Vector3 m_vecBottom = new Vector3();
	private float m_Time = 0.0f;
	/// <summary>
	/// Not the frame time: an accumulated per-frame step used to accelerate the exit.
	/// </summary>
	private float m_fDelta = 0.0f;
	private Color m_AlphaColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	private Color m_AlphaColorBG = new Color(1.0f, 1.0f, 1.0f, 0.0f);

	private void OnEnable() {
		m_tBG = m_BG.transform;
		m_tTop = m_Top.transform;
		m_tBottom = m_Bottom.transform;
		m_vecBG.Set(-10.0f, 0.1f, 0.0f);
		m_vecTop.Set(-10.0f, 0.3f, 0.0f);
		m_vecBottom.Set(10.0f, -0.2f, 0.0f);
		m_BG.color = m_AlphaColor;
		m_Top.color = m_Bottom.color = m_AlphaColor;
		m_tBG.localPosition = m_vecBG;
		m_tTop.localPosition = m_vecTop;
		m_tBottom.localPosition = m_vecBottom;
		m_Time = 0.0f;
		m_fDelta = 0.0f;
	}

	private void Update () {
		m_Time += Time.deltaTime;

		if(m_Time <= 0.5f) {
			if(m_AlphaColorBG.a < 1.0f) {
				m_AlphaColorBG.a += Time.deltaTime * 2.5f;
			}
			m_BG.color = m_AlphaColorBG;
			// Lerp with t = deltaTime * 15 covers a fixed share of the remaining distance each
			// frame; at 60 fps t is 0.25, so x goes -10, -7.5, -5.625, and never lands exactly on
			// 0.
			m_vecBG.x = Mathf.Lerp(m_vecBG.x, 0.0f, Time.deltaTime * 15.0f);
			m_tBG.localPosition = m_vecBG;
		}
		else if(m_Time > 0.5f && m_Time <= 1.5f) {
			if(m_AlphaColor.a < 1.0f) {
				m_AlphaColor.a += Time.deltaTime * 2.5f;
			}
			m_Top.color = m_Bottom.color = m_AlphaColor;
			m_vecBottom.x = Mathf.Lerp(m_vecBottom.x, -0.07f, Time.deltaTime * 15.0f);
			m_vecTop.x = Mathf.Lerp(m_vecTop.x, 0.0f, Time.deltaTime * 15.0f);
			m_tBottom.localPosition = m_vecBottom;
			m_tTop.localPosition = m_vecTop;
		}
		else if(m_Time > 1.5f && m_Time <= 2.5f) {
			// Snaps alpha and positions to their targets, since the easing phase only approaches
			// them.
			if(m_AlphaColor.a != 1.0f) {
				m_AlphaColor.a = 1.0f;
				m_Top.color = m_Bottom.color = m_AlphaColor;
			}
			if(m_vecBottom.x != -0.07f) {
				m_vecBottom.x = -0.07f;
				m_tBottom.localPosition = m_vecBottom;
			}
			if(m_vecTop.x != 0.0f) {
				m_vecTop.x = 0.0f;
				m_tTop.localPosition = m_vecTop;
			}
		}
		else if(m_Time > 2.5f && m_Time <= 3.5f) {
			m_AlphaColor.a -= Time.deltaTime;
			m_BG.color = m_Bottom.color = m_Top.color = m_AlphaColor;

			// The step grows by 5 per second each frame and is added to the positions, so the
			// sprites accelerate outward until they pass x = 10 or -10.
			m_fDelta += Time.deltaTime * 5.0f;
			if(m_vecBottom.x > -10.0f) {
				m_vecBottom.x -= m_fDelta;
			}
			if(m_vecTop.x < 10.0f) {
				m_vecTop.x += m_fDelta;
			}
			if(m_vecBG.x < 10.0f) {
				m_vecBG.x += m_fDelta;
			}

			m_tBG.localPosition = m_vecBG;
			m_tBottom.localPosition = m_vecBottom;
			m_tTop.localPosition = m_vecTop;
		}
		else {
			gameObject.SetActive(false);
		}
	}
}
