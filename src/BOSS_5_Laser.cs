/*
 * Drives a destructible laser turret on the boss that repeatedly aims at the player, charges with
 * a warning line, and then fires a one-second laser. Awake fetches its particle systems and
 * warning line by child index and finds BOSS_5_Controller two levels up. shootLaser waits `delay`
 * seconds, then alternates acticveLaser with five-second pauses. When its health runs out it hides
 * itself and calls activeFinalState(true) so the boss can become vulnerable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BOSS_5_Laser : MonoBehaviour {

    int Health = 3000;
    public Slider healthBar;
    public SpriteRenderer _sprite;
    public Color _color;
    CameraController cameraController;
    BOSS_5_Controller myController;

    ParticleSystem particleLaser;
    ParticleSystem child_particleLaser;
    ParticleSystem particle_accumulate;

    Transform _player;

    public GameObject _laser;
    GameObject _lineRenderer;
    public GameObject prefab_explosion;

    public float delay = 1f;

    void Awake() {
        // Requires this child order: 0 is the laser particles with a particle child of its own, 1
        // is the charge particles and 3 is the warning line.
        particleLaser = transform.GetChild(0).GetComponent<ParticleSystem>();

        child_particleLaser = particleLaser.transform.GetChild(0).GetComponent<ParticleSystem>();

        particle_accumulate = transform.GetChild(1).GetComponent<ParticleSystem>();

        _lineRenderer = transform.GetChild(3).gameObject;
        healthBar.maxValue = Health;
        healthBar.value = Health;
        cameraController = Camera.main.GetComponent<CameraController>();
        // The turret must sit two levels below the object that holds BOSS_5_Controller.
        myController = transform.parent.parent.GetComponent<BOSS_5_Controller>();
    }
    // Use this for initialization
    void Start() {
        _player = GameObject.FindWithTag(Tags.player).transform;
        StartCoroutine(shootLaser());
    }
    void DecreaseHealth(int damage) {
        Health -= damage;
        healthBar.value = Health;
        _sprite.color = _color;
        Invoke("RestoreColor", .2f);
        if (Health <= 0) {
            SoundManager.Play(Tags.audio_explosionenemy);
            // Deactivating before calling activeFinalState means the controller's activeSelf
            // checks already see this gun as gone.
            gameObject.SetActive(false);
            myController.activeFinalState(true);
            SimplePool.Spawn(prefab_explosion, transform.position, Quaternion.identity);
            cameraController.ShakeCamera();
            // Halts the laser cycle so no further shots start.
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

    IEnumerator shootLaser() {
        // The `delay` field offsets the first shot, so turrets with different delays fire out of
        // step.
        yield return new WaitForSeconds(delay);
        while (true) {
            yield return acticveLaser();
            yield return new WaitForSeconds(5f);
        }
    }
    IEnumerator acticveLaser() {
        // The vector runs from the player to the turret, and subtracting 90 degrees makes the
        // object's up axis point along it; with the player straight below, atan2 gives 90 and z
        // becomes 0.
        Vector3 angle2point = transform.position - _player.position;
        angle2point.Normalize();
        Vector3 angle2bullet = new Vector3(0, 0, Mathf.Atan2(angle2point.y, angle2point.x) * Mathf.Rad2Deg - 90f);

        _lineRenderer.transform.rotation = Quaternion.Euler(angle2bullet);
        _lineRenderer.SetActive(true);

        particleLaser.transform.rotation = Quaternion.Euler(angle2bullet);

        ParticleSystem.MainModule ps_main1 = particleLaser.main;
        ParticleSystem.MainModule ps_main2 = child_particleLaser.main;

        // startRotation takes radians, so the z angle is converted and negated to match the
        // particles to the aimed direction.
        ps_main1.startRotation = -angle2bullet.z * Mathf.Deg2Rad;
        ps_main2.startRotation = -angle2bullet.z * Mathf.Deg2Rad;

        particle_accumulate.Play();

        // The charge effect's own duration sets how long the warning line shows; the aim is fixed
        // here and does not track the player afterwards.
        while (particle_accumulate.isPlaying) {
            yield return null;
        }

        _lineRenderer.SetActive(false);
        _laser.SetActive(true);

        particle_accumulate.Play();

        // The beam stays active for one second of frame time, with the laser particles told to
        // play on each frame.
        float timeAttack = 1f;
        while (timeAttack > 0) {
            timeAttack -= Time.deltaTime;
            particleLaser.Play();
            yield return null;
        }
        // Stopping both effects and hiding the beam leaves the turret idle until the next cycle.
        particle_accumulate.Stop();
        particleLaser.Stop();
        _laser.SetActive(false);
    }
}
