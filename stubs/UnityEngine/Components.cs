// Stand-in for the Unity engine's built-in components and services (UnityEngine): camera, colliders and
// Physics.Raycast, renderers and materials, audio, animators, particles, Screen, SystemInfo, Profiler and the
// immediate-mode GUI. They keep their state and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        public static Camera main
        {
            get
            {
                // Takes the first active object that has a Camera, while Unity's Camera.main is
                // the first enabled camera tagged MainCamera.
                foreach (GameObject go in Engine.Objects())
                    if (go.activeInHierarchy) { Camera c = go.GetComponent<Camera>(); if (c != null) return c; }
                return null;
            }
        }
        /// <summary>An orthographic camera looking down +z: the screen's height spans twice orthographicSize.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 p = transform.position + new Vector3((position.x - Screen.width / 2f) * unit, (position.y - Screen.height / 2f) * unit, 0);
            return new Ray(p, Vector3.forward);
        }
        /// <summary>The inverse of ScreenPointToRay, for the host's clicks.</summary>
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 d = world - transform.position;
            return new Vector3(d.x / unit + Screen.width / 2f, d.y / unit + Screen.height / 2f, 0);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public static class Physics
    {
        /// <summary>Hits the nearest active, enabled BoxCollider whose box (in x and y) holds the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (GameObject go in Engine.Objects())
            {
                BoxCollider box = go.activeInHierarchy ? go.GetComponent<BoxCollider>() : null;
                if (box == null || !box.enabled) continue;
                Vector3 s = go.transform.lossyScale, c = go.transform.TransformPoint(box.center);
                float hx = Math.Abs(box.size.x * s.x) / 2, hy = Math.Abs(box.size.y * s.y) / 2;
                // Only x and y of the ray's origin are tested, and the box's rotation and the
                // ray's direction are never read. Unity casts along the direction, against every
                // collider type.
                if (Math.Abs(ray.origin.x - c.x) > hx || Math.Abs(ray.origin.y - c.y) > hy) continue;
                float dist = c.z - ray.origin.z;
                if (dist < 0 || dist >= best) continue;
                best = dist;
                hitInfo = new RaycastHit { collider = box, point = new Vector3(ray.origin.x, ray.origin.y, c.z) };
            }
            return hitInfo.collider != null;
        }
    }

    public class Renderer : Component
    {
        Material _material;
        public bool enabled { get; set; } = true;
        public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
        /// <summary>
        /// Same object as material, whereas in Unity reading material gives the renderer its own
        /// copy of the shared one.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }
        /// <summary>The size of what is drawn, before the object's scale; the scene sets it.</summary>
        public Vector3 size = Vector3.one;
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(transform.lossyScale, size)); } }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Color color { get; set; } = Color.white;
        public int renderQueue { get; set; }
        public Shader shader { get; set; }
        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
        public float GetFloat(string propertyName) { float v; floats.TryGetValue(propertyName, out v); return v; }
    }
    public sealed class Shader : Object { }
    public sealed class Font : Object { }
    public class Texture : Object { }
    public enum TextureFormat { RGB24 }
    public sealed class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }
        /// <summary>
        /// Does nothing, where Unity copies the pixels from the screen.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        public void Compress(bool highQuality) { }
        /// <summary>A blank frame: the stand-in renders nothing, so the capture is an empty JPEG body.</summary>
        public byte[] EncodeToJPG() { return new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }; }
    }
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts one second here, while Unity reports the clip's real length.
        /// </summary>
        public float length { get { return 1f; } }
    }
    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
    }
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public bool loop { get; set; }
        public float pitch { get; set; } = 1;
        public float volume { get; set; } = 1;
        float endsAt;
        public bool isPlaying { get { return playing && (loop || Time.time < endsAt); } }
        bool playing;
        public void Play() { playing = clip != null; endsAt = Time.time + (clip != null ? clip.length : 0); }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
    }

    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms }
    public struct AnimatorStateInfo
    {
        public float length { get { return 1f; } }
    }
    public sealed class Animator : Behaviour
    {
        public AnimatorCullingMode cullingMode { get; set; }
        public string lastTrigger;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        public void SetTrigger(string name) { lastTrigger = name; }
    }

    public sealed class ParticleSystem : Component
    {
        public bool enableEmission { get; set; } = true;
        public float duration { get { return 1f; } }
    }
    public class ParticleEmitter : Component
    {
        public bool emit { get; set; }
    }

    public sealed class Screen
    {
        public static int width { get; set; } = 640;
        public static int height { get; set; } = 1136;
    }
    public sealed class SystemInfo
    {
        public static string deviceModel { get { return "stand-in device"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }
    public sealed class Profiler
    {
        public static bool enabled { get; set; }
        public static string logFile { get; set; }
    }

    public sealed class GUILayoutOption { }
    /// <summary>Immediate-mode GUI: labels are kept for the host to show; a button is pressed when the host names it.</summary>
    public class GUI
    {
        public static readonly List<string> Drawn = new List<string>();
        public static string Pressed;
        public static void Label(Rect position, string text) { Drawn.Add(text); }
        public static bool Button(Rect position, string text) { Drawn.Add("[" + text + "]"); return Take(text); }
        internal static bool Take(string text) { if (Pressed != text) return false; Pressed = null; return true; }
    }
    public class GUILayout
    {
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Drawn.Add(text); }
        public static bool Button(string text, params GUILayoutOption[] options) { GUI.Drawn.Add("[" + text + "]"); return GUI.Take(text); }
    }
}
