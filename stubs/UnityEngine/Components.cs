// Stand-in for the Unity engine's components and assets, as data with the behaviour the scripts
// read back. There is no renderer, physics or sound device: a sound played is logged.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum PlayMode { StopSameLayer, StopAll }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Logs what it plays while enabled; its output is silence.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() { Played(clip); }
        public void PlayOneShot(AudioClip clip) { Played(clip); }
        /// <summary>
        /// Always returns numSamples zeros, unlike Unity, where it returns the samples the source
        /// is currently outputting.
        /// </summary>
        public float[] GetOutputData(int numSamples, int channel) { return new float[numSamples]; }

        private void Played(AudioClip sound)
        {
            if (enabled && sound != null)
                Debug.Log("sound " + sound.name);
        }
    }

    public class AnimationClip : Object
    {
        public AnimationClip(string name) { this.name = name; }
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1, time;
        public override string ToString() { return name + " speed " + speed + " time " + time; }
    }

    /// <summary>Remembers the clip playing; clips do not advance.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        private string playing;
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name] { get { return states.TryGetValue(name, out AnimationState s) ? s : null; } }

        public void AddClip(AnimationClip clip, string newName)
        {
            states[newName] = new AnimationState { name = newName };
            if (this.clip == null)
                this.clip = clip;
        }

        public bool Play() { return Play(clip.name); }

        public bool Play(string animation)
        {
            if (!states.ContainsKey(animation))
            {
                Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            playing = animation;
            return true;
        }

        public void CrossFade(string animation) { Play(animation); }
        /// <summary>
        /// fadeLength and mode are ignored and the switch is immediate, unlike Unity, which blends
        /// over fadeLength seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
        public bool IsPlaying(string name) { return playing == name; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }
        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        private Material shared;
        public Material material { get { return shared ?? (shared = new Material()); } set { shared = value; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Collision
    {
        public Collider collider { get; private set; }
        public Collision(Collider collider) { this.collider = collider; }
    }

    public class Rigidbody : Component
    {
        private bool sleeping;
        /// <summary>
        /// Nothing sets sleeping, so this is always false, unlike Unity, where a body at rest falls
        /// asleep.
        /// </summary>
        public bool IsSleeping() { return sleeping; }
        public void WakeUp() { sleeping = false; }
    }

    /// <summary>There is no renderer: Render does nothing.</summary>
    public class Camera : Behaviour
    {
        public void Render() { }
    }

    public class ParticleAnimator : Component
    {
        public Vector3 force;
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }
}
