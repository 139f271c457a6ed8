// Stands in for Unity's engine, which can't run here and is not rebuilt: objects, components, the
// transform hierarchy and Instantiate, and Host, which does the little that Unity itself does to run
// a scene (frames, messages, coroutines, key releases). Only what the scripts in src/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && this == null;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Unity destroys objects at the end of the current frame, but this stub destroys them at
        /// once: OnDisable and OnDestroy run, and the component or object is gone before the call
        /// returns.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Host.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Host.Clone(original, parent);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool dontDestroy;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Host.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            Host.Activate(this, was);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.type) == null)
                {
                    AddComponent(required.type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            Host.FillAsScene(component);
            if (component is Transform rect)
            {
                // A RectTransform becomes the object's transform, keeping its place in the hierarchy.
                Transform old = transform;
                rect.localPosition = old.localPosition;
                rect.parentTransform = old.parentTransform;
                if (old.parentTransform != null)
                {
                    old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rect;
                }
                rect.children.AddRange(old.children);
                old.children.ForEach(child => child.parentTransform = rect);
                components[0] = rect;
                old.destroyed = true;
                return rect;
            }
            components.Add(component);
            if (activeInHierarchy)
            {
                Host.Wake(component, true);
            }
            return component;
        }

        public Component GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T GetComponentInChildren<T>()
        {
            Component found = GetComponent(typeof(T));
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                GameObject child = transform.GetChild(i).gameObject;
                if (child.activeSelf)
                {
                    found = (Component)(object)child.GetComponentInChildren<T>();
                }
            }
            return (T)(object)found;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    if (gameObject.activeInHierarchy)
                    {
                        Host.Send(this, value ? "OnEnable" : "OnDisable");
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// This stub returns nothing, whereas Unity returns a Coroutine that can later be passed to
        /// StopCoroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Host.StartCoroutine(this, routine);
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;

        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 position
        {
            // Here a position is the parents' local positions summed; Unity also applies each
            // parent's rotation and scale, which this stub does not have.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 was = position;
            bool wasActive = gameObject.activeInHierarchy;
            Host.Attach(this, parent);
            if (worldPositionStays)
            {
                position = was;
            }
            Host.Activate(gameObject, wasActive);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta = new Vector2(100, 100);
    }

    /// <summary>
    /// The host's part: what Unity does to run a scene. Step runs one frame: Start for behaviours
    /// not yet started, then Update, then the coroutines that are due.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Every object in the scene.
        /// </summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int frame;

        /// <summary>
        /// Set false by Application.Quit.
        /// </summary>
        public static bool running = true;

        /// <summary>
        /// Input.GetKeyUp(key) is true during the next Step.
        /// </summary>
        public static void ReleaseKey(KeyCode key)
        {
            released.Add(key);
        }

        /// <summary>
        /// Time advances by the given step, 0.02 s by default, not by the real time a frame took as
        /// in Unity.
        /// </summary>
        public static void Step(float deltaTime = 0.02f)
        {
            frame++;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (Behaviour b in Live())
            {
                if (!b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (Behaviour b in Live())
            {
                if (b.started)
                {
                    Send(b, "Update");
                }
            }
            foreach (Routine r in routines.ToArray())
            {
                if (r.frame < frame && Time.time >= r.until)
                {
                    Resume(r);
                }
            }
            released.Clear();
        }

        /// <summary>
        /// Ends the run: destroys every object and forgets time, coroutines, scenes and PlayerPrefs.
        /// </summary>
        public static void Reset()
        {
            Array.ForEach(objects.ToArray(), Object.Destroy);
            routines.Clear();
            released.Clear();
            PlayerPrefs.DeleteAll();
            SceneManagement.SceneManager.loadedScenes.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            running = true;
        }

        static IEnumerable<Behaviour> Live()
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Behaviour b && b.enabled && b != null && go.activeInHierarchy)
                    {
                        yield return b;
                    }
                }
            }
        }

        internal static void Send(Component c, string message)
        {
            if (!messages.TryGetValue((c.GetType(), message), out MethodInfo method))
            {
                for (Type t = c.GetType(); method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(c.GetType(), message)] = method;
            }
            // The returned value is discarded, so a Start declared as IEnumerator is called but
            // its body never runs; Unity runs such a Start as a coroutine.
            method?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static void Wake(Component c, bool on)
        {
            if (on && !c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabled)
            {
                Send(c, on ? "OnEnable" : "OnDisable");
            }
        }

        internal static void Activate(GameObject go, bool wasActive)
        {
            if (wasActive != go.activeInHierarchy)
            {
                Propagate(go, !wasActive);
            }
        }

        static void Propagate(GameObject go, bool on)
        {
            Array.ForEach(go.components.ToArray(), c => Wake(c, on));
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Propagate(child.gameObject, on);
                }
            }
        }

        internal static void Attach(Transform child, Transform parent)
        {
            if (child.parentTransform != null)
            {
                child.parentTransform.children.Remove(child);
            }
            child.parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(child);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            // A Transform skips this branch and further down is only marked destroyed; Unity
            // refuses to destroy a Transform and logs an error.
            if (obj is Component c && !(obj is Transform))
            {
                if (c.gameObject.activeInHierarchy)
                {
                    Wake(c, false);
                }
                End(c);
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject go = obj as GameObject;
            if (go == null)
            {
                obj.destroyed = true;
                return;
            }
            if (go.activeInHierarchy)
            {
                Propagate(go, false);
            }
            Attach(go.transform, null);
            Kill(go);
        }

        static void Kill(GameObject go)
        {
            go.components.ForEach(End);
            go.destroyed = true;
            objects.Remove(go);
            go.transform.children.ForEach(child => Kill(child.gameObject));
        }

        static void End(Component c)
        {
            if (c.awoken)
            {
                Send(c, "OnDestroy");
            }
            c.destroyed = true;
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int frame;
            public float until;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Resume(new Routine { owner = owner, steps = steps });
        }

        // Runs to the next yield; null and WaitForFixedUpdate wait a frame, WaitForSeconds scaled time.
        static void Resume(Routine r)
        {
            routines.Remove(r);
            // A routine stops here only when its owner is destroyed; Unity also stops coroutines
            // when the owner's GameObject is deactivated.
            if (r.owner != null && r.steps.MoveNext())
            {
                r.frame = frame;
                // Unity would instead resume a WaitForFixedUpdate after the next fixed physics
                // step.
                r.until = r.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
                routines.Add(r);
            }
        }

        /// <summary>
        /// Copies the whole hierarchy with the fields Unity serializes; references to objects inside
        /// it point at their copies.
        /// </summary>
        internal static Object Clone(Object original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = CopyTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = parent == null ? source.transform.position : source.transform.localPosition;
            Attach(copy.transform, parent);
            if (copy.activeInHierarchy)
            {
                Propagate(copy, true);
            }
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { active = source.active };
            map[source] = copy;
            foreach (Component c in source.components)
            {
                bool isTransform = c == source.transform;
                Component made = isTransform && c.GetType() == typeof(Transform) ? copy.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                made.gameObject = copy;
                if (made is Behaviour b)
                {
                    b.isEnabled = ((Behaviour)c).isEnabled;
                }
                if (isTransform)
                {
                    copy.components[0] = made;
                }
                else
                {
                    copy.components.Add(made);
                }
                map[c] = made;
            }
            foreach (Transform child in source.transform.children)
            {
                Attach(CopyTree(child.gameObject, map).transform, copy.transform);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Serialized(from.GetType()))
            {
                f.SetValue(to, Copy(f.GetValue(from), map));
            }
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Copy(array.GetValue(i), map), i);
                }
                return copy;
            }
            object made = Activator.CreateInstance(value.GetType(), true);
            if (value is IList list)
            {
                foreach (object item in list)
                {
                    ((IList)made).Add(Copy(item, map));
                }
            }
            else
            {
                CopyFields(value, made, map);
            }
            return made;
        }

        /// <summary>
        /// As a scene gives them: serialized strings, arrays, lists and serializable classes are
        /// never null.
        /// </summary>
        internal static void FillAsScene(object target)
        {
            foreach (FieldInfo f in Serialized(target.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(target) == null && !typeof(Object).IsAssignableFrom(t))
                {
                    f.SetValue(target, t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t));
                }
            }
        }

        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsNotSerialized && Serializable(f.FieldType))
                    {
                        yield return f;
                    }
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray)
            {
                return Serializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Serializable(t.GetGenericArguments()[0]);
            }
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly);
        }
    }
}
