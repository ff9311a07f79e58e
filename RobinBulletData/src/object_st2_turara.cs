/*
 * Keeps the enemy hidden and without collision for eight seconds, then shows it and drops its main
 * sprite from 5 units above the object to 3.25 above. Two more sprites appear once it lands. A
 * static counter shared by all instances lowers the health of each newly activated one, and
 * OnDestroy gives the slot back only if this instance was counted.
 */
using UnityEngine;
using System;
using System.Collections;

public class object_st2_turara : CEnemyBase
{
  private static int g_Count = 0;
  private bool m_bCounted = false;
  private Vector3 startPos = new Vector3(0, 5.0f, 0);
  private Vector3 endPos = new Vector3(0, 3.25f, 0);

  IEnumerator Start()
  {
    this.m_EnemyInfoList[0].m_Sprite.gameObject.SetActive(false);
    this.m_EnemyInfoList[1].m_Sprite.gameObject.SetActive(false);
    this.m_EnemyInfoList[2].m_Sprite.gameObject.SetActive(false);
    if (base.collider2D != null)
    {
      base.collider2D.enabled = false;
    }
    yield return new WaitForSeconds(8f);
    this.m_EnemyInfoList[0].m_Sprite.gameObject.SetActive(true);
    this.m_fDestroyPos = -11f;
    if (base.collider2D != null)
    {
      base.collider2D.enabled = true;
    }
    // Health drops by 3 for each instance already active: with two counted, this one gets 150 -
    // 2*3 = 144.
    this.InitEnemy(150 - g_Count * 3, 0);
    ++g_Count;
    m_bCounted = true;
    // The appear sounds also play only when opening effects exist.
    if (this.m_OpeningEffect != null)
    {
      for (int counter = 0; counter < this.m_OpeningEffect.Length; counter++)
      {
        UnityEngine.Object.Instantiate(this.m_OpeningEffect[counter], this.m_EnemyInfoList[1].m_Sprite.transform.position, this.m_OpeningEffect[counter].transform.rotation);
      }
      for (int counter = 0; counter < this.m_AudioClipAppear.Length; counter++)
      {
        CGameSystem.Instance.PlayAudio(this.m_AudioClipAppear[counter], 0.7f);
      }
    }
    m_EnemyInfoList[ 0 ].m_Transform.position = this.m_Transform.position + startPos;
    this.m_EnemyInfoList[1].m_thisGameObject.SetActive(false);
  }

  void OnDestroy()
  {
    if (m_bCounted)
    {
      --g_Count;
    }
  }

  public override void OnDamaged(int nDamage, CFighter.PLAYER_TYPE playerType)
  {
    this.m_nHealth -= nDamage;
    // Death needs health strictly below zero, so a hit that leaves exactly 0 does not kill; m_bDie
    // stops later hits from running the death again.
    if (!this.m_bDie && this.m_nHealth < 0)
    {
      this.m_bDie = true;
      this.m_EnemyInfoList[ 0 ].m_thisGameObject.SetActive(false);
      this.collider2D.enabled = false;
      this.EnemyDie(playerType);
    }
  }

  protected override void SetAniSprite(int nDirection)
  {
    // Moves the main sprite toward the rest point at 10 units per second, then shows sprites 1 and
    // 2 once it is within 0.1 of it.
    if (Vector3.Distance( m_EnemyInfoList[ 0 ].m_Transform.position , m_Transform.position + endPos) > 0.1f)
    {
      this.m_EnemyInfoList[0].m_Transform.position = Vector3.MoveTowards( m_EnemyInfoList[ 0 ].m_Transform.position , m_Transform.position + endPos, Time.deltaTime * 10f);
    }
    else
    {
      this.m_EnemyInfoList[ 1 ].m_thisGameObject.SetActive( true );
      this.m_EnemyInfoList[ 2 ].m_thisGameObject.SetActive( true );
    }
  }
}
