/*
 * Fires bursts from two fire points whenever the object is enabled: five shots 0.6 seconds apart,
 * then a three-second pause. Each shot plays the gun animation, a muzzle particle at each fire
 * point and a shot sound, and spawns one bullet per fire point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BOSS_6_GunController : MonoBehaviour {
    public Animator m_animator;
    public Transform[] FirePoint;
    private ParticleSystem[] partShot;
    public GameObject bullet;

    int hashKey;

    private void Awake() {
        // Hashing the state name once avoids a string lookup on every shot.
        hashKey = Animator.StringToHash("GunShot");
        partShot = new ParticleSystem[2];
        // FirePoint needs at least two entries, and each must carry a ParticleSystem.
        partShot[0] = FirePoint[0].GetComponent<ParticleSystem>();
        partShot[1] = FirePoint[1].GetComponent<ParticleSystem>();
    }

    /// <summary>
    /// Starting here restarts the burst cycle each time the gun is re-enabled.
    /// </summary>
    private void OnEnable() {
        StartCoroutine(threadShoot());
    }
    IEnumerator threadShoot() {
        WaitForSeconds delay = new WaitForSeconds(.6f);
        WaitForSeconds delay2 = new WaitForSeconds(3f);
        while (true) {
            for (int i = 0; i < 5; i++) {
                Shoot();
                yield return delay;
            }
            yield return delay2;
        }
    }
    void Shoot() {
        m_animator.Play(hashKey);
        partShot[0].Play();
        SoundManager.instance.PlayEnemyShot1();
        SimplePool.Spawn(bullet, FirePoint[0].position, FirePoint[0].rotation);
        partShot[1].Play();
        SimplePool.Spawn(bullet, FirePoint[1].position, FirePoint[1].rotation);
    }

}
