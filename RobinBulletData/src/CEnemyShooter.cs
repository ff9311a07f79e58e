using System.Collections;
using UnityEngine;

/// <summary>
/// Fires an enemy's bullet sequences. StartAttack() starts each sequence that waits for no other
/// (m_nWaitSequenceIndex and m_nStartWithSequenceIndex -1); a sequence starts the ones that start with it, and
/// when it ends the ones that wait for it. Any other (-2) starts only through StartAttack(index).
/// A sequence waits m_fSequenceDelay, then fires the shot of its position (m_EnemyBullet[m_nPositionIndex]):
/// m_nBulletCount volleys m_fDelayTime apart, each of m_nAlgleCount bullets, aimed at the player or at m_nAngle
/// (m_bAngle). Its pattern parameters are [0] the degrees between a volley's bullets (a circle spreads them round,
/// a random pattern scatters them within it), [1] the degrees the volley turns each time and [2] the degrees each
/// bullet turns every physics step in flight.
/// </summary>
public class CEnemyShooter : MonoBehaviour
{
	public CBulletSequence[] m_BulletSequence = new CBulletSequence[0];
	public CEnemyBullet[] m_EnemyBullet = new CEnemyBullet[0];
	public int m_nIndex;

	/// <summary>
	/// The scene's enemy bullets (CBulletManager) are made on its first shot.
	/// </summary>
	private static int g_nBulletPoolSize = 200;

	private CEnemyBase m_Enemy;

	/// <summary>
	/// An attacking shooter is enabled.
	/// </summary>
	public void StartAttack()
	{
		enabled = true;
		for(int i = 0; i < m_BulletSequence.Length; i++)
		{
			if(m_BulletSequence[i].m_nWaitSequenceIndex == -1 && m_BulletSequence[i].m_nStartWithSequenceIndex == -1)
			{
				StartAttack(i);
			}
		}
	}

	public void StartAttack(int nSequenceIndex)
	{
		StartCoroutine(Sequence(nSequenceIndex));
	}

	/// <summary>
	/// The enemy is told when the sequence starts and ends and where each of its bullets goes.
	/// </summary>
	public void SetCallback(int nSequenceIndex, CEnemyBase enemy)
	{
		m_BulletSequence[nSequenceIndex].m_CallbackEnemy = enemy;
	}

	private IEnumerator Sequence(int nSequenceIndex)
	{
		CBulletSequence sequence = m_BulletSequence[nSequenceIndex];
		yield return new WaitForSeconds(sequence.m_fSequenceDelay);

		for(int i = 0; i < m_BulletSequence.Length; i++)
		{
			if(m_BulletSequence[i].m_nStartWithSequenceIndex == nSequenceIndex)
			{
				StartAttack(i);
			}
		}
		if(sequence.m_CallbackEnemy != null)
		{
			sequence.m_CallbackEnemy.StartAttack(nSequenceIndex, sequence.m_nPositionIndex);
		}

		CEnemyBullet shot = m_EnemyBullet[sequence.m_nPositionIndex];
		for(int nVolley = 0; nVolley < Mathf.Max(1, shot.m_nBulletCount); nVolley++)
		{
			if(nVolley > 0)
			{
				yield return new WaitForSeconds(shot.m_fDelayTime);
			}
			Fire(sequence, shot, nVolley);
		}

		if(sequence.m_CallbackEnemy != null)
		{
			sequence.m_CallbackEnemy.EndAttack(nSequenceIndex, sequence.m_nPositionIndex);
		}
		for(int i = 0; i < m_BulletSequence.Length; i++)
		{
			if(m_BulletSequence[i].m_nWaitSequenceIndex == nSequenceIndex)
			{
				StartAttack(i);
			}
		}
	}

	private void Fire(CBulletSequence sequence, CEnemyBullet shot, int nVolley)
	{
		if(CBulletManager.Instance.m_ObjectPool == null)
		{
			CBulletManager.Instance.CreatePool(g_nBulletPoolSize);
		}
		if(m_Enemy == null)
		{
			m_Enemy = FindEnemy();
		}
		Vector3 vecPos = shot.m_BulletPositionTransform != null ? shot.m_BulletPositionTransform.position : transform.position;
		float fAngle = shot.m_nAngle;
		if(!shot.m_bAngle)
		{
			Vector2 vecDir = CGameSystem.Instance.m_Fighter1P.m_Transform.position - vecPos;
			if(sequence.m_CallbackEnemy != null)
			{
				sequence.m_CallbackEnemy.ShooterDirection(sequence.m_nPositionIndex, ref vecDir);
			}
			fAngle = CUtil.Angle(vecDir);
		}
		fAngle += Parameter(sequence, 1) * nVolley;

		int nCount = Mathf.Max(1, shot.m_nAlgleCount);
		float fSpread = Parameter(sequence, 0);
		if(sequence.m_ShootPatternIndex == CBulletSequence.SHOOT_PATTERN.CIRCLE || sequence.m_ShootPatternIndex == CBulletSequence.SHOOT_PATTERN.CIRCLE_2)
		{
			fSpread = 360f / nCount;
		}
		float fTurn = Parameter(sequence, 2);
		float fVelocity = shot.m_bVelocity ? shot.m_fVelocityValue : 0f;

		for(int i = 0; i < nCount; i++)
		{
			float fBulletAngle = fAngle + fSpread * (i - (nCount - 1) * 0.5f);
			if(sequence.m_ShootPatternIndex == CBulletSequence.SHOOT_PATTERN.RANDOM)
			{
				fBulletAngle = fAngle + Random.Range(-0.5f, 0.5f) * fSpread;
			}
			fBulletAngle = (fBulletAngle % 360f + 360f) % 360f;

			CBullet bullet = (CBullet)CBulletManager.Instance.Pop(m_Enemy != null && m_Enemy.IsBoss);
			if(bullet == null)
			{
				return;
			}
			if(sequence.m_CallbackEnemy != null)
			{
				sequence.m_CallbackEnemy.ShooterDirection(sequence.m_nPositionIndex, (int)fBulletAngle);
			}
			bullet.m_Transform.position = vecPos;
			if(fTurn != 0f)
			{
				bullet.Set(m_Enemy, sequence.m_nBulletIndex, sequence.m_nBulletDamage, fBulletAngle, shot.m_fSpeed, fVelocity, fTurn);
			}
			else
			{
				bullet.Set(m_Enemy, sequence.m_nBulletIndex, sequence.m_nBulletDamage, (int)fBulletAngle, shot.m_fSpeed, fVelocity);
			}
			bullet.m_This.SetActive(true);
		}
	}

	private static float Parameter(CBulletSequence sequence, int nIndex)
	{
		float[] parameter = sequence.m_fShootPatternParameter;
		return parameter != null && nIndex < parameter.Length ? parameter[nIndex] : 0f;
	}

	/// <summary>
	/// The enemy the shooter is on: its own object's, or the nearest above it.
	/// </summary>
	private CEnemyBase FindEnemy()
	{
		for(Transform parent = transform; parent != null; parent = parent.parent)
		{
			CEnemyBase enemy = parent.GetComponent<CEnemyBase>();
			if(enemy != null)
			{
				return enemy;
			}
		}
		return null;
	}
}
