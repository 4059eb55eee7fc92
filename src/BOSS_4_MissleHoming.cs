/*
 * Drives a missile turret of the fourth boss, with 3000 health and its own health bar. After an
 * inspector-set delay, it schedules three homing missiles 0.6 s apart every 5 s, fired from its
 * first child. Hits lower health with a colour flash. At zero or below, it deactivates, cancels
 * pending shots and reports true to the parent BOSS_4_Controller, so its death triggers only the
 * all-guns-gone check.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BOSS_4_MissleHoming : MonoBehaviour { 

    public Slider healthBar;
    public SpriteRenderer _sprite;
    public Color _color;

    #region Effect Die
    private CameraController cameraController;
    private BOSS_4_Controller myController;
    public GameObject prefab_homingmissle,prefab_explosion;
    #endregion

    /// <summary>
    /// Wait in seconds before the first volley; turrets with different values fire out of step.
    /// </summary>
    public float delay;
    private Transform fire_point;
    
    private int Health = 3000;

    void Awake()
    {
        healthBar.maxValue = Health;
        healthBar.value = Health;
        cameraController = Camera.main.GetComponent<CameraController>();
        myController = transform.parent.GetComponent<BOSS_4_Controller>();
        fire_point = transform.GetChild(0);
    }
	// Use this for initialization
	void Start ()
    {
        StartCoroutine(threadShootMissle());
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
            gameObject.SetActive(false);
            // Passing true skips the reveal of guns 4 and 5 and goes straight to the all-six
            // check.
            myController.activeFinalState(true);
            SimplePool.Spawn(prefab_explosion, transform.position, Quaternion.identity);
            cameraController.ShakeCamera();
            StopAllCoroutines();
            // Drops any missile shots and the colour restore still queued by Invoke.
            CancelInvoke();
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

    IEnumerator threadShootMissle()
    {
        yield return new WaitForSeconds(delay);
        while(true)
        {
            // The three shots come 0.6, 1.2 and 1.8 s into each 5 s cycle.
            Invoke("Shoot_Missle", 0.6f);
            Invoke("Shoot_Missle", 1.2f);
            Invoke("Shoot_Missle", 1.8f);
            yield return new WaitForSeconds(5);
        }
    }
    void Shoot_Missle()
    {
        // Missiles leave with the turret's own rotation.
        SimplePool.Spawn(prefab_homingmissle, fire_point.position, transform.rotation);
    }
}
