using UnityEngine;

public class object_st1_brakio_kakushi : CEnemyBase {

	// Use this for initialization
	void Start () {
		// Static scenery: the false argument is shared by every scenery object here; only the 3
		// differs from the others.
		InitEnemy( false, 3, 0 );
	}
}
