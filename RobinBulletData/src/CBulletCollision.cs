/*
 * Gives the object it sits on a reference back to its owning CBullet.
 */
using UnityEngine;

public class CBulletCollision : MonoBehaviour {

	public CBullet m_Parent;
}
