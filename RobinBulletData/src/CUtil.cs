using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Tables and helpers shared by the bullets, lasers and enemies. Angles are whole degrees measured
/// clockwise from up: angle a points along (sin a, cos a).
/// </summary>
public class CUtil
{
	/// <summary>
	/// Sine and cosine of 0 to 359 degrees, stored at 1000 times their size.
	/// </summary>
	public static float[] m_SinTable = MakeTable(Math.Sin);
	public static float[] m_CosTable = MakeTable(Math.Cos);

	/// <summary>
	/// Rotation of 0 to 359 degrees clockwise, so m_EulerTable[a] * Vector3.up is (sin a, cos a).
	/// </summary>
	public static Quaternion[] m_EulerTable = MakeEulerTable();

	public static Quaternion m_EulerY180 = Quaternion.Euler(0f, 180f, 0f);

	private static float[] MakeTable(Func<double, double> function)
	{
		float[] table = new float[360];
		for(int i = 0; i < table.Length; i++)
		{
			table[i] = (float)(function(i * Math.PI / 180.0) * 1000.0);
		}
		return table;
	}

	private static Quaternion[] MakeEulerTable()
	{
		Quaternion[] table = new Quaternion[360];
		for(int i = 0; i < table.Length; i++)
		{
			table[i] = Quaternion.Euler(0f, 0f, -i);
		}
		return table;
	}

	/// <summary>
	/// Heading of the vector in degrees from 0 to 360, clockwise from up.
	/// </summary>
	public static float Angle(Vector2 vecDir)
	{
		float fAngle = Mathf.Atan2(vecDir.x, vecDir.y) * Mathf.Rad2Deg;
		return fAngle < 0f ? fAngle + 360f : fAngle;
	}

	/// <summary>
	/// Squared distance between two points.
	/// </summary>
	public static float DistanceNoSqrt(float fX1, float fY1, float fX2, float fY2)
	{
		return (fX2 - fX1) * (fX2 - fX1) + (fY2 - fY1) * (fY2 - fY1);
	}

	/// <summary>
	/// One step of homing: unless bDirectMove is set, vecDir turns toward vecTarget by at most fAngle
	/// degrees (its size; the sign is not a direction), then vecPos moves fSpeed along vecDir.
	/// </summary>
	public static void MoveHoming(ref Vector3 vecPos, ref Vector2 vecDir, ref Vector3 vecTarget, float fSpeed, float fAngle, bool bDirectMove)
	{
		if(!bDirectMove)
		{
			Vector2 vecToTarget = new Vector2(vecTarget.x - vecPos.x, vecTarget.y - vecPos.y);
			if(vecToTarget.x != 0f || vecToTarget.y != 0f)
			{
				float fTurn = Mathf.DeltaAngle(Angle(vecDir), Angle(vecToTarget));
				float fLimit = Mathf.Abs(fAngle);
				float fHeading = (Angle(vecDir) + Mathf.Clamp(fTurn, -fLimit, fLimit)) * Mathf.Deg2Rad;
				vecDir.Set(Mathf.Sin(fHeading), Mathf.Cos(fHeading));
			}
		}
		vecPos.x += vecDir.x * fSpeed;
		vecPos.y += vecDir.y * fSpeed;
	}

	public static void MoveHoming(ref Vector3 vecPos, ref Vector2 vecDir, Vector3 vecTarget, float fSpeed, float fAngle, bool bDirectMove)
	{
		MoveHoming(ref vecPos, ref vecDir, ref vecTarget, fSpeed, fAngle, bDirectMove);
	}

	/// <summary>
	/// Damages the enemy that owns the collider: its CEnemyBase, or else the body its enemy_damaged forwards to.
	/// </summary>
	public static void SendDamage(Collider2D other, int nDamage, CFighter.PLAYER_TYPE playerType)
	{
		CEnemyBase enemy = other.GetComponent<CEnemyBase>();
		if(enemy != null)
		{
			enemy.OnDamaged(nDamage, playerType);
			return;
		}
		enemy_damaged enemyDamaged = other.GetComponent<enemy_damaged>();
		if(enemyDamaged != null)
		{
			enemyDamaged.OnDamaged(nDamage, playerType);
		}
	}

	/// <summary>
	/// Plays the clip and calls onComplete once it has run its length at its speed.
	/// </summary>
	public static void PlayAnimationWithCompleteDelegate(MonoBehaviour owner, Animation animation, string strClip, Action onComplete)
	{
		animation.Play(strClip);
		owner.StartCoroutine(WaitAnimation(animation[strClip], onComplete));
	}

	private static IEnumerator WaitAnimation(AnimationState state, Action onComplete)
	{
		yield return new WaitForSeconds(state.speed > 0f ? state.length / state.speed : 0f);
		onComplete();
	}
}
