/*
 * Drives one destructible gun of the fourth boss, with 3000 health and its own health bar. Player
 * projectiles reduce health by the damage on their component, with a 0.2 s colour flash. At zero
 * or below, the gun deactivates itself and reports false to the BOSS_4_Controller on its parent,
 * which may reveal the last guns. While alive it repeats a sweeping fan of bullets.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BOSS_4_GunNormal_1 : MonoBehaviour {

    public Slider healthBar;
    public SpriteRenderer _sprite;
    public Color _color;
    private BOSS_4_Controller myController;

   
    private int Health = 3000;

    #region Effect Die
    private CameraController cameraController;
    public GameObject prefab_bullet_normal,prefab_explosion;
    #endregion

    // Use this for initialization
    void Awake()
    {
        healthBar.maxValue = Health;
        healthBar.value = Health;
        cameraController = Camera.main.GetComponent<CameraController>();
        // The controller is read from the direct parent, so the gun must sit right under the boss
        // body.
        myController = transform.parent.gameObject.GetComponent<BOSS_4_Controller>();
    }
    void Start ()
    {
        StartCoroutine(threadShoot_Curve());
    }
	
    void DecreaseHealth(int damage)
    {
        Health -= damage;
        // The Slider clamps the value it shows, while Health itself may go negative.
        healthBar.value = Health;

        _sprite.color = _color;
        Invoke("RestoreColor", 0.2f);
        // Death is at zero or below. The object is deactivated before the controller is
        // told, because the controller reads activeSelf on each gun.
        if (Health <= 0)
        {
            SoundManager.Play(Tags.audio_explosionenemy);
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
        if(_object.CompareTag(Tags.bullet_ice_player))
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
    //-----Shoot------
    IEnumerator threadShoot_Curve()
    {
        // Fires at -6, -3, 0, 3 and 6 degrees, then from 6 back to -6, then from -6 to 6 again.
        // That makes 15 shots 0.1 s apart, followed by a 3 s pause, after which a fresh copy of
        // this coroutine takes over as this one ends.
        WaitForSeconds delay = new WaitForSeconds(0.1f);
        for(int i = -2; i < 3; i++)
        {
            Shoot(i * 3);
            yield return delay;
        }
        for (int i = 2; i > -3; i--)
        {
            Shoot(i * 3);
            yield return delay;
        }
        for (int i = -2; i < 3; i++)
        {
            Shoot(i * 3);
            yield return delay;
        }
        yield return new WaitForSeconds(3);
        StartCoroutine(threadShoot_Curve());
    }
    void Shoot(float rotate)
    {
        // Bullets spawn at the gun with only the z angle set, whatever the gun's own rotation.
        SimplePool.Spawn(prefab_bullet_normal, transform.position,Quaternion.Euler(0,0,rotate));
    }
}
