using UnityEngine;
using RokiBulletData;

/// <summary>
/// ロキの使用するレーザーのコントロールオブジェクトクラス
/// </summary>
public class CRokiLaserControlObject : MonoBehaviour
{
	// ロキの機体
	public CFighter		m_Fighter;

    // トランスフォーム
    public Transform	m_Transform;

	// レーザー本体
	public GameObject	m_This;

	// レーザーのデータ
	public CRokiLaser	m_LaserData;

	// 衝突しているか
	public bool			m_bCollision;
	// 衝突したレーザーの一番後ろのID
	public int			m_nCollisionLaserID;

	// 衝突した敵
	public Collider2D	m_CollisionOther;

	// スプライトを変更するためのインデックス
	private int			m_nLaserIndex;

	/// <summary>
	/// コントロールオブジェクトの初期化
	/// </summary>
	public void Init()
	{
		// Init must run before OnEnable or Update read m_This or m_Transform.
		// CRokiLaserAttack.Init reads m_Transform.
		m_This = gameObject;
		m_Transform = transform;
	}

	/// <summary>
	/// 有効化
	/// </summary>
	private void OnEnable()
	{
		// 衝突しているか
		m_bCollision = false;
		// 最終的なIDの初期化
		m_nCollisionLaserID = 0;

		// レーザーのブロックが作成されているときに
		if(m_LaserData != null)
		{
			// Hides every block that already exists, so a re-enabled laser grows again from block
			// 0 and does not show its last length.
			for(int i = 0; i < m_LaserData.m_LaserBlock.Length; i++)
			{
				// 各ブロックがnullでないならば
				if(m_LaserData.m_LaserBlock[i] != null)
				{
					// 無効化
					m_LaserData.m_LaserBlock[i].m_This.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		// Skips the whole frame when time does not advance, so the laser neither grows nor cycles
		// its sprites while paused.
		if(Time.deltaTime == 0)
		{
			return;
		}

		// ブロックの表示の処理
		SetSprite();

		// ブロックの表示
		if(CGameSystem.Instance.IsUI)
		{
			// 衝突していないならば
			if(!m_bCollision)
			{
				// 表示する数だけ処理
				if(m_nCollisionLaserID < 3)
				{
					// ブロックがnullならば
					if(m_LaserData.m_LaserBlock[m_nCollisionLaserID] == null)
					{
						// ブロックの生成
						m_LaserData.CreateBlock(m_nCollisionLaserID);
					}
					// ブロックが有効になっていないならば
					if(!m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_This.activeSelf)
					{
						// ブロックの有効化
						m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_This.SetActive(true);
					}

					// エフェクトの座標を更新
					SetHeadPos();

					// ブロック番号を進める
					m_nCollisionLaserID++;
				}
			}
		}
		// 衝突していないならば
		else if(!m_bCollision)
		{
			// 表示する数だけ処理
			if(m_nCollisionLaserID < m_LaserData.m_LaserBlock.Length - 1)
			{
				// ブロックがnullならば
				if(m_LaserData.m_LaserBlock[m_nCollisionLaserID] == null)
				{
					// ブロックの生成
					m_LaserData.CreateBlock(m_nCollisionLaserID);
				}
				// ブロックが有効になっていないならば
				if(!m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_This.activeSelf)
				{
					// ブロックの有効化
					m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_This.SetActive(true);
				}
				// エフェクトの座標を更新
				SetHeadPos();
				
				// ブロック番号を進める
				m_nCollisionLaserID++;
			}
		}

		// 衝突している状態で当たった敵がなくなったら
		if(m_CollisionOther == null
		   || !m_CollisionOther.collider2D.enabled
		   || !m_CollisionOther.gameObject.activeSelf
		   || m_CollisionOther.collider2D == null
		   || !m_CollisionOther.collider2D)
		{
			// 衝突の解除
			m_bCollision = false;
			// Letting go of the target while m_nCollisionLaserID keeps its value means the laser
			// goes on growing from that block in the next frame.
			m_CollisionOther = null;
		}
	}

	/// <summary>
	/// エフェクトの座標を最新の座標にする
	/// </summary>
	private void SetHeadPos()
	{
		// Puts the hit effect on the block at m_nCollisionLaserID. Update calls this before the ID
		// is incremented, so the effect sits on the block just shown.
		m_LaserData.m_CollisionEffectData.m_CollisionEffect.transform.position = m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_Transform.position;
	}

	/// <summary>
	/// スプライトを変更
	/// </summary>
	private void SetSprite()
	{
		// Sprite cycling: block i takes the sprite of block (m_nLaserIndex + i) % Length. With
		// Length 30 and index 29, block 0 takes block 29's sprite and block 1 takes block 0's, so
		// the pattern shifts one block per frame.
		for(int i = 0; i < m_LaserData.m_LaserBlock.Length; i++)
		{
			// 各ブロックと参照先のブロックがnullでないならば
			if(m_LaserData.m_LaserBlock[i] != null
			   && m_LaserData.m_LaserBlock[(m_nLaserIndex + i) % m_LaserData.m_LaserBlock.Length] != null)
			{
				m_LaserData.m_LaserBlock[i].m_Sprite.SetSprite(m_LaserData.m_LaserBlock[(m_nLaserIndex + i) % m_LaserData.m_LaserBlock.Length].m_nSpriteID);
			}
		}

		// インデックスをマイナスする
		m_nLaserIndex--;
		// インデックスが最小値以下になったので
		if(m_nLaserIndex < 0)
		{
			// 最大値にする
			m_nLaserIndex = m_LaserData.m_LaserBlock.Length - 1;
		}
	}

	/// <summary>
	/// 敵との当たり判定に入ったとき
	/// </summary>
	/// <param name='id'>
	/// 衝突したレーザーの一番後ろのID
	/// </param>
	/// <param name='other'>
	/// 当たった敵
	/// </param>
	public void OnCollisionEnemyEnter(int id, Collider2D other)
	{
		// 当たったことをマーク
		m_bCollision = true;
		// 当たったレーザーのブロックを記録して他のレーザーのブロックを見えないようにしておく
		m_nCollisionLaserID = id;
		// Blocks from 0 up to and including the hit block are made and shown, and all blocks
		// beyond it are hidden, so the beam stops at the first enemy.
		for(int i = 0; i < m_LaserData.m_LaserBlock.Length; i++)
		{
			// 現在のIDよりも小さい（敵に触れていない）ならば
			if(i <= m_nCollisionLaserID)
			{
				// ブロックがnullならば
				if(m_LaserData.m_LaserBlock[i] == null)
				{
					// ブロックの生成
					m_LaserData.CreateBlock(i);
				}
				// ブロックが有効になっていないならば
				if(!m_LaserData.m_LaserBlock[i].m_This.activeSelf)
				{
					// ブロックの有効化
					m_LaserData.m_LaserBlock[i].m_This.SetActive(true);
				}
			}
			else
			{
				// ブロックがnullでないならば
				if(m_LaserData.m_LaserBlock[i] != null)
				{
					// レーザーブロックが有効化いしているならば
					if(m_LaserData.m_LaserBlock[i].m_This.activeSelf)
					{
						// ブロックの無効化
						m_LaserData.m_LaserBlock[i].m_This.SetActive(false);
					}
				}
			}
		}

		// 当たった敵を記録
		m_CollisionOther = other;
		// エフェクトの座標を更新
		SetHeadPos();
	}

	/// <summary>
	/// 敵との当たり判定に入っているとき
	/// </summary>
	/// <param name='id'>
	/// 衝突したレーザーの一番後ろのID
	/// </param>
	/// <param name='other'>
	/// 当たった敵
	/// </param>
	public void OnCollisionEnemyStay(int id, Collider2D other)
	{
		// 当たったことをマーク
		m_bCollision = true;
		// 当たったレーザーのブロックを記録して他のレーザーのブロックを見えないようにしておく
		m_nCollisionLaserID = id;
		// Same trimming as on entry, run every frame of contact, so the beam length follows the
		// enemy as it moves.
		for(int i = 0; i < m_LaserData.m_LaserBlock.Length; i++)
		{
			// 現在のIDよりも小さい（敵に触れていない）ならば
			if(i <= m_nCollisionLaserID)
			{
				// ブロックがnullならば
				if(m_LaserData.m_LaserBlock[i] == null)
				{
					// ブロックの生成
					m_LaserData.CreateBlock(i);
				}
				// ブロックが有効になっていないならば
				if(!m_LaserData.m_LaserBlock[i].m_This.activeSelf)
				{
					// ブロックの有効化
					m_LaserData.m_LaserBlock[i].m_This.SetActive(true);
				}
			}
			else
			{
				// ブロックがnullでないならば
				if(m_LaserData.m_LaserBlock[i] != null)
				{
					// レーザーブロックが有効化いしているならば
					if(m_LaserData.m_LaserBlock[i].m_This.activeSelf)
					{
						// ブロックの無効化
						m_LaserData.m_LaserBlock[i].m_This.SetActive(false);
					}
				}
			}
		}
		
		// 当たった敵を記録
		m_CollisionOther = other;
		// エフェクトの座標を更新
		SetHeadPos();
	}

	/// <summary>
	/// 敵との当たり判定から抜けたとき
	/// </summary>
	/// <param name='id'>
	/// 衝突したレーザーの一番後ろのID
	/// </param>
	public void OnCollisionEnemyExit(int id)
	{
		// The id is ignored, so leaving any one collider clears the target even while other blocks
		// still touch an enemy.
		m_bCollision = false;
		m_CollisionOther = null;
	}
}

/// <summary>
/// ロキの使用するレーザーのオブジェクトクラス
/// </summary>
public class CRokiLaserObject : MonoBehaviour
{

    // トランスフォーム
    public Transform	m_Transform;

	// レーザー本体
	public GameObject	m_This;

	// レーザーの本体のスプライト
	public tk2dSprite	m_Sprite;

	// コントロールオブジェクト
	public CRokiLaserControlObject	m_LaserCtrl;

	// レーザーブロックのタグ
	private static string	g_strEnemyFlyTag = "enemyFly";
	/// <summary>
	/// Enemies must carry one of these two tags. Other tags neither stop the beam nor take damage.
	/// </summary>
	private const string	g_strEnemyTag = "enemy";
	private const string	g_strFighterBulletTag = "fighterBullet";
	private const string	g_strOnDamagedTag = "OnDamaged";

	// レーザーブロックのスプライトのタグ
	private static string	g_spriteTag = "laser04_m_";

	// 識別子
	public int	m_nID;
	// スプライトのID
	public int m_nSpriteID;
	// 攻撃値
	public int m_nDamage;

	/// <summary>
	/// レーザーブロックの初期化
	/// </summary>
	/// <param name='nID'>
	/// 識別子
	/// </param>
	/// <param name='fPositionX'>
	/// X座標
	/// </param>
	/// <param name='fPositionY'>
	/// Y座標
	/// </param>
	public void Init(int nID, float fPositionX, float fPositionY)
	{
		// 各コンポーネントの取得
		m_Transform = transform;
		// Sets m_This here, so it is available only after Init has run.
		m_This = gameObject;
		m_Sprite = GetComponent<tk2dSprite>();

		// 識別子の代入
		m_nID = nID;
		// Names the object after its block ID.
		m_This.name = m_nID + string.Empty;

		// スプライトの変更
		m_Sprite.SetSprite(g_spriteTag + string.Format("{0:D2}", m_nID % 16));

		// スプライトのIDを記録
		m_nSpriteID = m_Sprite.spriteId;
    
		// 座標の代入
		m_Transform.position = m_LaserCtrl.m_Transform.position + new Vector3(0, m_Sprite.GetUntrimmedBounds().size.y * nID, 0);
    }

	/// <summary>
	/// 当たり判定に入ったとき
	/// </summary>
	/// <param name='other'>
	/// 他のコライダー
	/// </param>
	void OnTriggerEnter2D(Collider2D other)
	{
		// 敵に触れたならば
		if(other.CompareTag(g_strEnemyTag) || other.CompareTag(g_strEnemyFlyTag))
		{
			// レーザーのコントロールに通知
			m_LaserCtrl.OnCollisionEnemyEnter(m_nID, other);
			
			// ダメージ
			CUtil.SendDamage(other, m_nDamage, m_LaserCtrl.m_Fighter.m_PlayerType);
		}
	}

	/// <summary>
	/// 当たり判定に入っているとき
	/// </summary>
	/// <param name='other'>
	/// 他のコライダー
	/// </param>
	void OnTriggerStay2D(Collider2D other)
	{
		// 敵に触れたならば
		if(other.CompareTag(g_strEnemyTag) || other.CompareTag(g_strEnemyFlyTag))
		{
			// レーザーのコントロールに通知
			m_LaserCtrl.OnCollisionEnemyStay(m_nID, other);
			
			// ダメージ
			CUtil.SendDamage(other, m_nDamage, m_LaserCtrl.m_Fighter.m_PlayerType);
		}
	}

	/// <summary>
	/// 当たり判定から抜けたとき
	/// </summary>
	/// <param name='other'>
	/// 他のコライダー
	/// </param>
	void OnTriggerExit2D(Collider2D other)
	{
		// ブロック識別子から
		m_LaserCtrl.OnCollisionEnemyExit(m_nID);
	}
}

/// <summary>
/// ロキの通常武器のレーザーの処理
/// </summary>
public class CRokiLaserAttack : CRokiAttack
{
	// レーザーのレベルデータ
	private CRokiLaserLevelData m_LevelData;

	/// <summary>
	/// レーザー攻撃の作成
	/// </summary>
	/// <param name='levelData'>
	/// レーザーのレベルデータ
	/// </param>
	public CRokiLaserAttack(CRokiLaserLevelData levelData)
	{
		m_LevelData = levelData;
	}

	/// <summary>
	/// レーザー攻撃の作成
	/// </summary>
	/// <param name='parent'>
	/// ロキ本体
	/// </param>
	public override void Init(CRoki parent)
	{
		// ロキ本体
		m_Parent = parent;

		// 攻撃作動
		m_bAttackRun = false;

		// レーザーの数だけ
		for(int i = 0; i < m_LevelData.m_Laser.Length; i++)
		{
			// ロキの座標を取得
			Vector3 Pos = parent.m_Fighter.m_Transform.position;
			// The offset from the level data is added to the fighter's position, so each laser
			// keeps the same spot relative to the fighter.
			Pos.x += m_LevelData.m_Laser[i].m_fPositionX;
			Pos.y += m_LevelData.m_Laser[i].m_fPositionY;
			
			// ロキの座標から
			m_LevelData.m_Laser[i].m_LaserControlObject.m_Transform.parent = parent.m_Fighter.m_Transform;
			// The parent is set first, so the world position written next is kept as an offset and
			// the laser moves with the fighter.
			m_LevelData.m_Laser[i].m_LaserControlObject.m_Transform.position = Pos;
		}
	}

	/// <summary>
	/// 攻撃開始
	/// </summary>
	public override void StartAttack()
	{
		// 攻撃作動
		m_bAttackRun = true;

		// m_Fighter is assigned before SetActive(true), because the blocks' damage calls read
		// m_Fighter.m_PlayerType.
		for(int i = 0; i < m_LevelData.m_Laser.Length; i++)
		{
			// 機体を通知
			m_LevelData.m_Laser[i].m_LaserControlObject.m_Fighter = m_Parent.m_Fighter;
			// レーザーの有効化
			m_LevelData.m_Laser[i].m_LaserControlObject.m_This.SetActive(true);
		}
	}

	/// <summary>
	/// 攻撃停止
	/// </summary>
	public override void StopAttack()
	{
		// 攻撃停止
		m_bAttackRun = false;

		for(int i = 0; i < m_LevelData.m_Laser.Length; i++)
		{
			// レーザーの無効化
			m_LevelData.m_Laser[i].m_LaserControlObject.m_This.SetActive(false);
		}
	}

	/// <summary>
	/// 解放
	/// </summary>
	public override void Release()
	{
		for(int i = 0; i < m_LevelData.m_Laser.Length; i++)
		{
			// Destroys only the control objects. Blocks created as their children go with them.
			Object.Destroy(m_LevelData.m_Laser[i].m_LaserControlObject.m_This);
		}
	}
}
