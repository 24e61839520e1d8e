// Stand-in for the Unity engine: the built-in components and assets the scripts use. Plain: no
// rendering, sound or animation playback; they keep what the scripts set and read back.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        // Set by the host: false by default.
        public bool isVisible { get; set; }
        public Material material
        {
            // Returns the stored material itself, while Unity's renderer.material gives this
            // renderer its own copy of the material on first access.
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }
        public Material[] materials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = (Material[])value.Clone(); }
        }
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        // The first enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>()) if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class CharacterController : Collider { }

    public class Collision2D { }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
    }

    public class AnimationState
    {
        public string name;
        public float length;
        public float speed = 1f;
        public WrapMode wrapMode;
        public static implicit operator bool(AnimationState s) { return s != null; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip;
        // What plays: the state last started by Play or CrossFade.
        public string playing;

        public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
        public void AddClip(AnimationClip clip, string newName)
        {
            states.Add(new AnimationState { name = newName, length = clip.length, wrapMode = clip.wrapMode });
            if (this.clip == null) this.clip = clip;
        }
        public bool Play()
        {
            if (clip != null) return Play(clip.name);
            return states.Count > 0 && Play(states[0].name);
        }
        public bool Play(string animation)
        {
            if (this[animation] == null) return false;
            playing = animation;
            return true;
        }
        /// <summary>
        /// Switches to the new state at once, with no fade, where Unity blends from the current
        /// animation over fadeLength seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

        internal override void OnCloned(Component original)
        {
            states = new List<AnimationState>();
            foreach (AnimationState s in ((Animation)original).states)
                states.Add(new AnimationState { name = s.name, length = s.length, speed = s.speed, wrapMode = s.wrapMode });
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        float m_Until = float.NegativeInfinity;

        // Playing until the clip's length has passed (a looping Play until Stop).
        public bool isPlaying { get { return Time.time < m_Until; } }
        public void Play()
        {
            if (clip == null) return;
            // The end time is in scaled game time, so Time.timeScale stretches or halts it, while
            // Unity's audio keeps playing whatever the time scale.
            m_Until = loop ? float.PositiveInfinity : Time.time + clip.length;
        }
        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) m_Until = Mathf.Max(m_Until, Time.time + clip.length);
        }
        public void Stop() { m_Until = float.NegativeInfinity; }
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position;
            public Color color;
            public float size;
        }

        Particle[] m_Particles = new Particle[0];
        public int particleCount { get { return m_Particles.Length; } }

        /// <summary>
        /// Empty here: Unity starts emission, but this stub creates no particles.
        /// </summary>
        public void Play() { }
        // Kept for the host to read with GetParticles.
        public void SetParticles(Particle[] particles, int size)
        {
            m_Particles = new Particle[size];
            System.Array.Copy(particles, m_Particles, size);
        }
        public int GetParticles(Particle[] particles)
        {
            int n = System.Math.Min(particles.Length, m_Particles.Length);
            System.Array.Copy(m_Particles, particles, n);
            return n;
        }
    }
}
