/*
 * Serializable record for one bullet-firing step. It holds the position and bullet indices,
 * damage, a delay, a shoot pattern with float parameters, and two sequence indices that default to
 * -1. It also holds a reference to an enemy.
 */
using System;
using UnityEngine;

[Serializable]
public class CBulletSequence
{
    public enum SHOOT_PATTERN
    {
        AIM = 0, NWAY, TORNADO, CIRCLE, RANDOM, DIRECTION, ROTATION, AIM_ROTATION, NWAY_2, CIRCLE_2, NWAY_3, MUCHI, MUCHI_WAY, MUCHI_ROTATION, MUCHI_ROTATION2, ROTATION_WAY, MUCHI_WAY2, TORNADO2
    }

    public string m_sDescription;
    public int m_nPositionIndex;
    public int m_nBulletIndex;
    public int m_nBulletDamage;
    public float m_fSequenceDelay;
    public int m_nWaitSequenceIndex = -1;
    public int m_nStartWithSequenceIndex = -1;
    public SHOOT_PATTERN m_ShootPatternIndex;
    public float[] m_fShootPatternParameter;
    public CEnemyBase m_CallbackEnemy;
}
