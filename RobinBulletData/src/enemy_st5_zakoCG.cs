/*
 * Ground enemy with an m_Human animator and an animator list. Entry 0 is aimed at the player and
 * entries 1–4 are played by LegImpl. A coroutine re-aims m_Human and entry 0 every 0.1 s.
 * SetAniSprite starts LegImpl when move state 3 begins and otherwise stops entries 1–4, using
 * m_bStop to mark that they must be restarted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class enemy_st5_zakoCG : CEnemyBase
{
	public int m_nDirectionMax;
	public int m_nDirection;
	public tk2dSpriteAnimator[] m_AnimatorList;
	public tk2dSpriteAnimator[] m_Human;
	private bool m_bStop = false;

	private void Start ()
	{
		InitEnemy();
		StartCoroutine(HumanImpl());
		m_bStop = true;
	}

	private IEnumerator LegImpl()
	{
		// Clearing m_bStop keeps repeated SetAniSprite calls during one move from relaunching
		// LegImpl.
		m_bStop = false;
		m_AnimatorList[1].Play();
		m_AnimatorList[4].Play();
		yield return new WaitForSeconds(0.5f);
		m_AnimatorList[2].Play();
		m_AnimatorList[3].Play();
	}
	
	private IEnumerator HumanImpl()
	{
		Vector3 vecFighterDir = new Vector3();
		while(true)
		{
			vecFighterDir = m_Player.position - m_Human[0].transform.position;
			float angle = CUtil.Angle(vecFighterDir);
			m_Human[0].SetFrame((int)(angle * 0.08888889f));
			vecFighterDir = m_Player.position - m_AnimatorList[0].transform.position;
			angle = Mathf.Atan(vecFighterDir.y / vecFighterDir.x) * Mathf.Rad2Deg;
			int dir = 0;
			if(m_Player.position.x > m_AnimatorList[0].transform.position.x)
			{
				// Frame 0–12 from the atan angle in tens. Level to the right gives -3, clamped to
				// 0. At 45° right it gives 6-(9-4) = 1. Straight above or below gives 6. Level to
				// the left gives 15, clamped to 12.
				dir = Mathf.Clamp(6 - (9 - Mathf.Abs((int)angle/10)), 0, 12);
			}
			else
			{
				dir = Mathf.Clamp(6 + (9 - Mathf.Abs((int)angle/10)), 0, 12);
			}
			m_AnimatorList[0].SetFrame(dir);
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	protected override void SetAniSprite (int nDirection)
	{
		if(m_Func == 3 && m_MoveCnt >= 0)
		{
			if(m_bStop)
			{
				StartCoroutine(LegImpl());
			}
		}
		else
		{
			m_bStop = true;
			m_AnimatorList[1].Stop();
			m_AnimatorList[2].Stop();
			m_AnimatorList[3].Stop();
			m_AnimatorList[4].Stop();
		}
	}
}
