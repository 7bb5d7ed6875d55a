// Stand-in for Unity's engine (UnityEngine): not a rebuilt engine, no rendering, physics or editor.
// It keeps only what the game's scripts rely on: objects and components, the transform hierarchy,
// the callbacks (Awake, OnEnable, Start, Update, OnDisable, OnDestroy), coroutines, Instantiate and
// Destroy, scene loads, and plain holders of the values that renderers, UI and audio would show.
// EngineLoop is the host's side: the start registers the scenes, runs the frames and reads what is
// visible. Written from the scripts' calls, not from the maker's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName = "";

        public string name
        {
            get { return this is Component component ? component.gameObject.name : objectName; }
            set { if (this is Component component) component.gameObject.name = value; else objectName = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other == null ? destroyed : ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return EngineLoop.Instantiate(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return EngineLoop.Instantiate(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return EngineLoop.Instantiate(original, null, true, position, rotation);
        }

        /// <summary>
        /// Takes effect at the end of the frame, with the children.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                EngineLoop.pendingDestroys.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component component ? component.gameObject : target as GameObject;
            if (go != null)
            {
                // Marks the root of the target's hierarchy as kept, so passing a child keeps its
                // whole tree; Unity keeps only root objects this way and logs a warning when given
                // a child.
                go.transform.root.gameObject.persistent = true;
            }
        }
    }

    public class ScriptableObject : Object
    {
        public ScriptableObject()
        {
            EngineLoop.InitSerializedFields(this);
        }

        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            // Only the constructor runs here, so the new object's Awake and OnEnable are never
            // called; Unity's CreateInstance calls both on the instance it creates.
            return new T();
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public GameObject gameObject => this;

        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            EngineLoop.roots.Add(this);
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform))
                {
                    AddComponent(type);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponentAttribute require in type.GetCustomAttributes(typeof(RequireComponentAttribute), true))
            {
                // Only the first type named by a RequireComponent attribute is checked and added;
                // Unity also adds the second and third types the attribute can name.
                if (require.m_Type0 != null && GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            EngineLoop.InitSerializedFields(component);
            Attach(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy && !EngineLoop.deferring)
            {
                EngineLoop.Enliven(behaviour);
            }
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Itself first, then its active children, depth first.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in transform.children)
            {
                if (child.gameObject.activeSelf)
                {
                    found = child.gameObject.GetComponentInChildren<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        /// <summary>
        /// Itself first, then its ancestors.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf || destroyed)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            EngineLoop.ActiveChanged(this, wasActive);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (this is MonoBehaviour behaviour && gameObject != null && gameObject.activeInHierarchy && !EngineLoop.deferring)
                {
                    if (value)
                    {
                        EngineLoop.Enliven(behaviour);
                    }
                    else
                    {
                        EngineLoop.Disable(behaviour);
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool live;
        internal bool started;
        internal bool startQueued;

        /// <summary>
        /// Runs the routine at once up to its first yield; it then resumes in the frames' coroutine
        /// step until it ends, or until this object is deactivated or destroyed.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return coroutine;
            }
            EngineLoop.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool finished;
        int resumeFrame;
        float resumeTime;
        Coroutine waitingFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready()
        {
            return Time.frameCount >= resumeFrame && Time.time >= resumeTime && (waitingFor == null || waitingFor.finished);
        }

        internal void Step()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                Stop();
                return;
            }
            object yielded = routine.Current;
            resumeFrame = Time.frameCount + 1;
            resumeTime = 0;
            // A yielded IEnumerator is neither a Coroutine nor a WaitForSeconds here, so the
            // routine just resumes next frame and the nested enumerator is never stepped; Unity
            // runs a yielded IEnumerator as a nested coroutine and resumes only once it ends.
            waitingFor = yielded as Coroutine;
            if (yielded is WaitForSeconds wait)
            {
                resumeTime = Time.time + wait.seconds;
            }
        }

        internal void Stop()
        {
            finished = true;
            EngineLoop.coroutines.Remove(this);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            else
            {
                EngineLoop.roots.Remove(gameObject);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else
            {
                EngineLoop.roots.Add(gameObject);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            EngineLoop.ActiveChanged(gameObject, wasActive);
        }

        static float Divide(float a, float b)
        {
            return b == 0 ? 0 : a / b;
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(Divide(v.x, localScale.x), Divide(v.y, localScale.y), Divide(v.z, localScale.z));
        }

        /// <summary>
        /// Turns about the object's own axes.
        /// </summary>
        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }

        /// <summary>
        /// Moves along the object's own axes.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }
    }

    public class RectTransform : Transform
    {
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public float startWidth = 1;
        public float endWidth = 1;
        private Vector3[] positions = new Vector3[0];

        public void SetPositions(Vector3[] newPositions)
        {
            positions = (Vector3[])newPositions.Clone();
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// A fixed value in this stub; a Unity camera derives its aspect from the size of its
        /// viewport.
        /// </summary>
        public float aspect = 16f / 9f;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    /// <summary>
    /// Records that it played, by its object's name, for the host's screen.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public void Play()
        {
            EngineLoop.soundsPlayed.Add(name);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        internal static float levelLoadTime;
        public static float timeSinceLevelLoad => time - levelLoadTime;
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            EngineLoop.errors.Add(exception);
            Console.Error.WriteLine(exception);
        }
    }

    /// <summary>
    /// The host's side of the stand-in: the scene list, the frames, and what is visible.
    /// </summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        static readonly List<Action> sceneBuilders = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> callbacks = new Dictionary<(Type, string), MethodInfo>();
        internal static bool deferring;
        static int requestedScene = -1;

        /// <summary>Names of the objects whose AudioSource or FMOD emitter played, in order.</summary>
        public static readonly List<string> soundsPlayed = new List<string>();
        /// <summary>Exceptions thrown by the scripts' callbacks and coroutines (also written to standard error).</summary>
        public static readonly List<Exception> errors = new List<Exception>();
        public static int sceneIndex { get; private set; } = -1;
        public static int frameCount => Time.frameCount;

        public static void RegisterScenes(params Action[] builders)
        {
            sceneBuilders.Clear();
            sceneBuilders.AddRange(builders);
        }

        internal static void RequestScene(int index)
        {
            requestedScene = index;
        }

        /// <summary>
        /// Destroys every root not kept by DontDestroyOnLoad, then builds scene index. Callbacks are
        /// held while the builder runs and then given in hierarchy order, as a scene load does.
        /// </summary>
        public static void LoadSceneNow(int index)
        {
            requestedScene = -1;
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.persistent)
                {
                    DestroyNow(root);
                }
            }
            Time.levelLoadTime = Time.time;
            sceneIndex = index;
            deferring = true;
            try
            {
                sceneBuilders[index]();
            }
            finally
            {
                deferring = false;
            }
            foreach (GameObject root in roots.ToArray())
            {
                if (root.activeInHierarchy)
                {
                    ActivateTree(root);
                }
            }
            ProcessDestroys();
        }

        /// <summary>
        /// One frame: pending Starts, Updates, coroutines, the frame's destroys, then a requested
        /// scene load. Typed input lasts this one frame.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            while (pendingStarts.Count > 0)
            {
                MonoBehaviour behaviour = pendingStarts[0];
                pendingStarts.RemoveAt(0);
                behaviour.startQueued = false;
                if (behaviour.live && !behaviour.started && !behaviour.destroyed)
                {
                    behaviour.started = true;
                    if (Call(behaviour, "Start") is IEnumerator routine)
                    {
                        behaviour.StartCoroutine(routine);
                    }
                }
            }
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.live && behaviour.started && !behaviour.destroyed)
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.finished && coroutine.Ready())
                {
                    coroutine.Step();
                }
            }
            ProcessDestroys();
            if (requestedScene >= 0)
            {
                LoadSceneNow(requestedScene);
            }
            Rewired.ReInput.ClearFrame();
        }

        /// <summary>
        /// Destroys every object and clears the scenes, time, sounds, errors and input; reseeds Random.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray())
            {
                DestroyNow(root);
            }
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            pendingStarts.Clear();
            sceneBuilders.Clear();
            soundsPlayed.Clear();
            errors.Clear();
            requestedScene = -1;
            sceneIndex = -1;
            deferring = false;
            Time.frameCount = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Time.levelLoadTime = 0;
            Random.InitState(42);
            Rewired.ReInput.ClearFrame();
        }

        /// <summary>
        /// The components of type T on active objects (enabled, for Behaviours), in hierarchy order:
        /// roots in creation order, depth first.
        /// </summary>
        public static List<T> Visible<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject root in roots.ToArray())
            {
                CollectVisible(root, found);
            }
            return found;
        }

        static void CollectVisible<T>(GameObject go, List<T> found) where T : Component
        {
            if (!go.activeSelf || go.destroyed)
            {
                return;
            }
            foreach (Component component in go.components)
            {
                if (component is T typed && !(component is Behaviour behaviour && !behaviour.enabled))
                {
                    found.Add(typed);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                CollectVisible(child.gameObject, found);
            }
        }

        static object Call(MonoBehaviour behaviour, string method)
        {
            Type type = behaviour.GetType();
            if (!callbacks.TryGetValue((type, method), out MethodInfo info))
            {
                for (Type t = type; t != null && info == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                callbacks[(type, method)] = info;
            }
            if (info == null)
            {
                return null;
            }
            try
            {
                return info.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>
        /// Awake the first time, then OnEnable, and Start is queued for the next frame.
        /// </summary>
        internal static void Enliven(MonoBehaviour behaviour)
        {
            if (behaviour.destroyed)
            {
                return;
            }
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                behaviours.Add(behaviour);
                Call(behaviour, "Awake");
            }
            if (behaviour.enabled && !behaviour.live && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.live = true;
                Call(behaviour, "OnEnable");
                if (!behaviour.started && !behaviour.startQueued)
                {
                    behaviour.startQueued = true;
                    pendingStarts.Add(behaviour);
                }
            }
        }

        internal static void Disable(MonoBehaviour behaviour)
        {
            if (behaviour.live)
            {
                behaviour.live = false;
                Call(behaviour, "OnDisable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (deferring || wasActive == isActive)
            {
                return;
            }
            if (isActive)
            {
                ActivateTree(go);
            }
            else
            {
                DeactivateTree(go);
            }
        }

        static void ActivateTree(GameObject go)
        {
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour behaviour && go.activeInHierarchy)
                {
                    Enliven(behaviour);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeInHierarchy && child.parent == go.transform)
                {
                    ActivateTree(child.gameObject);
                }
            }
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    Disable(behaviour);
                    StopCoroutines(behaviour);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    DeactivateTree(child.gameObject);
                }
            }
        }

        static void ProcessDestroys()
        {
            while (pendingDestroys.Count > 0)
            {
                Object obj = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                if (obj is Component component && !(obj is Transform))
                {
                    DestroyComponent(component);
                }
                else
                {
                    // A Transform passed to Destroy takes its whole GameObject and children with
                    // it here; Unity refuses to destroy a Transform and logs an error instead.
                    GameObject go = obj is Transform t ? t.gameObject : obj as GameObject;
                    if (!ReferenceEquals(go, null))
                    {
                        DestroyNow(go);
                    }
                }
            }
        }

        static void DestroyComponent(Component component)
        {
            if (component.destroyed)
            {
                return;
            }
            if (component is MonoBehaviour behaviour)
            {
                Disable(behaviour);
                StopCoroutines(behaviour);
                Teardown(behaviour);
            }
            component.destroyed = true;
            component.gameObject.components.Remove(component);
        }

        static void StopCoroutines(MonoBehaviour behaviour)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.owner == behaviour)
                {
                    coroutine.Stop();
                }
            }
        }

        /// <summary>
        /// Coroutines live only on active objects, and DestroyNow deactivates an active tree first,
        /// so none is left here.
        /// </summary>
        static void Teardown(MonoBehaviour behaviour)
        {
            if (behaviour.awoken)
            {
                Call(behaviour, "OnDestroy");
            }
            behaviours.Remove(behaviour);
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                DeactivateTree(go);
            }
            DestroyTree(go);
            if (go.transform.parent != null)
            {
                go.transform.parent.children.Remove(go.transform);
            }
            else
            {
                roots.Remove(go);
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    Teardown(behaviour);
                }
                component.destroyed = true;
            }
            go.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
        }

        /// <summary>
        /// As Unity's serializer leaves them: public List, array and string fields are never null.
        /// </summary>
        internal static void InitSerializedFields(object target)
        {
            // Only public fields are filled; Unity's serializer also fills private fields marked
            // SerializeField and creates instances for fields of serializable class types, which
            // stay null here.
            foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.GetValue(target) != null || field.IsInitOnly)
                {
                    continue;
                }
                Type type = field.FieldType;
                if (type == typeof(string))
                {
                    field.SetValue(target, "");
                }
                else if (type.IsArray && type.GetArrayRank() == 1)
                {
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    field.SetValue(target, Activator.CreateInstance(type));
                }
            }
        }

        internal static T Instantiate<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original is Component component ? component.gameObject : original as GameObject;
            // Only GameObjects and components can be cloned here; any other Object, such as a
            // ScriptableObject or Sprite, throws. Unity's Instantiate copies those as well.
            if (source == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> copied = new List<Component>();
            bool wasDeferring = deferring;
            deferring = true;
            GameObject copy = CloneTree(source, map, copied);
            copy.name = source.name + "(Clone)";
            foreach (Component original2 in copied)
            {
                CopyFields(original2, (Component)map[original2], map);
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            if (placed)
            {
                copy.transform.SetPositionAndRotation(position, rotation);
            }
            deferring = wasDeferring;
            if (!deferring && copy.activeInHierarchy)
            {
                ActivateTree(copy);
            }
            return (T)(original is Component ? map[original] : copy);
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<Component> copied)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.SetActive(source.activeSelf);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                if (component is Transform)
                {
                    continue;
                }
                Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(clone);
                if (component is Behaviour behaviour)
                {
                    ((Behaviour)clone).enabled = behaviour.enabled;
                }
                map[component] = clone;
                copied.Add(component);
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map, copied);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        /// <summary>
        /// Public fields take the original's values, lists and arrays copied, and references inside
        /// the copied hierarchy point at their copies. Delegates, interfaces and multi-dimensional
        /// arrays are not serialized, so they keep the copy's own values.
        /// </summary>
        static void CopyFields(Component original, Component copy, Dictionary<Object, Object> map)
        {
            // Only public fields are copied, so private fields marked SerializeField keep the
            // clone's initial values; Unity's Instantiate copies them along with the public ones.
            foreach (FieldInfo field in original.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type type = field.FieldType;
                if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || (type.IsArray && type.GetArrayRank() != 1))
                {
                    continue;
                }
                field.SetValue(copy, Remap(field.GetValue(original), map));
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object mapped) ? mapped : value;
            }
            if (value is Array array)
            {
                Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    newArray.SetValue(Remap(array.GetValue(i), map), i);
                }
                return newArray;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList newList = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    newList.Add(Remap(item, map));
                }
                return newList;
            }
            // Any other reference value, such as an instance of a serializable class, is shared
            // between original and copy here; Unity's Instantiate gives the clone its own copy of
            // such serialized data.
            return value;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            // The index is not checked against the registered builders. An index of at least their
            // count makes the frame-end load destroy the non-kept roots and then throw from the
            // list lookup, and a negative index is ignored. Unity logs an error and loads nothing
            // for an index not in the build.
            EngineLoop.RequestScene(sceneBuildIndex);
        }
    }
}
