/*
 * A flying enemy whose path is chosen by m_nType in Start and run each frame from MoveTable. Type
 * 0 homes on the player with rising speed. Type 1 slows to a stop at a point 5 units below it, at
 * the player's x, then turns and speeds back upward. Type 2 slows to a stop 5 units straight down,
 * then wanders between random points that keep sinking. Type 3 does nothing. The moving types keep
 * m_vecDir up to date, and SetSprite turns it into an animation frame. m_Levi is set before and
 * after the base move and is updated and destroyed along with the enemy.
 */
using UnityEngine;
using System;

public class enemy_st3_tentou_a : CEnemyBase
{
    /// <summary>
    /// Shared by all instances: Start passes the current count to InitEnemy and then raises it, and
    /// OnDestroy lowers it again.
    /// </summary>
    private static int g_Count = 0;

    /// <summary>
    /// A ping-pong order through the four frames of one direction block, so the wing cycle runs
    /// 0,1,2,3,2,1 and repeats.
    /// </summary>
    static int[] g_SpriteVec = { 0, 1, 2, 3, 2, 1 };

    UnityEngine.Vector2 m_vecDir;
    Vector3 m_vecPos;
    public float m_Angle = 1.0f;

    Vector3 m_vecDest;
    public float m_Speed;
    public float m_fVelocity;

    public int m_nType;
    public Renderer m_EffectRenderer;
    tk2dSpriteAnimator m_Animator;
    bool m_bDirectMove;
    bool m_bTurn;
    bool m_bCheckTurn;
    Vector3 m_vecDefault;
    CLeviCtrl m_Levi = new CLeviCtrl();
    /// <summary>
    /// Speed change per frame during the slow-down phase of types 1 and 2. Above speed 1.0 the full
    /// step is used; from 1.0 down to 0.7 it is 30% of that, -0.021.
    /// </summary>
    float m_SpeedVec = -0.07f;

    /// <summary>
    /// Turn argument given to CUtil.MoveHoming while type 2 wanders. It restarts at 1 for each new
    /// target and grows by one per frame up to 20.
    /// </summary>
    int m_nTempAngle = 1;

    void Start()
    {
        m_nFlyLayerID = 3;

        InitEnemy(100, g_Count);
        g_Count++;

        m_EffectRenderer.gameObject.SetActive(true);
        m_EffectRenderer.sortingLayerName = FlyLayer.g_strFlyEffectLayer[m_nFlyLayerID];
        m_Transform.parent = null;
        // Only type 0 sets m_Speed here. Types 1 and 2 start from whatever value m_Speed already
        // holds.
        if (m_nType == 0)
        {
            m_Speed = 3.0f;
            m_vecDest = m_Player.position;
        }
        else if( m_nType == 1 )
        {
            m_bTurn = false;
            m_vecDest = m_Transform.position;
            m_vecDest.x = m_Player.position.x;
            m_vecDest.y = m_Transform.position.y - 5.0f;
        }
        else if(m_nType == 2 )
        {
            m_bTurn = false;
            m_vecDest = m_Transform.position;
            m_vecDest.y = m_Transform.position.y - 5.0f;
        }
        m_Animator = m_EnemyInfoList[0].m_Sprite.GetComponent<tk2dSpriteAnimator>();
        // The initial heading points straight at the chosen destination. Types 1 and 2 keep this
        // heading during their straight slow-down phase.
        m_vecDir = (m_vecDest - m_Transform.position).normalized;

        m_Levi.InitLevi(this, 0, 3, m_nFlyLayerID, m_nMinZorder, 0, 1, 1, 0.3f, 1.2f, m_Transform);
    }
    void OnDestroy()
    {
        g_Count--;
    }
    protected override void BeforeMove()
    {
        base.BeforeMove();

        m_Levi.SetLeviPos(0);

    }

    protected override void AfterMove()
    {
        base.AfterMove();

        m_Levi.SetLeviPos(1);
    }


    protected override void MoveTable()
    {
        if (m_nType == 0)
        {
            MoveToPlayer();
            SetSprite();
        }
        else if( m_nType == 1 )
        {
            MoveToPositionAndTurn();
            SetSprite();
        }
        else if(m_nType == 2 )
        {
            MoveToPositionAndWait();
            SetSprite();
        }
        else if (m_nType == 3)
        {

        }
    }

    protected override void Impl()
    {

        base.Impl();

        m_Levi.LeviImpl();
    }



    protected override void DestroyImpl()
    {
        base.DestroyImpl();
        m_Levi.DestroyLevi();
    }

