// Stand-in for Unity's engine: the devices, which print what a player sees or hears, a line each.
using System.Collections.Generic;

namespace UnityEngine
{
    // A blank placeholder with a name.
    public class AudioClip : Object
    {
        /// <summary>
        /// Only the name is kept here: lengthSamples, channels, frequency and stream are ignored.
        /// Unity's AudioClip.Create builds a clip with that many samples and channels at that
        /// frequency.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name };
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Engine.Print($"sound {clip.name}");
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void Play(string stateName) => Engine.Print($"{gameObject.name} plays {stateName}");

        public void SetBool(string name, bool value) => parameters[name] = value;

        public void SetFloat(string name, float value) => parameters[name] = value;
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawRay(Vector3 from, Vector3 direction) =>
            Engine.Print($"gizmo {color} ray from {(Vector2)from} to {(Vector2)(from + direction)}");

        public static void DrawWireSphere(Vector3 center, float radius) =>
            Engine.Print($"gizmo {color} wire sphere at {(Vector2)center} radius {radius}");
    }
}

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        float current;

        public float maxValue { get; set; } = 1f;

        // Clamped to the range from 0; a change prints the bar.
        public float value
        {
            get => current;
            set
            {
                float v = value < 0 ? 0 : value > maxValue ? maxValue : value;
                if (v != current)
                {
                    current = v;
                    Engine.Print($"{gameObject.name} {current}/{maxValue}");
                }
            }
        }
    }
}
