// Stand-ins for the Unity engine's rendering, physics, audio and animation components: they keep the values the
// game sets and do nothing else, but for the colliders' bounds that trigger contacts take (Engine).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// material and sharedMaterial are unrelated fields here, while in Unity reading material
        /// gives the renderer its own copy of the shared material.
        /// </summary>
        public Material material = new Material();
        public Material sharedMaterial;
        public Material[] materials = new Material[0];
        public Material[] sharedMaterials = new Material[0];
        public Bounds bounds;
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
    public class MeshFilter : Component { public Mesh mesh, sharedMesh; }

    // A collider's bounds are its shape's, scaled by its transform, about its centre (axis-aligned); the engine's
    // fixed steps send trigger contacts from them.
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>
        /// The size is not rotated, so a turned collider keeps its unturned extents, while Unity's
        /// bounds enclose the rotated shape.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.TransformPoint(Center()), Vector3.Scale(Shape(), transform.lossyScale)); } }
        protected virtual Vector3 Center() { return Vector3.zero; }
        protected virtual Vector3 Shape() { return Vector3.zero; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        protected override Vector3 Center() { return center; }
        protected override Vector3 Shape() { return size; }
    }

    /// <summary>
    /// The sphere is stretched on each axis of the scale here, while Unity scales its radius by the
    /// largest axis and keeps it round.
    /// </summary>
    public class SphereCollider : Collider { public float radius = 0.5f; protected override Vector3 Shape() { return Vector3.one * radius * 2; } }
    public class CapsuleCollider : Collider { public float radius = 0.5f, height = 2f; protected override Vector3 Shape() { return new Vector3(radius * 2, height, radius * 2); } }

    public class Rigidbody : Component { public bool isKinematic, useGravity = true; public Vector3 velocity; }

    public class Camera : Behaviour
    {
        static Camera mainCamera;
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor;
        public int cullingMask = -1;
        public float depth;

        public static Camera main
        {
            get
            {
                if (mainCamera) return mainCamera;
                GameObject go = GameObject.FindWithTag("MainCamera");
                return go != null ? go.GetComponent<Camera>() : null;
            }
            set { mainCamera = value; }
        }

        /// <summary>
        /// These only shift by the camera's position, while Unity's cameras also project by
        /// rotation, field of view and screen size.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p) { return p - transform.position; }

        public Vector3 ScreenToWorldPoint(Vector3 p) { return p + transform.position; }

        public Vector3 WorldToViewportPoint(Vector3 p) { return p - transform.position; }
    }

    public class Light : Behaviour { public float intensity = 1f; }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public void Play(string stateName) { }
        public void SetTrigger(string name) { }
        public void SetBool(string name, bool value) { }
        public void SetFloat(string name, float value) { }
        public void SetInteger(string name, int value) { }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying;
        public bool Play() { return true; }
        public bool Play(string name) { return true; }
        public void Stop() { }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { }
    }

    public class AudioListener : Behaviour { }

    public class TextMesh : Component { public string text; public Color color; }
}
