using UnityEngine;

/// <summary>
/// The after-images that trail a flying enemy (or a part of it, such as a thruster): copies of the target's
/// sprite, tinted and fading, drawn on the levi layer below the enemy. SetLeviPos(0) takes the target's position
/// before the enemy's move and SetLeviPos(1) after it; LeviImpl then lays the images back along that step, and
/// DestroyLevi removes them with the enemy.
/// </summary>
public class CLeviCtrl
{
	private Transform m_Target;
	private tk2dSprite m_TargetSprite;
	private tk2dSprite[] m_Levi;
	private Vector3[] m_vecLeviPos = new Vector3[2];
	private int m_nSpacing;
	private bool m_bRotation;

	/// <summary>
	/// nCount images, nSpacing + 1 steps apart; image i has alpha fAlpha * (nCount - i) / nCount and fScale times
	/// the target sprite's scale. They sort just below nMinZOrder on the levi layer of nFlyLayerID (the upper levi
	/// layer with bUpLayer); with bRotation they also take the target's rotation.
	/// </summary>
	public void InitLevi(CEnemyBase enemy, int nSpacing, int nCount, int nFlyLayerID, int nMinZOrder, float fRed, float fGreen, float fBlue,
						 float fAlpha, float fScale, Transform target, bool bUpLayer = false, bool bRotation = false)
	{
		m_Target = target;
		m_TargetSprite = target.GetComponentInChildren<tk2dSprite>();
		m_nSpacing = nSpacing;
		m_bRotation = bRotation;
		m_vecLeviPos[0] = m_vecLeviPos[1] = target.position;

		m_Levi = new tk2dSprite[nCount];
		for(int i = 0; i < nCount; i++)
		{
			m_Levi[i] = new GameObject(enemy.name + "_levi" + i).AddComponent<tk2dSprite>();
			m_Levi[i].color = new Color(fRed, fGreen, fBlue, fAlpha * (nCount - i) / nCount);
			m_Levi[i].scale = m_TargetSprite.scale * fScale;
			m_Levi[i].renderer.sortingLayerName = (bUpLayer ? FlyLayer.g_strFlyLeviUpLayer : FlyLayer.g_strFlyLeviLayer)[nFlyLayerID];
			m_Levi[i].SortingOrder = nMinZOrder - 1 - i;
		}
		LeviImpl();
	}

	public void SetLeviPos(int nPos)
	{
		m_vecLeviPos[nPos] = m_Target.position;
	}

	/// <summary>
	/// Image i goes (i + 1) * (spacing + 1) of the last step behind the target, showing the target's frame.
	/// </summary>
	public void LeviImpl()
	{
		Vector3 vecStep = m_vecLeviPos[1] - m_vecLeviPos[0];
		for(int i = 0; i < m_Levi.Length; i++)
		{
			m_Levi[i].SetSprite(m_TargetSprite.Collection, m_TargetSprite.spriteId);
			m_Levi[i].transform.position = m_vecLeviPos[1] - vecStep * ((i + 1) * (m_nSpacing + 1));
			if(m_bRotation)
			{
				m_Levi[i].transform.rotation = m_Target.rotation;
			}
		}
	}

	public void DestroyLevi()
	{
		for(int i = 0; i < m_Levi.Length; i++)
		{
			Object.Destroy(m_Levi[i].gameObject);
		}
	}
}
