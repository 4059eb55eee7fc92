using UnityEngine;

/// <summary>
/// A bullet of the player's.
/// </summary>
public class BulletSin : MonoBehaviour
{
    public int Damage;
}
