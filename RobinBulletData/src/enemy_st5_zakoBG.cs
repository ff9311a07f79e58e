/*
 * Ground enemy that re-aims its m_Human animator at the player every 0.1 s. It picks directional,
 * frame-cycling sprites only in move state 3 with a non-negative move counter.
 */
using UnityEngine;
using System.Collections;

public class enemy_st5_zakoBG : CEnemyBase
{
	public tk2dSpriteAnimator m_Human;
	private int m_SpriteVec = 0;
	private int m_nMaxFramePerDir = 6;

	private void Start ()
	{
		InitEnemy(4, 2);
		StartCoroutine(HumanImpl());
	}
	
	private IEnumerator HumanImpl()
	{
		Vector3 vecFighterDir = new Vector3();
		while(true)
		{
			vecFighterDir = m_Player.position - m_Transform.position;
			float angle = CUtil.Angle(vecFighterDir);
			m_Human.SetFrame((int)(angle * 0.08888889f));
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	protected override void SetAniSprite (int nDirection)
	{
		if(m_Func == 3 && m_MoveCnt >= 0)
		{
			// Example: direction 200 gives (int)12.5 = 12. Part 2 shows frame 12, and part 0 shows
			// frame 12*6 plus the current 0–5 cycle step.
			int dir = (int)(nDirection * 0.0625f);
			dir = Mathf.Clamp(dir, 0, 31);
			m_EnemyInfoList[0].m_Sprite.SetSprite(m_EnemyInfoList[0].m_SpriteID + dir * m_nMaxFramePerDir + m_SpriteVec / 10);
			m_EnemyInfoList[2].m_Sprite.SetSprite(m_EnemyInfoList[2].m_SpriteID + dir);
			m_SpriteVec += 10;
			m_SpriteVec %= m_nMaxFramePerDir * 10;
		}
	}
}
