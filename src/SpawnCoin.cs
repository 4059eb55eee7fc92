using UnityEngine;

/// <summary>
/// Drops coins of one of its coin prefabs through the pool.
/// </summary>
public class SpawnCoin : MonoBehaviour
{
    public GameObject[] prefab_coins;

    public void _spawnCoin(int type, int count, Vector3 position)
    {
        for (int i = 0; i < count; i++)
        {
            SimplePool.Spawn(prefab_coins[type], position, Quaternion.identity);
        }
    }
}
