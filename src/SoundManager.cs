using System;
using UnityEngine;

/// <summary>
/// Plays the game's sounds; each AudioSource in sounds is named by its Tags.audio_* name.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioSource[] sounds;
    public AudioSource enemyShot1, enemyShot3, enemyShot4;

    void Awake()
    {
        instance = this;
    }

    public static void Play(string name)
    {
        Find(name).Play();
    }

    public static void Stop(string name)
    {
        Find(name).Stop();
    }

    static AudioSource Find(string name)
    {
        return Array.Find(instance.sounds, sound => sound.name == name);
    }

    public void PlayEnemyShot1()
    {
        enemyShot1.Play();
    }

    public void PlayEnemyShot3()
    {
        enemyShot3.Play();
    }

    public void PlayEnemyShot4()
    {
        enemyShot4.Play();
    }
}
