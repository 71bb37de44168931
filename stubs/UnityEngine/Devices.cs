// Stand-in for Unity's engine: the devices, which print what a player sees or hears, a line each.
using System.Collections.Generic;

namespace UnityEngine
{
    // A blank placeholder with a name.
    public class AudioClip : Object
    {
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
        float _min, _max = 1f, _value;

        public float minValue
        {
            get => _min;
            set
            {
                _min = value;
                this.value = _value;
            }
        }

        public float maxValue
        {
            get => _max;
            set
            {
                _max = value;
                this.value = _value;
            }
        }

        // Clamped to the range; a change prints the bar.
        public float value
        {
            get => _value;
            set
            {
                float v = value < _min ? _min : value > _max ? _max : value;
                if (v != _value)
                {
                    _value = v;
                    Engine.Print($"{gameObject.name} {_value}/{_max}");
                }
            }
        }
    }
}
