/*
 * Drives the first boss: it flies in from above, then sweeps left and right, and it runs a death
 * sequence once the HealthBossManager on the same object reports no health left. The body starts
 * with its collider off, so it cannot be hit. It becomes hittable only when activeFinalState finds
 * every object in fire_points inactive, and the BOSS_1 weapon scripts call that method as each one
 * shuts down. On death it stops its movement, slows time, shakes the camera, pays score and coins,
 * and plays a two-stage explosion before hiding itself. Five seconds after death, Invoke shows the
 * win screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BOSS_1_Controller : MonoBehaviour
{
    bool isDead = false;
    bool bFinal = false;
    public GameObject[] fire_points;

    public Color _color;
    public SpriteRenderer _sprite;

    public Slider healthBar;

    Transform m_transform;

    CameraController cameraController;
    public GameObject prefab_explosion, prefab_spark;

    /// <summary>
    /// threadAppear overwrites this start value before it is ever used for movement.
    /// </summary>
    Vector3 target_point = Vector3.up * 5;
    /// <summary>
    /// The same field has two meanings. During threadAppear it is a Lerp fraction per second, and
    /// during the patrol it is a speed in units per second.
    /// </summary>
    float moveSpeed = 1.5f;

    public CapsuleCollider2D myCollider;
    public GameObject listBossPoint;

    /// <summary>
    /// The initial 2000 only sizes the health bar in Awake. After that, DecreaseHealth overwrites
    /// it with healthManager.Health.
    /// </summary>
    int Health = 2000;
    List<GameObject> thunderRays = new List<GameObject>();

    TimeManager timeManager;
    [HideInInspector]
    public Player _player;

    public SpawnCoin prefab_spawncoin;

    void Awake()
    {
        m_transform = transform;
        // The body stays unhittable until activeFinalState turns the collider back on.
        myCollider.enabled = false;
        healthBar.maxValue = Health;
        healthBar.value = Health;

        // A HealthBossManager is required on this GameObject, because DecreaseHealth reads the
        // live health from it.
        healthManager = GetComponent<HealthBossManager>();

    }

    void Start()
    {
        timeManager = GameObject.Find("TimeManager").GetComponent<TimeManager>();
        cameraController = Camera.main.GetComponent<CameraController>();
        _player = GameObject.FindWithTag(Tags.player).GetComponent<Player>();

        // beginBoss runs the entry and then the patrol as one chain, so StopAllCoroutines on death
        // ends both.
        StartCoroutine(beginBoss());
    }

    /// <summary>
    /// Patrols forever between x = -1.3 and x = 1.3 at height 2.5, moving 0.5 units per second.
    /// Once within 0.2 of the target, the target flips sign. Each 2.6-unit pass takes about 5.2
    /// seconds.
    /// </summary>
    IEnumerator threadChangePosition()
    {
        float pos_x = -1.3f;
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

    /// <summary>
    /// Yielding an IEnumerator makes Unity run it to completion, so the patrol starts only after
    /// the entry finishes.
    /// </summary>
    IEnumerator beginBoss()
    {
        yield return threadAppear();
        yield return threadChangePosition();
    }

    /// <summary>
    /// Teleports to y = 8, then eases toward (0, 2.5) by a fraction moveSpeed * deltaTime of the
    /// remaining gap each frame. At 60 fps that is 2.5% of the gap per frame, so the boss slows as
    /// it nears the target. The loop exits within 0.2 units.
    /// </summary>
    IEnumerator threadAppear()
    {
        m_transform.position = new Vector3(0, 8, 0);
        target_point = new Vector3(0, 2.5f, 0);

        while (Vector3.Distance(m_transform.position, target_point) > 0.2f)
        {
            m_transform.position = Vector3.Lerp(m_transform.position, target_point, moveSpeed * Time.deltaTime);
            yield return null;
        }

    }

    int damage;
    int basedamage;

    HealthBossManager healthManager;
    IEnumerator _CoroutineImpactThunder;

    /// <summary>
    /// Flashes the sprite to _color and restores it 0.2 s later. The isDead flag lets the death
    /// sequence run only once, even though later hits still land here while health is at or below
    /// zero.
    /// </summary>
    public void DecreaseHealth()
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
                // Coroutines are stopped before SpawnExplosion starts; the reverse order would
                // cancel the explosion too.
                StopAllCoroutines();
                StartCoroutine(SpawnExplosion());
                _player.AddScore(1000);

                // Pays 20 coins of each of the three kinds, indices 0 to 2, at the boss position.
                prefab_spawncoin._spawnCoin(0, 20, m_transform.position);
                prefab_spawncoin._spawnCoin(1, 20, m_transform.position);
                prefab_spawncoin._spawnCoin(2, 20, m_transform.position);

                Invoke("NextLevel", 5f);
            }
        }
    }

    /// <summary>
    /// Spawns sparks at once, the explosion 0.5 s later, and hides the boss after another 2 s, for
    /// 2.5 s in total.
    /// </summary>
    IEnumerator SpawnExplosion()
    {
        moveSpeed = 0;
        SimplePool.Spawn(prefab_spark, this.transform.position, Quaternion.identity);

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

    /// <summary>
    /// Returns true only when no entry in fire_points is active, so an empty array also counts as
    /// final.
    /// </summary>
    bool checkFinal()
    {
        for (int i = 0; i < fire_points.Length; i++)
        {
            if (fire_points[i].activeSelf) return false;
        }

        return true;
    }

    /// <summary>
    /// Arms the final phase: it shows the health bar, enables the collider and activates
    /// listBossPoint. Nothing changes while any fire point is still active.
    /// </summary>
    public void activeFinalState()
    {
        if (checkFinal())
        {
            healthBar.gameObject.SetActive(true);
            bFinal = true;
            myCollider.enabled = true;
            listBossPoint.SetActive(true);
        }
    }
}
