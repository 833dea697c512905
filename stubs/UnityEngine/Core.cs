// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and
// Transform, with the messages (Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy)
// called in Unity's order by the host's frame loop (Host.cs). Written from the game's callers, not from Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        /// <summary>
        /// The object is queued for Engine.DestroyNow. A Transform passed here reaches that
        /// method's last branch and is only flagged destroyed while it stays on its object; Unity
        /// refuses to destroy a Transform and logs an error.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj) Engine.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Instantiate(original, position, rotation);

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in Engine.world.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) found.Add(c);
            }
            return found.ToArray();
        }

        internal Object ShallowCopy() => (Object)MemberwiseClone();
    }

    public class Component : Object
    {
        internal GameObject go;

        public Transform transform => go.transform;
        public GameObject gameObject => go;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public bool CompareTag(string t) => go.tag == t;
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awoken && go.activeInHierarchy && !go.pending)
                    Engine.Send(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            Engine.coroutines.Add(co);
            co.Resume();
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.FindMessage(GetType(), methodName);
            return m == null ? null : StartCoroutine(m.Invoke(this, null) as IEnumerator);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in coroutines.ToArray()) if (co.root == routine) co.Stop();
        }

        public void StopCoroutine(Coroutine routine) => routine?.Stop();

        public void StopAllCoroutines()
        {
            foreach (var co in coroutines.ToArray()) co.Stop();
        }

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, isAsset, dontDestroy, pending;

        /// <summary>
        /// Any string is accepted as a tag and any int as a layer; Unity throws when a tag that is
        /// not defined in the project is set, and logs an error for a layer outside 0 to 31.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Array.Empty<Type>()) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.Exists(components, t => t == typeof(RectTransform));
            var tr = rect ? new RectTransform() : new Transform();
            tr.go = this;
            this.components.Add(tr);
            pending = Engine.loading > 0;
            Engine.world.Add(this);
            foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb && !pending && !isAsset && activeInHierarchy) Engine.Wake(mb);
            return c;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Engine.ActiveChanged(this, was);
        }

        public bool CompareTag(string t) => tag == t;

        public T GetComponent<T>()
        {
            foreach (var c in components) if (!c.destroyed && c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components) if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform.children) Collect(child.gameObject, includeInactive, list);
        }

        /// <summary>
        /// Only whole names are compared, so a name containing '/' is never read as a hierarchy
        /// path, unlike Unity's GameObject.Find, which walks such a path down from a root.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var go in Engine.world) if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>
        /// A tag that no active object carries gives null in this stub, which keeps no list of
        /// defined tags; Unity throws for a tag that is not defined and gives null only for a
        /// defined tag with no active object.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in Engine.world) if (!go.destroyed && go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        /// <summary>
        /// An undefined tag gives an empty array in this stub, where Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.world.FindAll(go => !go.destroyed && go.tag == tag && go.activeInHierarchy).ToArray();

        /// <summary>Calls the method of that name with one argument on every MonoBehaviour of the object.</summary>
        internal void SendToAll(string message, object arg)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) Engine.Send(mb, message, arg);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value, true); }
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up { get => rotation * Vector3.up; set => rotation = FromTo(Vector3.up, value); }

        static Quaternion FromTo(Vector3 from, Vector3 to)
        {
            Vector3 axis = Vector3.Cross(from, to);
            float angle = Mathf.Atan2(axis.magnitude, Vector3.Dot(from, to)) * Mathf.Rad2Deg;
            if (axis.sqrMagnitude < 1e-12f) axis = Mathf.Abs(from.x) < 0.9f ? Vector3.Cross(from, Vector3.right) : Vector3.Cross(from, Vector3.forward);
            return Quaternion.AngleAxis(angle, axis.normalized);
        }

        /// <summary>
        /// The lossy scale is applied per axis, then the world rotation, then the position. Unity
        /// uses the full local-to-world matrix, so the results differ when a rotated child sits
        /// under a non-uniformly scaled parent, where Unity's mapping can be skewed.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 TransformDirection(float x, float y, float z) => rotation * new Vector3(x, y, z);
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
        public Vector3 InverseTransformDirection(float x, float y, float z) => InverseTransformDirection(new Vector3(x, y, z));

        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
        public void Rotate(Vector3 euler) => Rotate(euler.x, euler.y, euler.z);
        public void Translate(Vector3 d) => position = position + rotation * d;

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 0) rotation = Quaternion.LookRotation(dir, Vector3.up);
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var c in current.children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        public bool IsChildOf(Transform other) => this == other || (parentTransform != null && parentTransform.IsChildOf(other));

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform) return;
            bool was = go.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                if (newParent != null)
                {
                    Vector3 ps = newParent.lossyScale;
                    localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
                }
                else localScale = scale;
            }
            if (newParent != null && newParent.gameObject.isAsset) Engine.MakeAsset(go);
            else Engine.ActiveChanged(go, was);
        }
    }

    public sealed class RectTransform : Transform { }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float seconds;
        float until = -1;
        public WaitForSecondsRealtime(float time) { seconds = time; }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.realtimeSinceStartup + seconds;
                if (Time.realtimeSinceStartup < until - 1e-4f) return true;
                until = -1;
                return false;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// progress is a fixed 0.9 until isDone, unlike Unity, where it rises from 0 while the
        /// operation loads.
        /// </summary>
        public float progress => isDone ? 1f : 0.9f;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, Fixed, EndOfFrame, Routine, Operation }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Wait wait;
        internal float resumeAt;
        internal object waitingOn;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
            Engine.coroutines.Remove(this);
        }

        internal bool Ready(Wait phase)
        {
            if (done) return false;
            switch (wait)
            {
                case Wait.Frame: return phase == Wait.Frame;
                case Wait.Seconds: return phase == Wait.Frame && Time.time >= resumeAt - 1e-4f;
                case Wait.Routine: return phase == Wait.Frame && ((Coroutine)waitingOn).done;
                case Wait.Operation: return phase == Wait.Frame && ((AsyncOperation)waitingOn).isDone;
                default: return wait == phase;
            }
        }

        internal void Resume()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Engine.Report(e, owner, "coroutine"); Stop(); return; }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(top is CustomYieldInstruction)) { stack.Push(nested); continue; }
                waitingOn = y;
                switch (y)
                {
                    case WaitForSeconds s: wait = Wait.Seconds; resumeAt = Time.time + s.seconds; break;
                    case WaitForFixedUpdate _: wait = Wait.Fixed; break;
                    case WaitForEndOfFrame _: wait = Wait.EndOfFrame; break;
                    case Coroutine c: wait = c.done ? Wait.Frame : Wait.Routine; break;
                    case AsyncOperation op: wait = Wait.Operation; break;
                    default: wait = Wait.Frame; break;
                }
                return;
            }
        }
    }

    /// <summary>The engine's world: objects, message dispatch, instantiation and destruction.</summary>
    internal static class Engine
    {
        internal static readonly List<GameObject> world = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int loading;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                foreach (var candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (candidate.Name == name && candidate.GetParameters().Length <= 1) { m = candidate; break; }
            messages[(type, name)] = m;
            return m;
        }

        internal static void Send(MonoBehaviour mb, string message, object arg = null)
        {
            var m = FindMessage(mb.GetType(), message);
            if (m == null) return;
            object result;
            try { result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Report(e.InnerException, mb, message); return; }
            // Any message whose method returns an IEnumerator is started as a coroutine here,
            // including Awake, OnEnable and Update; Unity runs Start that way but not Awake or
            // Update.
            if (result is IEnumerator routine && mb.go.activeInHierarchy) mb.StartCoroutine(routine);
        }

        internal static void Report(Exception e, Object where, string message)
        {
            Host.Exceptions.Add(e);
            Debug.LogError(e.GetType().Name + " in " + where?.GetType().Name + "." + message + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.go.activeInHierarchy) Send(mb, "OnEnable");
        }

        static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.children.ToArray())
                foreach (var go in Subtree(child.gameObject)) yield return go;
        }

        /// <summary>Sends OnEnable/Awake or OnDisable to a subtree whose active state in the hierarchy changed.</summary>
        internal static void ActiveChanged(GameObject root, bool wasActive)
        {
            if (root.isAsset || root.destroyed) return;
            bool now = root.activeInHierarchy;
            if (now != wasActive) Switch(root, root, now);
        }

        /// <summary>Walks the part of the subtree whose own active flags are on (the root's flag aside).</summary>
        static void Switch(GameObject go, GameObject root, bool on)
        {
            if (go != root && !go.active) return;
            if (!go.pending && !go.destroyed)
                foreach (var c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                    if (on) Wake(mb);
                    else if (mb.awoken)
                    {
                        mb.StopAllCoroutines();
                        if (mb.enabled) Send(mb, "OnDisable");
                    }
                }
            foreach (var child in go.transform.children.ToArray()) Switch(child.gameObject, root, on);
        }

        internal static void MakeAsset(GameObject root)
        {
            foreach (var go in Subtree(root)) { go.isAsset = true; world.Remove(go); }
        }

        /// <summary>Wakes the objects created while loading, once every field is set.</summary>
        internal static void EndLoading()
        {
            if (--loading > 0) return;
            foreach (var go in world) go.pending = false;
            foreach (var go in world.ToArray())
                if (!go.destroyed && go.activeInHierarchy && go.transform.parent == null) WakeTree(go);
        }

        static void WakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed) Wake(mb);
            foreach (var child in go.transform.children.ToArray()) WakeTree(child.gameObject);
        }

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            loading++;
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            EndLoadingOf(copy);
            return (T)map[original];
        }

        static void EndLoadingOf(GameObject copy)
        {
            loading--;
            foreach (var go in Subtree(copy)) go.pending = loading > 0;
            if (loading == 0 && copy.activeInHierarchy) WakeTree(copy);
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = go;
            Transform st = source.transform, t = go.transform;
            map[st] = t;
            if (parent != null) { t.SetParentRaw(parent); }
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                // Every instance field is copied, including private and non-serialized ones, and
                // only arrays, generic lists, dictionaries and UnityEvents get new objects.
                // Unity's Instantiate copies only serialized fields, so in Unity a non-serialized
                // field keeps its initializer value.
                var clone = (Component)c.ShallowCopy();
                clone.go = go;
                clone.destroyed = false;
                if (clone is MonoBehaviour mb)
                {
                    mb.awoken = mb.started = false;
                    mb.coroutines = new List<Coroutine>();
                }
                go.components.Add(clone);
                map[c] = clone;
            }
            foreach (var child in st.children.ToArray()) CloneTree(child.gameObject, t, map);
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && f.DeclaringType.Assembly == typeof(Engine).Assembly) continue;
                    object v = f.GetValue(c);
                    if (v == null || f.Name == "coroutines") continue;
                    object copy = CopyValue(v, map);
                    if (!ReferenceEquals(copy, v)) f.SetValue(c, copy);
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(CopyValue(arr.GetValue(i), map), i);
                    return arr;
                case IList list when v.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) newList.Add(item == null ? null : CopyValue(item, map));
                    return newList;
                case IDictionary dict:
                    var newDict = (IDictionary)Activator.CreateInstance(v.GetType());
                    foreach (DictionaryEntry e in dict) newDict[e.Key] = e.Value;
                    return newDict;
                // A UnityEvent field becomes a new empty event of the same type, so listeners on
                // the original are not carried over; Unity copies a serialized event's persistent
                // listeners to the clone.
                case Events.UnityEventBase ev: return Activator.CreateInstance(ev.GetType());
                default: return v;
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                bool was = go.activeInHierarchy;
                var all = new List<GameObject>(Subtree(go));
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                        {
                            mb.StopAllCoroutines();
                            if (was && g.activeInHierarchy && mb.enabled) Send(mb, "OnDisable");
                        }
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
                foreach (var g in all)
                {
                    foreach (var c in g.components) c.destroyed = true;
                    g.destroyed = true;
                    world.Remove(g);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component comp && !(comp is Transform))
            {
                if (comp is MonoBehaviour mb && mb.awoken)
                {
                    mb.StopAllCoroutines();
                    if (mb.enabled && mb.go.activeInHierarchy) Send(mb, "OnDisable");
                    Send(mb, "OnDestroy");
                }
                comp.destroyed = true;
                comp.go.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        internal static void SetParentRaw(this Transform t, Transform parent) => t.SetParent(parent, false);
    }
}
