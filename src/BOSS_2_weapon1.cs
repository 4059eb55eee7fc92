/*
 * Runs the second boss's laser weapon. It charges with particles and a sound for 2.5 s, then
 * enables the _damage object for 2 s while the laser particles run. After switching everything
 * off, it waits 3 s and repeats. Health comes from a HealthBossManager on the same object. At zero
 * health it runs a one-time sequence of smoke, explosion, 300 score, coins and camera shake. It
 * then deactivates itself and asks BOSS_2_Controller to check whether the final phase can start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BOSS_2_weapon1 : MonoBehaviour
{
    public ParticleSystem particle_laser, particle_accumulate;
    public GameObject _damage;

    IEnumerator _CoroutineImpactThunder;

    CameraController cameraController;

    int damage;
    int basedamage;

    int Health = 5000;

    List<GameObject> thunderRays = new List<GameObject>();

    public SpriteRenderer _sprite;
    public Color _color;

    public GameObject prefab_explosion;

    public BOSS_2_Controller myController;
    public GameObject smokeEffect;

    private HealthBossManager healthManager;

    void Awake()
    {
        // DecreaseHealth reads the live health from this component.
        healthManager = GetComponent<HealthBossManager>();
    }

    void Start()
    {
        cameraController = Camera.main.GetComponent<CameraController>();
        StartCoroutine(threadShoot_Laser());
    }


    bool isDead;

    /// <summary>
    /// Copies the health and flashes the sprite for 0.2 s. The isDead guard keeps the death payout
    /// from repeating on later hits.
    /// </summary>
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

                SimplePool.Spawn(prefab_explosion, transform.position, Quaternion.identity);

                myController._player.AddScore(300);

                myController.prefab_spawncoin._spawnCoin(0, 10, transform.position);
                myController.prefab_spawncoin._spawnCoin(1, 10, transform.position);
                myController.prefab_spawncoin._spawnCoin(2, 10, transform.position);

                cameraController.ShakeCamera();
                StopAllCoroutines();
                StartCoroutine(inactive());
            }
        }

    }

    /// <summary>
    /// The object is deactivated before the controller's check, which requires every fire point's
    /// activeSelf to be false.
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
    /// One full cycle lasts about 7.5 s: 2.5 s of charge, 2 s of beam and a 3 s rest. It then
    /// starts a fresh copy of itself.
    /// </summary>
    IEnumerator threadShoot_Laser()
    {
        particle_accumulate.Play();
        SoundManager.Play(Tags.audio_power_charge);
        yield return new WaitForSeconds(2.5f);
        SoundManager.Stop(Tags.audio_power_charge);

        SoundManager.Play(Tags.audio_impact_laser);
        // The _damage object is active only during the 2 s beam window.
        _damage.SetActive(true);

        // Counted down by Time.deltaTime, so any change to the time scale stretches the beam in
        // real time.
        float timeAttack = 2f;
        while (timeAttack > 0)
        {
            timeAttack -= Time.deltaTime;
            // Play is issued every frame of the beam, not once.
            particle_laser.Play();
            yield return null;
        }
        _damage.SetActive(false);
        particle_accumulate.Stop();
        particle_laser.Stop();
        yield return new WaitForSeconds(3f);
        StartCoroutine(threadShoot_Laser());
    }

}
