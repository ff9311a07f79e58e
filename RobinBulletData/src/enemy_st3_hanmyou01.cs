/*
 * Enemy that plays three of its sprite animators, gets 5 extra amber on slot 0, and glides down
 * and right until about 0.8 seconds of frame time has passed.
 */
using UnityEngine;
using System.Collections;

public class enemy_st3_hanmyou01 : CEnemyBase
{
	public tk2dSpriteAnimator[] m_SpriteAnimatorList;
	public bool m_bDirectionLeft = false;

	private float m_fMoveDistance;
	// Use this for initialization
	void Start ()
	{
        InitEnemy();
        // The bonus is added after InitEnemy.
        m_nAmberVariable[0] += 5;

		_Play();

		StartCoroutine(Move());

		// The coroutine waits before its first read, so this reset is in place in time.
		m_fMoveDistance = 0.0f;

	}
	
    IEnumerator Move()
    {
		bool bMove = true;

        while(bMove)
        {
			yield return new WaitForSeconds(0.033333333f);

			if(m_fMoveDistance < 0.8f)
			{
				// This sums frame time, not distance, so it stops after about 0.8 seconds of
				// frames.
				m_fMoveDistance += Time.deltaTime;
				if(m_bDirectionLeft)
				{
					m_Transform.Translate(Time.deltaTime * 1.0F, -Time.deltaTime * 1.0F, 0);
				}
				else
				{
					m_Transform.Translate(Time.deltaTime * 1.0F, -Time.deltaTime * 1.0F, 0);
				}
			}
			else
			{
				bMove = false;
			}
        }
    }

	void _Play()
	{
		m_SpriteAnimatorList[0].Play();
		m_SpriteAnimatorList[2].Play();
		m_SpriteAnimatorList[3].Play();
	}
}
