// Stand-in for the Unity engine's renderers, Animator, ParticleSystem, audio, canvas, 3D rigidbody, 2D joints,
// gyroscope and inspector attributes: plain objects that only hold their state, so a run can read it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // ---- Renderers ----

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    public sealed class LineRenderer : Renderer
    {
        // A new line renderer has two points, as in Unity.
        private Vector3[] positions = new Vector3[2];

        public bool useWorldSpace { get; set; } = true;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, Math.Max(0, value)); }
        }

        // An index outside the line is ignored (Unity only logs it).
        public void SetPosition(int index, Vector3 position)
        {
            if (index >= 0 && index < positions.Length)
                positions[index] = position;
        }

        public int GetPositions(Vector3[] result)
        {
            int n = Math.Min(result.Length, positions.Length);
            Array.Copy(positions, result, n);
            return n;
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;

        // No trail points are held, so there is nothing to clear.
        public void Clear()
        {
        }
    }

    public class Material : Object
    {
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    // ---- Animator: keeps its bools and the triggers set ----

    public class Animator : Behaviour
    {
        // Plain (not readonly) lists so that Instantiate gives a clone its own copy.
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private List<string> triggers = new List<string>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        // No state machine consumes triggers: one stays set until ResetTrigger or Rebind.
        public void SetTrigger(string name)
        {
            if (!triggers.Contains(name))
                triggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
            triggers.Remove(name);
        }

        public bool GetTrigger(string name)
        {
            return triggers.Contains(name);
        }

        // Back to the default parameters: every bool false, no trigger set.
        public void Rebind()
        {
            bools.Clear();
            triggers.Clear();
        }
    }

    // ---- ParticleSystem: play state and a held array of particles, no simulation ----

    public sealed class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
        }

        // Unity's default limit of live particles.
        private const int maxParticles = 1000;

        // Not readonly, so that Instantiate gives a clone its own copy.
        private List<Particle> particles = new List<Particle>();
        // A new system plays, as Unity's default "play on awake" does.
        private bool playing = true;
        private bool paused;

        public Color startColor { get; set; } = Color.white;

        public bool isPlaying { get { return playing; } }
        public bool isPaused { get { return paused; } }
        public bool isStopped { get { return !playing && !paused; } }
        public int particleCount { get { return particles.Count; } }

        public void Play()
        {
            playing = true;
            paused = false;
        }

        // Stops emitting; live particles stay until Clear, as in Unity.
        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            playing = false;
            paused = true;
        }

        public void Clear()
        {
            particles.Clear();
        }

        // New particles start at the system's position, at rest.
        public void Emit(int count)
        {
            for (int i = 0; i < count && particles.Count < maxParticles; i++)
                particles.Add(new Particle { position = transform.position, velocity = Vector3.zero });
        }

        public int GetParticles(Particle[] result)
        {
            int n = Math.Min(result.Length, particles.Count);
            particles.CopyTo(0, result, 0, n);
            return n;
        }

        public void SetParticles(Particle[] source, int size)
        {
            particles.Clear();
            int n = Math.Min(Math.Min(size, source.Length), maxParticles);
            for (int i = 0; i < n; i++)
                particles.Add(source[i]);
        }
    }

    // ---- Audio: an AudioSource keeps what it played ----

    public class AudioBehaviour : Behaviour
    {
    }

    public sealed class AudioSource : AudioBehaviour
    {
        public bool mute { get; set; }
        public AudioClip clip { get; set; }
        // Clips never end here: once played, a source stays playing.
        public bool isPlaying { get; private set; }
        // Every clip played, in order: Play() adds the clip, PlayOneShot adds its argument.
        public List<AudioClip> played = new List<AudioClip>();

        public void Play()
        {
            if (clip == null)
                return;
            played.Add(clip);
            isPlaying = true;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot == null)
                return;
            played.Add(oneShot);
        }
    }

    public sealed class AudioClip : Object
    {
    }

    // ---- Canvas ----

    public sealed class Canvas : Behaviour
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    // ---- 3D rigidbody and 2D joints: fields only, not simulated ----

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
        public bool enableCollision { get; set; }
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor { get; set; }
        public Vector2 connectedAnchor { get; set; }
    }

    public sealed class SpringJoint2D : AnchoredJoint2D
    {
        public bool autoConfigureDistance { get; set; } = true;
        public float distance { get; set; } = 1f;
    }

    // ---- Gyroscope: Input.gyro; the device is still ----

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Vector3 rotationRateUnbiased { get; internal set; }
    }

    // ---- Inspector and script attributes ----

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}
