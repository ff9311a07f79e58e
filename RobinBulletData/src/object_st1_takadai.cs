using UnityEngine;

public class object_st1_takadai : CEnemyBase {

	// Use this for initialization
	void Start () {

		// Wider destroy bounds than the default, so this object lives from 10 above to 11 below.
		m_fDestroyPosTop = 10.0f;
		m_fDestroyPos = -11.0f;

		InitEnemy( false, 7, 0 );
	}
}
