// Stand-in for the Unity engine (UnityEngine): camera, screen, input, 2D physics components (held
// values, nothing simulated), renderers, audio, UI text, events and inspector attributes.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// An orthographic camera; the first active one is the main camera.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (point.x / pixelWidth - 0.5f) * 2 * orthographicSize * aspect,
                centre.y + (point.y / pixelHeight - 0.5f) * 2 * orthographicSize, centre.z + point.z);
        }
    }

    /// <summary>
    /// The screen's size in pixels, set by EngineHost.
    /// </summary>
    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    public enum TouchPhase { Began, Moved, Ended }

    /// <summary>
    /// One finger on the screen.
    /// </summary>
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// This frame's touch; the mouse calls follow the one touch, as Unity's touch-to-mouse simulation does.
    /// </summary>
    public static class Input
    {
        public static bool multiTouchEnabled { get; set; }
        public static Vector3 mousePosition { get { return EngineHost.touch.HasValue ? (Vector3)EngineHost.touch.Value.position : Vector3.zero; } }

        public static bool GetMouseButtonDown(int button) { return Phase(button) == TouchPhase.Began; }
        public static bool GetMouseButton(int button) { return Phase(button) == TouchPhase.Began || Phase(button) == TouchPhase.Moved; }
        public static bool GetMouseButtonUp(int button) { return Phase(button) == TouchPhase.Ended; }

        private static TouchPhase? Phase(int button)
        {
            return button == 0 ? EngineHost.touch?.phase : null;
        }
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }
    public class PolygonCollider2D : Collider2D { public Vector2[] points = new Vector2[0]; }
    public class CircleCollider2D : Collider2D { }

    /// <summary>
    /// A collision as OnCollisionEnter2D receives it: the other side.
    /// </summary>
    public class Collision2D
    {
        internal Collision2D(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
    }

    /// <summary>
    /// A body's held values; nothing is simulated.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Font : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>
    /// A line through points; it keeps them, nothing is drawn.
    /// </summary>
    public class LineRenderer : Component
    {
        public bool enabled = true;
        public int positionCount;
        private Vector3[] positions = new Vector3[0];

        public void SetPositions(Vector3[] points)
        {
            positions = points.Take(positionCount).ToArray();
        }
    }

    /// <summary>
    /// A sound source; Play only marks it playing (no audio device).
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public abstract class PropertyAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : PropertyAttribute { }
    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// A UI label; it keeps its text.
    /// </summary>
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// An event with listeners added in code or by the scene.
    /// </summary>
    public class UnityEvent
    {
        private UnityAction calls;

        public void AddListener(UnityAction call) { calls += call; }
        public void Invoke() { calls?.Invoke(); }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Holds the namespace that the game's using directives name; nothing in it is called.
    /// </summary>
    internal static class Namespace { }
}

namespace UnityEngine.Assertions
{
    /// <summary>
    /// Holds the namespace that the game's using directives name; nothing in it is called.
    /// </summary>
    internal static class Namespace { }
}
