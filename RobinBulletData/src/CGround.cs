using System.Collections;
using UnityEngine;

/// <summary>
/// The ground of the play: its layers scroll, and each round plays one stage of it. A round ends when its
/// boss dies (WaitNext), the stage clear screen (m_StageClear) calls Next, and the next round starts on the
/// next stage; after the last stage the play goes round again one stage level higher (a tutorial ends
/// after its round). What stands on the ground of each stage is the stage's content, not this class's.
/// </summary>
public class CGround : MonoBehaviour
{
	public int				m_nStage;
	public int				m_nRound;
	public GameObject		m_StageClear;
	public CGroundData[]	m_CurrentGroundData = new CGroundData[0];

	/// <summary>
	/// Cleared by the tutorial's walker (enemy_st3_zoumusi); nothing in the game reads it.
	/// </summary>
	public bool				m_bAttachEnemy;

	/// <summary>
	/// Counters that stage objects keep by enemy number over the play.
	/// </summary>
	public int[]			m_AppearCheckEnemyList = new int[300];

	/// <summary>
	/// The enemies' tick (CEnemyBase.Loop): their move tables count in it.
	/// </summary>
	private static float	g_fEnemyTick = 1f / 30f;
	private float			m_fEnemyTime;

	/// <summary>
	/// Starts a round: the first one (bFirst) on the stage it was set to, later ones on the next stage.
	/// The round banner shows the round.
	/// </summary>
	public void Next(bool bFirst)
	{
		if(!bFirst)
		{
			if(CGameSystem.Instance.EndTutorial())
			{
				return;
			}
			m_nRound++;
			m_nStage++;
			if(m_nStage >= CGameSystem.Instance.m_AudioBGM.Length)
			{
				m_nStage = 0;
				CGameSystem.Instance.m_nStageLevel++;
			}
		}
		Singleton<CGameData>.Instance.m_nStage = m_nStage;
		for(int i = 0; i < m_CurrentGroundData.Length; i++)
		{
			m_CurrentGroundData[i].m_Layer.ResetLayer();
		}
		CGameUI.Instance.ShowRound();
	}

	/// <summary>
	/// Steps every enemy in play once per tick of game time (one that a tick's step removed takes no more).
	/// </summary>
	void Update()
	{
		for(m_fEnemyTime += Time.deltaTime; m_fEnemyTime >= g_fEnemyTick; m_fEnemyTime -= g_fEnemyTick)
		{
			foreach(CEnemyBase enemy in CEnemyBase.enemyList.ToArray())
			{
				if(enemy != null && CEnemyBase.enemyList.Contains(enemy))
				{
					enemy.Loop();
				}
			}
		}
	}

	/// <summary>
	/// Shows the stage clear screen fTime seconds from now.
	/// </summary>
	public void WaitNext(float fTime)
	{
		StartCoroutine(WaitNextImpl(fTime));
	}

	IEnumerator WaitNextImpl(float fTime)
	{
		yield return new WaitForSeconds(fTime);
		m_StageClear.SetActive(true);
	}
}
