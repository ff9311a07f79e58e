using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A player's fighter: the character riding it, the pet and the skill mini-pet it carries, the attack it
/// makes (shot or laser), its health and bombs. An enemy bullet that touches it hurts it (a shield skill
/// takes the hit instead); an item it touches is picked up.
/// </summary>
public class CFighter : MonoBehaviour
{
	/// <summary>
	/// PLAYER_1P is the player of this device (the other names the code uses for it are the same value);
	/// PLAYER_2P is the opponent of a match.
	/// </summary>
	public enum PLAYER_TYPE
	{
		PLAYER_1P = 0,
		PLAYER_2P = 1,
		LOCAL = PLAYER_1P,
		ONE_PLAYER = PLAYER_1P,
		P1 = PLAYER_1P,
	}

	public enum ST_ATTACK
	{
		SHOT,
		LASER,
	}

	public PLAYER_TYPE				m_PlayerType;
	public Transform				m_Transform;
	public CPlayerCharacter			m_Character;
	public CPet						m_Pet;
	public CMiniPet					m_SpecialLaserSkill;
	public CGameUI.CPlayerUIData	m_PlayerUIData;
	public AudioClip[]				m_AudioClipSkill;
	public AudioClip[]				m_AudioClipDamaged;
	public CPet[]					m_PetPrefab = new CPet[0];
	public CMiniPet[]				m_MiniPetPrefab = new CMiniPet[0];
	public Transform[]				m_MiniPetSlot = new Transform[0];
	public CMiniPet					m_SpecialLaserSkillPrefab;
	public List<CMiniPet>			m_MiniPet = new List<CMiniPet>();

	public bool						m_bAlive;
	public ST_ATTACK				m_AttackStatus;
	public int						m_nHP;
	public int						m_nBombCount;

	private static string g_strEnemyBulletTag = "enemyBullet";

	private float					m_fLastPosX;
	private float					m_fDir;

	/// <summary>
	/// Seats a copy of the character prefab on the fighter and starts its entrance. Health and bombs come
	/// from the play's loading information (a match sets them; a single play starts with none to spare).
	/// Only the player's own loadout is known: the opponent's fighter carries no pets.
	/// </summary>
	public void Init(PLAYER_TYPE playerType, CPlayerCharacter characterPrefab, int nCharacterIndex, int nCharacterLevel, CGameUI.CPlayerUIData playerUIData)
	{
		m_PlayerType = playerType;
		m_Transform = transform;
		m_PlayerUIData = playerUIData;
		m_nHP = CCarrier.Instance.hpgauge;
		m_nBombCount = CCarrier.Instance.bombCnt;
		m_fLastPosX = m_Transform.position.x;

		m_Character = (CPlayerCharacter)Instantiate(characterPrefab);
		m_Character.gameObject.SetActive(true);
		m_Character.transform.parent = m_Transform;
		m_Character.transform.localPosition = Vector3.zero;
		m_Character.Init(this, nCharacterIndex, nCharacterLevel);
		m_Character.Opening();
		m_bAlive = true;
		if(m_PlayerType == PLAYER_TYPE.PLAYER_1P)
		{
			InitPet();
		}
	}

	/// <summary>
	/// The pet and the mini-pets of the loadout, from the prefabs of their ids (an id without one is left
	/// out; levels count from 1, tables from 0): the pet rides on the fighter, each mini-pet on the spot of
	/// its slot. A character whose skill fires the special laser gets it too, at its skill type.
	/// </summary>
	private void InitPet()
	{
		BP2NetUser.Pet pet = BP2NetUser.Instance.currentPetInfo();
		if(pet != null && pet.idx < m_PetPrefab.Length)
		{
			m_Pet = (CPet)Instantiate(m_PetPrefab[pet.idx]);
			m_Pet.gameObject.SetActive(true);
			m_Pet.transform.parent = m_Transform;
			m_Pet.transform.localPosition = Vector3.zero;
			m_Pet.m_nID = pet.idx;
			m_Pet.Init(this, pet.level - 1, pet.shotLevel - 1, pet.laserLevel - 1);
		}
		for(int i = 0; i < BP2NetUser.Instance.currentMiniPet.Count; i++)
		{
			BP2NetUser.MiniPet miniPet = BP2NetUser.Instance.FindMiniPetInInventory(BP2NetUser.Instance.currentMiniPet[i]);
			if(miniPet != null && miniPet.type < m_MiniPetPrefab.Length)
			{
				m_MiniPet.Add(CreateMiniPet(m_MiniPetPrefab[miniPet.type], m_MiniPetSlot[i], miniPet.type, miniPet.level - 1));
			}
		}
		if(m_SpecialLaserSkillPrefab != null && (m_Character.m_nID == 6 || m_Character.m_nID == 7))
		{
			m_SpecialLaserSkill = CreateMiniPet(m_SpecialLaserSkillPrefab, m_Transform, m_Character.m_nID, m_Character.m_nSkillType);
		}
	}

