/*
 * Runs a boss turret that turns every frame to face the player and fires volleys of homing bullets
 * from _FirePoint, aligned with its rotation. Its death handling matches the other BOSS_1 turret:
 * it mirrors health from the HealthBossManager and runs a one-time sequence of smoke, explosion,
 * score and coins. It also hides m_canvas, deactivates itself and asks BOSS_1_Controller to check
 * for the final phase. Rotation and firing run as two separate coroutines, and both stop together
 * on death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BOSS_1_weapon2 : MonoBehaviour
{
    /// <summary>
    /// The starting 5000 only sizes the health bar; after that it mirrors healthManager.Health.
    /// </summary>
    int Health = 5000;

    CameraController cameraController;

    public Color _color;
    public SpriteRenderer _sprite;

    public Slider healthBar;

    public GameObject prefab_bullet_homing, prefab_explosion;

    public BOSS_1_Controller myController;
    public GameObject m_canvas;

    public GameObject smokeEffect;
    Transform _transform;
    public Transform _FirePoint;

    Transform _player;

    private HealthBossManager healthManager;

    private bool isDead;

    void Awake()
    {
        _transform = transform;
        // The player must already exist with its tag when this Awake runs, or the lookup fails.
        _player = GameObject.FindGameObjectWithTag(Tags.player).transform;

        healthBar.maxValue = Health;
        healthBar.value = Health;

        cameraController = Camera.main.GetComponent<CameraController>();
        healthManager = GetComponent<HealthBossManager>();
    }

    void Start()
    {
        StartCoroutine(threadRotation());
        StartCoroutine(threadShoot());
    }

    void DecreaseHealth()
    {
        Health = healthManager.Health;
        _sprite.color = _color;
        Invoke("RestoreColor", 0.2f);
        if (Health <= 0)
        {
            if (!isDead)
            {
                isDead = true;
                smokeEffect.SetActive(true);
                SoundManager.Play(Tags.audio_explosionenemy);
                // m_canvas is hidden at once; the turret itself disappears only after the short
                // delay in inactive.
                m_canvas.SetActive(false);
                SimplePool.Spawn(prefab_explosion, _transform.position, Quaternion.identity);

                myController._player.AddScore(300);

                myController.prefab_spawncoin._spawnCoin(0, 10, _transform.position);
                myController.prefab_spawncoin._spawnCoin(1, 10, _transform.position);
                myController.prefab_spawncoin._spawnCoin(2, 10, _transform.position);

                cameraController.ShakeCamera();
                StopAllCoroutines();
                StartCoroutine(inactive());
            }
        }

    }

    /// <summary>
    /// The order matters: this object has to be inactive before the controller tests every fire
    /// point's activeSelf.
    /// </summary>
    IEnumerator inactive()
    {
        yield return new WaitForSeconds(0.05f);
        this.gameObject.SetActive(false);

        myController.activeFinalState();
    }

    void RestoreColor()
    {
        _sprite.color = Color.white;
    }

    /// <summary>
    /// Turns the turret so its local -Y axis points at the player. The vector runs from the player
    /// to the turret, and 90 degrees are subtracted from its angle. Example: player directly below
    /// gives (0, 1), an angle of 90 minus 90, so no rotation. Player to the right gives (-1, 0), an
    /// angle of 180 minus 90, so a 90 degree rotation.
    /// </summary>
    IEnumerator threadRotation()
    {
        while (true)
        {
            var angle2point = _transform.position - _player.position;
            angle2point.Normalize();

            var angle2bullet = new Vector3(0, 0, Mathf.Atan2(angle2point.y, angle2point.x) * Mathf.Rad2Deg - 90);
            _transform.rotation = Quaternion.Euler(angle2bullet);
            yield return null;
        }

    }

    /// <summary>
    /// Each cycle fires three homing bursts back to back, 18 bullets in about 4.05 s. It then waits
    /// 2.5 s and restarts, for about 6.55 s per cycle.
    /// </summary>
    IEnumerator threadShoot()
    {
        yield return StartCoroutine(threadShoot_Homing());
        yield return StartCoroutine(threadShoot_Homing());
        yield return StartCoroutine(threadShoot_Homing());

        yield return new WaitForSeconds(2.5f);
        StartCoroutine(threadShoot());
    }

    /// <summary>
    /// Fires 6 bullets 0.15 s apart, then waits 0.45 s, taking 1.35 s per burst.
    /// </summary>
    IEnumerator threadShoot_Homing()
    {
        WaitForSeconds delay = new WaitForSeconds(0.15f);
        int duration = 6;
        while (duration > 0)
        {
            duration--;
            Shoot_Homing();
            yield return delay;
        }

        yield return new WaitForSeconds(0.45f);
    }

    void Shoot_Homing()
    {
        SoundManager.instance.PlayEnemyShot3();
        // Bullets take the turret's current rotation, so each volley starts aimed along the
        // turret's facing.
        SimplePool.Spawn(prefab_bullet_homing, _FirePoint.position, transform.rotation);
    }

}
