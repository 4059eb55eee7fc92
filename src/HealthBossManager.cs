using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the health of a boss part that has no trigger of its own. Each hit lowers Health and sends
/// "DecreaseHealth" to the part's object, where the part's script reads Health back.
/// </summary>
public class HealthBossManager : MonoBehaviour
{
    public int Health;
    public Slider healthBar;
    public GameObject[] bossPoints;

    public void DecreaseHealthBoss(int damage)
    {
        Health -= damage;
        healthBar.value = Health;
        gameObject.SendMessage("DecreaseHealth");
    }

    void OnTriggerEnter2D(Collider2D _object)
    {
        if (_object.CompareTag(Tags.bullet_player))
        {
            DecreaseHealthBoss(_object.gameObject.GetComponent<Bullet1>().Damage);
        }
        if (_object.CompareTag(Tags.rocket_player))
        {
            Missile missile = _object.GetComponent<Missile>();
            DecreaseHealthBoss(missile.Damage);
            missile.TriggerEnemy();
        }
        if (_object.CompareTag(Tags.bullet_ice_player))
        {
            DecreaseHealthBoss(_object.gameObject.GetComponent<IceBullet>().Damage);
        }
        if (_object.CompareTag(Tags.laser_player))
        {
            DecreaseHealthBoss(_object.gameObject.GetComponent<BulletLaser>().Damage);
        }
        if (_object.CompareTag(Tags.bullet_sin_player))
        {
            DecreaseHealthBoss(_object.gameObject.GetComponent<BulletSin>().Damage);
        }
    }

    /// <summary>
    /// Hides the part's boss points, so the lightning no longer aims at it.
    /// </summary>
    public void DestroyBossPoint()
    {
        foreach (GameObject bossPoint in bossPoints)
        {
            bossPoint.SetActive(false);
        }
    }
}
