using UnityEngine;

/// <summary>
/// A mini-pet a fighter carries, attacking when told to.
/// </summary>
public abstract class CMiniPet : MonoBehaviour
{
	public Transform m_Transform;

	public abstract void Attack();

	public abstract void StopAttack();
}
