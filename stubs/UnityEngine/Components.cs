// Stand-in for Unity's built-in components and assets: no rendering, no audio output, no physics
// simulation. Colliders are boxes (their transform's position and scale) for Physics; the rest keep
// the state that the scripts set and read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public readonly int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public Texture mainTexture;
        /// <summary>
        /// Only "_Color" counts as present, whatever the material, where Unity's answer depends on
        /// the material's shader.
        /// </summary>
        public bool HasProperty(string property) { return property == "_Color"; }
        /// <summary>
        /// The property name is ignored and the main texture offset always changes, where Unity
        /// sets the offset of the named property.
        /// </summary>
        public void SetTextureOffset(string property, Vector2 offset) { mainTextureOffset = offset; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal Bounds box { get { return new Bounds(transform.position, transform.localScale); } }

        internal bool Contains(Vector3 p)
        {
            Bounds b = box;
            return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y && p.z >= b.min.z && p.z <= b.max.z;
        }
    }

    public class BoxCollider : Collider { }

    public class CharacterController : Collider
    {
        /// <summary>
        /// This is always true, where Unity reports whether the controller touched the ground
        /// during its last Move.
        /// </summary>
        public bool isGrounded { get { return true; } }

        // Moves the transform; entering a trigger's box calls OnTriggerEnter on both sides, moving
        // within it OnTriggerStay, and leaving it OnTriggerExit.
        public void Move(Vector3 motion)
        {
            var before = Triggers();
            // The full motion is applied even through solid colliders, where Unity's
            // CharacterController stops or slides when it meets one.
            transform.position += motion;
            var after = Triggers();
            foreach (var c in after) Send(before.Contains(c) ? "OnTriggerStay" : "OnTriggerEnter", c);
            foreach (var c in before.Where(c => !after.Contains(c))) Send("OnTriggerExit", c);
        }

        List<Collider> Triggers() { return Physics.Colliders().Where(c => c.isTrigger && c != this && c.Contains(transform.position)).ToList(); }

        void Send(string message, Collider c)
        {
            gameObject.SendMessage(message, c);
            c.gameObject.SendMessage(message, this);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying;
        /// <summary>
        /// isPlaying then stays true until Stop, where Unity clears it once a clip that does not
        /// loop has finished.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public enum WrapMode { Default, Once, Loop }

    public class AnimationState
    {
        public float speed = 1, normalizedTime;
    }

    public class AnimationClip : Object { }

    // No clips: one that is asked for plays for half a second of game time (or on, when looped),
    // its state's normalizedTime running with it; the default clip plays on awake when playAutomatically.
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string playing;
        float playedAt = -1;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        public AnimationClip clip;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s; if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
                if (name == playing) s.normalizedTime = (Time.time - playedAt) / 0.5f;
                return s;
            }
        }
        public bool Play() { return Play(playing ?? ""); }
        /// <summary>
        /// Any name plays and returns true, even one with no clip behind it, where Unity returns
        /// false when the animation cannot be played.
        /// </summary>
        public bool Play(string name) { playing = name; playedAt = Time.time; return true; }
        /// <summary>
        /// This switches to the new animation at once with no blending, where Unity fades between
        /// the two.
        /// </summary>
        public void CrossFade(string name) { Play(name); }
        public void Stop() { playing = null; }
        public bool isPlaying { get { return playing != null && (wrapMode == WrapMode.Loop || Time.time < playedAt + 0.5f); } }
        public bool IsPlaying(string name) { return isPlaying && playing == name; }
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;

        // Screen point (origin at the bottom left) against the texture's rectangle.
        public bool HitTest(Vector3 screenPosition)
        {
            if (!enabled || !gameObject.activeInHierarchy) return false;
            var p = transform.position;
            var r = new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
            return r.Contains(screenPosition);
        }
    }

    public struct Particle
    {
        public Vector3 position;
        public float energy;
    }

    public class ParticleEmitter : Component
    {
        public float maxEnergy = 1;
        public Particle[] particles = new Particle[0];
        public int particleCount { get { return particles.Length; } }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get { var g = GameObject.FindGameObjectWithTag("MainCamera"); return g == null ? null : g.GetComponent<Camera>(); }
        }

        // A ray from the camera through a screen point (origin at the bottom left).
        public Ray ScreenPointToRay(Vector3 p)
        {
            float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float dx = (p.x / Screen.width * 2 - 1) * h * Screen.width / Screen.height, dy = (p.y / Screen.height * 2 - 1) * h;
            return new Ray(transform.position, transform.rotation * new Vector3(dx, dy, 1));
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) { Ray r = ScreenPointToRay(p); return r.GetPoint(p.z); }
    }

    public static class Physics
    {
        internal static IEnumerable<Collider> Colliders()
        {
            return Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
        }

        // Nearest collider box that the ray enters within the distance (slab test). As in Unity,
        // triggers are hit, and a collider that the ray starts inside is not.
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            hit = new RaycastHit();
            float best = distance;
            foreach (var c in Colliders().Where(c => !c.Contains(ray.origin)))
            {
                Bounds b = c.box;
                float tmin = 0, tmax = best;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
                    float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
                    float lo = i == 0 ? b.min.x : i == 1 ? b.min.y : b.min.z, hi = i == 0 ? b.max.x : i == 1 ? b.max.y : b.max.z;
                    if (Math.Abs(d) < 1e-6f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    tmin = Math.Max(tmin, Math.Min(t1, t2));
                    tmax = Math.Min(tmax, Math.Max(t1, t2));
                    miss = tmin > tmax;
                }
                if (!miss && tmin < best) { best = tmin; hit = new RaycastHit { collider = c, distance = tmin, point = ray.GetPoint(tmin) }; }
            }
            return hit.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
        {
            return Raycast(new Ray(origin, direction), out hit, distance);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
        {
            // The layer mask is ignored, so colliders on every layer are hit, where Unity tests
            // only the layers in the mask.
            return Raycast(new Ray(origin, direction), out hit, distance);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c =>
            {
                Bounds b = c.box;
                Vector3 q = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
                return Vector3.Distance(q, position) <= radius;
            }).ToArray();
        }
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
