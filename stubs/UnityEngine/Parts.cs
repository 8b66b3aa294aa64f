// Stand-in for Unity's render, sound and physics parts: they hold their state and draw nothing.
// AudioSource records what plays (the example's "show" prints it) and honours mute.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class ParticleSystem : Component
    {
        bool loop = true;

        public bool isPlaying { get; private set; }
        public MainModule main => new MainModule(this);

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Clear() { }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) => this.system = system;

            public bool loop { get => system.loop; set => system.loop = value; }
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
    }

    public class AudioSource : Behaviour
    {
        // Every sound that started, unmuted, since the example last showed the screen.
        public static List<string> Played = new List<string>();

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop, since no clip plays out here; in Unity it turns
            // false when a clip that does not loop ends.
            isPlaying = true;
            if (!mute && !(clip is null)) Played.Add(clip.name + (loop ? " (loop)" : ""));
        }

        public void PlayOneShot(AudioClip sound)
        {
            if (!mute && !(sound is null)) Played.Add(sound.name);
        }

        public void Stop() => isPlaying = false;
    }

    public enum ForceMode { Force, Impulse }

    [System.Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112 }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        /// <summary>
        /// The force goes straight into velocity whatever the mode, ignoring mass, time step and
        /// constraints; Unity divides by mass and scales Force by the time step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }
}
