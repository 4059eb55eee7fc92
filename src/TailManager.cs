/*
 * Plays the tail's Animator states by name, and spawns a slow bullet with a shooting sound at the
 * tail tip.
 */
using UnityEngine;

public class TailManager : MonoBehaviour {

    public GameObject prefab_bullet_slow;
    public Transform EndTail;

    //----Component-----
    private Animator m_animator;
	// Use this for initialization
	void Awake () {
        m_animator = GetComponent<Animator>();
    }

    void Shoot()
    {
        SoundManager.Play(Tags.audio_boss_shooting);
        // The bullet takes the tail's own rotation, so it leaves along whichever way the tail
        // points.
        SimplePool.Spawn(prefab_bullet_slow, EndTail.position, transform.rotation);
    }

    void returnIdle()
    {
        m_animator.Play("TailIdle");
    }
    
    public void tailFire()
    {
        m_animator.Play("TailFire");
    }
    public void tailOpen()
    {
        m_animator.Play("TailOpen");
    }
    public void tailClose()
    {
        m_animator.Play("TailClose");
    }
}
