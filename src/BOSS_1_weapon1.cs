/*
 * Runs a boss turret that fires bursts of pooled bullets and reports its destruction to the owning
 * BOSS_1_Controller. A HealthBossManager on the same object holds the real health; DecreaseHealth
 * only mirrors that value and flashes the sprite. The first time health is at or below zero, it
 * runs a one-time death sequence: smoke, explosion, score, coins and camera shake. It then
 * deactivates itself and asks the controller whether the final phase can begin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BOSS_1_weapon1 : MonoBehaviour
{
    Transform _transform;

    /// <summary>
    /// The starting 3000 only sizes the health bar; DecreaseHealth later copies
    /// healthManager.Health into it.
    /// </summary>
    int Health = 3000;

    CameraController cameraController;

    public Color _color;
    public SpriteRenderer _sprite;

    public Slider healthBar;

    public GameObject prefab_bullet_normal;
    public GameObject prefab_explosion;
    public BOSS_1_Controller myController;
    public GameObject smokeEffect;

    private HealthBossManager healthManager;

    private bool isDead;

    void Awake()
    {
        _transform = transform;

        healthBar.maxValue = Health;
        healthBar.value = Health;

        cameraController = Camera.main.GetComponent<CameraController>();
        healthManager = GetComponent<HealthBossManager>();
    }

    void Start()
    {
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
                SimplePool.Spawn(prefab_explosion, _transform.position, Quaternion.identity);

                myController._player.AddScore(300);

                myController.prefab_spawncoin._spawnCoin(0, 10, _transform.position);
                myController.prefab_spawncoin._spawnCoin(1, 10, _transform.position);
                myController.prefab_spawncoin._spawnCoin(2, 10, _transform.position);

                cameraController.ShakeCamera();
                // Ends the firing loop so no further shots come from a destroyed turret.
                StopAllCoroutines();
                StartCoroutine(inactive());
            }
        }

    }

    /// <summary>
    /// Deactivation must come before activeFinalState, because the controller only proceeds when
    /// every fire point reports activeSelf false.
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
    /// Fires 10 shots 0.2 s apart, pauses 3 s, then starts a fresh copy of itself, repeating about
    /// every 5 s. StopAllCoroutines still ends the chain.
    /// </summary>
    IEnumerator threadShoot()
    {
        WaitForSeconds delay = new WaitForSeconds(0.2f);
        int duration = 10;
        while (duration > 0)
        {
            duration--;
            Shoot();
            yield return delay;
        }
        yield return new WaitForSeconds(3f);
        StartCoroutine(threadShoot());
    }

    void Shoot()
    {
        SoundManager.instance.PlayEnemyShot4();
        SimplePool.Spawn(prefab_bullet_normal, transform.position, Quaternion.identity);
    }

}
