// Stand-in for the Unity engine (UnityEngine): the host side that the start and the tests drive in
// place of the engine's player loop, its physics contacts and the OS. Not Unity API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;

namespace UnityEngine
{
    /// <summary>
    /// Runs the life cycle, frames, contacts and messages of the scene's objects.
    /// </summary>
    public static class EngineHost
    {
        internal const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static Touch? touch;
        internal static float time;
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        /// <summary>
        /// One finger for the next frame.
        /// </summary>
        public static void SetTouch(Vector2 position, TouchPhase phase)
        {
            touch = new Touch { position = position, phase = phase };
        }

        /// <summary>
        /// Pending Start, Update, due Invoke calls and the tweens; then this frame's touch is gone.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            foreach (Behaviour behaviour in Running().Where(b => !b.started))
            {
                if (behaviour.isOn)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (Behaviour behaviour in Running().Where(b => b.started))
            {
                if (behaviour.isOn)
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (var call in invokes.Where(i => i.due <= time).ToList())
            {
                invokes.Remove(call);
                if (call.target)
                {
                    Send(call.target, call.method);
                }
            }
            DOTween.Tick(deltaTime);
            touch = null;
        }

        /// <summary>
        /// A trigger contact: each side's components get OnTriggerEnter2D with the other collider.
        /// </summary>
        public static void Trigger(Collider2D a, Collider2D b)
        {
            Contact(a, b, "OnTriggerEnter2D", other => other);
        }

        /// <summary>
        /// A collision: each side's components get OnCollisionEnter2D naming the other side.
        /// </summary>
        public static void Collide(Collider2D a, Collider2D b)
        {
            Contact(a, b, "OnCollisionEnter2D", other => new Collision2D(other.gameObject));
        }

        private static void Contact(Collider2D a, Collider2D b, string message, Func<Collider2D, object> about)
        {
            if (a.isOn && b.isOn)
            {
                SendAll(a.gameObject, message, about(b));
                SendAll(b.gameObject, message, about(a));
            }
        }

        /// <summary>
        /// A message to every active component, as OnApplicationPause.
        /// </summary>
        public static void Broadcast(string message, object argument)
        {
            foreach (GameObject go in objects.Where(o => o.activeInHierarchy).ToList())
            {
                SendAll(go, message, argument);
            }
        }

        /// <summary>
        /// Destroys every object of the scene, prefabs included, and the pending calls and tweens.
        /// </summary>
        public static void UnloadScene()
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList())
            {
                Destroy(go);
            }
            invokes.Clear();
            DOTween.Clear();
        }

        /// <summary>
        /// Sets a serialized field by name, as a scene or asset file does.
        /// </summary>
        public static void Set(object target, string field, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, Fields);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        internal static void Refresh(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            foreach (Behaviour behaviour in go.components.OfType<Behaviour>().ToList())
            {
                Refresh(behaviour, active);
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                Refresh(child.gameObject);
            }
        }

        /// <summary>
        /// Awake once the object is active, then OnEnable or OnDisable as it turns on or off.
        /// </summary>
        internal static void Refresh(Behaviour behaviour, bool active)
        {
            if (active && !behaviour.awoken && !behaviour.destroyed)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            bool on = active && behaviour.enabled && !behaviour.destroyed;
            if (on != behaviour.isOn)
            {
                behaviour.isOn = on;
                Send(behaviour, on ? "OnEnable" : "OnDisable");
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList())
                {
                    Destroy(child.gameObject);
                }
                go.components.ForEach(Disable);
                go.components.OfType<Behaviour>().Where(b => b.awoken).ToList().ForEach(b => Send(b, "OnDestroy"));
                go.components.ForEach(c => c.destroyed = true);
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component component)
            {
                Disable(component);
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        private static void Disable(Component component)
        {
            if (component is Behaviour behaviour && behaviour.isOn)
            {
                behaviour.isOn = false;
                Send(behaviour, "OnDisable");
            }
        }

        private static List<Behaviour> Running()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Behaviour>().Where(b => b.isOn).ToList();
        }

        private static void SendAll(GameObject go, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, message, argument);
            }
        }

        /// <summary>
        /// Calls a message method found by name on the class or a base class, private ones included;
        /// an exception in it is logged.
        /// </summary>
        internal static void Send(Component target, string message, params object[] arguments)
        {
            if (target.destroyed)
            {
                return;
            }
            if (!messages.TryGetValue((target.GetType(), message), out MethodInfo method))
            {
                for (Type type = target.GetType(); method == null && type != typeof(Behaviour); type = type.BaseType)
                {
                    method = type.GetMethod(message, Fields);
                }
                messages[(target.GetType(), message)] = method;
            }
            try
            {
                method?.Invoke(target, method.GetParameters().Length == 0 ? null : arguments);
            }
            catch (TargetInvocationException e)
            {
                // As Unity does: the exception is logged and the engine goes on.
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }
}
