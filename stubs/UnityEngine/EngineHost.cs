// Stand-in for the engine's player loop, object lifecycle, cloning and scene loading, with the host
// side (register and load scenes, run frames, press and release keys, mark prefabs, reset): not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Headless imitation of the player loop. Build and LoadScene create and wake objects. Frame
    /// advances clocks and input, then runs Start, Update, coroutines, the trigger step, deferred
    /// destruction and async loading, in that order. Instantiate clones a hierarchy by reflection
    /// and wakes it.
    /// </summary>
    public static class EngineHost
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static List<GameObject> building;
        static bool cloning;
        static string loadingScene;
        static AsyncOperation loadingOperation;
        static int loadingFrames;

        /// <summary>Exceptions thrown by the game's messages and coroutines; they are logged and play goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static string SceneName { get; private set; }

        #region Host side
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Destroys every object of the current scene, then builds and wakes the named one.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject root in objects.Where(g => g.transform.parent is null).ToArray()) DestroyNow(root);
            coroutines.Clear();
            toDestroy.Clear();
            Physics2D.overlapping.Clear();
            SceneName = name;
            Build(scenes[name]);
        }

        /// <summary>Runs build, then wakes what it made in creation order, each object's active state read at its turn.</summary>
        public static void Build(Action build)
        {
            List<GameObject> made = building = new List<GameObject>();
            try { build(); } finally { building = null; }
            made.RemoveAll(g => RootOf(g).isPrefabAsset);
            foreach (GameObject g in made) g.live = true;
            objects.AddRange(made);
            foreach (GameObject g in made) WakeComponents(g);
        }

        /// <summary>A prefab asset is never woken, updated or destroyed by a scene change; only its clones live.</summary>
        public static void MarkPrefab(GameObject prefab)
        {
            prefab.isPrefabAsset = true;
            List<GameObject> tree = Tree(prefab);
            objects.RemoveAll(tree.Contains);
            foreach (GameObject g in tree) g.live = false;
        }

        static GameObject RootOf(GameObject g) => g.transform.parent is null ? g : RootOf(g.transform.parent.gameObject);

        public static void Press(KeyCode key)
        {
            if (Input.held.Add(key)) Input.pressedSinceFrame.Add(key);
        }

        public static void Release(KeyCode key)
        {
            if (Input.held.Remove(key)) Input.releasedSinceFrame.Add(key);
        }

        public static void Run(float seconds, float frameTime = 1f / 60)
        {
            int frames = (int)Math.Round(seconds / frameTime);
            for (int i = 0; i < frames && UnityEditor.EditorApplication.isPlaying; i++) Frame(frameTime);
        }

        /// <summary>One frame: Start, Update, coroutines, trigger entries, destruction, scene loading.</summary>
        public static void Frame(float frameTime = 1f / 60)
        {
            Time.frameCount++;
            Time.frameDelta = frameTime;
            Time.scaledTime += frameTime * Time.timeScale;
            Time.unscaledTime += frameTime;
            Input.down.Clear(); Input.down.UnionWith(Input.pressedSinceFrame); Input.pressedSinceFrame.Clear();
            Input.up.Clear(); Input.up.UnionWith(Input.releasedSinceFrame); Input.releasedSinceFrame.Clear();

            GameObject[] snapshot = objects.ToArray();
            foreach (MonoBehaviour b in Running(snapshot).Where(b => !b.started).ToArray())
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in Running(snapshot).ToArray())
            {
                if (b.started && IsRunning(b)) Send(b, "Update");
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.finished && co.lastFrame != Time.frameCount && Ready(co)) Advance(co);
            }
            // Triggers are stepped here, after Update and coroutines. Unity runs its physics step,
            // and sends trigger messages, before Update.
            Physics2D.Step();
            foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
            StepLoading();
        }

        public static IEnumerable<GameObject> Roots => objects.Where(g => g.transform.parent is null).ToArray();

        /// <summary>Clears every object, scene, coroutine, key and clock (for tests).</summary>
        public static void Reset()
        {
            scenes.Clear(); objects.Clear(); toDestroy.Clear(); coroutines.Clear(); Exceptions.Clear();
            building = null; loadingScene = null; loadingOperation = null; SceneName = null;
            Time.frameCount = 0; Time.scaledTime = Time.unscaledTime = 0; Time.frameDelta = 0; Time.timeScale = 1;
            Input.held.Clear(); Input.down.Clear(); Input.up.Clear(); Input.pressedSinceFrame.Clear(); Input.releasedSinceFrame.Clear();
            Physics2D.overlapping.Clear();
            UnityEditor.EditorApplication.isPlaying = true;
        }
        #endregion

        #region Lifecycle
        static IEnumerable<MonoBehaviour> Running(GameObject[] snapshot) =>
            snapshot.SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()).Where(IsRunning);

        static bool IsRunning(MonoBehaviour b) => !b.destroyed && b.enableCalled && b.gameObject.activeInHierarchy;

        internal static void Register(GameObject g)
        {
            if (cloning) return;
            if (building != null)
            {
                building.Add(g);
                return;
            }
            g.live = true;
            objects.Add(g);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.live && c.gameObject.activeInHierarchy && c is MonoBehaviour b) Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.enableCalled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.enableCalled = true;
                Send(b, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject g, bool wasActive)
        {
            if (!g.live || g.destroyed) return;
            bool now = g.activeInHierarchy;
            if (!wasActive && now) Activate(g);
            else if (wasActive && !now) Deactivate(g);
        }

        /// <summary>Wakes the object's behaviours in order while the object stays active.</summary>
        static void WakeComponents(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) return;
                if (c is MonoBehaviour b && !b.destroyed) Wake(b);
            }
        }

        static void Activate(GameObject g)
        {
            WakeComponents(g);
            if (!g.activeInHierarchy) return;
            foreach (Transform child in g.transform.children.ToArray())
            {
                if (child.gameObject.live && child.gameObject.activeInHierarchy) Activate(child.gameObject);
            }
        }

        static void Deactivate(GameObject g)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray()) Disable(b);
            foreach (Transform child in g.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
            }
        }

        /// <summary>Its coroutines stop, and OnDisable runs if it was enabled.</summary>
        static void Disable(MonoBehaviour b)
        {
            StopCoroutines(b);
            if (!b.enableCalled) return;
            b.enableCalled = false;
            Send(b, "OnDisable");
        }

        static List<GameObject> Tree(GameObject root)
        {
            List<GameObject> list = new List<GameObject> { root };
            foreach (Transform child in root.transform.children) list.AddRange(Tree(child.gameObject));
            return list;
        }

        internal static void Destroy(Object obj)
        {
            if (obj && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        /// <summary>OnDisable first (children too), coroutines stop, then the object counts as null.</summary>
        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is Component component)
            {
                if (component is MonoBehaviour b) Disable(b);
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject g = (GameObject)obj;
            if (g.live && g.activeInHierarchy) Deactivate(g);
            foreach (GameObject part in Tree(g))
            {
                foreach (Component c in part.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour b) StopCoroutines(b);
                }
                part.destroyed = true;
                objects.Remove(part);
            }
            g.transform.parent?.children.Remove(g.transform);
        }

        internal static List<Collider2D> Colliders() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed).ToList();

        static MethodInfo FindMessage(Type type, string name, Type argument)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
            Type[] parameters = argument == null ? Type.EmptyTypes : new[] { argument };
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, parameters, null);
            }
            return messages[(type, name)] = found;
        }

        /// <summary>Calls a message (a parameterless instance method of that name, private ones included).</summary>
        static void Send(MonoBehaviour b, string name, Collider2D argument = null)
        {
            MethodInfo method = FindMessage(b.GetType(), name, argument == null ? null : typeof(Collider2D));
            if (method == null) return;
            try
            {
                // A Start written as an IEnumerator is only called, so its body never runs. Unity
                // runs such a Start as a coroutine.
                method.Invoke(b, argument == null ? null : new object[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Log(e.InnerException);
            }
        }

        internal static void SendToObject(GameObject g, string name, Collider2D argument)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (b.awoken && !b.destroyed) Send(b, name, argument);
            }
        }

        static void Log(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogError(e);
        }
        #endregion

        #region Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.finished = true;
                return co;
            }
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner).ToArray())
            {
                co.finished = true;
                coroutines.Remove(co);
            }
        }

        static void Advance(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Log(e);
                more = false;
            }
            if (!more)
            {
                co.finished = true;
                coroutines.Remove(co);
                return;
            }
            co.waitingFor = co.routine.Current;
            if (co.waitingFor is WaitForSeconds wait) co.resumeAt = Time.scaledTime + wait.seconds;
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waitingFor)
            {
                case WaitForSeconds _: return Time.scaledTime >= co.resumeAt - 1e-6;
                case AsyncOperation operation: return operation.isDone;
                case Coroutine other: return other.finished;
                // Anything else, such as a nested IEnumerator, WaitUntil or WaitForEndOfFrame,
                // resumes on the next frame. Unity runs a yielded IEnumerator to its end first and
                // waits on the others' conditions.
                default: return true;
            }
        }
        #endregion

        #region Scenes
        internal static AsyncOperation LoadSceneAsync(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            loadingScene = name;
            loadingFrames = 0;
            return loadingOperation = new AsyncOperation();
        }

        static void StepLoading()
        {
            if (loadingScene == null) return;
            AsyncOperation operation = loadingOperation;
            // The load always completes on the fourth Frame after LoadSceneAsync, with progress
            // reading 0.3, 0.6 and 0.9 on the frames before. In Unity the timing depends on the
            // load itself.
            if (++loadingFrames < 4)
            {
                operation.progress = Mathf.Clamp(loadingFrames * 0.3f, 0, 0.9f);
                return;
            }
            string name = loadingScene;
            loadingScene = null;
            LoadScene(name);
            operation.progress = 1;
            operation.isDone = true;
        }
        #endregion

        #region Cloning
        /// <summary>
        /// Clones the whole hierarchy: the same components with their fields copied, and references into
        /// the hierarchy (fields and event listeners) pointed at the clone. The clone is awake at once.
        /// </summary>
        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            cloning = true;
            try { root = CloneTree(source, map); } finally { cloning = false; }
            Func<object, object> mapper = null;
            mapper = value => MapValue(value, map, mapper);
            foreach (KeyValuePair<object, object> pair in map.ToArray())
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, mapper);
            }
            root.name = source.name + "(Clone)";
            if (parent != null)
            {
                // With a parent, the position and rotation arguments are ignored and the local
                // pose is kept. Unity's overload taking position, rotation and parent places the
                // clone at that world pose.
                root.transform.SetParent(parent, false);
            }
            else
            {
                root.transform.position = position ?? source.transform.position;
                root.transform.rotation = rotation ?? source.transform.rotation;
            }
            List<GameObject> tree = Tree(root);
            if (building != null)
            {
                building.AddRange(tree);
            }
            else
            {
                foreach (GameObject g in tree) g.live = true;
                objects.AddRange(tree);
                if (root.activeInHierarchy) Activate(root);
            }
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject clone = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            clone.tag = source.tag;
            clone.SetActive(source.activeSelf);
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            if (source.transform is RectTransform rect) ((RectTransform)clone.transform).sizeDelta = rect.sizeDelta;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        /// <summary>The game's types copy their public fields (as the engine serializes them); the stand-in's own types copy all.</summary>
        static void CopyFields(Component from, Component to, Func<object, object> mapper)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                bool engineType = t.Assembly == typeof(EngineHost).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Private fields of the game's types are skipped even when marked
                    // SerializeField. Unity's Instantiate copies those too.
                    if (f.Attributes.HasFlag(FieldAttributes.NotSerialized) || !engineType && !f.IsPublic) continue;
                    f.SetValue(to, mapper(f.GetValue(from)));
                }
            }
        }

        static object MapValue(object value, Dictionary<object, object> map, Func<object, object> mapper)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object mapped) ? mapped : o;
                case UnityEventBase e:
                    return e.CloneMapped(mapper);
                case Array array:
                    Array arrayCopy = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(mapper(array.GetValue(i)), i);
                    return arrayCopy;
                case IList list when value.GetType().IsGenericType:
                    IList listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) listCopy.Add(mapper(item));
                    return listCopy;
                case IDictionary dictionary:
                    // Dictionaries are copied shallowly here. Unity does not serialize them, so
                    // its clone keeps the field's initial value.
                    return Activator.CreateInstance(value.GetType(), dictionary);
                default:
                    // Fields holding plain class instances are shared between original and clone.
                    // Unity copies serializable class fields by value.
                    return value;
            }
        }

        /// <summary>As the engine's serializer does, public events, arrays, lists, strings and curves start non-null.</summary>
        internal static void InitSerializedFields(object target)
        {
            for (Type t = target.GetType(); t != null && t.Assembly != typeof(EngineHost).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public))
                {
                    if (f.Attributes.HasFlag(FieldAttributes.NotSerialized) || f.GetValue(target) != null) continue;
                    // Only strings, arrays, events, curves and lists are filled. Unity also
                    // creates instances for null fields of serializable class types.
                    Type type = f.FieldType;
                    if (type == typeof(string)) f.SetValue(target, "");
                    else if (type.IsArray) f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                    else if (typeof(UnityEventBase).IsAssignableFrom(type) || type == typeof(AnimationCurve) || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(type));
                }
            }
        }
        #endregion
    }
}
