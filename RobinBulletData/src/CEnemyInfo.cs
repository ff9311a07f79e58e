/*
 * Holds static tables of sprite layer names, four per group, and a serializable record of an
 * enemy's sprite, its ID, length and vector values, and its transform and game object.
 */
using UnityEngine;
using System;

public class FlyLayer
{
	//! 로드한 데이터 중 적캐릭과 이펙을 표시할 sprite레이어 이름을 기록
	public static string[] g_strFlyLayer = new string[4]
	{
        "Fly_1",
        "Fly_2",
        "Fly_3",
        "Fly_4"
	};
	
	/// <summary>
	/// Holds the same names as g_strFlyLeviLayer.
	/// </summary>
	public static string[] g_strFlyEffectLayer = new string[4]
	{
		"FlyLevi_1",
        "FlyLevi_2",
        "FlyLevi_3",
        "FlyLevi_4"
	};
	
	public static string[] g_strFlyLeviLayer = new string[4]
	{
		"FlyLevi_1",
        "FlyLevi_2",
        "FlyLevi_3",
        "FlyLevi_4"
	};
	
	public static string[] g_strFlyLeviUpLayer = new string[4]
	{
		"FlyLevi_1_up",
        "FlyLevi_2_up",
        "FlyLevi_3_up",
        "FlyLevi_4_up"
	};
}

[System.Serializable]
public class CEnemyInfo
{
    public tk2dSprite m_Sprite;
	public int m_SpriteID;
	public int m_SpriteLength;
	public int m_SpriteVec;
	
	public Transform m_Transform;
	public GameObject m_thisGameObject;

}
