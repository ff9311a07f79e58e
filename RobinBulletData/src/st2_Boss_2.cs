/*
 * Plays entry 23 (handup) or 24 (handDown) of the boss's anim list on its animators 5 and 6 at
 * once.
 */
using UnityEngine;

public class st2_Boss_2 : MonoBehaviour
{
  public enemy_st2_Boss m_BossMain;

  private void handup()
  {
    this.m_BossMain._animator[5].Play(this.m_BossMain.anim[23]);
    this.m_BossMain._animator[6].Play(this.m_BossMain.anim[23]);
  }

  private void handDown()
  {
    this.m_BossMain._animator[5].Play(this.m_BossMain.anim[24]);
    this.m_BossMain._animator[6].Play(this.m_BossMain.anim[24]);
  }
}
