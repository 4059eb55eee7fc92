using UnityEngine;

/// <summary>
/// On an object tagged BossPoint: the boss part that it stands for.
/// </summary>
public class BossPointManager : MonoBehaviour
{
    public GameObject parentBoss;
}
