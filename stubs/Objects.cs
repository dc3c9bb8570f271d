// Stand-in for the Unity engine's object model: not Unity. Objects, game objects, components,
// transforms with parent-relative positions (translation only), behaviours, and the renderer,
// collider, camera, light, animation and audio components that the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>
        /// Destruction takes effect at once and sends no OnDestroy, whereas Unity delays it until
        /// after the current Update loop and sends OnDestroy.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is GameObject g)
            {
                foreach (var child in g.transform.children.ToArray()) Destroy(child.gameObject);
                foreach (var c in g.components) c.destroyed = true;
                g.destroyed = true;
                g.transform.parent = null;
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else if (o != null) o.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object o)
        {
            var g = o as GameObject ?? (o as Component)?.gameObject;
            if (g != null) g.Root.dontDestroy = true;
        }

        public static Object FindObjectOfType(Type t) => Engine.FindObjectOfType(t);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroy;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            Engine.Register(this);
            AddComponent<Transform>();
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;

        public void SetActive(bool value)
        {
            // Only activation wakes behaviours; deactivating sends no OnDisable, which Unity sends
            // to each enabled behaviour that goes inactive.
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Engine.Activated(this);
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public Collider collider => GetComponent<Collider>();
        public Renderer renderer => GetComponent<Renderer>();
        public Animation animation => GetComponent<Animation>();

        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public Collider collider => GetComponent<Collider>();
        public Collider2D collider2D => GetComponent<Collider2D>();
        public Animation animation => GetComponent<Animation>();
        public Camera camera => GetComponent<Camera>();
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>Setting the parent keeps the local position.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // Unity's parent setter keeps the world position and recomputes the local one;
                // here the local position stays, so the object moves with its new parent.
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
        public Vector3 localPosition { get; set; }
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Changing enabled here sends neither OnEnable nor OnDisable, unlike Unity on an active
        /// object.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string method) =>
            StartCoroutine((IEnumerator)Engine.FindMethod(GetType(), method, 0).Invoke(this, null));

        public void Invoke(string method, float delay) => Engine.Invoke(this, method, delay);

        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    /// <summary>A box collider: a rectangle of size (world units) centred on the transform.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
    }

    /// <summary>There is no animation data: Play records the clip, which counts as playing for one second.</summary>
    public class Animation : Behaviour
    {
        public string clip;
        float playedAt = float.MinValue;

        public void Play() => Play(clip ?? name);
        public void Play(string animation)
        {
            clip = animation;
            playedAt = Time.time;
            Engine.Print("anime " + name + ": " + animation);
        }
        public bool IsPlaying(string animation) => clip == animation && isPlaying;
        public bool isPlaying => Time.time < playedAt + 1f;
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    /// <summary>An orthographic camera at 100 px per world unit whose view starts at the world origin.</summary>
    public class Camera : Behaviour
    {
        public const float PixelsPerUnit = 100f;

        /// <summary>
        /// Unity takes the first enabled camera tagged MainCamera; this ignores whether the Camera
        /// component is enabled.
        /// </summary>
        public static Camera main =>
            Engine.Objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
                .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>
        /// Ignores the camera's own position and size, which Unity uses; screen point (320, 480)
        /// always maps to (3.2, 4.8).
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(p.x / PixelsPerUnit, p.y / PixelsPerUnit, p.z);
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(p), new Vector3(0, 0, 1));
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts one second here, where Unity gives the clip's real duration, so a
        /// non-looping source stops counting as playing one second after Play.
        /// </summary>
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        float startedAt;
        bool playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying => playing && clip != null && (loop || Time.time < startedAt + clip.length);

        public void Play()
        {
            playing = true;
            startedAt = Time.time;
            Engine.Print("sound " + (clip == null ? "(none)" : clip.name) + (loop ? " (loop)" : "") + " volume " + volume);
        }
        public void Stop() => playing = false;
        public void Pause() => playing = false;
    }
}
