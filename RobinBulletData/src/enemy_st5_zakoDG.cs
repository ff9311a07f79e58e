/*
 * Ground enemy with two m_Human animators, an aimed animator list entry 0, and entries 1–4 driven
 * by LegImpl. LoopEnemy re-aims both humans and entry 0 every 0.1 s and also advances m_nStatus.
 * In status 0 it enables one of shooters 0–2. In status 1, once health falls below the threshold,
 * it switches to one of shooters 3–5, hides both humans, spawns explosions and sets status 2,
 * where only aiming continues. SetAniSprite restarts or stops the leg entries through m_bStop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class enemy_st5_zakoDG : CEnemyBase
{
	public int m_nDirectionMax;
	public int m_nDirection;
	public tk2dSpriteAnimator[] m_AnimatorList;
	public tk2dSpriteAnimator[] m_Human;
	public int m_nStatus;
	private bool m_bStop = false;

	private void Start ()
	{
		InitEnemy();
		m_bStop = true;
		m_bAttackShooter = false;
		// This threshold for the second phase is compared with m_nHealth on every tick while
		// status is 1.
		m_nHealthDangerous = m_nHealthStep[1];
		m_nStatus = 0;
		StartCoroutine(LoopEnemy());
	}
	
	private IEnumerator LegImpl()
	{
		m_bStop = false;
		m_AnimatorList[1].Play();
		m_AnimatorList[4].Play();
		yield return new WaitForSeconds(0.5f);
		m_AnimatorList[2].Play();
		m_AnimatorList[3].Play();
	}

	private IEnumerator LoopEnemy()
	{
		Vector3 vecFighterDir = new Vector3();
		while(true)
		{
			vecFighterDir = m_Player.position - m_Human[0].transform.position;
			float angle = CUtil.Angle(vecFighterDir);
			m_Human[0].SetFrame((int)(angle * 0.08888889f));
			vecFighterDir = m_Player.position - m_Human[1].transform.position;
			angle = CUtil.Angle(vecFighterDir);
			m_Human[1].SetFrame((int)(angle * 0.08888889f));
			vecFighterDir = m_Player.position - m_AnimatorList[0].transform.position;
			angle = Mathf.Atan(vecFighterDir.y / vecFighterDir.x) * Mathf.Rad2Deg;
			int dir = 0;
			if(m_Player.position.x > m_AnimatorList[0].transform.position.x)
			{
				dir = Mathf.Clamp(6 - (9 - Mathf.Abs((int)angle/10)), 0, 12);
			}
			else
			{
				dir = Mathf.Clamp(6 + (9 - Mathf.Abs((int)angle/10)), 0, 12);
			}
			m_AnimatorList[0].SetFrame(dir);
			if(m_nStatus == 0)
			{
				// Stage levels 0 and 1 use shooter 0 or 1, and any higher level uses shooter 2.
				if(CGameSystem.Instance.m_nStageLevel < 2)
				{
					// While the collider is missing or disabled, the shooter array is missing or
					// shorter than 3, or the chosen shooter is already enabled, nothing changes
					// and the check repeats next tick.
					if(m_Collider != null)
					if(m_Collider.enabled && m_enemyShooter != null && m_enemyShooter.Length >= 3)
					if(!m_enemyShooter[CGameSystem.Instance.m_nStageLevel].enabled)
					{
						m_enemyShooter[CGameSystem.Instance.m_nStageLevel].enabled = true;
						m_enemyShooter[CGameSystem.Instance.m_nStageLevel].StartAttack();
						m_nStatus = 1;
					}
				}
				else
				{
					if(m_Collider != null)
					if(m_Collider.enabled && m_enemyShooter != null && m_enemyShooter.Length >= 3)
					if(!m_enemyShooter[2].enabled)
					{
						m_enemyShooter[2].enabled = true;
						m_enemyShooter[2].StartAttack();
						m_nStatus = 1;
					}
				}
			}
			else if(m_nHealth < m_nHealthDangerous && m_nStatus == 1)
			{
				if(CGameSystem.Instance.m_nStageLevel < 2)
				{
					if(m_Collider != null)
					if(m_Collider.enabled && m_enemyShooter != null && m_enemyShooter.Length >= 3)
					if(!m_enemyShooter[CGameSystem.Instance.m_nStageLevel + 3].enabled)
					{
						// Any of shooters 0–2 still running are disabled and their coroutines
						// stopped before the second phase starts.
						for(int i=0;i<3;++i)
						{
							if(m_enemyShooter[i].enabled)
							{
								m_enemyShooter[i].enabled = false;
								m_enemyShooter[i].StopAllCoroutines();
							}
						}
						// Stage level 0 gives shooter 3, and level 1 gives shooter 4.
						m_enemyShooter[CGameSystem.Instance.m_nStageLevel + 3].enabled = true;
						m_enemyShooter[CGameSystem.Instance.m_nStageLevel + 3].StartAttack();
						m_nStatus = 2;
						m_Human[0].gameObject.SetActive(false);
						m_Human[1].gameObject.SetActive(false);
						// Clears all bullets through the game system in this branch.
						CGameSystem.Instance.DestroyAllBullet(true);
						if(m_Explosion != null)
						{
							for(int i=0;i<m_Explosion.Length;++i)
							{
								// Explosions spawn at m_ZangaiTargetTransform and join this
								// enemy's parent when it has one, so they follow that parent.
								if(m_Transform.parent != null)
								{
									(Instantiate(m_Explosion[i], m_ZangaiTargetTransform.position, m_Explosion[i].transform.rotation) as GameObject).transform.parent = m_Transform.parent;
								}
								else
								{
									Instantiate(m_Explosion[i], m_ZangaiTargetTransform.position, m_Explosion[i].transform.rotation);
								}
							}
						}
					}
				}
				else
				{
					if(m_Collider != null)
					if(m_Collider.enabled && m_enemyShooter != null && m_enemyShooter.Length >= 3)
					if(!m_enemyShooter[5].enabled)
					{
						for(int i=0;i<3;++i)
						{
							if(m_enemyShooter[i].enabled)
							{
								m_enemyShooter[i].enabled = false;
								m_enemyShooter[i].StopAllCoroutines();
							}
						}
						// Stage levels above 1 use shooter 5.
						m_enemyShooter[5].enabled = true;
						m_enemyShooter[5].StartAttack();
						m_nStatus = 2;
						m_Human[0].gameObject.SetActive(false);
						m_Human[1].gameObject.SetActive(false);
						if(m_Explosion != null)
						{
							for(int i=0;i<m_Explosion.Length;++i)
							{
								if(m_Transform.parent != null)
								{
									(Instantiate(m_Explosion[i], m_ZangaiTargetTransform.position, m_Explosion[i].transform.rotation) as GameObject).transform.parent = m_Transform.parent;
								}
								else
								{
									Instantiate(m_Explosion[i], m_ZangaiTargetTransform.position, m_Explosion[i].transform.rotation);
								}
							}
						}
					}
				}
			}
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
			// Leaving move state 3 stops entries 1–4 and sets m_bStop, so the next move restarts
			// them through LegImpl.
			m_bStop = true;
			m_AnimatorList[1].Stop();
			m_AnimatorList[2].Stop();
			m_AnimatorList[3].Stop();
			m_AnimatorList[4].Stop();
		}
	}
}
