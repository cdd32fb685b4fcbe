/*
 * Plain stand-in for the Unity engine (UnityEngine), not Unity's code: objects, game objects,
 * components, transforms, MonoBehaviour with its messages and coroutines, and Player, the frame
 * loop that the host drives in place of the Unity player. Only what the game's scripts and the
 * host call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening.Core;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o && this == o;

        public override int GetHashCode() => base.GetHashCode();

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Player.doomed.Add((GameObject)obj);

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        // Copies the whole tree with its components; a field that points into the original's tree
        // points into the copy's.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Copy((GameObject)(object)original, null, map);
            copy.name = original.name + "(Clone)";
            copy.transform.localPosition = position;
            foreach (Component component in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is object value && map.TryGetValue(value, out object mapped))
                        {
                            field.SetValue(component, mapped);
                        }
                    }
                }
            }
            Player.Wake(copy);
            return (T)(object)copy;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component clone = component.Clone();
                map[component] = clone;
                copy.components.Add(clone);
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, copy.transform, map);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Player.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// No OnEnable or OnDisable is sent, unlike in Unity; only behaviours not yet awoken get
        /// Awake.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            Player.Wake(this);
        }

        // Adds first what the type's RequireComponent attributes name.
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(required.type.IsInstanceOfType))
                {
                    AddComponent(required.type);
                }
            }
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Looks at this object and all below it, hidden ones too.
        public T GetComponentInChildren<T>()
        {
            // Unity's one-argument form skips inactive objects, but this search includes them.
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found == null)
                {
                    found = child.gameObject.GetComponentInChildren<T>();
                }
            }
            return found;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        internal Component Clone()
        {
            var clone = (Component)MemberwiseClone();
            if (clone is MonoBehaviour behaviour)
            {
                behaviour.awoken = behaviour.started = false;
            }
            return clone;
        }
    }

    // Position and scale pass down the hierarchy; rotation is kept but not applied.
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles;

        public Transform parent { get; private set; }

        public int childCount => children.Count;

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// The local position is kept, so the world position moves with the new parent. Unity's
        /// one-argument SetParent keeps the world position instead.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public static void print(object message) => Debug.Log(message);

        /// <summary>
        /// Unity returns a Coroutine here, but this returns nothing. A yielded nested enumerator is
        /// not run here; it only waits one frame.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Player.Step(this, routine);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type) => this.type = type;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// The Unity player's frame loop. Each Frame is 1/60 s of game time: Start for what has not
    /// started, Update, the coroutines that are due, the tweens, then at the end of the frame the
    /// destroys and the scene load.
    /// </summary>
    public static class Player
    {
        public const float FrameTime = 1f / 60;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, int wake)> routines = new List<(MonoBehaviour, IEnumerator, int)>();
        static int frame;

        public static List<GameObject> roots => objects.Where(o => o.transform.parent == null).ToList();

        public static GameObject Find(string name) => objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static void Frame()
        {
            frame++;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.awoken && !b.started))
            {
                // A behaviour whose object an earlier Start hid waits until it is shown again.
                behaviour.started = behaviour.gameObject.activeInHierarchy;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
            {
                Send(behaviour, "Update");
            }
            var due = routines.Where(r => r.wake <= frame).ToList();
            routines.RemoveAll(r => r.wake <= frame);
            // Here only a destroyed owner ends its coroutines. Unity also stops them when the
            // owner's object is deactivated.
            foreach (var (owner, routine, _) in due.Where(r => !r.owner.destroyed))
            {
                Step(owner, routine);
            }
            TweenManager.Update(FrameTime);
            Input.EndFrame();
            while (doomed.Count > 0 || SceneManager.pending != null)
            {
                doomed.ToList().ForEach(Kill);
                doomed.Clear();
                if (SceneManager.pending is string scene)
                {
                    SceneManager.pending = null;
                    roots.Where(r => !r.kept).ToList().ForEach(Kill);
                    SceneManager.scenes[scene]();
                    roots.ForEach(Wake);
                }
            }
        }

        // Writes what a script threw to the output and goes on, as the engine does.
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine(e is TargetInvocationException t ? t.InnerException : e);
            }
        }

        // Awake for each behaviour that comes to life on an active object.
        internal static void Wake(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            gameObject.transform.children.Select(c => c.gameObject).ToList().ForEach(Wake);
        }

        // Runs a coroutine on to its next yield and books it for the frame when its wait is over.
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            bool more = false;
            Guard(() => more = routine.MoveNext());
            if (more)
            {
                float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
                routines.Add((owner, routine, frame + Math.Max(1, (int)Math.Ceiling(wait / FrameTime - 0.001))));
            }
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Send(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (method != null && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
            {
                Guard(() => method.Invoke(behaviour, null));
            }
        }

        /// <summary>
        /// No OnDestroy message is sent, unlike in Unity.
        /// </summary>
        static void Kill(GameObject gameObject)
        {
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            gameObject.transform.children.Select(c => c.gameObject).ToList().ForEach(Kill);
            gameObject.transform.SetParent(null);
            objects.Remove(gameObject);
        }
    }
}
