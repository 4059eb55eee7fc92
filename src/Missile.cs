using UnityEngine;

/// <summary>
/// The player's rocket; it is spent on the enemy it hits.
/// </summary>
public class Missile : MonoBehaviour
{
    public int Damage;

    public void TriggerEnemy()
    {
        SimplePool.Despawn(gameObject);
    }
}
