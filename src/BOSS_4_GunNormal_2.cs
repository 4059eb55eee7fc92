/*
 * Drives a laser gun of the fourth boss, with 3000 health and its own health bar. Hits from player
 * projectiles lower health and flash the sprite. At zero or below, the gun deactivates itself and
 * reports false to the parent BOSS_4_Controller. While alive it fires bursts of lasers from its
 * first child.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BOSS_4_GunNormal_2 : MonoBehaviour {
    
    public Slider healthBar;
    public SpriteRenderer _sprite;
    public Color _color;

    #region Effect Die
    private CameraController cameraController;
    private BOSS_4_Controller myController;

    public GameObject prefab_laser, prefab_explosion;
    #endregion

    //--------
    private Transform fire_point;

    


    private int Health = 3000;

    void Awake()
    {
        healthBar.maxValue = Health;
        healthBar.value = Health;
        cameraController = Camera.main.GetComponent<CameraController>();
        myController = transform.parent.gameObject.GetComponent<BOSS_4_Controller>();
        // The first child is taken as the muzzle, so child order matters.
        fire_point = transform.GetChild(0);
    }
    void Start ()
    {
        Shoot();
	}
	
	void DecreaseHealth(int damage)
    {
        Health -= damage;
        healthBar.value = Health;

        _sprite.color = _color;
        Invoke("RestoreColor", 0.2f);
        if (Health <= 0)
        {
            SoundManager.Play(Tags.audio_explosionenemy);
            // Deactivating first means the controller already sees this gun as gone when it checks
            // which guns are inactive.
            gameObject.SetActive(false);
            myController.activeFinalState(false);
            SimplePool.Spawn(prefab_explosion, transform.position, Quaternion.identity);
            cameraController.ShakeCamera();
            StopAllCoroutines();
        }
    }

    void OnTriggerEnter2D(Collider2D _object)
    {
        // check __object
        if (_object.CompareTag(Tags.bullet_player))
        {
            DecreaseHealth(_object.gameObject.GetComponent<Bullet1>().Damage);
        }
        if (_object.CompareTag(Tags.rocket_player))
        {
            Missile missle = _object.GetComponent<Missile>();
            DecreaseHealth(missle.Damage);
            missle.TriggerEnemy();
        }
        if (_object.CompareTag(Tags.bullet_ice_player))
        {
            DecreaseHealth(_object.gameObject.GetComponent<IceBullet>().Damage);
        }
        if (_object.CompareTag(Tags.laser_player))
        {
            DecreaseHealth(_object.gameObject.GetComponent<BulletLaser>().Damage);
        }
        if (_object.CompareTag(Tags.bullet_sin_player))
        {
            DecreaseHealth(_object.gameObject.GetComponent<BulletSin>().Damage);
        }
    }

    void RestoreColor()
    {
        _sprite.color = Color.white;
    }
    //-------Shoot-----
    public void Shoot()
    {
        // Each call starts its own repeating loop; Start calls it once.
        StartCoroutine(threadShoot_Laser());
    }
    IEnumerator threadShoot_Laser()
    {
        // Fires five lasers 0.2 s apart, pauses 8 s, then a new copy of this coroutine restarts
        // the cycle, about 9 s per burst.
        WaitForSeconds delay = new WaitForSeconds(0.2f);
        for (int i = 0; i < 5; i++)
        {
            Shoot_Laser();
            yield return delay;
        }
        yield return new WaitForSeconds(8);
        StartCoroutine(threadShoot_Laser());
    }
    void Shoot_Laser()
    {
        // Lasers spawn with no rotation, whatever the gun's angle.
        SimplePool.Spawn(prefab_laser, fire_point.position, Quaternion.identity);
    }
}
