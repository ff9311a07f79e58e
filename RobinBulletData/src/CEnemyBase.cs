/*
 * Unity base component for enemies. Awake fills health and amber values from the static enemy
 * table, keyed by object name, and scales health. A subclass calls InitEnemy, which prepares
 * shooters, sprite sorting and the collider, and registers the enemy in the shared enemyList. Each
 * Loop call then works out the movement direction, starts the shooter for the current stage,
 * destroys enemies that are out of bounds, and runs the virtual hooks around the packed move-table
 * interpreter. Damage goes OnDamaged → EnemyDie → DestroyEnemy, except for multiplayer bosses,
 * whose damage is batched to the server. Call SetDefaultData before InitEnemy so the move table is
 * present when it is scanned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
public class CEnemyBase : MonoBehaviour
{
    #region 적 기본 속성 변수
    
    public bool IsBoss = false;

    /// <summary>
    /// Three health segments; Awake sums them into m_nHealth.
    /// </summary>
    public int[] m_nHealthStep = new int[3];

    public AudioClip[] m_AudioClipAppear = null;

    public AudioClip[] m_AudioClipStep1 = null;

    public AudioClip[] m_AudioClipStep2 = null;

    public AudioClip[] m_AudioClipDie = null;
    
    public Color m_DamagedColorDefault = new Color(1, 1, 0, 1);

    public Color m_DamagedColorDangerous = new Color(1, 0, 0, 1);

    public GameObject m_Zangai = null;

    /// <summary>
    /// One entry per child sprite, built by SetEnemySpriteInfo; SetEnemyTransform fills missing
    /// object and transform links from each entry's sprite, and FindSpriteByName searches it.
    /// </summary>
    public CEnemyInfo[] m_EnemyInfoList = null;

    public GameObject[] m_OpeningEffect = null;

    public GameObject[] m_Explosion = null;

    public int m_nScore = 0;

    public int m_nHealth = 0;

    public int m_nFever = 0;

    public int m_nHealthDangerous = 0;
    
    public Transform m_ZangaiTargetTransform = null;

    public int m_nAmberSkyBig = 0;

    public int m_nAmberSkySmall = 0;

    public int m_nAmberGroundBig = 0;

    public int m_nAmberGroundSmall = 0;

    public int[] m_nBossAmberSmall = new int[3];

    public int[] m_nBossAmberBig = new int[3];

    public int[] m_nAmberVariable = new int[3];

    public float m_fBulletVelocity = 0;
    #endregion

    #region I/O
    protected GameObject m_GameObject;
    public Transform m_Transform;
    protected Transform m_Player;
    public uint m_nPostData = 0;
    /// <summary>
    /// Packed move commands: bits 25 and up select the function, bits 16–24 hold a 0–511 direction,
    /// and the low 16 bits hold a count or argument. The entry 0xFFFFFFFF ends the table.
    /// </summary>
    protected uint[] m_MoveTable = null;
    public int m_nZOrder = 0;
    public bool m_bReverseMove = false;
    #endregion

    #region Variable
    protected tk2dSprite[] m_SpriteList = null;
    protected float m_FrameRate;
    /// <summary>
    /// When false, Loop skips the hooks and the move table entirely; InitEnemy sets it from its
    /// bLoop argument.
    /// </summary>
    private bool m_bCheckImpl = true;
    protected int m_nFlyLayerID = -1;
    protected int m_nMinZorder = 0;
    protected int m_nMaxZorder = 0;
    /// <summary>
    /// Smallest original sorting order among child sprites; InitEnemy starts it at 9999 so the
    /// first sprite always replaces it.
    /// </summary>
    protected int m_nDefaultMinZorder;
    protected int m_nDefaultZOrder = 0;
    public Collider2D m_Collider = null;
    protected CEnemyShooter[] m_enemyShooter = null;
    protected bool m_bAttackShooter = true;
    /// <summary>
    /// Horizontal limit; Loop destroys the enemy past ±this value when moving outward, or past
    /// twice this value in any case.
    /// </summary>
    protected float m_fDestroyPosX = 4.5f;
    protected float m_fDestroyPos = -6.4f;
    public float m_fDestroyPosTop = 8.0f;
    /// <summary>
    /// Zero makes WaitDestroyEnemy destroy at once; any other value is a delay in seconds before
    /// destruction.
    /// </summary>
    protected float m_fWaitDestroyTime = 0;
    public bool m_bDestroyBullet = false;
    protected bool m_bAppearMaxPower = false;

    public Vector3 m_vecEnemyDir;
    public float m_fEnemyDir;
    /// <summary>
    /// Position from the previous Loop call, used to derive m_vecEnemyDir.
    /// </summary>
    private Vector3 m_vecBef;

    private Vector3 m_vecExplosionPosition;
    #endregion

    #region 이동 관련 변수
    public int m_Dir = 0;
    public int m_Func = 0;
    /// <summary>
    /// Speed set only by move function 4; it scales each step in MoveDirection.
    /// </summary>
    private int m_Spd = 0;
    /// <summary>
    /// Frames left before MoveTable reads the next commands; it is decremented once per MoveTable
    /// call.
    /// </summary>
    protected int m_MoveCnt = 0;
    public GROUND_CONSTANT.MOVELIST m_MoveFunc = GROUND_CONSTANT.MOVELIST.MLSTOP;
    protected bool m_bDie = false;
    /// <summary>
    /// Cleared when a function 2 or 3 command has a zero count; after that, MoveTable only calls
    /// MoveDirection and never reads further commands.
    /// </summary>
    private bool m_bMoveEnable = true;
    /// <summary>
    /// Index of the next move command; it starts at 1, so stepping begins after entry 0.
    /// </summary>
    private int m_lMovedataP = 1;
    private Vector2 lDirection = Vector2.zero;
    private Vector3 m_DestPosition = Vector3.zero;

    float angleValue = 0.704501f;
    #endregion

    #region Enemy List
    /// <summary>
    /// Shared by all instances: InitEnemy adds each enemy and DestroyEnemy removes it together with
    /// any child enemies.
    /// </summary>
    public static List<CEnemyBase> enemyList = new List<CEnemyBase>();
    #endregion

    #region Static Variable
    private static string g_strEnemyTag = "enemy";
    private static string g_strEnemyFlyTag = "enemyFly";
    private static string g_strStaticEnemyInfoTable = "static_InGameEnemyData";
    #endregion

    #region 적 초기화 함수
    /// <summary>
    /// Resets death state, makes sure the per-step arrays have three slots, and outside development
    /// mode overwrites stats from the static table before summing health.
    /// </summary>
    void Awake()
    {
        m_bDie = false;

        // Serialized arrays can arrive empty; these are recreated so indices 0 to 2 are valid
        // below.
        if (m_nHealthStep.Length == 0)
            m_nHealthStep = new int[3];

        if (m_nBossAmberSmall.Length == 0)
            m_nBossAmberSmall = new int[3];

        if (m_nBossAmberBig.Length == 0)
            m_nBossAmberBig = new int[3];

        if (m_nAmberVariable.Length == 0)
            m_nAmberVariable = new int[3];

        // 디버그 모드에서는 사용하지 않는다.
        if (!Singleton<CGameData>.Instance.m_bDevelopmentMode)
        {
            // 에너미 기본 데이터 로드
            name = name.Replace("(Clone)", string.Empty);

            // hp 설정.
            m_nHealthStep[0] = BP2Net.Instance.baseData[g_strStaticEnemyInfoTable][name]["hp1"].AsInt;
            // Rows are looked up by the object name with "(Clone)" removed, so instantiated copies
            // read the row for their prefab's name.
            m_nHealthStep[1] = BP2Net.Instance.baseData[g_strStaticEnemyInfoTable][name]["hp2"].AsInt;
            m_nHealthStep[2] = BP2Net.Instance.baseData[g_strStaticEnemyInfoTable][name]["hp3"].AsInt;

            // 앰버 설정.
            m_nScore = BP2Net.Instance.baseData[g_strStaticEnemyInfoTable][name]["score"].AsInt;
            m_nAmberSkySmall = BP2Net.Instance.baseData[g_strStaticEnemyInfoTable][name]["amberAirSmall"].AsInt;
            m_nAmberSkyBig = BP2Net.Instance.baseData[g_strStaticEnemyInfoTable][name]["amberAirBig"].AsInt;
            m_nAmberGroundSmall = BP2Net.Instance.baseData[g_strStaticEnemyInfoTable][name]["amberGroundSmall"].AsInt;
            m_nAmberGroundBig = BP2Net.Instance.baseData[g_strStaticEnemyInfoTable][name]["amberGroundBig"].AsInt;

            m_nBossAmberSmall[0] = BP2Net.Instance.baseData[g_strStaticEnemyInfoTable][name]["bossAmberSmall1"].AsInt;
            m_nBossAmberSmall[1] = BP2Net.Instance.baseData[g_strStaticEnemyInfoTable][name]["bossAmberSmall2"].AsInt;
            m_nBossAmberSmall[2] = BP2Net.Instance.baseData[g_strStaticEnemyInfoTable][name]["bossAmberSmall3"].AsInt;

            m_nBossAmberBig[0] = BP2Net.Instance.baseData[g_strStaticEnemyInfoTable][name]["bossAmberBig1"].AsInt;
            m_nBossAmberBig[1] = BP2Net.Instance.baseData[g_strStaticEnemyInfoTable][name]["bossAmberBig2"].AsInt;
            m_nBossAmberBig[2] = BP2Net.Instance.baseData[g_strStaticEnemyInfoTable][name]["bossAmberBig3"].AsInt;
            
            m_nAmberVariable[0] = BP2Net.Instance.baseData[g_strStaticEnemyInfoTable][name]["amberVariable1"].AsInt;
            m_nAmberVariable[1] = BP2Net.Instance.baseData[g_strStaticEnemyInfoTable][name]["amberVariable2"].AsInt;
            m_nAmberVariable[2] = BP2Net.Instance.baseData[g_strStaticEnemyInfoTable][name]["amberVariable3"].AsInt;

            //레벨 보정.
            m_nHealthStep[0] = (int)(m_nHealthStep[0] * Singleton<CGameData>.Instance.m_fLevelEnemyHPRate * Singleton<CGameData>.Instance.m_fRoundEnemyHPRate[CGameSystem.Instance.m_nStageLevel <= 4 ? CGameSystem.Instance.m_nStageLevel : 4]);
            // Each step is multiplied by the level rate and by the round rate for the stage level,
            // clamped to index 4, then truncated: hp 100 × 1.5 × 1.2 gives 180.
            m_nHealthStep[1] = (int)(m_nHealthStep[1] * Singleton<CGameData>.Instance.m_fLevelEnemyHPRate * Singleton<CGameData>.Instance.m_fRoundEnemyHPRate[CGameSystem.Instance.m_nStageLevel <= 4 ? CGameSystem.Instance.m_nStageLevel : 4]);
            m_nHealthStep[2] = (int)(m_nHealthStep[2] * Singleton<CGameData>.Instance.m_fLevelEnemyHPRate * Singleton<CGameData>.Instance.m_fRoundEnemyHPRate[CGameSystem.Instance.m_nStageLevel <= 4 ? CGameSystem.Instance.m_nStageLevel : 4]); 
        }

        // Total health is the sum of the three steps, e.g. 180 + 120 + 60 = 360.
        m_nHealth = m_nHealthStep[0] + m_nHealthStep[1] + m_nHealthStep[2];

        m_fWaitDestroyTime = 0.0f;
    }
    #endregion

    #region 에너미 초기화.
    protected void InitEnemy()
    {
        // Default setup: looping enabled, sort-order offset 5, object count 0.
        InitEnemy(5, 0);
    }
    #endregion

    public virtual void ShooterDirection(int nPositionIndex, int nAngle)
    {
    }

    public virtual void ShooterDirection(int nPositionIndex, ref Vector2 dir)
    {
    }

    protected virtual void DestroyImpl()
    {
    }

    public virtual void StartAttack(int nBulletPatternIndex, int nAttackPosition)
    {
    }

    public virtual void EndAttack(int nBulletPatternIndex, int nAttackPosition)
    {
    }

    #region 적 초기화
    /// <summary>
    /// Main setup. It caches transforms and the player, disables all shooters, shifts sprite
    /// sorting orders, registers the enemy, adds a physics body when needed, and decides from the
    /// move table whether shooting starts enabled.
    /// </summary>
    protected void InitEnemy(bool bLoop, int nAddZOrder, int nObjectCount)
    {
        IsBoss = false;

        m_Transform = transform;

        if (m_ZangaiTargetTransform == null)
            m_ZangaiTargetTransform = m_Transform;

        m_GameObject = gameObject;

        m_bAttackShooter = true;

        // 슈터 찾기
        m_enemyShooter = GetComponents<CEnemyShooter>();

        // All shooters start disabled; Loop enables exactly one of them, chosen by stage level.
        for (int IDX = 0; IDX < m_enemyShooter.Length; IDX++)
            m_enemyShooter[IDX].enabled = false;

        // An object already tagged "enemyFly" keeps its tag; any other object is tagged "enemy".
        if (m_GameObject.CompareTag(g_strEnemyFlyTag) == false)
            m_GameObject.tag = g_strEnemyTag;

        m_nDefaultZOrder = m_nZOrder + nAddZOrder;
        m_Player = CGameSystem.Instance.m_Fighter1P.m_Transform;
        m_SpriteList = GetComponentsInChildren<tk2dSprite>();
        m_nMinZorder = 0;
        m_nDefaultMinZorder = 9999;
        m_nMaxZorder = 0;
        for (int IDX = 0; IDX < m_SpriteList.Length; IDX++)
        {
            m_SpriteList[IDX].renderer.castShadows = false;
            m_SpriteList[IDX].renderer.receiveShadows = false;

            if (m_nFlyLayerID != -1)
                m_SpriteList[IDX].renderer.sortingLayerName = FlyLayer.g_strFlyLayer[m_nFlyLayerID];

            // Min and max are taken from the sprite's original order, before the shift below is
            // added.
            if (m_nDefaultMinZorder > m_SpriteList[IDX].SortingOrder)
                m_nDefaultMinZorder = m_SpriteList[IDX].SortingOrder;

            if (m_nMaxZorder < m_SpriteList[IDX].SortingOrder)
                m_nMaxZorder = m_SpriteList[IDX].SortingOrder;

            // Example: a sprite at order 2 with m_nDefaultZOrder 5 and nObjectCount 0 ends at 2 +
            // 5 + 0 + 1 = 8.
            m_SpriteList[IDX].SortingOrder += (m_nDefaultZOrder + nObjectCount + 1);
        }
        // Offset plus the smallest original order, e.g. 5 + 0 = 5 for a sprite set starting at 0.
        m_nMinZorder = m_nDefaultZOrder + m_nDefaultMinZorder;

        m_bCheckImpl = bLoop;
        m_FrameRate = 0.033333335f;

        enemyList.Add(this);

        if (m_Collider == null)
            m_Collider = GetComponentInChildren<Collider2D>();

        // A zero-gravity Rigidbody2D is added to a collider that has none, so it takes part in 2D
        // physics contacts without falling.
        if (m_Collider != null && m_Collider.gameObject != null && m_Collider.rigidbody2D == null)
        {
            Rigidbody2D rigidBody2D = m_Collider.gameObject.AddComponent<Rigidbody2D>();
            rigidBody2D.gravityScale = 0;
        }

        m_fBulletVelocity = 0.0f;

        SetEnemyTransform();

        // Every entry is scanned, including entry 0, which MoveTable's stepping skips.
        if (m_MoveTable != null)
        {
            for (int IDX = 0; IDX < m_MoveTable.Length; IDX++)
            {
                uint nData = m_MoveTable[IDX];
                uint nFunc = nData >> 25;
                uint nMoveInfo = nData & 0xffff;

                // A function 5 or 6 command that later turns attacks on (argument 1) means the
                // enemy starts with shooting off.
                if (nFunc == 5 || nFunc == 6)
                {
                    if (nMoveInfo == 1)
                        m_bAttackShooter = false;
                }

            }
        }
        // Seeding the previous position makes the first Loop direction zero instead of a jump from
        // the origin.
        m_vecBef = m_Transform.position;
    }

    private void SetEnemyTransform()
    {
        // Loops over m_EnemyInfoList, so that list must already be assigned when InitEnemy runs.
        for (int IDX = 0; IDX < m_EnemyInfoList.Length; IDX++)
        {
            if (m_EnemyInfoList[IDX].m_thisGameObject == null && m_EnemyInfoList[IDX].m_Sprite != null)
                m_EnemyInfoList[IDX].m_thisGameObject = m_EnemyInfoList[IDX].m_Sprite.gameObject;

            if (m_EnemyInfoList[IDX].m_Transform == null && m_EnemyInfoList[IDX].m_Sprite != null)
                m_EnemyInfoList[IDX].m_Transform = m_EnemyInfoList[IDX].m_Sprite.transform;
        }
    }

    protected void InitEnemy(int nAddZOrder, int nObjectCountOrder)
    {
        InitEnemy(true, nAddZOrder, nObjectCountOrder);
    }
    #endregion

    #region 에너미 루프 함수.
    /// <summary>
    /// Sets the loop.
    /// </summary>
    public void Loop()
    {
        // 몹의 이동방향 설정.
        m_vecEnemyDir = m_vecBef - m_Transform.position;
        // The vector is previous minus current position, so it points back along the last frame's
        // movement.
        m_fEnemyDir = CUtil.Angle(m_vecEnemyDir);
        m_vecBef = m_Transform.position;

        // 몹의 공격 설정.
        if (m_bAttackShooter)
        {
            // Stage levels 0 and 1 use the shooter at that index, and higher levels use index 2.
            // At least three shooters are required. Checking that the shooter is still disabled
            // makes StartAttack run only once, and the collider must be enabled.
            if (CGameSystem.Instance.m_nStageLevel < 2)
            {
                if (m_Collider != null && m_Collider.enabled && m_enemyShooter != null && m_enemyShooter.Length >= 3 && m_enemyShooter[CGameSystem.Instance.m_nStageLevel].enabled == false)
                {
                    m_enemyShooter[CGameSystem.Instance.m_nStageLevel].enabled = true;
                    m_enemyShooter[CGameSystem.Instance.m_nStageLevel].StartAttack();
                }
            }
            else
                if (m_Collider != null && m_Collider.enabled && m_enemyShooter != null && m_enemyShooter.Length >= 3 && m_enemyShooter[2].enabled == false)
            {
                m_enemyShooter[2].enabled = true;
                m_enemyShooter[2].StartAttack();
            }
        }

        // 오브젝트 소멸 조건체크.
        if (m_Transform.position.x < -m_fDestroyPosX && lDirection.x < 0f ||
          m_Transform.position.x > m_fDestroyPosX && lDirection.x > 0 ||
          lDirection.y > 0f && m_Transform.position.y > 10.0f ||
          m_Transform.position.y < m_fDestroyPos || m_Transform.position.y > m_fDestroyPosTop ||
          m_Transform.position.x < -m_fDestroyPosX * 2 || m_Transform.position.x > m_fDestroyPosX * 2)
        {
            // Unity's Destroy takes effect after the current frame, so the hooks below still run
            // in this call.
            DestroyEnemy();
        }

        // 체크 계산 함수 처리
        if (m_bCheckImpl == true)
        {
            // Order per frame: BeforeMove, move table, sprite update for m_Dir, AfterMove, Impl.
            BeforeMove();

            // 몹의 이동 반경 설정.
            if (m_MoveTable != null)
                MoveTable();
           
            // 몹의 이미지 업데이트.
            SetAniSprite(m_Dir);

            AfterMove();

            Impl();

            // Records the function of the last command read, as the move-list enum.
            m_MoveFunc = (GROUND_CONSTANT.MOVELIST)m_Func;
        }
    }

    private IEnumerator Loop(float frameRate)
    {
        while (true)
        {
            // Timed variant of Loop: it uses a fixed top bound of 10 and skips the double-width
            // horizontal check and the shooter logic.
            yield return new WaitForSeconds(frameRate);          

            // 오브젝트 소멸 조건체크.
            if (m_Transform.position.x < -m_fDestroyPosX && lDirection.x < 0f ||
              m_Transform.position.x > m_fDestroyPosX && lDirection.x > 0 ||
              lDirection.y > 0f && m_Transform.position.y > 10.0f ||
              m_Transform.position.y < m_fDestroyPos || m_Transform.position.y > 10.0f)
            {
                DestroyEnemy();
            }

            // 체크 계산 함수 처리
            if (m_bCheckImpl == true)
            {
                BeforeMove();

                // 몹의 이동 반경 설정.
                if (m_MoveTable != null)
                    MoveTable();

                // 몹의 이미지 업데이트.
                SetAniSprite(m_Dir);

                AfterMove();

                Impl();

                m_MoveFunc = (GROUND_CONSTANT.MOVELIST)m_Func;
            }
        }
    }

    protected virtual void AfterMove()
    {
    }

    protected virtual void BeforeMove()
    {
    }
    #endregion

    #region 적 파괴 처리 함수
    /// <summary>
    /// Awards score and kill count to 1P only if that fighter is alive. It adds m_nAmberVariable[0]
    /// to the big or small sky amber, depending on the killing fighter's CheckAmber. It then clears
    /// bullets for bosses, spawns the item, wreck and explosions, plays death sounds and shows the
    /// amber.
    /// </summary>
    protected virtual void EnemyDie(CFighter.PLAYER_TYPE playerType)
    {
        // 점수 증가.
        if (playerType == CFighter.PLAYER_TYPE.PLAYER_1P)
        {
            if (CGameSystem.Instance.m_Fighter1P.m_bAlive)
            {
                CGameSystem.Instance.m_Fighter1P.m_PlayerUIData.AddScore(m_nScore);

                Singleton<CGameData>.Instance.m_1P.AddKillCount();
            }

            // 앰버 데이터 처리.
            if (CGameSystem.Instance.m_Fighter1P.CheckAmber())
                m_nAmberSkyBig += m_nAmberVariable[0];
            else
                m_nAmberSkySmall += m_nAmberVariable[0];
        }
        else
        {
            // 앰버 데이터 처리.
            if (CGameSystem.Instance.m_Fighter2P.CheckAmber())
                m_nAmberSkyBig += m_nAmberVariable[0];
            else
                m_nAmberSkySmall += m_nAmberVariable[0];
        }

        // 보스 처리.
        if (IsBoss) CGameSystem.Instance.DestroyAllBullet(true);
        
        // 총알 제거
        if (m_bDestroyBullet)
            CGameSystem.Instance.DestroyAllBullet(true);

        // 맥스 아이템 생성.
        if (m_bAppearMaxPower)
        {
            item_power ItemPower = (item_power)Instantiate(CGameSystem.Instance.m_ItemPrefab, m_Transform.position, CGameSystem.Instance.m_ItemPrefab.transform.rotation);
            // The spawned item is given type 3.
            ItemPower.m_nType = 3;
        }

        // 잔해 이미지 생성
        if (m_Zangai != null)
        {
            // The wreck spawns at the enemy position; when the enemy has a parent, it joins that
            // parent and is sorted one above the enemy's lowest layer.
            GameObject Zangai = (GameObject)Instantiate(m_Zangai, m_Transform.position, m_Zangai.transform.rotation);

            if (m_Transform.parent != null)
            {
                Zangai.transform.parent = m_Transform.parent;
                tk2dSprite Sprite = Zangai.GetComponent<tk2dSprite>();
                Sprite.SortingOrder = m_nDefaultZOrder + 1 + m_nDefaultMinZorder;
            }
        }

        if (m_Explosion != null)
        {
            // Explosions spawn at the target transform's position with z forced to 0.
            m_vecExplosionPosition = m_ZangaiTargetTransform.position;
            m_vecExplosionPosition.z = 0;
            for (int IDX = 0; IDX < m_Explosion.Length; IDX++)
            {
                if (m_Transform.parent != null)
                {
                    GameObject ExplosionObject = (GameObject)Instantiate(m_Explosion[IDX], m_vecExplosionPosition, m_Explosion[IDX].transform.rotation);
                    ExplosionObject.transform.parent = m_Transform.parent;
                }
                else
                {
                    Instantiate(m_Explosion[IDX], m_vecExplosionPosition, m_Explosion[IDX].transform.rotation);
                }
            }
        }

        // Each death clip is played at volume 0.7.
        for (int IDX = 0; IDX < m_AudioClipDie.Length; IDX++)
            CGameSystem.Instance.PlayAudio(m_AudioClipDie[IDX], 0.7f);

        // With a parent, amber is placed at the target's offset from its parent's position. It is
        // sorted at +2, one above the wreck's +1.
        if (m_ZangaiTargetTransform.parent != null)
        {
            CGameSystem.Instance.m_AmberManager.Show(m_Transform.parent,
                                                        m_ZangaiTargetTransform.position - m_ZangaiTargetTransform.parent.position, m_nDefaultZOrder + 2 + m_nDefaultMinZorder
                                                        , m_nAmberSkySmall, m_nAmberSkyBig, m_nAmberGroundSmall, m_nAmberGroundBig);
        }
        else
            CGameSystem.Instance.m_AmberManager.Show(null, m_Transform.position, m_nDefaultZOrder + 2 + m_nDefaultMinZorder, m_nAmberSkySmall, m_nAmberSkyBig, m_nAmberGroundSmall, m_nAmberGroundBig);
    }

    /// <summary>
    /// With a nonzero wait, all child colliders are disabled so the enemy can take no more hits,
    /// and destruction is delayed by m_fWaitDestroyTime.
    /// </summary>
    private void WaitDestroyEnemy()
    {
        if (m_fWaitDestroyTime != 0.0f)
        {
            Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
            for (int IDX = 0; IDX < colliders.Length; IDX++)
                colliders[IDX].enabled = false;

            StartCoroutine(WaitDestroyEnemyRoutine());
        }
        else
            DestroyEnemy();
    }

    private IEnumerator WaitDestroyEnemyRoutine()
    {
        yield return new WaitForSeconds(m_fWaitDestroyTime);

        DestroyEnemy();
    }

    /// <summary>
    /// Runs the subclass cleanup first, then unregisters the enemy and its children, ends boss mode
    /// if needed, and destroys the object.
    /// </summary>
    protected void DestroyEnemy()
    {
        DestroyImpl();

        // GetComponentsInChildren also returns this component, so nested enemies and this one
        // leave enemyList together.
        CEnemyBase[] enemys = GetComponentsInChildren<CEnemyBase>();

        for (int IDX = 0; IDX < enemys.Length; IDX++)
        {
            enemyList.Remove(enemys[IDX]);
        }

        enemyList.Remove(this);

        // 보스 체크
        if (IsBoss == true)
        {
            CGameSystem.Instance.IsBoss = false;
            CGameUI.Instance.BossEnd();
        }

        Destroy(gameObject);
    }
    #endregion

    #region 적 이동관련 함수
    /// <summary>
    /// Interprets the move table. While m_MoveCnt counts down, each call moves one step. When it
    /// drops below zero, commands are read from m_lMovedataP until one sets a new duration or
    /// stops. On a frame that reads commands, no movement step is taken.
    /// </summary>
    protected virtual void MoveTable()
    {
        if (m_bMoveEnable)
        {
            m_MoveCnt--;

            if (m_MoveCnt < 0)
            {
                bool bEnable = true;

                // IDX only caps how many commands one call may read at the table length, which
                // stops jump loops; the entry actually read is m_lMovedataP.
                for (int IDX = 0; IDX < m_MoveTable.Length && bEnable; IDX++)
                {
                    uint nData = m_MoveTable[m_lMovedataP];

                    // The end marker sets m_Dir to 1 and stops reading without advancing, so it is
                    // read again next time the counter expires.
                    if (nData == 0xFFFFFFFF)
                    {
                        m_Dir = 1;
                        break;
                    }

                    uint nFunc = nData >> 25;
                    uint nDir = (nData & 0x01ff0000) >> 16;
                    uint nMoveInfo = nData & 0xffff;

                    m_Dir = (int)nDir;
                    m_Func = (int)nFunc;
                    m_MoveCnt = (int)nMoveInfo;

                    /////////////////////////////////////////////////
                    // Dir : 방향, Move : 이동시간

                    if (nFunc == 0)
                    {
                        // Function 0 stops reading without advancing the pointer.
                        bEnable = false;
                    }
                    else if (nFunc == 1)
                    {
                        DestroyEnemy();
                    }
                    else if (nFunc == 2)
                    {
                        nDir += 512;
                        m_MoveCnt = (int)nMoveInfo;

                        if (m_MoveCnt == 0)
                            m_bMoveEnable = false;
                        else
                            m_MoveCnt = (int)(m_MoveCnt * 0.46f);

                        bEnable = false;
                        m_lMovedataP++;
                    }
                    else if (nFunc == 3)
                    {
                        m_Dir = (int)nDir;

                        // Reverse mode mirrors the 0–511 direction: 128 becomes 383.
                        if (m_bReverseMove)
                            m_Dir = 511 - m_Dir;

                        // Function 3 moves for half the stored count: an argument of 40 gives 20
                        // frames.
                        m_MoveCnt = (int)nMoveInfo / 2;

                        if (m_MoveCnt == 0)
                            m_bMoveEnable = false;

                        bEnable = false;
                        m_lMovedataP++;
                    }
                    else if (nFunc == 4)
                    {
                        // Function 4 only sets speed and keeps reading commands in the same call.
                        m_Spd = (int)nMoveInfo;
                        m_Dir &= 0x1ff;
                        m_lMovedataP++;
                    }
                    else if (nFunc == 5)
                    {
                        // Functions 5 and 6 toggle the collider and shooting together: 0 turns
                        // both off, 1 turns both on, and any other value changes nothing.
                        if (nMoveInfo == 0 && m_Collider != null)
                        {
                            m_Collider.enabled = false;
                            m_bAttackShooter = false;
                        }
                        else if (nMoveInfo == 1 && m_Collider != null)
                        {
                            m_bAttackShooter = true;
                            m_Collider.enabled = true;
                        }

                        m_lMovedataP++;
                    }
                    else if (nFunc == 6)
                    {
                        if (nMoveInfo == 0 && m_Collider != null)
                        {
                            m_Collider.enabled = false;
                            m_bAttackShooter = false;
                        }
                        else if (nMoveInfo == 1 && m_Collider != null)
                        {
                            m_bAttackShooter = true;
                            m_Collider.enabled = true;
                        }

                        m_lMovedataP++;
                    }
                    else if (nFunc == 7)
                    {
                        // NullAck : Player의 Null을 받아주는 함수.
                        // Player가 OutOfArea일 때 적의 공격이 멈추는 마지막함수.
                        m_lMovedataP++;

                    }
                    else if (nFunc == 8)
                    {
                        // Function 8 jumps the pointer to the index in its argument; the IDX cap
                        // stops a self-jump from looping forever.
                        m_lMovedataP = (int)nMoveInfo;
                    }
                    else if (nFunc == 9)
                    {
                        m_lMovedataP++;
                    }
                    else if (nFunc == 10)
                    {
                        m_lMovedataP++;
                    }
                    else
                    {
                        // Unknown functions stop reading without advancing.
                        bEnable = false;
                    }
                }
            }
            else
            {
                MoveDirection();
            }
        }
        else
            MoveDirection();
    }

    /// <summary>
    /// Moves only while the current function is 3. The 0–511 direction is scaled into a sine/cosine
    /// table index, and the step is the unit vector × 0.001 × m_Spd / 16 / 25.
    /// </summary>
    protected virtual void MoveDirection()
    {
        if (m_Func == 3)
        {
            // Example: m_Dir 128 × 0.704501 = 90.18, truncated to index 90.
            int dir = (int)((m_Dir) * angleValue);
            lDirection.Set(CUtil.m_SinTable[dir] * 0.001f, CUtil.m_CosTable[dir] * 0.001f);
            m_DestPosition = lDirection * m_Spd / 16 / 25;
            m_Transform.position += m_DestPosition;
        }
    }

    protected virtual void SetAniSprite(int nDirection)
    {
    }

    protected virtual void Impl()
    {
    }

    public void SetReverseMode()
    {
        // Acts only in reverse mode, choosing between two fixed rotations depending on whether the
        // current rotation's y component is nonzero.
        if (m_bReverseMove)
        {
            if (Mathf.Abs(m_Transform.rotation.y) > 0)
                m_Transform.rotation = new Quaternion(0, 180, 0, 0);
            else
                m_Transform.rotation = new Quaternion(0, 0, 0, 0);
        }
    }
    #endregion

    #region 해당 적에 대한 테이블.
    /// <summary>
    /// Stores the spawn data that InitEnemy reads. The move table must be set before InitEnemy,
    /// because InitEnemy scans it.
    /// </summary>
    public void SetDefaultData(uint[] moveTable, int zOrder, bool bReverse, uint nPostData)
    {
        m_nZOrder = zOrder;
        m_MoveTable = moveTable;
        m_bReverseMove = bReverse;
        m_nPostData = nPostData;
    }
    #endregion

    #region 스프라이트 정보
    /// <summary>
    /// Rebuilds m_EnemyInfoList from the child sprites, recording each one's current sprite ID and
    /// its frame count from GetSpriteLength.
    /// </summary>
    public bool SetEnemySpriteInfo()
    {
        tk2dSprite[] sprite = GetComponentsInChildren<tk2dSprite>();
        m_EnemyInfoList = new CEnemyInfo[sprite.Length];

        for (int nIDX = 0; nIDX < sprite.Length; nIDX++)
        {
            m_EnemyInfoList[nIDX] = new CEnemyInfo();
            m_EnemyInfoList[nIDX].m_Sprite = sprite[nIDX];
			m_EnemyInfoList[nIDX].m_SpriteID = sprite[nIDX].GetSpriteIdByName( sprite[nIDX].CurrentSprite.name );
            m_EnemyInfoList[nIDX].m_SpriteLength = GetSpriteLength(m_EnemyInfoList[nIDX].m_Sprite, m_EnemyInfoList[nIDX].m_SpriteID, sprite[nIDX].CurrentSprite.name);
        }

        return true;
    }
    #endregion

    #region 데미지.
    public virtual void OnDamaged(int nDamage, CFighter.PLAYER_TYPE playerType)
    {
        // In multiplayer, boss damage never lowers local health: 1P damage is added to a batch
        // while m_bStageEndRS is set, and the kill arrives through BossDie.
        if (IsBoss && CCarrier.Instance.State() == CCarrier.STATE.INGAME_MULTI_PLAY)
        {
            if (playerType == CFighter.PLAYER_TYPE.PLAYER_1P && CGameSystem.Instance.m_bStageEndRS)
            {
                // The batching coroutine is started only on the first such hit.
                if (!m_bSendDamage)
                {
                    StartCoroutine(SendDamage());
                    m_bSendDamage = true;
                }

                m_nAddedDamage += nDamage;
            }
        }
        else
        {
            m_nHealth -= nDamage;

            // Death needs health below zero: health 10 hit for 10 survives at 0, and the next hit
            // kills. m_bDie stops EnemyDie from running twice.
            if (!m_bDie && m_nHealth < 0)
            {
                m_bDie = true;

                EnemyDie(playerType);

                DestroyEnemy();
            }
        }
    }

    private bool m_bSendDamage = false;
    private int m_nAddedDamage = 0;

    IEnumerator SendDamage()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.3f);

            // Every 0.3 s the batched total is sent, even when it is zero. The byte is 0 for
            // stages up to 4 and 1 above that, and the batch is then reset.
            BP2NetClient.Instance.BossHPDecrease((uint)m_nAddedDamage, (byte)(Singleton<CGameData>.Instance.m_nStage <= 4 ? 0 : 1));

            m_nAddedDamage = 0;
        }
    }

    // 서버에서 kill을 보냈을때 패킷으로 판매한다.
    public void BossDie()
    {
        // Rewards are always credited as a 1P kill.
        EnemyDie(CFighter.PLAYER_TYPE.PLAYER_1P);
        DestroyEnemy();
    }

    public void SetSpriteLayer()
    {
        tk2dSprite[] Sprites = GetComponentsInChildren<tk2dSprite>();
        for (int nIDX = 0; nIDX < Sprites.Length; nIDX++)
        {
            // Every child sprite is moved to the "Fly_1" sorting layer.
            Sprites[nIDX].renderer.sortingLayerName = "Fly_1";
        }
    }

    #region 이름으로 에너미 찾기.
    /// <summary>
    /// Returns the index of the first info entry whose sprite object name matches exactly, or -1.
    /// </summary>
    protected int FindSpriteByName(string strObjectName)
    {
        for (int nIDX = 0; nIDX < m_EnemyInfoList.Length; nIDX++)
        {
            if (m_EnemyInfoList[nIDX].m_Sprite.name.Equals(strObjectName))
                return nIDX;
        }

        return -1;
    }
    #endregion

    #region 스프라이트 개수 조sl하기
    /* 스프라이트 이름의 끝수가 숫자일 경우, nStartSpriteID와 연결되는 spriteIdList에 id값을 설정한다. */
    protected void SetSpriteID(tk2dSprite sprite, int nStartSpriteID, string strSpriteName, int[] spriteIdList)
    {
        // Splits the name into a prefix and a trailing number, then fills spriteIdList with the
        // IDs of consecutive numbered sprites, e.g. "boss_05", "boss_06". spriteIdList must be
        // long enough for every frame found.
        int nIndex = 0;
        // 대소문자 구별없이 접근.
        string strLowerSpriteName = strSpriteName.ToLower();

        // 문자열 길이만큼 처리.
        int nCharAsIntParse;
        int nTrimPos = 0;
        int nTrimLen = 0;
        // 숫자인 부분을 찾는다.
        for (int nIDX = strLowerSpriteName.Length - 1; nIDX >= 0; nIDX--)
        {
            // The scan stops at the last non-digit character. If every character is a digit,
            // nTrimPos stays 0, so "123" splits into "1" and "23".
            if (int.TryParse(strLowerSpriteName[nIDX] + string.Empty, out nCharAsIntParse) == false)
            {
                nTrimPos = nIDX;
                break;
            }
        }
        // 길이를 구한다.
        nTrimLen = strLowerSpriteName.Length - (nTrimPos + 1);
        // 숫자가 아닌 부분을 tag로 잡는다.
        string strTag = strSpriteName.Substring(0, nTrimPos + 1);
        // 숫자 부분을 num로 잡는다.
        string strNum = strSpriteName.Substring(nTrimPos + 1, nTrimLen);

        if (nTrimLen > 0)
        {
            string strFindName = string.Empty;
            int nFindTemp;

            while (true)
            {
                strFindName = GetFindName(strTag, strNum, nTrimLen, nIndex);
                nFindTemp = sprite.GetSpriteIdByName(strFindName);
                // An ID of 0 is treated as "not found"; one missing number is tolerated by trying
                // the next one, so a single gap does not end the sequence.
                if (nFindTemp == 0)
                {
                    // 올바르지 못한 계산. 일정 자릿수가 지나면 자릿수가 변할 경우가 있으므로, 원하는 지점으로 나아간다.
                    strFindName = GetFindName(strTag, strNum, nTrimLen, nIndex + 1);
                    nFindTemp = sprite.GetSpriteIdByName(strFindName);
                    if (nFindTemp == 0)
                        break;
                    else
                    {
                        // After a gap, the later frame's ID goes into the current slot, so the
                        // list stays contiguous.
                        spriteIdList[nIndex] = nFindTemp;
                        nIndex++;
                    }
                }
                else
                {
                    spriteIdList[nIndex] = nFindTemp;
                    nIndex++;
                }
            }
        }

        // 최초 스프라이트를 0번째로 설정.
        spriteIdList[0] = sprite.GetSpriteIdByName(strSpriteName);
    }

    /* 스프라이트의 프레임 개수를 구한다. */
    private int GetSpriteLength(tk2dSprite sprite, int nStartSpriteID, string strSpriteName)
    {
        // Counts frames with the same prefix-and-number scheme, returning 1 when the name has no
        // trailing digits. For walk_01, walk_02 and walk_04: 01 and 02 give 2, the gap at 03 finds
        // 04 and adds 2 to give 4, then 05 and 06 are both missing, so the result is 4.
        int nIndex = 0;
        // 대소문자 구별없이 접근.
        string strLowerSpriteName = strSpriteName.ToLower();

        // 문자열 길이만큼 처리.
        int nCharAsIntParse;
        int nTrimPos = 0;
        int nTrimLen = 0;
        // 숫자인 부분을 찾는다.
        for (int nIDX = strLowerSpriteName.Length - 1; nIDX >= 0; nIDX--)
        {
            if (int.TryParse(strLowerSpriteName[nIDX] + string.Empty, out nCharAsIntParse) == false)
            {
                nTrimPos = nIDX;
                break;
            }
        }
        // 길이를 구한다.
        nTrimLen = strLowerSpriteName.Length - (nTrimPos + 1);
        // 숫자가 아닌 부분을 tag로 잡는다.
        string strTag = strSpriteName.Substring(0, nTrimPos + 1);
        // 숫자 부분을 num로 잡는다.
        string strNum = strSpriteName.Substring(nTrimPos + 1, nTrimLen);

        if (nTrimLen > 0)
        {
            string strFindName = string.Empty;
            int nFindTemp;

            while (true)
            {
                strFindName = GetFindName(strTag, strNum, nTrimLen, nIndex);
                nFindTemp = sprite.GetSpriteIdByName(strFindName);
                if (nFindTemp == 0)
                {
                    // 올바르지 못한 계산. 일정 자릿수가 지나면 자릿수가 변할 경우가 있으므로, 원하는 지점으로 나아간다.
                    strFindName = GetFindName(strTag, strNum, nTrimLen, nIndex + 1);
                    nFindTemp = sprite.GetSpriteIdByName(strFindName);
                    if (nFindTemp == 0)
                        break;
                    // A gap adds two, counting both the missing number and the one found after it.
                    nIndex++;
                }
                nIndex++;
            }
        }
        else
            return 1;

        return nIndex;
    }

    /// <summary>
    /// Builds prefix + (number + nIndex), zero-padded to the original digit count: "05" with nIndex
    /// 1 gives "06". A number that outgrows its width keeps all its digits ("9" + 1 gives "10").
    /// Widths outside 1–5 return an empty string.
    /// </summary>
    private string GetFindName(string strTag, string strNum, int nNumLength, int nIndex)
    {
        string strFindName = string.Empty;
        switch (nNumLength)
        {
            case 1:
                strFindName = string.Format("{0}{1, 1:0}", strTag, int.Parse(strNum) + nIndex);
                break;
            case 2:
                strFindName = string.Format("{0}{1, 2:00}", strTag, int.Parse(strNum) + nIndex);
                break;
            case 3:
                strFindName = string.Format("{0}{1, 3:000}", strTag, int.Parse(strNum) + nIndex);
                break;
            case 4:
                strFindName = string.Format("{0}{1, 4:0000}", strTag, int.Parse(strNum) + nIndex);
                break;
            case 5:
                strFindName = string.Format("{0}{1, 5:00000}", strTag, int.Parse(strNum) + nIndex);
                break;
        }

        return strFindName;
    }
    #endregion
    #endregion
}
