/*
 * Plays animators 1 and 4 from its children, then plays 2 and 3 half a second later. It stops all
 * four whenever SetAniSprite runs outside the state where m_Func is 3 and m_MoveCnt is not
 * negative.
 */
using UnityEngine;
using System.Collections;

public class enemy_st1_zakoCG_A : CEnemyBase {

    public int m_nDirectionMax;
    public int m_nDirection;
    
	tk2dSpriteAnimator[]	m_AnimatorList;
	
	// Use this for initialization
	IEnumerator Start () {

		InitEnemy();
		
		m_AnimatorList = GetComponentsInChildren<tk2dSpriteAnimator>();
		
		m_AnimatorList[1].Play();
		m_AnimatorList[4].Play();

		yield return new WaitForSeconds( 0.5f );

		m_AnimatorList[2].Play();
		m_AnimatorList[3].Play();
	}
	
	protected override void SetAniSprite(int nDirection) {

		if ( m_Func == 3 && m_MoveCnt >= 0 ) {
			
		} else {
			m_AnimatorList[1].Stop();
			m_AnimatorList[2].Stop();
			m_AnimatorList[3].Stop();
			m_AnimatorList[4].Stop();
		}
	}
}
