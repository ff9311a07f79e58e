/*
 * Makes this object's sprite pulse its alpha between 0.3 and 1 for as long as it stays enabled.
 * Each enable resets alpha to 0.3 and starts a coroutine that steps the pulse about thirty times a
 * second.
 */
using UnityEngine;
using System.Collections;

public class CGameUIFadeAni : MonoBehaviour {

	Color m_Color;
	tk2dSprite m_Sprite;
	int m_direction = 1;

	// Use this for initialization
	void OnEnable () {
		m_Sprite = GetComponent<tk2dSprite>();
		m_Color = m_Sprite.color;
		m_Color.a = 0.3f;
		m_Sprite.color = m_Color;

		StartCoroutine("Fade");
	}
	
	IEnumerator Fade () {
		while(true) {
			m_Color.a += (m_direction * Time.deltaTime * 4);
			if(m_Color.a >= 1f) {
				m_direction = -1;
			}
			else if(m_Color.a < 0.3f) {
				m_direction = 1;
			}
			m_Sprite.color = m_Color;

			yield return new WaitForSeconds (0.033333335f * 1);
		}
	}
}
