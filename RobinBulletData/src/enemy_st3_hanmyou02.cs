/*
 * Fixed enemy set up with 80 and 0 that plays animators 0, 2 and 3, skipping index 1.
 */
using UnityEngine;

public class enemy_st3_hanmyou02 : CEnemyBase
{
	public tk2dSpriteAnimator[] m_SpriteAnimatorList;

	// Use this for initialization
	void Start ()
	{
        InitEnemy(80, 0);

		_Play();
	}

	void _Play()
	{
		m_SpriteAnimatorList[0].Play();
		m_SpriteAnimatorList[2].Play();
		m_SpriteAnimatorList[3].Play();
	}
}
