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
        private static int _nextId;
        private readonly int _id = ++_nextId;
        internal bool destroyed;

        public virtual string name { get; set; }

        public int GetInstanceID() { return _id; }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

        public override int GetHashCode() { return _id; }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Copy(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Engine.Copy(original, position, rotation);
        }

        public static void Destroy(Object obj) { Engine.ScheduleDestroy(obj, 0); }

        public static void Destroy(Object obj, float t) { Engine.ScheduleDestroy(obj, t); }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.SceneObjects().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components).OfType<T>().Where(x => (Object)x).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        private bool _activeSelf = true;

        public Transform transform { get; private set; }
        public int layer { get; set; }
        public string tag { get; set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.Attach(this);
            this.components.Add(transform);
            Engine.Register(this);
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(type);
        }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            var before = Engine.Subtree(this).Where(g => g.activeInHierarchy).ToList();
            _activeSelf = value;
            if (value) Engine.Activate(this);
            else before.ForEach(g => g.components.OfType<MonoBehaviour>().ToList().ForEach(Engine.Deactivate));
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1 }.Where(t => t != null))
                    if (GetComponent(t) == null) AddComponent(t);
            var component = (Component)Activator.CreateInstance(type);
            component.Attach(this);
            components.Add(component);
            if (component is MonoBehaviour mb && inScene && activeInHierarchy && !Engine.Suspended) Engine.Wake(mb);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        /// <summary>The object itself, then the children that are active below it (all with includeInactive).</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Engine.Subtree(this, includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>Stand-in only: moves this hierarchy out of the scene, to be kept as a prefab.</summary>
        public GameObject AsPrefab()
        {
            Engine.Subtree(this).ForEach(g => g.inScene = false);
            return this;
        }

        internal void Send(string message, object argument)
        {
            foreach (var mb in components.OfType<MonoBehaviour>().ToList())
                if (mb.enabled && mb.awoken && activeInHierarchy) Engine.Call(mb, message, argument);
        }
    }

    public class Component : Object
    {
        private GameObject _gameObject;

        internal virtual void Attach(GameObject owner) { _gameObject = owner; }

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
                    Engine.Call(mb, value ? "OnEnable" : "OnDisable", null);
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine) { if (coroutine != null) coroutine.done = true; }

        public void StopAllCoroutines() { coroutines.ForEach(c => c.done = true); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        private readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public int childCount { get { return _children.Count; } }
        public Transform GetChild(int index) { return _children[index]; }
        internal List<Transform> children { get { return _children; } }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var position = this.position;
            var rotation = this.rotation;
            if (_parent != null) _parent._children.Remove(this);
            _parent = newParent;
            if (newParent != null) newParent._children.Add(this);
            if (worldPositionStays)
            {
                this.position = position;
                this.rotation = rotation;
            }
        }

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

        public Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 point)
        {
            var p = localPosition + localRotation * Vector3.Scale(localScale, point);
            return _parent == null ? p : _parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var p = _parent == null ? point : _parent.InverseTransformPoint(point);
            var local = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Divide(local.x, localScale.x), Divide(local.y, localScale.y), Divide(local.z, localScale.z));
        }

        private static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }

        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var direction = worldPosition - position;
            if (direction != Vector3.zero) rotation = Quaternion.LookRotation(direction, worldUp);
        }

        public Transform Find(string childName) { return _children.FirstOrDefault(c => c.name == childName); }

        public IEnumerator GetEnumerator() { return _children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta = new Vector2(100, 100);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour _owner;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private float _resumeTime = float.MinValue, _resumeRealtime = float.MinValue;
        private int _resumeFrame;
        private Coroutine _waitFor;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }

        internal bool Ready
        {
            get
            {
                return Time.frameCount >= _resumeFrame && Time.time >= _resumeTime && Time.realtimeSinceStartup >= _resumeRealtime
                    && (_waitFor == null || _waitFor.done);
            }
        }

        internal void Advance()
        {
            while (!done && _stack.Count > 0)
            {
                if (!_owner || !_owner.gameObject.activeInHierarchy) { done = true; return; }
                var top = _stack.Peek();
                if (!top.MoveNext()) { _stack.Pop(); continue; }
                var current = top.Current;
                _waitFor = null;
                _resumeFrame = Time.frameCount + 1;
                if (current is IEnumerator nested) { _stack.Push(nested); continue; }
                if (current is WaitForSeconds w) _resumeTime = Time.time + w.seconds;
                else if (current is WaitForSecondsRealtime r) _resumeRealtime = Time.realtimeSinceStartup + r.seconds;
                else if (current is Coroutine c) _waitFor = c;
                return;
            }
            done = true;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Application.Write(message, LogType.Log); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Application.Write(message, LogType.Warning); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Application.Write(message, LogType.Error); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Application.Write(exception, LogType.Exception); }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static event Action quitting;
        public static event Action<string, string, LogType> logMessageReceived;
        public static void Quit() { quitting?.Invoke(); }

        internal static void Write(object message, LogType type)
        {
            var text = type == LogType.Log ? message + "" : type + ": " + message;
            if (logMessageReceived != null) logMessageReceived(text, "", type);
            else Console.WriteLine(text);
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 96;
    }

    public static class Input
    {
        private static readonly HashSet<string> Buttons = new HashSet<string>();
        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get; set; }
        public static bool GetButton(string buttonName) { return Buttons.Contains(buttonName); }

        /// <summary>Stand-in only: the host presses or releases a virtual button.</summary>
        public static void SetButton(string buttonName, bool pressed)
        {
            if (pressed) Buttons.Add(buttonName); else Buttons.Remove(buttonName);
        }
    }

    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private static Dictionary<string, string> _values;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values != null) return _values;
                _values = new Dictionary<string, string>();
                if (File.Exists(FileName))
                    foreach (var line in File.ReadAllLines(FileName).Where(l => l.Contains('\t')))
                        _values[Uri.UnescapeDataString(line.Split('\t')[0])] = Uri.UnescapeDataString(line.Split('\t')[1]);
                return _values;
            }
        }

        /// <summary>Forgets what was read, so the next read comes from the file, as after a restart.</summary>
        internal static void Reload() { _values = null; }

        private static void Set(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            File.WriteAllLines(FileName, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }

        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return int.TryParse(GetString(key, null), out var v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    /// <summary>
    /// Stand-in only: runs frames, messages, coroutines, deferred destroys and scene loads, as the
    /// engine's player loop would. The host calls RunFrame.
    /// </summary>
    public static class Engine
    {
        private static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<KeyValuePair<Object, float>> Destroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> Methods = new Dictionary<string, MethodInfo>();
        private static float _frameTime, _fixedTime;
        internal static bool Suspended;

        internal static void Register(GameObject go)
        {
            go.inScene = true;
            Objects.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects() { return Objects.Where(g => g.inScene && !g.destroyed).ToList(); }

        internal static List<GameObject> Subtree(GameObject root, bool includeInactive = true)
        {
            var result = new List<GameObject> { root };
            foreach (var child in root.transform.children)
                if (includeInactive || child.gameObject.activeSelf) result.AddRange(Subtree(child.gameObject, includeInactive));
            return result;
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(b => b.enabled && b.awoken && !b.destroyed).ToList();
        }

        private static MethodInfo Find(Type type, string message)
        {
            var key = type.FullName + "." + message;
            if (Methods.TryGetValue(key, out var found)) return found;
            MethodInfo method = null;
            for (var t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            return Methods[key] = method;
        }

        internal static void Call(MonoBehaviour behaviour, string message, object argument)
        {
            var method = Find(behaviour.GetType(), message);
            if (method == null) return;
            try
            {
                var result = method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
                if (result is IEnumerator routine) behaviour.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake", null);
            }
            if (behaviour.enabled && behaviour.gameObject.activeInHierarchy && !behaviour.destroyed) Call(behaviour, "OnEnable", null);
        }

        internal static void Activate(GameObject root)
        {
            if (!root.inScene || Suspended || !root.activeInHierarchy) return;
            foreach (var go in Subtree(root).Where(g => g.activeInHierarchy))
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
        }

        internal static void Deactivate(MonoBehaviour behaviour)
        {
            behaviour.StopAllCoroutines();
            if (behaviour.awoken && behaviour.enabled) Call(behaviour, "OnDisable", null);
        }

        internal static T Copy<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            var source = original is Component c ? c.gameObject : original as GameObject;
            if (source == null) throw new ArgumentException("Only game objects and components can be instantiated here.");
            var map = new Dictionary<object, object>();
            var wasSuspended = Suspended;
            Suspended = true;
            GameObject copy;
            try
            {
                copy = CopyHierarchy(source, null, map);
                foreach (var pair in map.ToList().Where(p => p.Key is Component))
                    CopyFields(pair.Key, pair.Value, map);
            }
            finally
            {
                Suspended = wasSuspended;
            }
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            Activate(copy);
            return (T)map[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(parent != null || source.name.EndsWith("(Clone)") ? source.name : source.name + "(Clone)",
                source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.SetActive(source.activeSelf);
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (var component in source.components.Where(x => !(x is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType());
                clone.Attach(copy);
                copy.components.Add(clone);
                map[component] = clone;
                if (component is Behaviour b) typeof(Behaviour).GetField("_enabled", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(clone, b.enabled);
            }
            foreach (var child in source.transform.children) CopyHierarchy(child.gameObject, copy.transform, map);
            return copy;
        }

        private static bool Serialized(FieldInfo field)
        {
            return !field.IsStatic && !field.IsDefined(typeof(NonSerializedAttribute), false) && (field.IsPublic || field.IsDefined(typeof(SerializeField), false));
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (var type = source.GetType(); type != null && type != typeof(Component); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(Serialized))
                    field.SetValue(target, CopyValue(field.GetValue(source), map));
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType) return value;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false))
            {
                var copy = Activator.CreateInstance(type);
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(Serialized))
                    field.SetValue(copy, CopyValue(field.GetValue(value), map));
                return copy;
            }
            return value;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj) Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (var g in Subtree(go).AsEnumerable().Reverse())
                {
                    var active = g.activeInHierarchy;
                    foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                    {
                        if (active) Deactivate(mb);
                        if (mb.awoken) Call(mb, "OnDestroy", null);
                    }
                    g.components.ForEach(c => c.destroyed = true);
                    g.destroyed = true;
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                Objects.RemoveAll(g => g.destroyed);
            }
            else if (obj is Component component && !(obj is Transform))
            {
                if (component is MonoBehaviour mb)
                {
                    if (component.gameObject.activeInHierarchy) Deactivate(mb);
                    if (mb.awoken) Call(mb, "OnDestroy", null);
                }
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
            else obj.destroyed = true;
        }

        /// <summary>
        /// Runs one frame of the given length in real seconds; the host's input (the event system's
        /// part) is carried out after the Starts and physics, before the behaviours' Update.
        /// </summary>
        public static void RunFrame(float seconds, Action input = null)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            Time.unscaledTime += seconds;
            var scaled = seconds * Time.timeScale;

            RunStarts();
            _frameTime += scaled;
            var steps = 0;
            while (Time.fixedDeltaTime > 0 && Time.timeScale > 0 && _fixedTime + Time.fixedDeltaTime <= _frameTime && steps++ < 1000)
            {
                Time.time = _fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Behaviours().ForEach(b => Call(b, "FixedUpdate", null));
                Physics.Simulate(Time.fixedDeltaTime);
            }
            if (Time.timeScale <= 0 || Time.fixedDeltaTime <= 0 || steps > 1000) _fixedTime = _frameTime;
            Time.time = _frameTime;
            Time.deltaTime = scaled;
            input?.Invoke();
            Behaviours().ForEach(b => { if (b.started) Call(b, "Update", null); });
            foreach (var behaviour in Behaviours())
                foreach (var coroutine in behaviour.coroutines.ToList())
                    if (!coroutine.done && coroutine.Ready) coroutine.Advance();
            Behaviours().ForEach(b => b.coroutines.RemoveAll(c => c.done));
            RunDestroys();
            SceneManagement.SceneManager.FinishLoad();
        }

        private static void RunStarts()
        {
            for (var pending = Pending(); pending.Count > 0; pending = Pending())
                foreach (var behaviour in pending)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start", null);
                }
        }

        private static List<MonoBehaviour> Pending() { return Behaviours().Where(b => !b.started).ToList(); }

        private static void RunDestroys()
        {
            var due = Destroys.Where(d => d.Value <= Time.time).ToList();
            Destroys.RemoveAll(due.Contains);
            due.ForEach(d => DestroyNow(d.Key));
        }

        /// <summary>Destroys every object of the scene; prefabs are kept.</summary>
        internal static void ClearScene()
        {
            Destroys.Clear();
            foreach (var go in Objects.Where(g => g.inScene && g.transform.parent == null).ToList()) DestroyNow(go);
        }

        /// <summary>Builds a scene: objects made inside build get Awake and OnEnable only afterwards.</summary>
        internal static void Build(Action build)
        {
            Suspended = true;
            var before = new HashSet<GameObject>(Objects);
            try
            {
                build();
            }
            finally
            {
                Suspended = false;
            }
            foreach (var go in Objects.Where(g => !before.Contains(g) && g.transform.parent == null).ToList()) Activate(go);
        }

        /// <summary>Stand-in only: forgets every object, prefabs too, resets time and rereads PlayerPrefs, as a restart would.</summary>
        public static void Reset()
        {
            ClearScene();
            Objects.Clear();
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            _fixedTime = _frameTime = Time.time = 0;
            Physics.Reset();
            Advertisements.Advertisement.Reset();
            PlayerPrefs.Reload();
        }
    }
}
