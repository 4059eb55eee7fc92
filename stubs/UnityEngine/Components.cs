// Stand-in for the Unity engine: the built-in components that the game's scripts use, written from
// their calls. It is not Unity's code; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>In the stand-in every 2D collider is a trigger circle of radius about its transform's position.</summary>
    public class Collider2D : Component
    {
        public bool enabled = true;
        public float radius = 0.5f;
    }

    public class CircleCollider2D : Collider2D { }

    public class CapsuleCollider2D : Collider2D { }

    public class PolygonCollider2D : Collider2D { }

    /// <summary>Its velocity moves its object each fixed step.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Component
    {
        public float aspect = 9f / 16;

        /// <summary>The active object tagged MainCamera that has a Camera.</summary>
        public static Camera main => Array.Find(GameObject.FindGameObjectsWithTag("MainCamera"), o => o.GetComponent<Camera>() != null)?.GetComponent<Camera>();
    }

    /// <summary>A non-looping system stops playing by itself after its duration.</summary>
    public class ParticleSystem : Component
    {
        float duration = 5, startRotation, started;
        bool loop = true, playing;

        public MainModule main => new MainModule(this);
        public bool isPlaying => playing && (loop || Time.time - started < duration);

        public void Play()
        {
            if (isPlaying) return;
            playing = true;
            started = Time.time;
        }

        public void Stop() => playing = false;

        /// <summary>A view on the system's settings: writing through a copy changes the system.</summary>
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public float duration { get => system.duration; set => system.duration = value; }
            public bool loop { get => system.loop; set => system.loop = value; }
            public float startRotation { get => system.startRotation; set => system.startRotation = value; }
        }
    }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    /// <summary>
    /// Plays states by name or hash. The events of a state, which the scene sets with AddEvent as an
    /// animation clip's would be, are sent as messages to the animator's object that long after Play.
    /// </summary>
    public class Animator : Component
    {
        readonly Dictionary<int, List<AnimationEvent>> events = new Dictionary<int, List<AnimationEvent>>();

        public int stateHash { get; private set; }

        public static int StringToHash(string name) => name.GetHashCode();

        public void AddEvent(string stateName, AnimationEvent animationEvent)
        {
            int hash = StringToHash(stateName);
            if (!events.ContainsKey(hash)) events[hash] = new List<AnimationEvent>();
            events[hash].Add(animationEvent);
        }

        public void Play(string stateName) => Play(StringToHash(stateName));

        public void Play(int stateNameHash)
        {
            stateHash = stateNameHash;
            Engine.Cancel(this);
            if (!events.TryGetValue(stateNameHash, out List<AnimationEvent> stateEvents)) return;
            foreach (AnimationEvent animationEvent in stateEvents)
            {
                Engine.Schedule(this, animationEvent.time, () => gameObject.SendMessage(animationEvent.functionName));
            }
        }
    }

    /// <summary>A scene load: progress climbs 0.1 a frame to 0.9, then the load completes.</summary>
    public class AsyncOperation
    {
        readonly string sceneName;
        int frames;

        internal AsyncOperation(string sceneName) { this.sceneName = sceneName; }

        public float progress { get; private set; }

        internal bool Advance()
        {
            if (progress < 0.9f)
            {
                progress = Math.Min(0.9f, ++frames * 0.1f);
                return false;
            }
            progress = 1;
            SceneManager.active = new Scene(sceneName);
            return true;
        }
    }
}