    void MoveToPositionAndWait()
    {
        m_vecPos = m_Transform.position;
        // Phase one: the enemy moves along the fixed m_vecDir while slowing down. For example,
        // from 1.07 one full step gives 1.0, and then steps of 0.021 bring it to 0.7 or below in
        // about 15 more frames. After that it records where it stopped and switches to wandering.
        if (m_bTurn == false)
        {
            if (m_Speed > 1.0f)
            {
                m_Speed += m_SpeedVec;
            }
            else if (m_Speed > 0.7)
            {
                m_Speed += m_SpeedVec * 0.3f;
            }
            else
            {
                m_vecDefault = m_Transform.position;
                m_bTurn = true;
            }
            m_vecPos.Set(m_vecPos.x + (m_vecDir * (m_FrameRate * m_Speed)).x,
                        m_vecPos.y + (m_vecDir * (m_FrameRate * m_Speed)).y, 0);
            m_Transform.position = m_vecPos;
        }
        else
        {
            if (m_bCheckTurn == false)
            {
                m_bCheckTurn = true;
                m_nTempAngle = 1;
                // The new target is a random point within 0.5 of the stop point. The stop point
                // then moves 0.5 lower, so each later target sits a little further down.
                m_vecDest.Set(m_vecDefault.x + UnityEngine.Random.Range(-0.5f, 0.5f), m_vecDefault.y + UnityEngine.Random.Range(-0.5f, 0.5f), 0);
                    m_vecDefault.y -= 0.5f;
            }

            // m_Speed is no longer changed in this phase, so wandering keeps the slow speed the
            // enemy stopped at.
            CUtil.MoveHoming(ref m_vecPos, ref m_vecDir, m_vecDest, m_FrameRate * m_Speed, m_nTempAngle, false);
            m_nTempAngle++;
            if (m_nTempAngle > 20)
            {
                m_nTempAngle = 20;
            }
            m_Transform.position = m_vecPos;

            float distance = CUtil.DistanceNoSqrt(m_vecDest.x, m_vecDest.y, m_vecPos.x, m_vecPos.y);
            // Once the enemy is within this DistanceNoSqrt threshold of the target, clearing the
            // flag makes the next frame pick a fresh target.
            if (distance < 0.1f)
            {
                m_bCheckTurn = false;
            }

        }
    }

    void MoveToPositionAndTurn()
    {
        m_vecPos = m_Transform.position;

        // Same slow-down rule as MoveToPositionAndWait. The difference is what happens after the
        // enemy stops.
        if (m_bTurn == false)
        {
            if (m_Speed > 1.0f)
            {
                m_Speed += m_SpeedVec;
            }
            else if (m_Speed > 0.7)
            {
                m_Speed += m_SpeedVec * 0.3f;
            }
            else
            {
                m_bTurn = true;
            }
            m_vecPos.Set(m_vecPos.x + (m_vecDir * (m_FrameRate * m_Speed)).x,
                        m_vecPos.y + (m_vecDir * (m_FrameRate * m_Speed)).y, 0);
            m_Transform.position = m_vecPos;
        }
        else
        {
            if (m_bCheckTurn == false)
            {
                // This runs only once: the destination moves 10 units up, so the enemy climbs away
                // past its start point.
                m_vecDest.y += 10;
                m_bCheckTurn = true;
            }
            // On the way out the speed grows by 0.07 every frame, with no upper limit here.
            m_Speed += 0.07f;

            m_vecPos = m_Transform.position;
            CUtil.MoveHoming(ref m_vecPos, ref m_vecDir, m_vecDest, m_FrameRate * m_Speed, -5.0f, m_bDirectMove);
            m_Transform.position = m_vecPos;

            float distance = CUtil.DistanceNoSqrt(m_vecDest.x, m_vecDest.y, m_vecPos.x, m_vecPos.y);
            // Near the raised destination m_bDirectMove is set, and it is passed to MoveHoming
            // from then on. Nothing in this class clears it again.
            if (distance < 0.5f)
            {
                m_bDirectMove = true;
            }
        }
    }

    void MoveToPlayer()
    {
        m_vecPos = m_Transform.position;

        // m_fVelocity is added every frame, so speed grows linearly. For example, 3.0 with a
        // velocity of 0.01 becomes 3.6 after 60 frames.
        m_Speed += m_fVelocity;

        CUtil.MoveHoming(ref m_vecPos, ref m_vecDir, m_Player.position, m_FrameRate * m_Speed, m_Angle, m_bDirectMove);
        m_Transform.position = m_vecPos;

        // While the player is in stealth, homing switches to m_bDirectMove, and the flag stays set
        // after stealth ends.
        if (m_bDirectMove == false)
        {
            if (CGameSystem.Instance.m_Fighter1P.IsStealth() == true)
            {
                m_bDirectMove = true;
            }
        }

        // Coming within the DistanceNoSqrt threshold of 0.5 also sets m_bDirectMove for good.
        float distance = CUtil.DistanceNoSqrt(m_Player.position.x, m_Player.position.y, m_vecPos.x, m_vecPos.y);
        if (distance < 0.5f)
        {
            m_bDirectMove = true;
        }

    }

    void SetSprite()
    {

        float angle = CUtil.Angle(m_vecDir);
        // Turns the heading into a direction block. For example, an angle of 90 gives 90 × 0.0888
        // = 7.99, which truncates to block 7. Each block holds 4 frames.
        int index = (int)(angle * 0.0888f);
        // The frame number is the block start plus the current ping-pong step. Block 7 at step 3
        // gives 7 × 4 + 3 = 31.
        m_Animator.SetFrame(index * 4 + g_SpriteVec[m_EnemyInfoList[0].m_SpriteVec]);
        m_EnemyInfoList[0].m_SpriteVec++;
        // The step counter lives in m_EnemyInfoList[0] and wraps at 6, the length of g_SpriteVec.
        m_EnemyInfoList[0].m_SpriteVec %= g_SpriteVec.Length;

    }
}
