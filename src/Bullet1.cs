using UnityEngine;

/// <summary>
/// A bullet of the player's.
/// </summary>
public class Bullet1 : MonoBehaviour
{
    public int Damage;
}
