/*
 * Drives the second boss in the same pattern as the first. It drops in from y = 8, eases to (0,
 * 2.5), then patrols sideways until killed. Damage is read from a HealthBossManager on the same
 * object, and the body's collider, health bar and ListBossPoint are switched on only when the
 * first three fire_points are all inactive. On death it slows time, shakes the camera, adds score,
 * drops 60 coins of a single kind and runs a 2.5 s explosion. Five seconds later Invoke shows the
 * win screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BOSS_2_Controller : MonoBehaviour
{
    bool isDead = false;
    bool bFinal;
    public GameObject[] fire_points;

    Transform m_transform;
    public SpriteRenderer _sprite;
    public Color _color;

    public Slider healthBar;

    CameraController cameraController;
    public GameObject prefab_explosion, prefab_spark;

    Vector3 target_point = Vector3.up * 5;
    /// <summary>
    /// A Lerp fraction of 1 per second makes the entry slower than the first boss's 1.5.
    /// </summary>
    float moveSpeed = 1;

    public CapsuleCollider2D myCollider;
    public GameObject ListBossPoint;

    int Health = 2000;
    List<GameObject> thunderRays = new List<GameObject>();

    TimeManager timeManager;
    [HideInInspector]
    public Player _player;

    public SpawnCoin prefab_spawncoin;

    IEnumerator _CoroutineImpactThunder;

    int damage;
    int basedamage;

    void Awake()
    {
        m_transform = transform;
        bFinal = false;

        // DecreaseHealth relies on this component for the current health value.
        healthManager = GetComponent<HealthBossManager>();
    }

    void Start()
    {
        timeManager = GameObject.Find("TimeManager").GetComponent<TimeManager>();
        cameraController = Camera.main.GetComponent<CameraController>();
        _player = GameObject.FindWithTag(Tags.player).GetComponent<Player>();

        StartCoroutine(beginBoss());
    }

    HealthBossManager healthManager;

    /// <summary>
    /// Flashes the sprite for 0.2 s on every call. The isDead flag makes the death sequence run
    /// once, even though later calls still arrive with health at or below zero.
    /// </summary>
    void DecreaseHealth()
    {
        _sprite.color = _color;
        Invoke("RestoreColor", 0.2f);
        Health = healthManager.Health;
        if (Health <= 0)
        {
            if (!isDead)
            {
                _player.timeManager.DisablePause();
                isDead = true;
                SoundManager.Play(Tags.audio_explosionboss);

                cameraController.ShakeCamera();
                timeManager.SlowMotion();
                // Coroutines are stopped first so the patrol ends without also cancelling
                // SpawnExplosion, which starts next.
                StopAllCoroutines();
                StartCoroutine(SpawnExplosion());
                _player.AddScore(1000);
                // Drops only coin kind 0, 60 of them.
                prefab_spawncoin._spawnCoin(0, 60, m_transform.position);

                Invoke("NextLevel", 5f);
            }

        }
    }

    IEnumerator SpawnExplosion()
    {
        moveSpeed = 0;
        // The sparks are tilted -90 degrees about X, unlike the identity rotation used for the
        // explosion.
        SimplePool.Spawn(prefab_spark, this.transform.position, Quaternion.Euler(-90.0f, 0.0f, 0.0f));

        yield return new WaitForSeconds(0.5f);
        SimplePool.Spawn(prefab_explosion, this.transform.position, Quaternion.identity);
        yield return new WaitForSeconds(2f);

        this.gameObject.SetActive(false);
    }

    void NextLevel()
    {
        _player.ShowWin();
    }

    void RestoreColor()
    {
        _sprite.color = Color.white;
    }

    IEnumerator beginBoss()
    {
        yield return threadAppear();
        yield return threadChangePosition();
    }

    /// <summary>
    /// Sweeps between x = -1.6 and x = 1.6 at 0.5 units per second, taking about 6.4 s per 3.2-unit
    /// pass. The target flips once the boss is within 0.2 of it.
    /// </summary>
    IEnumerator threadChangePosition()
    {

        float pos_x = -1.6f;
        target_point = new Vector3(pos_x, 2.5f, 0);
        moveSpeed = 0.5f;
        while (true)
        {
            if (Vector3.Distance(m_transform.position, target_point) < 0.2f)
            {
                pos_x = -pos_x;
                target_point = new Vector3(pos_x, 2.5f, 0);
            }
            m_transform.position = Vector3.MoveTowards(m_transform.position, target_point, moveSpeed * Time.deltaTime);
            yield return null;
        }
    }

    IEnumerator threadAppear()
    {
        // The Vector2 converts implicitly with z = 0.
        m_transform.position = new Vector2(0, 8);
        target_point = new Vector3(0, 2.5f, 0);

        while (Vector3.Distance(m_transform.position, target_point) > 0.2f)
        {
            m_transform.position = Vector3.Lerp(m_transform.position, target_point, moveSpeed * Time.deltaTime);
            yield return null;
        }
    }

    /// <summary>
    /// Checks only indices 0, 1 and 2, so fire_points needs at least three entries, and any further
    /// entries are ignored. Repeat calls after the final phase just re-apply the same settings.
    /// </summary>
    public void activeFinalState()
    {
        if (!fire_points[0].activeSelf && !fire_points[1].activeSelf && !fire_points[2].activeSelf)
        {
            healthBar.gameObject.SetActive(true);

            myCollider.enabled = true;
            ListBossPoint.SetActive(true);
            bFinal = true;
        }
    }
}