	private CMiniPet CreateMiniPet(CMiniPet prefab, Transform parent, int nID, int nLevel)
	{
		CMiniPet miniPet = (CMiniPet)Instantiate(prefab);
		miniPet.gameObject.SetActive(true);
		miniPet.transform.parent = parent;
		miniPet.transform.localPosition = Vector3.zero;
		miniPet.m_nID = nID;
		miniPet.Init(this, nLevel);
		return miniPet;
	}

	public void AttackShot()
	{
		m_AttackStatus = ST_ATTACK.SHOT;
		if(m_Pet != null)
		{
			m_Pet.AttackShot();
		}
		AttackMiniPet();
	}

	public void AttackLaser()
	{
		m_AttackStatus = ST_ATTACK.LASER;
		if(m_Pet != null)
		{
			m_Pet.AttackLaser();
		}
		AttackMiniPet();
	}

	/// <summary>
	/// The mini-pets attack in either mode; a change of mode starts them again.
	/// </summary>
	private void AttackMiniPet()
	{
		foreach(CMiniPet miniPet in m_MiniPet)
		{
			miniPet.StopAttack();
			miniPet.Attack();
		}
	}

	/// <summary>
	/// The attack status is kept, so the same attack can be taken up again.
	/// </summary>
	public void StopAttack()
	{
		if(m_Pet != null)
		{
			m_Pet.StopAttack();
		}
		foreach(CMiniPet miniPet in m_MiniPet)
		{
			miniPet.StopAttack();
		}
	}

	/// <summary>
	/// Runs the character's skill if its gauge is full; a tutorial step waiting for it closes.
	/// </summary>
	public bool Skill()
	{
		if(!m_bAlive || !m_Character.IsAvailableSkill())
		{
			return false;
		}
		m_Character.SkillRun();
		if(CGameSystem.Instance.m_IsTutorialMode)
		{
			CGameSystem.Instance.m_TutorialSystem.ActionDone();
		}
		return true;
	}

	/// <summary>
	/// Uses up a bomb, if any is left.
	/// </summary>
	public bool Bomb()
	{
		if(!m_bAlive || m_nBombCount <= 0)
		{
			return false;
		}
		m_nBombCount--;
		m_Character.Bomb();
		return true;
	}

	public bool IsStealth()
	{
		return m_Character.m_bStealth;
	}

	/// <summary>
	/// True while the character's skill makes the amber it draws in big.
	/// </summary>
	public bool CheckAmber()
	{
		return m_Character.m_bMagnetic;
	}

	public void PlayDamagedAudio(int nIndex)
	{
		CGameSystem.Instance.PlayAudio(m_AudioClipDamaged[nIndex]);
	}

	/// <summary>
	/// Sideways movement of the last frame: positive to the right.
	/// </summary>
	public float GetFighterDir()
	{
		return m_fDir;
	}

	/// <summary>
	/// A shield skill takes the hit; otherwise the damage comes off the health and at none left the
	/// fighter dies.
	/// </summary>
	private void Damaged(int nDamage)
	{
		if(!m_bAlive)
		{
			return;
		}
		if(m_Character.m_bSkillRun && m_Character.m_nShieldCount > 0)
		{
			m_Character.m_ShieldEffect.SetLevel();
			return;
		}
		m_nHP -= nDamage;
		if(m_nHP <= 0)
		{
			Die();
		}
	}

	public void Die()
	{
		if(!m_bAlive)
		{
			return;
		}
		m_bAlive = false;
		StopAttack();
		m_Character.Die();
		CGameSystem.Instance.FighterDied(this);
	}

	/// <summary>
	/// Back in play after a death that did not end it, with the attack it had.
	/// </summary>
	public void Revive()
	{
		m_bAlive = true;
		m_nHP = CCarrier.Instance.hpgauge;
		if(m_AttackStatus == ST_ATTACK.LASER)
		{
			AttackLaser();
		}
		else
		{
			AttackShot();
		}
	}

	void LateUpdate()
	{
		m_fDir = m_Transform.position.x - m_fLastPosX;
		m_fLastPosX = m_Transform.position.x;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.CompareTag(g_strEnemyBulletTag))
		{
			CBulletCollision bullet = other.GetComponent<CBulletCollision>();
			if(m_bAlive && bullet != null)
			{
				bullet.m_Parent.DestroyBullet(false);
				Damaged(bullet.m_Parent.m_nBulletDamage);
			}
			return;
		}
		item_power item = other.GetComponent<item_power>();
		if(item != null && m_bAlive && m_PlayerType == PLAYER_TYPE.PLAYER_1P)
		{
			PickUp(item);
		}
	}

	/// <summary>
	/// Item types: 0 a bomb, 1 the laser, 2 the shot; 3 (the most power) changes nothing here.
	/// </summary>
	private void PickUp(item_power item)
	{
		if(item.m_nType == 0)
		{
			m_nBombCount++;
		}
		else if(item.m_nType == 1)
		{
			AttackLaser();
		}
		else if(item.m_nType == 2)
		{
			AttackShot();
		}
		item.Ani();
	}
}
