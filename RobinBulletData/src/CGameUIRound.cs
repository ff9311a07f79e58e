/*
 * Shows a round banner in timed phases. Init places the round sprite five units to the left or
 * right by round parity, resets the timer and sets the number to round plus one. Update then works
 * from elapsed time: before 1.5 s it slides the banner to the camera's x and fades it in, and
 * after 0.2 s it also grows the number. Between 1.5 and 2 s both slide back toward the side they
 * entered from and fade out. After 2 s the object deactivates. At exactly 1.5 s or 2.0 s no phase
 * runs for that frame.
 */
using UnityEngine;

public class CGameUIRound : MonoBehaviour {
	public Transform m_Round;
	public tk2dSprite m_RoundSprite;
	public tk2dTextMesh m_Num;

	public Transform m_NumTransform;

	float m_fTime;

	Vector3 m_RoundPos = new Vector3();
	Vector3 m_NumPos = new Vector3();
	
	Vector3 m_RoundDestPos = new Vector3(0.0f, 0.2f, 0.0f);
	Vector3 m_NumDestPos = new Vector3(0.0f, -0.2f, 0.0f);

	Color m_AlphaColor = new Color(1f, 1f, 1f, 0f);

	Vector3 m_Scale = new Vector3();

	float m_fTemp;

	public void Init() {
		if((CGameSystem.Instance.m_Ground.m_nRound % 2) == 0) {
			m_RoundPos.Set(-5.0f, 0.2f, 0.0f);
		}
		else {
			m_RoundPos.Set(5.0f, 0.2f, 0.0f);
		}
		m_NumPos.Set(0.0f, -0.2f, 0.0f);

		m_RoundDestPos.Set(0.0f, 0.2f, 0.0f);
		m_NumDestPos.Set(0.0f, -0.2f, 0.0f);

		m_fTime = 0f;

		// The number is made fully opaque, and then the shared colour is reset to alpha 0 so the
		// banner fades in from transparent.
		m_AlphaColor.a = 1f;
		m_Num.color = m_AlphaColor;
		m_AlphaColor.a = 0f;

		m_Round.position = m_RoundPos;

		m_NumTransform.position = m_NumPos;

		m_fTemp = 0.0f;

		m_Num.text = (CGameSystem.Instance.m_Ground.m_nRound + 1).ToString();
		m_Num.Commit();
	}

	void OnEnabel() {
		m_NumTransform = m_Num.transform;
		m_NumTransform.parent = transform;
		
		m_Scale.Set(0f, 0f, 1f);
		m_NumTransform.localScale = m_Scale;

		m_fTime = 0f;
		m_fTemp = 0f;
	}

	void Update () {
		m_fTime += Time.deltaTime;

		if(m_fTime > 1.5f && m_fTime < 2.0f) {
			if((CGameSystem.Instance.m_Ground.m_nRound % 2) == 1) {
				m_RoundDestPos.Set(5.0f, 0.2f, 0.0f);
				m_NumDestPos.Set(5.0f, -0.2f, 0.0f);
			}
			else {
				m_RoundDestPos.Set(-5.0f, 0.2f, 0.0f);
				m_NumDestPos.Set(-5.0f, -0.2f, 0.0f);
			}

			// Lerp with t = 7 × delta approaches zero exponentially. At 60 fps, t is about 0.117,
			// so each frame removes about 12% of the remaining alpha.
			m_AlphaColor.a = Mathf.Lerp(m_AlphaColor.a, 0, Time.deltaTime * 7.0f);
			m_RoundSprite.color = m_AlphaColor;
			m_Num.color = m_AlphaColor;

			m_Round.position = Vector3.Lerp(m_Round.position, m_RoundDestPos, Time.deltaTime * 4.0f);
			m_NumTransform.position = Vector3.Lerp(m_NumTransform.position, m_NumDestPos, Time.deltaTime * 4.0f);

		}
		else if(m_fTime > 2.0f) {
			// The number's scale is reset to zero and it is hidden before deactivation, so the
			// next showing grows it from nothing.
			m_Scale.Set(0f, 0f, 1f);
			m_NumTransform.localScale = m_Scale;

			m_NumTransform.gameObject.SetActive(false);

			gameObject.SetActive(false);
		
		}
		else if(m_fTime < 1.5f)
		{
			if(m_fTime > 0.2f) {
				if(m_NumTransform.gameObject.activeSelf == false) {
					m_NumTransform.gameObject.SetActive(true);
				}
					// m_fTemp eases toward 1 and drives the number's x and y scale together.
					m_fTemp = Mathf.Lerp(m_fTemp, 1, Time.deltaTime * 7.0f);
					m_Scale.x = m_fTemp;
					m_Scale.y = m_fTemp;

					m_NumTransform.localScale = m_Scale;

				// m_RoundDestPos serves here as scratch space to pin the number to the camera's x
				// at its own height. It is then overwritten below with the banner's target, so
				// this order matters.
				m_RoundDestPos.x = CGameSystem.Instance.m_MainCameraTransform.position.x;
				m_RoundDestPos.y = m_NumTransform.position.y;

				m_NumTransform.position = m_RoundDestPos;
			}

			m_RoundDestPos.x = CGameSystem.Instance.m_MainCameraTransform.position.x;
			m_RoundDestPos.y = 0.2f;

			m_AlphaColor.a = Mathf.Lerp(m_AlphaColor.a, 1, Time.deltaTime * 5.0f);

			m_RoundSprite.color = m_AlphaColor;
			m_Round.position = Vector3.Lerp(m_Round.position, m_RoundDestPos, Time.deltaTime * 5.0f);
		}
	}
}
