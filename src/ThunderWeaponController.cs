using UnityEngine;

/// <summary>
/// The parent of the lightning bolt: the damage of each of its ticks.
/// </summary>
public class ThunderWeaponController : MonoBehaviour
{
    public int Damage;
}
