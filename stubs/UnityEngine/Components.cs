// Stand-in for the Unity engine (not the engine itself): the built-in components and assets the
// scripts touch. Nothing is drawn or heard; colliders take part in the trigger step of Player.cs.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool isEnabled = true;
        /// <summary>
        /// Trigger by default here, where a new Unity collider has isTrigger false.
        /// </summary>
        public bool isTrigger = true;

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    /// <summary>As in the engine, a trigger pair reports only when one of the two objects has a body.</summary>
    public class Rigidbody : Component
    {
        /// <summary>
        /// Kinematic by default here, where a new Unity body has isKinematic false.
        /// </summary>
        public bool isKinematic = true;
    }

    public class Renderer : Component
    {
        [SerializeField] private bool isEnabled = true;
        public Material[] sharedMaterials = new Material[0];

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { sharedMaterials = new Material[] { value }; }
        }

        public Material material
        {
            // Gives the shared material itself, unlike Unity, whose material getter first gives
            // the renderer its own copy.
            get { return sharedMaterial; }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        public Mesh mesh
        {
            get { return sharedMesh; }
            set { sharedMesh = value; }
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];

        /// <summary>
        /// Fixed at one, and GetTriangles ignores its argument, unlike Unity, where both follow the
        /// mesh's real submeshes.
        /// </summary>
        public int subMeshCount { get { return 1; } }

        public int[] GetTriangles(int submesh) { return triangles; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;

        public void SetColor(string propertyName, Color value)
        {
            if (propertyName == "_Color") color = value;
        }
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class TextAsset : Object
    {
        public string text = string.Empty;
    }

    public class Font : Object { }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        public bool isPlaying;

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying;
        public int playCount;

        public void Play()
        {
            isPlaying = true;
            playCount++;
        }
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public enum TextAlignment { Left, Center, Right }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum RuntimePlatform { OSXEditor, WindowsEditor, Android, IPhonePlayer }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None, Escape, Menu, Return, Space }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    /// <summary>Marks a non-public field that is copied with its object, as the editor would keep it.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
