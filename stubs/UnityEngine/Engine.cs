// A stand-in for Unity's player loop, physics, input and scene loading: only what the game's scripts rely on. Not Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new();
        public static readonly List<(string name, Action build)> scenes = new();
        public static int scene;
        internal static int pending = -1;
        static HashSet<(Collider2D, Collider2D)> touching = new();

        public static void Reset()
        {
            objects.Clear();
            scenes.Clear();
            Input.Hold(new());
        }

        // Every object not kept by DontDestroyOnLoad goes, then the scene's code builds the new one.
        public static void Load(int index)
        {
            objects.RemoveAll(o => !o.kept);
            touching.Clear();
            scene = index;
            pending = -1;
            scenes[index].build();
        }

        public static void Frame()
        {
            var all = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            var fresh = all.Where(b => !b.started).ToList();
            // Awake runs here, at the first frame after the component was added and just before
            // Start, whereas Unity calls Awake as the component is added.
            fresh.ForEach(b => Send(b, "Awake"));
            fresh.ForEach(b => { b.started = true; Send(b, "Start"); });
            all.ForEach(b => Send(b, "Update"));
            Physics();
            Input.down.Clear();
            if (pending >= 0)
                Load(pending);
        }

        static void Send(MonoBehaviour b, string message, object arg = null)
        {
            var m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
        }

        static void Send(GameObject o, string message, object arg) =>
            o.components.OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, message, arg));

        // Bodies fall by gravity, move by their velocity and stop against colliders that are not triggers;
        // then colliders that begin to overlap, and those that overlap a trigger, are told.
        static void Physics()
        {
            var colliders = objects.Select(o => o.GetComponent<Collider2D>()).Where(c => c).ToList();
            foreach (var body in objects.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b).ToList())
            {
                var v = body.velocity;
                v.y -= 9.81f * body.gravityScale * Time.deltaTime;
                if (!Move(body, new Vector2(v.x * Time.deltaTime, 0), colliders)) v.x = 0;
                if (!Move(body, new Vector2(0, v.y * Time.deltaTime), colliders)) v.y = 0;
                body.velocity = v;
            }
            var now = new HashSet<(Collider2D, Collider2D)>(
                from a in colliders from b in colliders where a.gameObject != b.gameObject && Overlap(a, b) select (a, b));
            foreach (var (a, b) in now)
            {
                // Every new overlap sends OnCollisionEnter2D, even when a trigger is involved, and
                // no OnTriggerEnter2D is ever sent; Unity sends trigger messages instead of
                // collision ones when either collider is a trigger.
                if (!touching.Contains((a, b))) Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { otherCollider = b });
                if (b.isTrigger) Send(a.gameObject, "OnTriggerStay2D", b);
            }
            foreach (var (a, b) in touching.Except(now).Where(p => p.Item2.isTrigger))
                Send(a.gameObject, "OnTriggerExit2D", b);
            touching = now;
        }

        static bool Move(Component body, Vector2 step, List<Collider2D> colliders)
        {
            var c = body.GetComponent<Collider2D>();
            body.transform.position += step;
            if (!c || c.isTrigger || !colliders.Any(o => o.gameObject != c.gameObject && !o.isTrigger && Overlap(c, o)))
                return true;
            body.transform.position -= step;
            return false;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 p = a.transform.position, q = b.transform.position;
            return Math.Abs(p.x - q.x) < (a.size.x + b.size.x) / 2 && Math.Abs(p.y - q.y) < (a.size.y + b.size.y) / 2;
        }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapCircle(Vector2 point, float radius, LayerMask layerMask) =>
            Engine.objects.Where(o => (layerMask.value & 1 << o.layer) != 0).Select(o => o.GetComponent<Collider2D>()).FirstOrDefault(c =>
            {
                if (!c) return false;
                Vector2 q = c.transform.position;
                float dx = point.x - Math.Clamp(point.x, q.x - c.size.x / 2, q.x + c.size.x / 2);
                float dy = point.y - Math.Clamp(point.y, q.y - c.size.y / 2, q.y + c.size.y / 2);
                return dx * dx + dy * dy <= radius * radius;
            });
    }

    // What the start program holds: each named axis or key with its value; a key is down on the first frame held.
    public static class Input
    {
        static Dictionary<string, float> held = new();
        internal static HashSet<string> down = new();

        public static void Hold(Dictionary<string, float> values)
        {
            held = values;
            down = new(values.Where(v => v.Value != 0).Select(v => v.Key));
        }

        public static float GetAxis(string axisName) => held.GetValueOrDefault(axisName);
        public static bool GetKeyDown(string name) => down.Contains(name);
        public static bool anyKey => held.Values.Any(v => v != 0);
    }

    public static class Time
    {
        /// <summary>
        /// Always 1/60 of a second here; in Unity it is the measured time of the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;
        public static void LoadScene(string sceneName) => Engine.pending = Engine.scenes.FindIndex(s => s.name == sceneName);
    }
}
