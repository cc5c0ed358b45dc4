// Stand-in for Unity's engine core (UnityEngine): the object model, the MonoBehaviour life cycle,
// coroutines, Time, Resources, PlayerPrefs, Physics ray tests and triggers, Input, Debug.
// Unity itself can't be had here; this keeps its plain behaviour so the game's scripts run.
// Frame and the Input key sets are not in Unity: the host and tests advance frames and press keys with them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = "";
        public string name
        {
            get { return this is Component c && c.go != null ? c.go.name : _name; }
            set { if (this is Component c && c.go != null) c.go.name = value; else _name = value; }
        }

        public static implicit operator bool(Object o) { return !IsNull(o); }
        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && IsNull(this)); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        /// <summary>
        /// With no delay, destruction happens at once here, and the object is gone for the rest of
        /// the frame. Unity instead finishes it after the current Update loop, so DestroyImmediate
        /// acts the same as Destroy here. A Transform passed here is only marked destroyed, whereas
        /// Unity refuses to destroy a Transform and logs an error.
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (t > 0f) { Engine.timers.Add(new Engine.Timer { at = Time.time + t, action = () => Destroy(obj) }); return; }
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component c && !(c is Transform)) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }
        public static void DestroyImmediate(Object obj) { Destroy(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // A child object gets its root kept here, unlike Unity, which only keeps root objects
            // and warns when given a child.
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = (T)Engine.Clone(original, null);
            Transform tf = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
            if (tf != null) { tf.position = position; tf.rotation = rotation; }
            return copy;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            // The copy is awoken and enabled before it is parented. Under an inactive parent its
            // Awake and OnEnable therefore still run, followed by OnDisable, unlike Unity, which
            // creates the copy under the parent first.
            T copy = Instantiate(original, position, rotation);
            Transform tf = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
            tf?.SetParent(parent, true);
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.objects.ToArray())
                if (go.activeInHierarchy)
                {
                    if (go is T self) found.Add(self);
                    found.AddRange(go.GetComponents<T>());
                }
            return found.ToArray();
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class TextAsset : Object
    {
        public string text = "";
        public TextAsset(string text) { this.text = text; }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>() { return go.GetComponentsInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (go != null && go.activeInHierarchy && !go.isAsset && this is MonoBehaviour mb)
                {
                    if (value) { mb.DoAwake(); Engine.Send(mb, "OnEnable"); }
                    else Engine.Send(mb, "OnDisable");
                }
            }
        }
        public bool isActiveAndEnabled { get { return _enabled && go != null && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Coroutine> routines = new List<Coroutine>();

        internal void DoAwake()
        {
            if (awoken) return;
            awoken = true;
            Engine.Send(this, "Awake");
        }

        /// <summary>
        /// The routine starts even on an inactive object here, unlike Unity, which refuses to start
        /// a coroutine on an inactive object and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this };
            c.stack.Push(routine);
            routines.Add(c);
            c.Advance();
            return c;
        }
        public void StopCoroutine(Coroutine c) { if (c != null) { c.done = true; routines.Remove(c); } }
        public void StopAllCoroutines() { foreach (Coroutine c in routines) c.done = true; routines.Clear(); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }
    /// <summary>
    /// Unlike Unity's class, this one is not an IEnumerator; Coroutine.Ready reads keepWaiting
    /// directly instead.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone;
        public float progress;
        public bool allowSceneActivation = true;
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object wait;
        float waitUntil;

        // Runs the routine to its next yield, as Unity does when it starts or resumes one.
        internal void Advance()
        {
            while (!done)
            {
                if (stack.Count == 0) { Finish(); return; }
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(); return; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator inner && !(y is CustomYieldInstruction)) { stack.Push(inner); continue; }
                wait = y;
                if (y is WaitForSeconds ws) waitUntil = Time.time + ws.seconds;
                else if (y is WaitForSecondsRealtime wr) waitUntil = Time.realtimeSinceStartup + wr.seconds;
                return;
            }
        }
        void Finish() { done = true; owner.routines.Remove(this); }

        internal bool Ready()
        {
            switch (wait)
            {
                case WaitForSeconds _: return Time.time >= waitUntil - 1e-5f;
                case WaitForSecondsRealtime _: return Time.realtimeSinceStartup >= waitUntil - 1e-5f;
                case Coroutine c: return c.done;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool keep, isAsset;
        bool _active = true;
        Transform _transform;
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when a tag not defined
        /// in the project is assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = Engine.makingAsset;
            // Every object gets a RectTransform here, even one not on a canvas, unlike Unity,
            // where a new GameObject has a plain Transform.
            _transform = new RectTransform();
            _transform.go = this;
            this.components.Add(_transform);
            if (!isAsset) Engine.objects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy { get { return _active && !destroyed && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); } }
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (_active == value) return;
            bool was = activeInHierarchy;
            _active = value;
            if (isAsset) return;
            bool now = activeInHierarchy;
            if (was != now) Engine.ActivationChanged(this, now);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        /// <summary>
        /// RequireComponent attributes are not honoured here, so required components are not added
        /// alongside, unlike Unity.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Engine.InitSerialized(c);
            return Attach(c);
        }
        internal Component Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (!isAsset && activeInHierarchy && c is MonoBehaviour mb)
            {
                mb.DoAwake();
                if (mb.enabled && activeInHierarchy && !mb.destroyed) Engine.Send(mb, "OnEnable");
            }
            return c;
        }
        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb && !isAsset)
            {
                if (mb.isActiveAndEnabled) Engine.Send(mb, "OnDisable");
                mb.StopAllCoroutines();
                if (mb.awoken) Engine.Send(mb, "OnDestroy");
            }
            components.Remove(c);
            c.destroyed = true;
        }
        internal void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform child in _transform.children.ToArray()) child.gameObject.DestroyNow();
            if (activeInHierarchy && !isAsset) Engine.ActivationChanged(this, false);
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !isAsset) Engine.Send(mb, "OnDestroy");
            foreach (Component c in components) c.destroyed = true;
            destroyed = true;
            _transform.SetParent(null);
            Engine.objects.Remove(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            list.AddRange(g.GetComponents<T>());
            foreach (Transform child in g._transform.children) Collect(child.gameObject, list, includeInactive);
        }
        /// <summary>
        /// Inactive objects up the chain are searched here too, unlike Unity, whose
        /// GetComponentInParent and GetComponentsInParent skip inactive objects by default.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null && !c.Equals(null)) return c;
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>()
        {
            List<T> list = new List<T>();
            for (Transform t = _transform; t != null; t = t.parent) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        /// <summary>
        /// Only whole object names are matched here; Unity also accepts a path such as
        /// "Parent/Child".
        /// </summary>
        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            if (_parent != null) _parent.children.Remove(this);
            _parent = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool now = gameObject.activeInHierarchy;
            if (was != now && !gameObject.isAsset) Engine.ActivationChanged(gameObject, now);
        }
        static float Div(float a, float b) { return b == 0f ? a : a / b; }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale
        {
            get { Vector3 ps = _parent == null ? Vector3.one : _parent.lossyScale; return Vector3.Scale(ps, localScale); }
        }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
            return _parent == null ? q : _parent.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = _parent == null ? p : _parent.InverseTransformPoint(p);
            q = Quaternion.Inverse(localRotation) * (q - localPosition);
            return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d);
        }
        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }
        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }

        /// <summary>
        /// Only direct children are matched by name here, unlike Unity, which also follows a path
        /// such as "a/b" down several levels.
        /// </summary>
        public Transform Find(string n) { return children.FirstOrDefault(c => c.name == n); }
        /// <summary>
        /// A root object always reports index 0 here, and SetSiblingIndex ignores roots, unlike
        /// Unity, which orders root objects within the scene.
        /// </summary>
        public int GetSiblingIndex() { return _parent == null ? 0 : _parent.children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.children.Insert(Math.Max(0, Math.Min(index, _parent.children.Count)), this);
        }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
    }

    // The stand-in's player loop: advances time and runs one frame of the life cycle.
    public static class Frame
    {
        public static event Action onUpdate;

        public static void Step(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.unscaledTime += seconds;
            Time.realtimeSinceStartup += seconds;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            Engine.Loop();
            onUpdate?.Invoke();
            Engine.Triggers();
            Input.down.Clear();
            Input.up.Clear();
            Input.mouseUp.Clear();
        }
    }

    internal static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Timer> timers = new List<Timer>();
        internal static bool makingAsset;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal class Timer
        {
            public float at;
            public Action action;
        }

        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type x = t; x != null && m == null; x = x.BaseType)
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(mi => mi.Name == name).OrderBy(mi => mi.GetParameters().Length).FirstOrDefault();
            return methods[(t, name)] = m;
        }

        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m == null) return;
            try
            {
                object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
                if (r is IEnumerator e && (message == "Start")) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            // Children active before the components run: one that a component's Awake/OnEnable
            // activates has had its own OnEnable then, as in Unity.
            Transform[] activeChildren = go.transform.children.Where(t => t.gameObject.activeSelf).ToArray();
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (active)
                {
                    mb.DoAwake();
                    if (mb.enabled && go.activeInHierarchy) Send(mb, "OnEnable");
                }
                else
                {
                    if (mb.enabled && mb.awoken) Send(mb, "OnDisable");
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in activeChildren)
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, active);
        }

        static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed) list.Add(mb);
            return list;
        }

        internal static void Loop()
        {
            foreach (MonoBehaviour mb in Running())
                if (!mb.started && mb.isActiveAndEnabled && !mb.destroyed) { mb.started = true; Send(mb, "Start"); }
            // FixedUpdate runs exactly once per Frame.Step whatever its length. Unity instead runs
            // it as many times as the fixed timestep fits into the elapsed time, which may be zero
            // or several.
            Each("FixedUpdate");
            Each("Update");
            foreach (MonoBehaviour mb in Running())
                foreach (Coroutine c in mb.routines.ToArray())
                    if (!c.done && mb.isActiveAndEnabled && c.Ready()) c.Advance();
            foreach (Timer t in timers.ToArray())
            {
                if (t.at > Time.time + 1e-5f || !timers.Contains(t)) continue;
                timers.Remove(t);
                t.action();
            }
            Each("LateUpdate");
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in Running())
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Send(mb, message);
        }

        // OnTriggerEnter for newly overlapping pairs where one collider is a trigger and one side moves
        // (has a Rigidbody or a CharacterController), as Unity's physics would report them.
        internal static void Triggers()
        {
            List<Collider> all = new List<Collider>();
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy) all.AddRange(go.GetComponents<Collider>().Where(c => c.enabled));
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
                    if (!(Moves(a) || Moves(b)) || !a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    foreach (MonoBehaviour mb in a.gameObject.GetComponents<MonoBehaviour>()) if (mb.isActiveAndEnabled) Send(mb, "OnTriggerEnter", b);
                    foreach (MonoBehaviour mb in b.gameObject.GetComponents<MonoBehaviour>()) if (mb.isActiveAndEnabled) Send(mb, "OnTriggerEnter", a);
                }
            touching = now;
        }
        static bool Moves(Collider c) { return c is CharacterController || c.GetComponentInParent<Rigidbody>() != null; }

        // Unity starts a component's serialized lists and arrays empty and its [Serializable] class fields as new objects.
        internal static void InitSerialized(object o, int depth = 0)
        {
            if (depth > 4) return;
            for (Type t = o.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f) || f.GetValue(o) != null) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                    else if (ft.IsClass && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft) && ft.IsSerializable && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object v = Activator.CreateInstance(ft);
                        f.SetValue(o, v);
                        InitSerialized(v, depth + 1);
                    }
                }
        }
        static bool Serialized(FieldInfo f)
        {
            return !f.IsNotSerialized && !f.IsStatic && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)));
        }

        // Instantiate: a copy of the object's hierarchy, with references inside it pointing at the copies.
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // An engine object that is neither a GameObject, a component nor a TextAsset comes
            // back as the same instance here. Unity copies it; a ScriptableObject, for example,
            // gets a new instance.
            if (src == null) return original is TextAsset ta ? new TextAsset(ta.text) { name = ta.name } : original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool asset = makingAsset;
            makingAsset = false;
            GameObject copy = CopyTree(src, map);
            makingAsset = asset;
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.name = src.name + "(Clone)";
            if (copy.activeInHierarchy) Activate(copy);
            return original is GameObject ? copy : map[original];
        }
        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(src.name);
            copy.SetActiveSilently(src.activeSelf);
            copy.tag = src.tag;
            copy.layer = src.layer;
            Transform srcTf = src.transform, copyTf = copy.transform;
            copyTf.localPosition = srcTf.localPosition; copyTf.localRotation = srcTf.localRotation; copyTf.localScale = srcTf.localScale;
            if (srcTf is RectTransform srcRect && copyTf is RectTransform copyRect) copyRect.sizeDelta = srcRect.sizeDelta;
            map[src] = copy; map[srcTf] = copyTf;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copyComp = (Component)Activator.CreateInstance(c.GetType(), true);
                copyComp.go = copy;
                if (c is Behaviour bc) ((Behaviour)copyComp).SetEnabledSilently(bc.enabled);
                copy.components.Add(copyComp);
                map[c] = copyComp;
            }
            foreach (Transform child in srcTf.children.ToArray())
                CopyTree(child.gameObject, map).transform.SetParent(copyTf, false);
            return copy;
        }
        static void Activate(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            // As in ActivationChanged: a child that an Awake/OnEnable here activates is awake already.
            Transform[] activeChildren = g.transform.children.Where(t => t.gameObject.activeSelf).ToArray();
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) { mb.DoAwake(); if (mb.enabled && g.activeInHierarchy) Send(mb, "OnEnable"); }
            foreach (Transform child in activeChildren) Activate(child.gameObject);
        }
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            bool engine = !(from is MonoBehaviour);
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (engine || Serialized(f) || f.FieldType.IsArray))
                        f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
            if (!engine) InitSerialized(to);
        }
        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType || v is Delegate) return v;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (depth > 4) return v;
            if (v is Array arr)
            {
                Array n = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) n.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                return n;
            }
            Type t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) n.Add(CopyValue(e, map, depth + 1));
                return n;
            }
            if (t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null && !(v is IEnumerable))
            {
                object n = Activator.CreateInstance(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsInitOnly) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
                return n;
            }
            return v;
        }

        // A blank placeholder for a prefab that isn't there: named after it, carrying the game's
        // MonoBehaviour of that name, whose engine-object references point at blank child objects.
        internal static GameObject Placeholder(string name)
        {
            makingAsset = true;
            try
            {
                GameObject go = new GameObject(name);
                Type type = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => !a.IsDynamic && a != typeof(Object).Assembly)
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
                    .FirstOrDefault(x => x.Name == name && typeof(MonoBehaviour).IsAssignableFrom(x) && !x.IsAbstract);
                if (type == null) return go;
                Component main = go.AddComponent(type);
                for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!Serialized(f) || f.GetValue(main) != null) continue;
                        Type ft = f.FieldType;
                        bool engineType = ft.Namespace != null && ft.Namespace.StartsWith("UnityEngine") && (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft));
                        if (!engineType || ft.IsAbstract) continue;
                        GameObject child = new GameObject(f.Name);
                        child.transform.SetParent(go.transform, false);
                        if (ft == typeof(GameObject)) f.SetValue(main, child);
                        else if (typeof(Transform).IsAssignableFrom(ft)) f.SetValue(main, child.transform);
                        else f.SetValue(main, child.AddComponent(ft));
                    }
                return go;
            }
            finally { makingAsset = false; }
        }
    }

    internal static class EngineExtensions
    {
        internal static void SetActiveSilently(this GameObject g, bool value)
        {
            typeof(GameObject).GetField("_active", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(g, value);
        }
        internal static void SetEnabledSilently(this Behaviour b, bool value)
        {
            typeof(Behaviour).GetField("_enabled", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(b, value);
        }
    }

    public static class Resources
    {
        static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        /// <summary>
        /// A missing text file gives null as in Unity. A GameObject or component path, however,
        /// always gives a placeholder here, and another type with a parameterless constructor a
        /// blank new instance, where Unity returns null for a path with no asset.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (loaded.TryGetValue(key, out Object o) && o) return o;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(TextAsset))
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
                string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
                o = file == null ? null : new TextAsset(File.ReadAllText(file)) { name = name };
            }
            else if (type == typeof(GameObject) || type == typeof(Object)) o = Engine.Placeholder(name);
            else if (typeof(Component).IsAssignableFrom(type)) o = Engine.Placeholder(name).GetComponent(type);
            else if (type.GetConstructor(Type.EmptyTypes) != null) { o = (Object)Activator.CreateInstance(type); o.name = name; }
            if (o != null) loaded[key] = o;
            return o;
        }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            // Only objects in the scene list come back here, not assets such as prefabs from
            // Resources.Load, unlike Unity, which returns loaded assets as well.
            return Engine.objects.ToArray().SelectMany(g => g.components.Cast<Object>().Prepend(g)).OfType<T>().ToArray();
        }
    }

    public static class Time
    {
        /// <summary>
        /// These are plain settable fields here, advanced only by Frame.Step, unlike Unity's
        /// read-only values driven by the engine clock.
        /// </summary>
        public static float deltaTime, unscaledDeltaTime, time, unscaledTime, realtimeSinceStartup;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, WindowsEditor, LinuxPlayer }

    public static class Application
    {
        /// <summary>
        /// This is always false here, so editor-only branches never run, and platform never reports
        /// an editor. Unity reports true, and an editor platform, when running in the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }
        /// <summary>
        /// Quit only writes a log line here and the process keeps running, unlike a Unity player,
        /// which closes.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); }
    }

    public static class SleepTimeout { public const int SystemSetting = -2; }

    public static class Screen
    {
        public static int sleepTimeout = SleepTimeout.SystemSetting;
        /// <summary>
        /// The screen size is fixed at 1280 by 720 unless a test sets it, not the real window size
        /// as in Unity.
        /// </summary>
        public static int width = 1280, height = 720;
    }

    public enum KeyCode
    {
        Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        F1 = 282, F2, F3, F4, F5, F6
    }

    // Keys and buttons are pressed by the host or a test: add to down/held/up before a frame; down and up last one frame.
    public static class Input
    {
        public static HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static HashSet<int> mouseUp = new HashSet<int>(), mouseHeld = new HashSet<int>();
        public static Vector3 mousePosition;
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButtonUp(int button) { return mouseUp.Contains(button); }
        public static bool GetMouseButton(int button) { return mouseHeld.Contains(button); }
    }

    // Kept in memory, written to a file on Save (and read back from it at the next start).
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string file { get { return Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(file)) return values;
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] p = line.Split('\t');
                    if (p.Length < 3) continue;
                    string v = Uri.UnescapeDataString(p[2]);
                    values[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? (object)float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : v;
                }
                return values;
            }
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); }
        /// <summary>
        /// The file is written only here, so changes not saved are lost when the process ends,
        /// unlike Unity, which also writes PlayerPrefs when the application quits.
        /// </summary>
        public static void Save()
        {
            File.WriteAllLines(file, Values.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(p.Key) + "\t" +
                Uri.EscapeDataString(p.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : p.Value.ToString())));
        }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public virtual Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Abs(transform.lossyScale)); } }
        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
    }
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(size, transform.lossyScale))); } }
    }
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(new Vector3(radius * 2f, height, radius * 2f), transform.lossyScale))); } }
    }
    public class CharacterController : Collider
    {
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Ray ray = new Ray(origin, direction);
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                // Hits are tested against each collider's axis-aligned bounds, not its true shape.
                // The reported normal is the reversed ray direction, not the surface normal that
                // Unity gives.
                foreach (Collider c in go.GetComponents<Collider>())
                    if (c.enabled && c.bounds.IntersectRay(ray, out float d) && d >= 0f && d <= maxDistance)
                        hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d), normal = -ray.direction });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(origin, direction, maxDistance, layerMask).Length > 0;
        }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    public class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    public class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    // Loads an empty scene of the given name: every object not kept with DontDestroyOnLoad goes.
    public static class SceneManager
    {
        static Scene active = new Scene { name = "Start" };
        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName)
        {
            // Root objects are destroyed at once and the new scene is active immediately, unlike
            // Unity, where LoadScene completes in the next frame.
            foreach (GameObject go in Engine.objects.ToArray())
                if (go.transform.parent == null && !go.keep) Object.Destroy(go);
            active = new Scene { name = sceneName };
            Debug.Log("Scene loaded: " + sceneName);
        }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            // The timer fires only once, at the first timer pass after the call. If
            // allowSceneActivation is false then, progress stays at 0.9, and setting it true later
            // never finishes the load here, unlike Unity, which completes it once activation is
            // allowed.
            Engine.timers.Add(new Engine.Timer
            {
                at = Time.time,
                action = () => { op.progress = 0.9f; if (op.allowSceneActivation) { LoadScene(sceneName); op.progress = 1f; op.isDone = true; } }
            });
            return op;
        }
    }
}
