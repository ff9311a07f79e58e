using UnityEngine;

[System.Serializable]
public class CEnemyBullet {

	public Transform m_BulletPositionTransform;
	
	public int m_nBulletIndex;
	public float m_fWaitTime;
	
	public float m_fDelayTime;
	public int m_nWaitCount;
	public int m_nBulletCount;
	public float m_fSpeed;
	
	/// <summary>
	/// When false, the bullet aims at the player; when true, it fires at a fixed angle.
	/// </summary>
	public bool m_bAngle;			//! false 이면 플레이어를 따라, true이면 고정각 발사
	public float m_nAngle;
	public int m_nAlgleCount;

	/// <summary>
	/// Selects whether the bullet flies at a specific angle.
	/// </summary>
	public bool m_bVelocity;		//! 특정각도로 날라갈지 마는지
	public float m_fVelocityValue;

}
