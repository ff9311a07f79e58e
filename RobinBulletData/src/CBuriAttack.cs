using UnityEngine;

/// <summary>
/// 부리 미니펫 공격 메커니즘
/// 1. 초기화
/// </summary>
public abstract class CBuriAttack 
{
	protected CBuri m_Parent;
	protected bool m_bAttackRun;

	/// <summary>
	/// 부리 미니펫 초기화
	/// </summary>
	/// <param name="parent">기력탄의 상위 객체</param>
	public abstract void Init( CBuri parent );
	
	/// <summary>
	/// Starts firing; the attack must already have been initialised through Init.
	/// </summary>
	public abstract void StartAttack();
	
	public abstract void StopAttack();

	/// <summary>
	/// 기력탄의 제거
	/// </summary>
	public abstract void Release();
}
