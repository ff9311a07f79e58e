/*
 * Animates three sprite parts by direction, only while m_Func is 3 and m_MoveCnt is not negative.
 */
using UnityEngine;

public class enemy_st1_zakoBG : CEnemyBase {
	
	int		m_SpriteVec;

	private int		m_nMaxDir			= 16;
	private int		m_nMaxFramePerDir	= 6;

	// Use this for initialization
	void Start () {
		InitEnemy( 4, 0 );
	}
	
	protected override void SetAniSprite( int nDirection ) {
		if ( m_Func == 3 && m_MoveCnt >= 0 ) {
			// E.g. nDirection 37 gives set 2: part 0 shows frame 12 plus m_SpriteVec cycling 0 to
			// 5, and parts 1 and 2 show frame 2.
			int direction = nDirection / m_nMaxDir;

			m_EnemyInfoList[0].m_Sprite.SetSprite( m_EnemyInfoList[0].m_SpriteID + direction * m_nMaxFramePerDir + m_SpriteVec );
			m_EnemyInfoList[1].m_Sprite.SetSprite( m_EnemyInfoList[1].m_SpriteID + direction );
			m_EnemyInfoList[2].m_Sprite.SetSprite( m_EnemyInfoList[2].m_SpriteID + direction );

			m_SpriteVec++;
			m_SpriteVec %= m_nMaxFramePerDir;
		}
	}
}
