// Stand-in for the engine's plain components and assets: audio, animation, cameras, lights,
// renderers, particles and materials. Sounds and animations only keep time; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        int samples, frequency;

        public float length => samples / (float)frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    /// <summary>Plays for its clip's length; with no clip nothing plays.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public int priority = 128;
        public bool loop;
        public bool playOnAwake = true;
        double playingUntil = -1;

        public bool isPlaying => playingUntil > Time.now;

        public void Play() => playingUntil = clip == null ? -1 : loop ? double.PositiveInfinity : Time.now + clip.length;

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null) playingUntil = Math.Max(playingUntil, Time.now + oneShot.length);
        }

        public void Stop() => playingUntil = -1;

        internal override void Enabled()
        {
            if (playOnAwake && enabled) Play();
        }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    /// <summary>Plays its clip for the clip's length; with no clip nothing plays.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        double playingUntil = -1;

        public bool isPlaying => playingUntil > Time.now;

        public bool Play()
        {
            if (clip != null) playingUntil = Time.now + clip.length;
            return clip != null;
        }
    }

    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
    }

    /// <summary>Keeps the bools it is set; the current state lasts as long as the host gives.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public bool applyRootMotion;
        public float currentStateLength;

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { length = currentStateLength };
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
    }

    public class Light : Behaviour { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        /// <summary>Draws no trail, so there is nothing to clear.</summary>
        public void Clear() { }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0;
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }
}
