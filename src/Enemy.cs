using UnityEngine;

/// <summary>
/// An enemy's health; with none left it goes back to the pool.
/// </summary>
public class Enemy : MonoBehaviour
{
    public int Health;

    public void DecreaseHealth(int damage)
    {
        Health -= damage;
        if (Health <= 0)
        {
            SimplePool.Despawn(gameObject);
        }
    }
}
