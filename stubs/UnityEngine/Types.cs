// Stand-in for the Unity engine: vectors, sprites, sound, the Animator, the camera and 2D physics
// with circle colliders, as the game's scripts use them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Supplies vectors, audio that prints what it plays, an Animator of named parameters and timed
    /// events, and 2D physics with circle colliders only, run once per Frame after Update.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new(0, 0);
        public static Vector3 right => new(1, 0);
        public float magnitude => MathF.Sqrt(Dot(this, this));
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public static Quaternion identity => new() { w = 1 };

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            return u * (2 * Vector3.Dot(u, v)) + v * (q.w * q.w - Vector3.Dot(u, u)) + Vector3.Cross(u, v) * (2 * q.w);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color red => new() { r = 1, a = 1 };
    }

    /// <summary>There is no editor view here: gizmos draw nothing.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public class Material : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() => Engine.Print($"{gameObject.name} plays {clip?.name}");
        public void Stop() => Engine.Print($"{gameObject.name} stops {clip?.name}");
        public void PlayOneShot(AudioClip clip, float volumeScale) => Engine.Print($"{gameObject.name} plays {clip?.name} at volume {volumeScale}");
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Engine.Print($"sound {clip?.name} at {position}");
    }

    public class SpriteRenderer : Behaviour
    {
        Material current;

        public Material material
        {
            get => current ??= new Material { name = "Sprites-Default" };
            set
            {
                if (value != material) Engine.Print($"{gameObject.name} material {value?.name}");
                current = value;
            }
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new();
        readonly Dictionary<string, (string message, float delay)> events = new();

        public void SetFloat(string name, float value) => parameters[name] = value;

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
            Engine.Print($"{gameObject.name} animation {name} {value}");
        }

        public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && (bool)value;

        public void SetTrigger(string name)
        {
            Engine.Print($"{gameObject.name} animation {name}");
            // The event fires once after its delay, with no clips, states or transitions. Unity
            // fires it when the playing clip reaches that time.
            if (events.TryGetValue(name, out var e)) Engine.Later(this, e.delay, () => gameObject.SendMessage(e.message));
        }

        /// <summary>The host ties a clip's animation event to the trigger that plays the clip.</summary>
        public void AddEvent(string trigger, string message, float delay) => events[trigger] = (message, delay);
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new() { value = value };
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(CircleCollider2D, CircleCollider2D)> pairs = new();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1) =>
            Engine.Components<CircleCollider2D>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Vector3.Distance(c.transform.position, point) < radius + c.radius).ToArray();

        // Moves the bodies, then sends OnTriggerEnter2D / OnTriggerExit2D to both objects of a pair that starts or stops touching.
        internal static void Simulate()
        {
            // Bodies move by velocity alone, with no gravity, drag or mass. A dynamic Unity body
            // falls under gravity by default.
            foreach (var body in Engine.Components<Rigidbody2D>().Where(b => b.bodyType != RigidbodyType2D.Static))
                body.transform.position += (Vector3)body.velocity * Time.deltaTime;
            var colliders = Engine.Components<CircleCollider2D>();
            var touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    // Only contacts that involve a trigger are recorded, and solid colliders never
                    // push each other apart. Unlike Unity, neither object needs a Rigidbody2D, and
                    // disabled colliders still count.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                        touching.Add((a, b));
                }
            foreach (var pair in touching.Except(pairs).ToList()) Tell("OnTriggerEnter2D", pair);
            foreach (var pair in pairs.Except(touching).ToList()) Tell("OnTriggerExit2D", pair);
            pairs.Clear();
            pairs.UnionWith(touching);
        }

        static void Tell(string message, (CircleCollider2D a, CircleCollider2D b) pair)
        {
            if (!pair.a.gameObject.destroyed) pair.a.gameObject.SendMessage(message, pair.b);
            if (!pair.b.gameObject.destroyed) pair.b.gameObject.SendMessage(message, pair.a);
        }
    }
}
