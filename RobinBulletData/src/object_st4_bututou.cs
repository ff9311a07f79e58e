using UnityEngine;

public class object_st4_bututou : CEnemyBase
{
	//! @brief start
	void Start ()
	{
		InitEnemy (false, 60, 0);
		// extra maxi power
		if (m_nPostData == 1u) {
			m_bAppearMaxPower = true;
		}		
	}
}
