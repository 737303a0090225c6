// Stand-in for the Unity engine and Unity UI (not their code): sound, animation, lights, materials,
// cameras and text. What a script sets can be read back; what would be heard goes to the log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public float time;

        public void Play() => isPlaying = true;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Engine.log.Add($"{name} plays {clip?.name}");

        // Unity plays it from a new object that outlives the caller; here it is heard at once.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Engine.log.Add($"One shot audio plays {clip?.name}");

        internal override void Step(float deltaTime)
        {
            if (isPlaying) time += deltaTime;
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetTrigger(string name) => parameters[name] = true;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;

        internal override Component Copy()
        {
            var copy = (Animator)base.Copy();
            copy.parameters = new Dictionary<string, object>(parameters);
            return copy;
        }
    }

    public class Light : Behaviour
    {
        public Color color;
        public float intensity = 1;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : default;
    }

    public class Renderer : Component
    {
        public Material material { get; } = new Material();
    }

    public class Camera : Behaviour { }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        public AudioMixerSnapshot(string name) { this.name = name; }

        public void TransitionTo(float timeToReach) => Engine.log.Add(FormattableString.Invariant($"Music snapshot {name} in {timeToReach}s"));
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
