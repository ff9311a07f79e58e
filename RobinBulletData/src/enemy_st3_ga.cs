/*
 * Homing enemy: it detaches from its parent and then, every 1/30 second, steers toward a target
 * set by SetDest, speeding up as it goes. It destroys itself once the target is gone. It draws one
 * of the rows of 4 frames chosen from its heading.
 */
using UnityEngine;
using System.Collections;

public class enemy_st3_ga : CEnemyBase
{
	private static int g_Count = 0;

	/// <summary>
	/// Heading kept between ticks; MoveHoming updates it by ref, and SetSprite reads it.
	/// </summary>
	Vector2 m_vecDir = new Vector2();
	Vector3 m_vecPos = new Vector3();
	public Vector3 m_vecDest = new Vector3();

    public float m_fVelocity;
    public Transform m_TargetTransform;
    public float m_Speed;

    public Renderer m_EffectRenderer;
    
    public float m_Angle = 1.0f;

	// Use this for initialization
	void Start ()
	{
        m_nFlyLayerID = 0;
        InitEnemy(5, g_Count);
        m_EffectRenderer.sortingLayerName = FlyLayer.g_strFlyEffectLayer[m_nFlyLayerID];
		g_Count ++;
        m_Transform.parent = null;
        StartCoroutine(GaImpl());
	}

    /// <summary>
    /// Draws 55 above the given z-order and sets the transform to chase.
    /// </summary>
    public void SetDest(int zOrder, Transform targetTransform)
    {
        m_nZOrder = zOrder + 55;
        m_TargetTransform = targetTransform;
    }

	void OnDestroy()
	{
		g_Count --;
	}

    IEnumerator GaImpl()
    {
        for(;;)
        {
            yield return new WaitForSeconds(1.0f / 30.0f);
            if(m_TargetTransform != null)
            {
                MoveTo();
            }
            else
            {
                // With no target the enemy is destroyed, but SetSprite still runs on that tick.
                DestroyEnemy();
            }
            SetSprite();
        }
    }

    void MoveTo()
    {
        m_vecPos = m_Transform.position;
        // Speed grows by m_fVelocity each tick, a steady acceleration.
        m_Speed += m_fVelocity;
        m_vecDest = m_TargetTransform.position;
        // The target point jitters by up to 0.3 on X each tick.
        m_vecDest.x += Random.Range(-0.3f, 0.3f);
        CUtil.MoveHoming(ref m_vecPos, ref m_vecDir, m_vecDest, m_FrameRate * m_Speed, m_Angle, false);
        m_Transform.position = m_vecPos;
    }
    
    void SetSprite()
    {
        float fAngle = CUtil.Angle(m_vecDir);

        // Each row covers about 11.3 angle units: an angle of 45 gives row 3, which is
        // SpriteID+12.
        int nDir = (int)(fAngle * 0.0888f);
        
        m_EnemyInfoList[0].m_Sprite.SetSprite(m_EnemyInfoList[0].m_SpriteID + (nDir * 4) + m_EnemyInfoList[0].m_SpriteVec);
        m_EnemyInfoList[0].m_SpriteVec ++;
        m_EnemyInfoList[0].m_SpriteVec %= 4;
    }
}
