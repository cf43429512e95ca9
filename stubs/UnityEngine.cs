// Stand-in for the Unity engine: only the members that the scripts in src/ and the host in host/
// call. It renders nothing, plays no sound and blocks no body; the host runs the frames, moves the
// bodies, sends the trigger messages and loads the scene that SceneManager asks for.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    /// <summary>Keeps the three Euler angles that it was made from.</summary>
    public struct Quaternion
    {
        /// <summary>
        /// Angles are kept as given and never brought into 0 to 360, unlike Unity, whose
        /// eulerAngles are normalised; a Rotate by -10 from zero reads -10 here and 350 in Unity.
        /// </summary>
        public Vector3 eulerAngles;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(Range(-1, 1), Range(-1, 1), Range(-1, 1));
                while (v.x * v.x + v.y * v.y + v.z * v.z > 1);
                return v;
            }
        }
    }

    /// <summary>The host sets deltaTime to its fixed step.</summary>
    public static class Time
    {
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum KeyCode { UpArrow, DownArrow, RightArrow, LeftArrow, W, A, S, D, LeftShift }

    public static class Input
    {
        /// <summary>The keys that the host holds down.</summary>
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static float GetAxisRaw(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A)
            : Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
        static float Axis(KeyCode arrow, KeyCode letter) => GetKey(arrow) || GetKey(letter) ? 1 : 0;
    }

    public class GameObject
    {
        /// <summary>The objects of the loaded scene; the host empties it when it loads another.</summary>
        public static readonly List<GameObject> all = new List<GameObject>();
        readonly List<Component> components = new List<Component>();
        public string name;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public static GameObject Find(string name) => all.FirstOrDefault(o => o.activeSelf && o.name == name);
        public void SetActive(bool value) => activeSelf = value;
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() where T : Component => GetComponent(typeof(T)) as T;
        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
    }

    public class MonoBehaviour : Component { }

    /// <summary>A child's position is its parent's position plus its localPosition.</summary>
    public class Transform : Component
    {
        /// <summary>
        /// A plain field: assigning it keeps localPosition, so the world position moves. Unity's
        /// parent setter keeps the world position instead.
        /// </summary>
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // Positions are only added; the parent's rotation and scale are ignored, unlike Unity.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            var e = rotation.eulerAngles;
            rotation = Quaternion.Euler(e.x + xAngle, e.y + yAngle, e.z + zAngle);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        public bool enabled = true;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct LayerMask
    {
        public int value;
    }

    public static class Physics2D
    {
        /// <summary>The box colliders of active objects on a layer of the mask that the circle touches.</summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, LayerMask layerMask) =>
            GameObject.all.Where(o => o.activeSelf && (layerMask.value & 1 << o.layer) != 0)
                .Select(o => o.GetComponent<BoxCollider2D>())
                .Where(box => box != null && Touches(box, point, radius)).ToArray();

        /// <summary>
        /// A disabled box still counts here, unlike Unity, where disabled colliders are left out of
        /// overlap queries; and only the first box of each object is tested, not all of its
        /// colliders.
        /// </summary>
        static bool Touches(BoxCollider2D box, Vector2 point, float radius)
        {
            Vector2 center = box.transform.position;
            float dx = Math.Max(Math.Abs(point.x - center.x) - box.size.x / 2, 0);
            float dy = Math.Max(Math.Abs(point.y - center.y) - box.size.y / 2, 0);
            return dx * dx + dy * dy <= radius * radius;
        }
    }

    public class Animator : Component
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class AudioClip
    {
        public string name;
    }

    /// <summary>Prints the clip that it plays.</summary>
    public class AudioSource : Component
    {
        public bool mute;

        public void PlayOneShot(AudioClip clip)
        {
            if (!mute)
                Console.WriteLine("sound: " + clip.name);
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Records the scene asked for; the host loads it after the frame or call.</summary>
    public static class SceneManager
    {
        public static string requested;
        public static void LoadScene(string sceneName) => requested = sceneName;
    }
}
