// Stand-in for the Unity engine's player loop (not the engine itself): it holds the scene's objects
// and runs frames on a fixed step. Each frame: Start for new behaviours, Update, coroutines,
// triggers, destroys, then a requested scene change. The host uses the public members to register
// scene builders, step frames, feed touches and keys, and read the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingFor;
        internal float resumeTime;
        internal int resumeFrame;
        internal bool done;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
    }

    public static class Player
    {
        /// <summary>Seconds of one frame before time scaling.</summary>
        public static float frameTime = 0.02f;
        /// <summary>The file PlayerPrefs are loaded from and saved to; none keeps them in memory only.</summary>
        public static string prefsFile;
        public static readonly List<string> log = new List<string>();
        public static readonly List<string> androidCalls = new List<string>();
        public static bool echo = true;
        public static bool quitRequested;
        public static int frameCount;

        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> routines = new List<Coroutine>();
        private static readonly List<Object> doomed = new List<Object>();
        private static readonly List<Action> nextFrame = new List<Action>();
        private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<Touch> queuedTouches = new List<Touch>();
        private static readonly List<KeyCode> queuedKeys = new List<KeyCode>();
        private static string pendingScene;
        private static AsyncOperation pendingLoad;
        private static int prefabDepth;
        private static bool building;

        // ---------------------------------------------------------------- host API

        public static void Register(string sceneName, Action build)
        {
            builders[sceneName] = build;
        }

        /// <summary>Empties the scene, the prefs (read again from prefsFile), input, time and log.</summary>
        public static void Reset(int seed = 0)
        {
            foreach (GameObject go in objects.ToArray()) Remove(go);
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            nextFrame.Clear();
            touching.Clear();
            queuedTouches.Clear();
            queuedKeys.Clear();
            log.Clear();
            androidCalls.Clear();
            pendingScene = null;
            quitRequested = false;
            frameCount = 0;
            Time.timeScale = 1;
            Time.time = 0;
            Time.deltaTime = 0;
            Input.touches = new Touch[0];
            Input.keysDown.Clear();
            Application.levelName = string.Empty;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Random.source = new System.Random(seed);
            PlayerPrefs.Load();
        }

        /// <summary>Builds the named scene at once, as the player does for the first scene.</summary>
        public static void LoadScene(string sceneName)
        {
            RequestScene(sceneName);
            SwitchScene();
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !quitRequested; i++) Frame();
        }

        /// <summary>Steps frames for that many seconds of unscaled time.</summary>
        public static void Wait(float seconds)
        {
            Step(Math.Max(1, (int)Math.Round(seconds / frameTime)));
        }

        public static void Touch(Touch touch)
        {
            queuedTouches.Add(touch);
        }

        public static void Key(KeyCode key)
        {
            queuedKeys.Add(key);
        }

        public static void Pause(bool paused)
        {
            SendToAll("OnApplicationPause", paused);
        }

        public static void Quit()
        {
            if (quitRequested) return;
            SendToAll("OnApplicationQuit", null);
            PlayerPrefs.Save();
            quitRequested = true;
        }

        /// <summary>Objects made inside build are prefabs: kept out of the scene until instantiated.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            prefabDepth++;
            try { return build(); }
            finally { prefabDepth--; }
        }

        /// <summary>The saved values as "key = value" lines, sorted by key.</summary>
        public static string[] Prefs()
        {
            return PlayerPrefs.values.OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv => kv.Key + " = " + kv.Value).ToArray();
        }

        public static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(o => !o.destroyed).ToArray();
        }

        public static void Print(string line)
        {
            log.Add(line);
            if (echo) Console.WriteLine(line);
        }

        public static void Error(string line)
        {
            Print("Error: " + line);
        }

        // ---------------------------------------------------------------- objects

        internal static void Add(GameObject go)
        {
            if (prefabDepth > 0) return;
            go.inScene = true;
            objects.Add(go);
        }

        internal static void Added(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !building && c.gameObject.inScene && c.gameObject.activeSelf) Awake(mb);
        }

        private static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            // Only Awake is sent here. OnEnable is never sent anywhere in this stub, whereas Unity
            // calls OnEnable on an enabled behaviour right after its Awake, and each time it or
            // its object becomes active again.
            Invoke(mb, "Awake", null, false);
        }

        internal static void SetActive(GameObject go, bool state)
        {
            if (go.activeSelf == state) return;
            go.activeSelf = state;
            if (!go.inScene) return;
            if (state)
            {
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour) Awake((MonoBehaviour)c);
            }
            else
            {
                // Only coroutines owned by components on this exact object are stopped. In Unity,
                // deactivating an object also deactivates its children and stops their coroutines,
                // but here a child keeps its own activeSelf, so its coroutines go on running.
                foreach (Coroutine co in routines)
                    if (co.owner.gameObject == go) co.done = true;
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !doomed.Contains(obj)) doomed.Add(obj);
        }

        /// <summary>
        /// Destroyed objects and components get no OnDisable or OnDestroy messages here, either
        /// from Destroy or from a scene change. Unity sends both before removing a behaviour.
        /// </summary>
        private static void Remove(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            go.transform.SetParentKeepLocal(null);
            objects.Remove(go);
        }

        internal static Type FindType(string typeName)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetTypes().FirstOrDefault(x => x.Name == typeName && typeof(Component).IsAssignableFrom(x));
                if (t != null) return t;
            }
            throw new ArgumentException("No component type " + typeName);
        }

        /// <summary>
        /// Clones the whole hierarchy. Public and [SerializeField] fields are copied (arrays, lists and
        /// [Serializable] classes by value); references into the cloned hierarchy point at the copies.
        /// Other fields keep what the new object's constructor gives them.
        /// </summary>
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
            if (source == null) throw new ArgumentException("Cannot instantiate " + original);
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (Object o in map.Values.ToArray())
                if (o is MonoBehaviour && ((MonoBehaviour)o).gameObject.activeSelf) Awake((MonoBehaviour)o);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.owner = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParentKeepLocal(copy.transform);
            return copy;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly;
                    if (!serialized) continue;
                    object value;
                    if (CopyValue(f.GetValue(from), f.FieldType, map, out value)) f.SetValue(to, value);
                }
            }
        }

        private static bool CopyValue(object value, Type type, Dictionary<Object, Object> map, out object result)
        {
            result = value;
            if (value == null || type.IsValueType || value is string) return true;
            if (value is Object)
            {
                Object mapped;
                if (map.TryGetValue((Object)value, out mapped)) result = mapped;
                return true;
            }
            if (value is Array)
            {
                Array a = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType() ?? typeof(object), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object item;
                    CopyValue(a.GetValue(i), copy.GetType().GetElementType(), map, out item);
                    copy.SetValue(item, i);
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    object copied;
                    CopyValue(item, type.GetGenericArguments()[0], map, out copied);
                    list.Add(copied);
                }
                result = list;
                return true;
            }
            if (value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                result = copy;
                return true;
            }
            return false;
        }

        // ---------------------------------------------------------------- messages

        private static MethodInfo FindMethod(Type type, string name, bool withValue)
        {
            (Type, string) key = (type, name + (withValue ? "/1" : "/0"));
            MethodInfo found;
            lock (methods)
            {
                if (methods.TryGetValue(key, out found)) return found;
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
                    found = candidates.FirstOrDefault(m => m.GetParameters().Length == (withValue ? 1 : 0))
                        ?? candidates.FirstOrDefault(m => m.GetParameters().Length == 0);
                }
                methods[key] = found;
                return found;
            }
        }

        /// <summary>Calls the method by name; an IEnumerator result is started as a coroutine.</summary>
        internal static object Invoke(MonoBehaviour target, string name, object value, bool withValue)
        {
            MethodInfo m = FindMethod(target.GetType(), name, withValue);
            if (m == null) return null;
            object result = null;
            try
            {
                result = m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Error(e.InnerException.GetType().Name + " in " + target.GetType().Name + "." + name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
                return null;
            }
            return result;
        }

        internal static bool Send(GameObject go, string name, object value, bool withValue, bool requireReceiver)
        {
            bool received = false;
            if (go.activeSelf && !go.destroyed)
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.destroyed || FindMethod(mb.GetType(), name, withValue) == null) continue;
                    received = true;
                    IEnumerator routine = Invoke(mb, name, value, withValue) as IEnumerator;
                    if (routine != null) StartCoroutine(mb, routine);
                }
            }
            if (!received && requireReceiver) Error("SendMessage " + name + " has no receiver!");
            return received;
        }

        /// <summary>Sends the message to every active object of the scene, no receiver required.</summary>
        public static void SendToAll(string name, object value)
        {
            foreach (GameObject go in SceneObjects()) Send(go, name, value, value != null, false);
        }

        internal static void NextFrame(Action action)
        {
            nextFrame.Add(action);
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            if (routine == null) { co.done = true; return co; }
            routines.Add(co);
            Advance(co);
            return co;
        }

        private static bool Ready(Coroutine co)
        {
            object w = co.waitingFor;
            if (w is WaitForSeconds) return Time.time >= co.resumeTime;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is WWW) return ((WWW)w).isDone;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return frameCount >= co.resumeFrame;
        }

        private static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                // A coroutine started on an inactive object is simply finished without a word.
                // Unity refuses to start it and logs an error instead.
                if (!co.owner || !co.owner.gameObject.activeSelf) { Finish(co); return; }
                bool more;
                try { more = co.routine.MoveNext(); }
                catch (Exception e)
                {
                    Error(e.GetType().Name + " in coroutine of " + co.owner.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                    more = false;
                }
                if (!more) { Finish(co); return; }
                object w = co.routine.Current;
                co.waitingFor = w;
                co.resumeFrame = frameCount + 1;
                if (w is WaitForSeconds) co.resumeTime = Time.time + ((WaitForSeconds)w).seconds;
                if (w is Coroutine && !((Coroutine)w).done) { ((Coroutine)w).waiters.Add(co); return; }
                if (w is Coroutine) continue;
                return;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            foreach (Coroutine waiter in co.waiters.ToArray()) Advance(waiter);
            co.waiters.Clear();
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.done || co.waitingFor is Coroutine) continue;
                if (!co.owner || !co.owner.gameObject.activeSelf) { Finish(co); continue; }
                if (Ready(co)) Advance(co);
            }
            routines.RemoveAll(c => c.done);
        }

        // ---------------------------------------------------------------- frame

        private static void Frame()
        {
            frameCount++;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.touches = queuedTouches.ToArray();
            Input.keysDown = new HashSet<KeyCode>(queuedKeys);
            queuedTouches.Clear();
            queuedKeys.Clear();
            Action[] posted = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (Action a in posted) a();

            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour mb in Behaviours())
                {
                    if (mb.started || !mb.enabled) continue;
                    mb.started = any = true;
                    IEnumerator start = Invoke(mb, "Start", null, false) as IEnumerator;
                    if (start != null) StartCoroutine(mb, start);
                }
            }
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && mb.enabled && mb && mb.gameObject.activeSelf) Invoke(mb, "Update", null, false);
            RunCoroutines();
            // Trigger messages are sent once per rendered frame, after Update and coroutines, at
            // the positions of that moment. Unity sends them from the fixed-step physics update,
            // which runs before Update and may run zero or several times in one frame.
            Triggers();
            FlushDestroyed();
            if (pendingScene != null) SwitchScene();
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeSelf) continue;
                foreach (Component c in go.components)
                    if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
            }
            return list;
        }

        private static void FlushDestroyed()
        {
            Object[] list = doomed.ToArray();
            doomed.Clear();
            foreach (Object o in list)
            {
                if (o is GameObject) Remove((GameObject)o);
                else if (o is Component && !(o is Transform))
                {
                    o.destroyed = true;
                    ((Component)o).gameObject.components.Remove((Component)o);
                }
                else o.destroyed = true;
            }
            routines.RemoveAll(c => !c.owner);
        }

        internal static AsyncOperation RequestScene(string sceneName)
        {
            pendingScene = sceneName;
            pendingLoad = new AsyncOperation();
            return pendingLoad;
        }

        private static void SwitchScene()
        {
            string sceneName = pendingScene;
            pendingScene = null;
            Action build;
            if (!builders.TryGetValue(sceneName, out build))
            {
                Error("Level '" + sceneName + "' couldn't be loaded");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keepOnLoad && !go.destroyed) Remove(go);
            routines.RemoveAll(c => !c.owner);
            touching.Clear();
            Application.levelName = sceneName;
            Print("[Player] Scene " + sceneName);
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject go in objects.ToArray())
                if (go.activeSelf && !go.destroyed)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour) Awake((MonoBehaviour)c);
            pendingLoad.isDone = true;
        }

        // ---------------------------------------------------------------- triggers

        private static void Triggers()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject go in objects)
                if (!go.destroyed && go.activeSelf)
                    foreach (Component c in go.components)
                        if (c is Collider && ((Collider)c).enabled && !c.destroyed) colliders.Add((Collider)c);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
                    if (!HasBody(a) && !HasBody(b)) continue;
                    if (Overlap(a, b)) now.Add((a, b));
                }
            foreach ((Collider a, Collider b) in now)
                if (!touching.Contains((a, b)) && a && b)
                {
                    Send(a.gameObject, "OnTriggerEnter", b, true, false);
                    Send(b.gameObject, "OnTriggerEnter", a, true, false);
                }
            foreach ((Collider a, Collider b) in touching)
                if (!now.Contains((a, b)) && a && b && a.enabled && b.enabled && a.gameObject.activeSelf && b.gameObject.activeSelf)
                {
                    Send(a.gameObject, "OnTriggerExit", b, true, false);
                    Send(b.gameObject, "OnTriggerExit", a, true, false);
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        private static bool HasBody(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<Rigidbody>() != null) return true;
            return false;
        }

        private static bool Overlap(Collider a, Collider b)
        {
            Vector3 aMin, aMax, bMin, bMax;
            Bounds(a, out aMin, out aMax);
            Bounds(b, out bMin, out bMax);
            if (a is SphereCollider && b is SphereCollider)
            {
                float r = (aMax.x - aMin.x + bMax.x - bMin.x) / 2;
                return ((aMin + aMax) / 2 - (bMin + bMax) / 2).sqrMagnitude <= r * r;
            }
            if (a is SphereCollider || b is SphereCollider)
            {
                if (b is SphereCollider) { Vector3 t = aMin; aMin = bMin; bMin = t; t = aMax; aMax = bMax; bMax = t; }
                Vector3 c = (aMin + aMax) / 2;
                float r = (aMax.x - aMin.x) / 2;
                Vector3 p = new Vector3(Mathf.Clamp(c.x, bMin.x, bMax.x), Mathf.Clamp(c.y, bMin.y, bMax.y), Mathf.Clamp(c.z, bMin.z, bMax.z));
                return (p - c).sqrMagnitude <= r * r;
            }
            // Each box is tested by the axis-aligned bounds of its eight world-space corners, so a
            // rotated box counts as larger than it is. Unity tests the oriented box itself, so
            // pairs near a rotated box's corners can report a trigger here that Unity would not.
            // For example, a unit cube turned 45° about y spans about 1.41 along x here rather
            // than 1.
            return aMin.x <= bMax.x && bMin.x <= aMax.x && aMin.y <= bMax.y && bMin.y <= aMax.y && aMin.z <= bMax.z && bMin.z <= aMax.z;
        }

        private static void Bounds(Collider c, out Vector3 min, out Vector3 max)
        {
            SphereCollider s = c as SphereCollider;
            if (s != null)
            {
                Vector3 scale = c.transform.lossyScale;
                scale = new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z));
                Vector3 centre = c.transform.localToWorldMatrix.MultiplyPoint(s.center);
                // The sphere radius is scaled by the largest absolute axis of lossyScale, as Unity
                // does. Sphere–sphere and sphere–box tests then work from this cube-shaped bound.
                float r = s.radius * Math.Max(scale.x, Math.Max(scale.y, scale.z));
                min = centre - Vector3.one * r;
                max = centre + Vector3.one * r;
                return;
            }
            BoxCollider box = (BoxCollider)c;
            Matrix4x4 m = c.transform.localToWorldMatrix;
            min = Vector3.one * float.MaxValue;
            max = Vector3.one * float.MinValue;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = box.center + Vector3.Scale(box.size / 2, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 p = m.MultiplyPoint(corner);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }
    }
}
