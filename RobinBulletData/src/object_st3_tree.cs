using UnityEngine;

/// <summary>
/// Static tree scenery; all behaviour comes from the base class.
/// </summary>
public class object_st3_tree : CEnemyBase
{

	// Use this for initialization
	void Start()
    {
        InitEnemy(1, 0);
	}
}
