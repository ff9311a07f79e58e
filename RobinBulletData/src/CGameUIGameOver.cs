/*
 * Fades this object's sprite from transparent to opaque white at 0.5 alpha per second, so it takes
 * about two seconds, restarting each time the object is enabled.
 */
using UnityEngine;

public class CGameUIGameOver : MonoBehaviour {

	private tk2dSprite m_Sprite;
	private Color m_Alpha = new Color(1f, 1f, 1f, 0f);

	void OnEnable() {
		m_Sprite = GetComponent<tk2dSprite>();
		m_Alpha.a = 0f;
		m_Sprite.color = m_Alpha;
	}

	void Update() {
		if(m_Alpha.a < 1.0f) {
			m_Alpha.a += Time.deltaTime * 0.5f;
			m_Sprite.color = m_Alpha;
		}
	}
}
