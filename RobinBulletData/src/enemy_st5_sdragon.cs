/*
 * Turns two rider sprites to follow where the shooters aim. Start registers this enemy as the
 * callback target on three shooters. The angle overload of ShooterDirection maps each reported
 * angle to one of 32 frames for the rider at that position index, and the vector overload does
 * nothing.
 */
using UnityEngine;

public class enemy_st5_sdragon : CEnemyBase 
{
	public tk2dSpriteAnimator[] m_Human;

	void Start ()
	{
		m_nFlyLayerID = 2;
		
		InitEnemy (70, 0);
		
		// Disconnect from Parent ( maxi screen )	
		m_Transform.parent = null;

		// Start needs at least three entries in m_enemyShooter.
		m_enemyShooter[0].SetCallback(0, this);
		m_enemyShooter[0].SetCallback(2, this);
		m_enemyShooter[1].SetCallback(0, this);
		m_enemyShooter[1].SetCallback(2, this);
		m_enemyShooter[2].SetCallback(2, this);
		m_enemyShooter[2].SetCallback(4, this);
	}

	public override void ShooterDirection(int nPositionIndex, ref Vector2 dir)
	{
	}
	
	public override void ShooterDirection(int nPositionIndex, int nAngle)
	{
		if( nPositionIndex == 1 )
		{
			// Example: an angle of 90 gives 8 - 1 = 7; angles 0 to 22 truncate to frame 0, and
			// negative angles, which keep a negative remainder, clamp to 0.
			m_Human[0].SetFrame((int)Mathf.Clamp(((nAngle % 360) * (32.0f/360.0f)) - 1, 0, 31));
		}
		else if( nPositionIndex == 2 )
		{
			m_Human[1].SetFrame((int)Mathf.Clamp(((nAngle % 360) * (32.0f/360.0f)) - 1, 0, 31));
		}
	}
}
