using UnityEngine;

/// <summary>
/// The boss of stage 2: it joins the play as the boss when it starts (a match's with the health the server keeps)
/// and its death clears the stage. Its parts (st2_Boss_2) play its animators' clips.
/// </summary>
public class enemy_st2_Boss : CEnemyBase
{
	public tk2dSpriteAnimator[] _animator;
	public tk2dSpriteAnimationClip[] anim;

	void Start()
	{
		if(CCarrier.Instance.State() == CCarrier.STATE.INGAME_MULTI_PLAY)
		{
			m_nHealth = (int)Singleton<CGameData>.Instance.m_nBossHP;
		}
		InitEnemy(false, 0, 0);
		CGameUI.Instance.BossMode(this);
	}

	protected override void EnemyDie(CFighter.PLAYER_TYPE playerType)
	{
		base.EnemyDie(playerType);
		CGameSystem.Instance.m_Ground.WaitNext(9f);
	}
}
