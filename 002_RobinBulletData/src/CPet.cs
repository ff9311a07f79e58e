using UnityEngine;

/// <summary>
/// The pet a fighter carries; its fighter tells it to shoot, to fire its laser or to stop.
/// </summary>
public abstract class CPet : MonoBehaviour
{
	public abstract void AttackShot();

	public abstract void AttackLaser();

	public abstract void StopAttack();
}
