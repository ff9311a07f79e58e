/*
 * On enable, this plays the effect animation. When it completes, it shows m_Point, then after 0.5
 * s hides m_Point and deactivates this object.
 */
using UnityEngine;
using System.Collections;

public class CGameUIScoreEffect : MonoBehaviour {
	public tk2dSpriteAnimator m_Effect;
	public GameObject m_Point;

	void OnEnable() {
		m_Effect.Play();
		// Assigning the handler replaces any earlier one, so repeated enables never stack
		// callbacks.
		m_Effect.AnimationCompleted = (a,b) => {
			m_Point.SetActive(true);
			StartCoroutine(Deactive());
		} ;
	}

	IEnumerator Deactive() {
		yield return new WaitForSeconds(0.5f);
		m_Point.SetActive(false);
		gameObject.SetActive(false);
	}
}
