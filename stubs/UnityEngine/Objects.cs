// A stand-in for Unity's objects and components: only what the game's scripts and its start program use. Not Unity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // A GameObject that was destroyed or unloaded counts as null, as in Unity.
        public static implicit operator bool(Object o) => o != null && (o is not GameObject g || Engine.objects.Contains(g));

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        /// <summary>
        /// Removal happens at once and only a GameObject is accepted; Unity delays destruction
        /// until after the current Update loop and also destroys components.
        /// </summary>
        public static void Destroy(Object obj) => Engine.objects.Remove((GameObject)obj);

        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool kept;
        public readonly Transform transform;
        internal readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector2 localPosition;

        public Vector2 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);

        public override string ToString() => $"({x:0.00}, {y:0.00})";
    }

    public enum ForceMode2D { Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;

        // The body's mass is 1, so an impulse adds to its velocity.
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
    }

    // A box centred on its object, or a trigger when isTrigger is set.
    public class Collider2D : Component
    {
        public Vector2 size = new(1, 1);
        public bool isTrigger;
    }

    public class Collision { }

    public class Collision2D
    {
        public Collider2D otherCollider;
    }

    public struct LayerMask
    {
        public int value;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
    }

    public class Animator : Component
    {
        public readonly Dictionary<string, object> values = new();

        public void SetBool(string name, bool value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
        /// <summary>
        /// Stays true once set; Unity's Animator resets a trigger when a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => values[name] = true;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => System.Console.WriteLine($"{gameObject.name} plays {clip}");
    }

    public class SerializeField : System.Attribute { }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
