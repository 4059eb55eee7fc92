/*
 * Drives a pooled bomb that, on each enable, glides to a random point and then drifts along its up
 * axis. While RadarBom sets bFollow it also moves toward the player. DeSpawn leaves an explosion
 * and returns the bomb to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BomController : MonoBehaviour {
    Transform transformPlayer;
    Transform m_transform;
    [HideInInspector]
    public bool bFollow;
    Rigidbody2D _rigid;

    int suctionForce;
    int speed;
    Vector3 target;

    public GameObject explosionBomBoss;
    private void Awake() {
        m_transform = transform;
        _rigid = GetComponent<Rigidbody2D>();

        suctionForce = 2;

        // Integer range from -60 to -41, so the drift runs opposite the bomb's up axis.
        speed = Random.Range(-60, -40);

    }
    private void OnEnable() {
        // x is -3 to 3 and y is 1 to 4, both in steps of 0.5.
        target = new Vector3(Random.Range(-6, 7) * .5f, Random.Range(2, 9) * .5f, 0);
        bFollow = false;
        StartCoroutine(Appear());
    }
    IEnumerator Appear() {
        while (Vector3.Distance(m_transform.position, target) > .1f) {
            // Covers a deltaTime-sized share of the remaining gap each frame, slowing as it nears,
            // and stops within 0.1 units.
            m_transform.position = Vector3.Lerp(m_transform.position, target, 1f * Time.deltaTime);
            yield return null;
        }
        // The speed is scaled by this frame's deltaTime; at speed -50 and 1/60 s the bomb drifts
        // about 0.83 units per second.
        _rigid.velocity = m_transform.up * speed * Time.deltaTime;
    }
    // Use this for initialization
    void Start() {
        transformPlayer = GameObject.FindWithTag(Tags.player).transform;
    }

    // Update is called once per frame
    void Update() {
        if (bFollow) {
            // Moves two units per second toward the player in world space, on top of the rigidbody
            // velocity.
            m_transform.Translate((transformPlayer.position - m_transform.position).normalized * suctionForce * Time.deltaTime, Space.World);
        }
    }
    public void StopForce() {
        // Cancels Appear so the glide stops fighting the pull toward the player.
        StopAllCoroutines();
        _rigid.velocity = m_transform.up * speed * Time.deltaTime;
    }
    public void DeSpawn() {
        SimplePool.Spawn(explosionBomBoss, transform.position, Quaternion.identity);
        SimplePool.Despawn(gameObject);
    }
}
