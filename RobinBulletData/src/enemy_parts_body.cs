/*
 * Makes a chain of segments follow one another. Every frame, a segment with a predecessor is
 * placed m_fDistance from it along their current offset and rotated by the angle CUtil.Angle gives
 * for that offset. The AppearEnd and GoOut animation event methods pass those messages to the
 * parent by SendMessage.
 */
using UnityEngine;

public class enemy_parts_body : MonoBehaviour {
    public enemy_parts_body m_Prev;
    public enemy_parts_body m_Next;
    public float m_fDistance;
    public bool m_bCheck;

    private Vector3 m_vecDir1;
    private Vector3 m_vecDir2;

    private Vector3 m_vecDestPos;

    private Transform m_Transform;
	void Start () {
        m_Transform = transform;
	}
	
	// Update is called once per frame
	void Update () {
        if (m_Prev != null)
        {
            m_vecDir1 = m_Transform.position - m_Prev.m_Transform.position;
            m_vecDestPos = m_Prev.m_Transform.position + m_vecDir1.normalized * m_fDistance; ;
            m_vecDir2 = m_vecDestPos - m_Prev.m_Transform.position;
            float tempAngle = CUtil.Angle(m_vecDir2);
            m_Transform.position = m_vecDestPos;
            m_Transform.rotation = Quaternion.Euler(0f, 0f, -tempAngle);
        }
	}

    public void AppearEnd()
    {
        m_Transform.parent.SendMessage("AppearEnd");
    }

    public void GoOut()
    {
        m_Transform.parent.SendMessage("GoOut");
    }
}
