using UnityEngine;

/// <summary>
/// A bullet of the player's.
/// </summary>
public class IceBullet : MonoBehaviour
{
    public int Damage;
}
