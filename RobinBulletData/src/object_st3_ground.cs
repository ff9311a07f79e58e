/*
 * A ground piece that shakes and then slides. Start calls Shake, which records the rest pose of
 * sprite 0 and starts ShakeImp. That coroutine first jitters sprite 0 with a fading random offset
 * and rotation, and then restores the rest pose. Next it slides every sprite up, or down if
 * m_bDown is set, by about one unit. Finally, if a prefab is assigned, it spawns an
 * enemy_st3_hanmyou01 next to sprite 1. m_bShake and m_bMove mark the two phases in order.
 */
using UnityEngine;
using System.Collections;

public class object_st3_ground : CEnemyBase
{
    public bool m_bDown;
    public float m_fMoveDistance;
    float ShakeDecay;
    float ShakeIntensity;
    Vector3 OriginalPos;
    Quaternion OriginalRot;
    public bool m_bShake;
    public bool m_bMove;

    public CEnemyBase m_HanmyouPrefab;
    public Vector3 m_HanmyouPos;

    // Use this for initialization
    void Start()
    {
        m_fDestroyPosTop = 10;
        InitEnemy(false, -1, 0);
        m_fDestroyPos = -10;

        m_bShake = false;


        Shake();

    }

    void Shake()
    {
        // The rest position is stored relative to the root, so the shake and the restore follow
        // the root if it moves.
        OriginalPos = m_EnemyInfoList[0].m_Transform.position - m_Transform.position;
        OriginalRot = m_EnemyInfoList[0].m_Transform.rotation;
        ShakeIntensity = 0.05f;
        // The intensity falls from 0.05 by 0.0005 per step, which takes 100 steps. At one step per
        // 1/30 second, that is at least about 3.3 seconds of shaking.
        ShakeDecay = 0.0005f;
        m_bShake = true;
        m_fMoveDistance = 0;
        StartCoroutine(ShakeImp(0.033333333f));
    }

    IEnumerator ShakeImp( float delayTime )
    {
        while (m_bShake)
        {
            yield return new WaitForSeconds(delayTime);

            if (ShakeIntensity > 0)
            {
                m_EnemyInfoList[0].m_Transform.position = m_Transform.position + OriginalPos + Random.insideUnitSphere * ShakeIntensity;
                // Each quaternion component is offset by up to a tenth of the current intensity,
                // so the wobble fades along with the position jitter.
                m_EnemyInfoList[0].m_Transform.rotation = new Quaternion(
                OriginalRot.x + Random.Range(-ShakeIntensity, ShakeIntensity) * .1f,
                OriginalRot.y + Random.Range(-ShakeIntensity, ShakeIntensity) * .1f,
                OriginalRot.z + Random.Range(-ShakeIntensity, ShakeIntensity) * .1f,
                OriginalRot.w + Random.Range(-ShakeIntensity, ShakeIntensity) * .1f);
                ShakeIntensity -= ShakeDecay;
            }
            else
            {
                m_EnemyInfoList[0].m_Transform.position = m_Transform.position + OriginalPos;
                m_EnemyInfoList[0].m_Transform.rotation = OriginalRot;
                m_bShake = false;
                m_bMove = true;
                break;
            }
        }

        while (m_bMove)
        {
            yield return new WaitForSeconds(delayTime);
            if (m_fMoveDistance < 1.0f)
            {
                // Each step adds deltaTime to m_fMoveDistance and also moves the sprites by
                // deltaTime. Travel and counter grow together, so the slide stops after roughly
                // one unit.
                m_fMoveDistance += Time.deltaTime;

                if (m_bDown == false)
                {
                    for (int i = 0; i < m_EnemyInfoList.Length; ++i)
                    {

                        m_EnemyInfoList[i].m_Transform.Translate(0, Time.deltaTime, 0);
                    }
                }
                else
                {
                    for (int i = 0; i < m_EnemyInfoList.Length; ++i)
                    {

                        m_EnemyInfoList[i].m_Transform.Translate(0, -Time.deltaTime, 0);
                    }
                }
            }
            else
            {
                m_bMove = false;

                if (m_HanmyouPrefab != null)
                {
                    // The spawn point is sprite 1's position plus m_HanmyouPos, so this needs at
                    // least two entries in m_EnemyInfoList.
                    enemy_st3_hanmyou01 hanmyou = (Instantiate(m_HanmyouPrefab.gameObject, m_EnemyInfoList[1].m_Transform.position + m_HanmyouPos, m_HanmyouPrefab.transform.rotation) as GameObject)
                        .GetComponent<enemy_st3_hanmyou01>();
                    // A positive x offset spawns the enemy on the right, and it is set to face
                    // left. Otherwise it faces right.
                    if (m_HanmyouPos.x > 0)
                    {
                        hanmyou.m_bDirectionLeft = true;
                    }
                    else
                    {
                        hanmyou.m_bDirectionLeft = false;
                    }
                    hanmyou.transform.parent = m_Transform.parent;
                    // The spawned enemy shares this piece's parent, z-order and reverse-move
                    // setting.
                    hanmyou.SetDefaultData(null, m_nZOrder, m_bReverseMove, 0);

                }
            }
        }
    }
}
