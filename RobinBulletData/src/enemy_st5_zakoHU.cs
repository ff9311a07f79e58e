/*
 * Enemy type whose Start is empty, so it does no setup of its own.
 */
using UnityEngine;

public class enemy_st5_zakoHU : CEnemyBase
{
	private void Start ()
	{
	}
	
}
