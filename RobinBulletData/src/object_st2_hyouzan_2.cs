/*
 * Spawns a group of child enemies at the marker transforms and parents them under this object so
 * they move with it. Each one gets a movement table from the static data in object_st2_hyouzan_1.
 * Marker 0 uses the first prefab, and every later marker uses the second.
 */
using UnityEngine;
using System;

public class object_st2_hyouzan_2 : CEnemyBase
{
  public Transform[] m_EnemyPos;
  public CEnemyBase[] m_Enemy;
  public GameObject[] m_EnemyPrefab;

  void  Start()
  {
    this.InitEnemy(10, 0);
    this.m_fDestroyPosX = 7f;
    // One slot is made per marker, but the lines below assign tables to slots 0 to 5 by index, so
    // at least six markers are expected.
    this.m_Enemy = new CEnemyBase[this.m_EnemyPos.Length];
    this.m_Enemy[0] = (UnityEngine.Object.Instantiate(this.m_EnemyPrefab[0], this.m_EnemyPos[0].position, this.m_EnemyPrefab[0].transform.rotation) as GameObject).GetComponent<CEnemyBase>();
    this.m_Enemy[0].transform.parent = base.transform;
    this.m_Enemy[0].m_fDestroyPosTop = 10f;
    for (int counter = 1; counter < this.m_EnemyPos.Length; counter++)
    {
      this.m_Enemy[counter] = (UnityEngine.Object.Instantiate(this.m_EnemyPrefab[1], this.m_EnemyPos[counter].position, this.m_EnemyPrefab[1].transform.rotation) as GameObject).GetComponent<CEnemyBase>();
      this.m_Enemy[counter].transform.parent = base.transform;
      this.m_Enemy[counter].m_fDestroyPosTop = 10f;
    }
    m_Enemy[ 0 ].SetDefaultData( object_st2_hyouzan_1.moveTable2 , 10 , false , 0 );
    m_Enemy[ 1 ].SetDefaultData( object_st2_hyouzan_1.g_mov7 , 10 , false , 0 );
    m_Enemy[ 2 ].SetDefaultData( object_st2_hyouzan_1.g_mov8 , 10 , false , 0 );
    m_Enemy[ 3 ].SetDefaultData( object_st2_hyouzan_1.g_mov9 , 10 , false , 0 );
    m_Enemy[ 4 ].SetDefaultData( object_st2_hyouzan_1.g_mov10 , 10 , false , 0 );
    m_Enemy[ 5 ].SetDefaultData( object_st2_hyouzan_1.g_mov11 , 10 , false , 0 );
  }
}
