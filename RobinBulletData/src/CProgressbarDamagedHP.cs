/*
 * Each frame, moves this object to the target sliced sprite's position plus a horizontal offset
 * computed from both sprites' local bounds. The target's y and z are kept unchanged.
 */
using UnityEngine;

public class CProgressbarDamagedHP : MonoBehaviour {
	public tk2dSlicedSprite m_SliceTargetSprite = null;
	public tk2dSlicedSprite m_SliceSprite = null; 
	public Transform m_Transform;
	private Vector3 pos = new Vector3();
	// Use this for initialization
	void Start() {
		m_Transform = this.transform;
	}
	// Update is called once per frame
	void Update() {
		// Because size.x is twice extents.x, this reduces to the target's left bound plus 0.01 of
		// its dimensions.x, plus this sprite's extents minus its centre, which lines up this
		// sprite's left bound there.
		pos.Set(m_SliceTargetSprite.dimensions.x * 0.01f + m_SliceTargetSprite.GetBounds().extents.x + m_SliceTargetSprite.GetBounds().center.x + m_SliceSprite.GetBounds().extents.x - m_SliceSprite.GetBounds().center.x - m_SliceTargetSprite.GetBounds().size.x, 0.0f, 0.0f);
		m_Transform.position = m_SliceTargetSprite.transform.position + pos;
	}
}
