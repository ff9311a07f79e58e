using UnityEngine;

/// <summary>
/// Marks the child of an enemy that homing shots aim at instead of its collider.
/// </summary>
public class CGameObjectCenter : MonoBehaviour
{
}
