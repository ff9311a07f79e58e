/*
 * Uses the same staged start as enemy_st1_zakoCG_A, but with inspector-set animators: 0 and 3
 * first, then 1 and 2 after 0.5 seconds. SetAniSprite stops all four outside the m_Func 3,
 * non-negative m_MoveCnt state.
 */
using UnityEngine;
using System.Collections;

public class enemy_st1_zakoCG_B : CEnemyBase {

	public tk2dSpriteAnimator[]	m_AnimatorList;
	
	// Use this for initialization
	IEnumerator Start () {

		InitEnemy();
		
		m_AnimatorList[0].Play();
		m_AnimatorList[3].Play();

		yield return new WaitForSeconds( 0.5f );
		
		m_AnimatorList[1].Play();
		m_AnimatorList[2].Play();
	}
	
	protected override void SetAniSprite(int nDirection) {

		if ( m_Func == 3 && m_MoveCnt >= 0 ) {
			
		} else {
			m_AnimatorList[1].Stop();
			m_AnimatorList[2].Stop();
			m_AnimatorList[3].Stop();
			m_AnimatorList[0].Stop();
		}
	}
}
