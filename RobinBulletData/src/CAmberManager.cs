using UnityEngine;

/// <summary>
/// The amber that defeated enemies and cleared bullets leave. It is drawn in by the player's fighter at
/// once: the counts go to the player's game data by kind (sky small, sky big, ground small, ground big).
/// </summary>
public class CAmberManager : MonoBehaviour
{
	public void Show(Transform parent, Vector3 vecPos, int nZOrder, int nSkySmall, int nSkyBig, int nGroundSmall = 0, int nGroundBig = 0)
	{
		CGameData.CPlayerData data = Singleton<CGameData>.Instance.m_1P;
		data.m_nAmber1 += nSkySmall;
		data.m_nAmber2 += nSkyBig;
		data.m_nAmber3 += nGroundSmall;
		data.m_nAmber4 += nGroundBig;
		CFighter fighter = CGameSystem.Instance.m_Fighter1P;
		if(nSkySmall + nSkyBig + nGroundSmall + nGroundBig > 0 && fighter != null && fighter.m_bAlive)
		{
			fighter.m_Character.GetAmber();
		}
	}

	public void ShowInBullet(Vector3 vecPos, int nZOrder, int nSkySmall, int nSkyBig)
	{
		Show(null, vecPos, nZOrder, nSkySmall, nSkyBig);
	}
}
