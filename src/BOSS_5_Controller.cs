/*
 * Runs a boss that drops in from above, then wanders between random points while firing bullet
 * volleys from every fire point, and can only be hurt once its guns are gone. Awake starts the
 * entry-then-wander coroutine, Start starts the shooting loop, and FixedUpdate eases the body
 * toward target_point on each physics step. The boss's weapon parts call activeFinalState when
 * they die: false brings guns 2 and 3 online once guns 0 and 1 are inactive, and true opens the
 * boss to damage once all four are inactive. On death it freezes, slows time, plays an explosion
 * sequence and shows the win screen 3.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BOSS_5_Controller : MonoBehaviour {
    SpriteRenderer _sprite;
    private float moveSpeed = 1f;

    /// <summary>
    /// Starts at (0, 5, 0) and is replaced only by threadChangePosition, so FixedUpdate pulls
    /// toward it from the start.
    /// </summary>
    private Vector3 target_point = Vector3.up * 5f;
    /// <summary>
    /// Gates every hit in OnTriggerEnter2D and is set only by activeFinalState(true).
    /// </summary>
    private bool bFinal;
    /// <summary>
    /// Keeps the death sequence to one run, since hits can keep arriving after health drops below
    /// zero.
    /// </summary>
    private bool isDead;

    public Color _color;
    int Health = 3000;
    public Slider healthBar;

    private CameraController cameraController;

    public Transform[] fire_points;
    public GameObject[] all_guns;
    CircleCollider2D myCollider;
    public GameObject prefab_bullet_normal;
    public GameObject prefab_explosion;
    public GameObject prefab_spark;
    public TimeManager timeManager;

    Player _player;

    void Awake() {
        _sprite = GetComponent<SpriteRenderer>();
        myCollider = GetComponent<CircleCollider2D>();
        bFinal = false;
        healthBar.maxValue = Health;
        healthBar.value = Health;

        // Started in Awake so the entry movement begins before Start looks up the camera and
        // player.
        StartCoroutine(beginBoss());
    }
    // Use this for initialization
    void Start() {
        cameraController = Camera.main.GetComponent<CameraController>();
        _player = GameObject.FindWithTag(Tags.player).GetComponent<Player>();

        StartCoroutine(threadShoot());
    }

    /// <summary>
    /// Moves at moveSpeed units per second; SpawnExplosion sets moveSpeed to 0 to freeze the boss
    /// where it died.
    /// </summary>
    void FixedUpdate() {
        transform.position = Vector3.MoveTowards(transform.position, target_point, moveSpeed * Time.fixedDeltaTime);
    }
    /// <summary>
    /// Health is never clamped, so it can go negative; for example 100 health and a 250 damage hit
    /// leave -150.
    /// </summary>
    void DecreaseHealth(int damage) {

        _sprite.color = _color;
        // Each hit schedules its own restore, so rapid hits leave several pending calls that all
        // set the sprite back to white.
        Invoke("RestoreColor", .2f);
        Health -= damage;
        healthBar.value = Health;

        if(Health <= 0 &&!isDead) {
            _player.timeManager.DisablePause();
            isDead = true;
            SoundManager.Play(Tags.audio_explosionboss);
            cameraController.ShakeCamera();
            timeManager.SlowMotion();
            // This ends the shooting and wandering coroutines; SpawnExplosion is started
            // afterwards so it keeps running, and NextLevel uses Invoke, which this does not
            // cancel.
            StopAllCoroutines();
            StartCoroutine(SpawnExplosion());
            Invoke("NextLevel", 3.5f);
        }

    }
    void NextLevel() {
        _player.ShowWin();
    }
    /// <summary>
    /// Each tag reads Damage from the component matching that projectile type, and all of them are
    /// ignored until bFinal is set.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D _object) {
        if (_object.CompareTag(Tags.bullet_player) && bFinal) {

            DecreaseHealth(_object.gameObject.GetComponent<Bullet1>().Damage);

        }

        if (_object.CompareTag(Tags.rocket_player) && bFinal) {

            Missile _missile = _object.GetComponent<Missile>();
            DecreaseHealth(_missile.Damage);
            // Notifies the missile that it struck an enemy once its damage has been applied.
            _missile.TriggerEnemy();
        }
        if (_object.CompareTag(Tags.bullet_ice_player) && bFinal) {

            DecreaseHealth(_object.gameObject.GetComponent<IceBullet>().Damage);

        }
        if (_object.CompareTag(Tags.laser_player) && bFinal) {

            DecreaseHealth(_object.gameObject.GetComponent<BulletLaser>().Damage);

        }
        if (_object.CompareTag(Tags.bullet_sin_player) && bFinal) {

            DecreaseHealth(_object.gameObject.GetComponent<BulletSin>().Damage);

        }
    }
    IEnumerator SpawnExplosion() {

        moveSpeed = 0;
        SimplePool.Spawn(prefab_spark, transform.position, Quaternion.Euler(-90f, 0, 0));

        yield return new WaitForSeconds(0.5f);
        SimplePool.Spawn(prefab_explosion, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(2f);
        gameObject.SetActive(false);
    }
    void RestoreColor() {
        _sprite.color = Color.white;
    }
    /// <summary>
    /// Every 1.5 seconds it picks a new grid target and rerolls a few times when the pick equals
    /// the current position, so a repeat is possible but less likely.
    /// </summary>
    IEnumerator threadChangePosition() {

        WaitForSeconds delay = new WaitForSeconds(1.5f);
        while (true) {
            for (int i = 0; i < 3; i++) {
                // Integer Random.Range excludes its maximum, so x is -1, 0 or 1 and y is 2 or 3.
                target_point = new Vector3(Random.Range(-1, 2), Random.Range(2, 4), 0f);
                if (transform.position == target_point) {
                    target_point = new Vector3(Random.Range(-1, 2), Random.Range(2, 4), 0f);
                } else {
                    break;
                }
            }
            yield return delay;
        }
    }
    /// <summary>
    /// Yielding an IEnumerator runs it as a nested coroutine, so wandering starts only after
    /// threadAppear has finished.
    /// </summary>
    IEnumerator beginBoss() {
        yield return threadAppear();
        yield return threadChangePosition();
    }
    IEnumerator threadAppear() {

        // Places the boss above the screen at (0, 8) before it slides down.
        transform.position = new Vector2(0f, 8f);
        Vector3 target = new Vector3(0f, 3f);
        float timeMove = 2f;
        while (timeMove > 0) {

            // Covers 5% of the remaining distance each frame toward (0, 3); the first frame from y
            // = 8 moves it to 7.75.
            Vector3 _pos = Vector3.Lerp(transform.position, target, .05f);
            transform.position = _pos;
            // Yielding a Vector3 just waits one frame.
            yield return _pos;
            timeMove -= Time.deltaTime;
        }
    }
    /// <summary>
    /// Fires six volleys 0.75 seconds apart, pauses 3.5 seconds, then starts a fresh copy of itself
    /// and lets the current one end.
    /// </summary>
    IEnumerator threadShoot() {
        WaitForSeconds delay = new WaitForSeconds(.75f);

        int duration = 6;
        while (duration > 0) {
            duration--;
            Shoot();
            yield return delay;
        }
        yield return new WaitForSeconds(3.5f);
        StartCoroutine(threadShoot());
    }
    void Shoot() {
        for (int i = 0; i < fire_points.Length; i++) {
            SimplePool.Spawn(prefab_bullet_normal, fire_points[i].transform.position, fire_points[i].transform.rotation);
        }
    }
    /// <summary>
    /// Repeats the check in activeFinalState(false), activating guns 2 and 3 once guns 0 and 1 are
    /// both inactive.
    /// </summary>
    public void AllGunManager() {
        if (!all_guns[0].activeSelf && !all_guns[1].activeSelf) {
            all_guns[2].SetActive(true);
            all_guns[3].SetActive(true);
        }
    }
    public void activeFinalState(bool value) {
        if (value) {
            // All four guns must be inactive before the collider, health bar and bFinal turn on
            // and the boss can take damage.
            if (!all_guns[0].activeSelf && !all_guns[1].activeSelf && !all_guns[2].activeSelf && !all_guns[3].activeSelf) {
                healthBar.gameObject.SetActive(true);
                myCollider.enabled = true;
                bFinal = true;
            }
        } else {
            if (!all_guns[0].activeSelf && !all_guns[1].activeSelf) {
                all_guns[2].SetActive(true);
                all_guns[3].SetActive(true);
            }
        }
    }
}
