using UnityEngine;

/// <summary>
/// A bullet of the player's.
/// </summary>
public class BulletLaser : MonoBehaviour
{
    public int Damage;
}
