/*
 * Grows one laser beam as a column of blocks held in m_LaserData, showing one more block per frame
 * until a block reports an enemy, then cutting the beam back to that block. The blocks call the
 * Enter, Stay and Exit methods with their index, and Update reads the resulting m_bCollision and
 * m_nCollisionLaserID to decide whether to keep growing. Init must run before other code reads
 * m_This or m_Transform.
 */
using UnityEngine;

public class CBurusiLaserControlObject : MonoBehaviour{
	public CFighter m_Fighter;

	public Transform m_Transform;
	public GameObject m_This;

	public BurusiBulletData.CBurusiLaser m_LaserData;

	private int m_nLaserIndex;

	public bool m_bCollision;
	public int m_nCollisionLaserID;
	public Collider2D m_CollisionOther;

	// Use this for initialization
	public void Init(){
		m_This = gameObject;
		m_Transform = transform;
	}

	void OnEnable(){
		// Each activation restarts the beam from block 0 with every created block hidden, so a
		// restarted attack grows again instead of reappearing at full length.
		m_bCollision = false;
		m_nCollisionLaserID = 0;

		if (m_LaserData != null) {
			for (int i = 0; i < m_LaserData.m_LaserBlock.Length; ++i) {
				if (m_LaserData.m_LaserBlock [i] != null) {
					m_LaserData.m_LaserBlock [i].m_This.SetActive (false);
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.deltaTime == 0) {
			return;
		}
		SetSprite ();

		if (CGameSystem.Instance.IsUI == true) {
			if (m_bCollision == false) {
				// In UI mode growth stops after blocks 0 to 2; otherwise it stops below Length -
				// 1, so with 10 blocks only blocks 0 to 8 are shown.
				if (m_nCollisionLaserID < 3) {
					if (m_LaserData.m_LaserBlock [m_nCollisionLaserID] == null) {
						m_LaserData.CreateBlock (m_nCollisionLaserID);
					}
					
					if (m_LaserData.m_LaserBlock [m_nCollisionLaserID].m_This.activeSelf == false) {
						m_LaserData.m_LaserBlock [m_nCollisionLaserID].m_This.SetActive (true);
					}

					SetHeadPos ();
					++m_nCollisionLaserID;
				}
			}
		} else {
			if (m_bCollision == false) {
				if (m_nCollisionLaserID < (m_LaserData.m_LaserBlock.Length - 1)) {
					if (m_LaserData.m_LaserBlock [m_nCollisionLaserID] == null) {
						m_LaserData.CreateBlock (m_nCollisionLaserID);
					}

					if (m_LaserData.m_LaserBlock [m_nCollisionLaserID].m_This.activeSelf == false) {
						m_LaserData.m_LaserBlock [m_nCollisionLaserID].m_This.SetActive (true);
					}

					SetHeadPos ();
					++m_nCollisionLaserID;
				}
			}
		}

		// Once the hit collider is gone, disabled or inactive, the collision is cleared and growth
		// resumes next frame from the block that was hit.
		if (m_CollisionOther == null || m_CollisionOther.collider2D.enabled == false || m_CollisionOther.gameObject.activeSelf == false || m_CollisionOther.collider2D == null || m_CollisionOther.collider2D == false) {
			m_bCollision = false;
			m_CollisionOther = null;
		}
	}

	void SetHeadPos(){
		m_LaserData.m_CollisionEffectData.m_CollisionEffect.transform.position = m_LaserData.m_LaserBlock [m_nCollisionLaserID].m_Transform.position;
	}

	/// <summary>
	/// Block i shows the stored sprite id of block (m_nLaserIndex + i) % Length, and the index
	/// steps down each frame with wraparound. With 4 blocks the index goes from 0 to 3, so block 1
	/// first shows its own sprite and then block 0's, moving the pattern one block along the beam
	/// per frame.
	/// </summary>
	void SetSprite(){
		for (int i = 0; i < m_LaserData.m_LaserBlock.Length; ++i) {
			if (m_LaserData.m_LaserBlock [i] != null) {
				if (m_LaserData.m_LaserBlock [(m_nLaserIndex + i) % m_LaserData.m_LaserBlock.Length] != null) {
					m_LaserData.m_LaserBlock [i].m_Sprite.SetSprite (m_LaserData.m_LaserBlock [(m_nLaserIndex + i) % m_LaserData.m_LaserBlock.Length].m_nSpriteID);
				}
			}
		}

		--m_nLaserIndex;
		
		if (m_nLaserIndex < 0) {
			m_nLaserIndex = m_LaserData.m_LaserBlock.Length - 1;
		}
	}

	public void OnCollisionEnemyEnter(int id, Collider2D other){
		m_bCollision = true;
		m_nCollisionLaserID = id;

		// Blocks up to the hit index are created and shown and later ones are hidden, so the beam
		// ends at the block touching the enemy.
		for (int i = 0; i < m_LaserData.m_LaserBlock.Length; ++i) {
			if( i <= m_nCollisionLaserID ){
				if( m_LaserData.m_LaserBlock[ i ] == null ){
					m_LaserData.CreateBlock( i );
				}
				
				if( m_LaserData.m_LaserBlock[ i ].m_This.activeSelf == false ){
					m_LaserData.m_LaserBlock[ i ].m_This.SetActive( true );
				}
			}
			else{
				if( m_LaserData.m_LaserBlock[ i ] != null ){
					if( m_LaserData.m_LaserBlock[ i ].m_This.activeSelf == true ){
						m_LaserData.m_LaserBlock[ i ].m_This.SetActive( false );
					}
				}
			}
		}

		m_CollisionOther = other;
		SetHeadPos ();
	}

	public void OnCollisionEnemyStay(int id, Collider2D other){
		m_bCollision = true;
		m_nCollisionLaserID = id;
		
		for (int i = 0; i < m_LaserData.m_LaserBlock.Length; ++i) {
			if( i <= m_nCollisionLaserID ){
				if( m_LaserData.m_LaserBlock[ i ] == null ){
					m_LaserData.CreateBlock( i );
				}
				
				if( m_LaserData.m_LaserBlock[ i ].m_This.activeSelf == false ){
					m_LaserData.m_LaserBlock[ i ].m_This.SetActive( true );
				}
			}
			else{
				if( m_LaserData.m_LaserBlock[ i ] != null ){
					if( m_LaserData.m_LaserBlock[ i ].m_This.activeSelf == true ){
						m_LaserData.m_LaserBlock[ i ].m_This.SetActive( false );
					}
				}
			}
		}
		
		m_CollisionOther = other;
		SetHeadPos ();
	}

	/// <summary>
	/// Any block's exit clears the collision even if other blocks still overlap; their next Stay
	/// call sets it again.
	/// </summary>
	public void OnCollisionEnemyExit(int id){
		m_bCollision = false;
		m_CollisionOther = null;
	}
}
