using UnityEngine;

public class object_st1_sekihi : CEnemyBase {

	// Use this for initialization
	void Start () {
		InitEnemy( false, 50, 0 );
	}
}
