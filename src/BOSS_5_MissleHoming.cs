/*
 * Drives a destructible launcher on the boss that fires homing missiles on a ten-second cycle.
 * Shots are scheduled with Invoke at 1 and 6 seconds into each cycle. When its health runs out it
 * hides itself and calls activeFinalState(false), which lets the boss bring guns 2 and 3 online
 * once both guns 0 and 1 are down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BOSS_5_MissleHoming : MonoBehaviour {

    int Health = 3000;
    public Slider healthBar;
    public SpriteRenderer _sprite;
    public Color _color;
    CameraController cameraController;
    BOSS_5_Controller myController;

    public GameObject prefab_homingmissle;
    public GameObject prefab_explosion;

    void Awake() {

        healthBar.maxValue = Health;
        healthBar.value = Health;
        cameraController = Camera.main.GetComponent<CameraController>();
        // The launcher must sit two levels below the object that holds BOSS_5_Controller.
        myController = transform.parent.parent.GetComponent<BOSS_5_Controller>();
    }
    // Use this for initialization
    void Start() {
        StartCoroutine(threadShootMissle());
    }
    void DecreaseHealth(int damage) {
        Health -= damage;
        healthBar.value = Health;
        _sprite.color = _color;
        Invoke("RestoreColor", .2f);
        if (Health <= 0) {
            SoundManager.Play(Tags.audio_explosionenemy);
            // Deactivating before calling activeFinalState means the controller sees this gun as
            // inactive when it checks guns 0 and 1.
            gameObject.SetActive(false);
            myController.activeFinalState(false);
            SimplePool.Spawn(prefab_explosion, transform.position, Quaternion.identity);
            cameraController.ShakeCamera();
            StopAllCoroutines();
        }
    }

    private void OnTriggerEnter2D(Collider2D _object) {
        if (_object.CompareTag(Tags.bullet_player)) {
            DecreaseHealth(_object.gameObject.GetComponent<Bullet1>().Damage);
        }
        if (_object.CompareTag(Tags.rocket_player)) {
            Missile _missile = _object.GetComponent<Missile>();
            DecreaseHealth(_missile.Damage);
            _missile.TriggerEnemy();
        }
        if (_object.CompareTag(Tags.bullet_ice_player)) {
            DecreaseHealth(_object.gameObject.GetComponent<IceBullet>().Damage);
        }
        if (_object.CompareTag(Tags.laser_player)) {
            DecreaseHealth(_object.gameObject.GetComponent<BulletLaser>().Damage);
        }
        if (_object.CompareTag(Tags.bullet_sin_player)) {
            DecreaseHealth(_object.gameObject.GetComponent<BulletSin>().Damage);
        }
    }
    void RestoreColor() {
        _sprite.color = Color.white;
    }
    /// <summary>
    /// Each pass schedules two launches, one second and six seconds after it starts, then waits ten
    /// seconds, so the pattern repeats every ten seconds.
    /// </summary>
    IEnumerator threadShootMissle() {

        while (true) {
            Invoke("Shoot_Missle", 1f);
            Invoke("Shoot_Missle", 6f);
            yield return new WaitForSeconds(10f);
        }
    }
    void Shoot_Missle() {
        // Missiles spawn at the launcher rotated 90 degrees about z.
        SimplePool.Spawn(prefab_homingmissle, transform.position, Quaternion.Euler(0, 0, 90f));
    }
}
