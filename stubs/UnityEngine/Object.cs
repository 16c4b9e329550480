// Stand-in for the Unity engine (not the engine itself): objects, components, game objects and
// transforms, with the members the game's scripts use. Frames, messages and scenes are in Player.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName = string.Empty;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>A destroyed object compares equal to null and tests false, as in the engine.</summary>
        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            // Writes the bare type name, where Unity also writes the namespace, as in
            // (UnityEngine.GameObject).
            return name + " (" + GetType().Name + ")";
        }

        public static void Destroy(Object obj)
        {
            Player.Destroy(obj);
        }

        public static Object Instantiate(Object original)
        {
            return Player.Instantiate(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Player.Instantiate(original, position, rotation);
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Player.SceneObjects())
            {
                // Checks only each object's own flag, so components under an inactive parent are
                // still found, unlike Unity, which skips anything not active in the hierarchy.
                if (!go.activeSelf) continue;
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public Renderer renderer { get { return owner.renderer; } }
        public Collider collider { get { return owner.collider; } }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        /// <summary>The old per-object active flag of the component's game object.</summary>
        public bool active
        {
            get { return owner.active; }
            set { owner.active = value; }
        }

        public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public Component GetComponent(string type) { return owner.GetComponent(type); }
        public Component[] GetComponentsInChildren(Type type) { return owner.GetComponentsInChildren(type); }

        public void SendMessage(string methodName) { owner.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool isEnabled = true;

        /// <summary>
        /// Only a flag here: changing it calls no OnEnable or OnDisable, as Unity would.
        /// </summary>
        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Player.StartCoroutine(this, routine);
        }

        /// <summary>Starts the method of that name as a coroutine.</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            return Player.StartCoroutine(this, (IEnumerator)Player.Invoke(this, methodName, null, false));
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool inScene;
        internal bool keepOnLoad;
        private Transform transformComponent;

        /// <summary>
        /// Any string is accepted here, unlike Unity, which throws when a tag is not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transformComponent = new Transform();
            transformComponent.owner = this;
            components.Add(transformComponent);
            Player.Add(this);
        }

        public Transform transform { get { return transformComponent; } }
        public GameObject gameObject { get { return this; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }

        /// <summary>The old per-object flag: it does not change the children.</summary>
        public bool active
        {
            get { return activeSelf; }
            set { Player.SetActive(this, value); }
        }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.SetActiveRecursively(state);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Player.SceneObjects())
                if (go.activeSelf && go.name == name) return go;
            return null;
        }

        public T GetComponent<T>() where T : Component
        {
            return GetComponent(typeof(T)) as T;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            return GetComponent(Player.FindType(type));
        }

        /// <summary>Components of the type on this object and its descendants, active objects only.</summary>
        public Component[] GetComponentsInChildren(Type type)
        {
            List<Component> found = new List<Component>();
            CollectInChildren(type, found);
            return found.ToArray();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return Array.ConvertAll(GetComponentsInChildren(typeof(T)), c => (T)c);
        }

        private void CollectInChildren(Type type, List<Component> found)
        {
            if (!activeSelf) return;
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            foreach (Transform child in transform.children)
                child.gameObject.CollectInChildren(type, found);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            Player.Added(c);
            return c;
        }

        public Component AddComponent(string type)
        {
            return AddComponent(Player.FindType(type));
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public void SendMessage(string methodName) { Player.Send(this, methodName, null, false, true); }
        public void SendMessage(string methodName, object value) { Player.Send(this, methodName, value, true, true); }
        public void SendMessage(string methodName, SendMessageOptions options) { Player.Send(this, methodName, null, false, options == SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Player.Send(this, methodName, value, true, options == SendMessageOptions.RequireReceiver); }

        public void BroadcastMessage(string methodName)
        {
            if (!Broadcast(methodName))
                Player.Error("BroadcastMessage " + methodName + " has no receiver!");
        }

        private bool Broadcast(string methodName)
        {
            if (!activeSelf) return false;
            bool received = Player.Send(this, methodName, null, false, false);
            foreach (Transform child in transform.children.ToArray())
                received |= child.gameObject.Broadcast(methodName);
            return received;
        }
    }

    public class Transform : Component, IEnumerable
    {
        [SerializeField] private Vector3 localPos;
        [SerializeField] private Quaternion localRot = Quaternion.identity;
        [SerializeField] private Vector3 localScl = Vector3.one;
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Transform Find(string childName)
        {
            // Looks only at direct children by exact name; Unity's Find also follows a path with
            // slashes to deeper children.
            foreach (Transform child in children)
                if (child.name == childName) return child;
            return null;
        }

        /// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 pos = position;
                Quaternion rot = rotation;
                Vector3 scale = lossyScale;
                SetParentKeepLocal(value);
                position = pos;
                rotation = rot;
                Vector3 p = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
                localScl = new Vector3(Div(scale.x, p.x), Div(scale.y, p.y), Div(scale.z, p.z));
            }
        }

        private static float Div(float a, float b)
        {
            return b == 0 ? a : a / b;
        }

        internal void SetParentKeepLocal(Transform value)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = value;
            if (value != null) value.children.Add(this);
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPos, localRot, localScl);
                return parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
            }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                Matrix4x4 inverse = Matrix4x4.Scale(new Vector3(Div(1, localScl.x), Div(1, localScl.y), Div(1, localScl.z)))
                    * Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(localRot), Vector3.one)
                    * Matrix4x4.TRS(Vector3.zero - localPos, Quaternion.identity, Vector3.one);
                return parentTransform == null ? inverse : inverse * parentTransform.worldToLocalMatrix;
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.localToWorldMatrix.MultiplyPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.worldToLocalMatrix.MultiplyPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
        }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 forward = worldPosition - position;
            if (forward.sqrMagnitude > 0) rotation = Quaternion.LookRotation(forward, Vector3.up);
        }
    }
}
