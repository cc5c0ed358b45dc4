// Stand-in for Unity's non-core engine components (UnityEngine, UnityEngine.AI): Animator and state
// behaviours, AudioSource/AudioClip, Camera, Canvas, Renderer, textures, Sprite, Rigidbody,
// AnimationCurve, Gizmos, WWW, NavMeshAgent/NavMeshObstacle.
// Plain values are kept; what only a renderer, a speaker, an animation graph or the navigation mesh
// would show is recorded only.
using System;
using System.IO;

namespace UnityEngine
{
    // Records the state last played; with no clips here every state is 1 s long, so normalizedTime
    // runs with game time (times speed) from the time the state was played.
    public class Animator : Behaviour
    {
        string state;
        float startTime = Time.time, startNormalized, _speed = 1f;

        float normalized { get { return startNormalized + (Time.time - startTime) * _speed / AnimatorStateInfo.stateLength; } }
        public float speed
        {
            get { return _speed; }
            set { startNormalized = normalized; startTime = Time.time; _speed = value; }
        }

        // Like Unity, without a normalizedTime a state already playing is not restarted.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (stateName == state) return;
                normalizedTime = 0f;
            }
            state = stateName;
            startNormalized = normalizedTime;
            startTime = Time.time;
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state, normalized); }
    }

    public struct AnimatorStateInfo
    {
        internal const float stateLength = 1f;
        readonly string name;
        readonly float time;
        internal AnimatorStateInfo(string name, float normalizedTime) { this.name = name; time = normalizedTime; }

        public float normalizedTime { get { return time; } }
        // The short name, or the full path "Layer.State".
        public bool IsName(string n) { return name != null && (n == name || n.EndsWith("." + name)); }
    }

    // The engine calls these as states are entered, updated and left; here whatever plays the
    // engine's part (a test) calls them.
    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    // No sound is made: a played clip counts as playing for its length (real time), or until stopped
    // when it loops.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public AudioClip lastOneShot; // recorded (not in Unity): the last clip given to PlayOneShot
        bool playing;
        float endTime;

        public bool isPlaying { get { return playing && clip != null && (loop || Time.unscaledTime < endTime); } }
        public void Play() { playing = true; endTime = Time.unscaledTime + (clip == null ? 0f : clip.length); }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
    }

    // A pinhole camera at the transform looking along its forward axis; the screen is Screen.width x height.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        float halfHeight { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = p.z == 0f ? 1e-6f : p.z;
            return new Vector3(0.5f + 0.5f * p.x / (z * halfHeight * aspect), 0.5f + 0.5f * p.y / (z * halfHeight), p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = new Vector3((v.x - 0.5f) * 2f * halfHeight * aspect * v.z, (v.y - 0.5f) * 2f * halfHeight * v.z, v.z);
            return transform.position + transform.rotation * p;
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }

    public class Renderer : Component
    {
        public int sortingOrder;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Only the size is read from PNG or JPEG data: nothing draws the pixels here.
        public bool LoadImage(byte[] data)
        {
            if (data.Length > 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
                for (int i = 2; i + 8 < data.Length && data[i] == 0xFF; i += 2 + ((data[i + 2] << 8) | data[i + 3]))
                {
                    int m = data[i + 1];
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                    {
                        height = (data[i + 5] << 8) | data[i + 6];
                        width = (data[i + 7] << 8) | data[i + 8];
                        return true;
                    }
                }
            // Unity shows data that is no image as a small question-mark picture.
            width = height = 8;
            return false;
        }
    }

    public class Sprite : Object
    {
        public Rect rect;
    }

    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1 }

    // No physics steps run here: forces change the velocity, which is kept.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
    }

    // Only held in inspector fields here: nothing evaluates it.
    [Serializable]
    public class AnimationCurve
    {
    }

    // Editor drawing: recorded only.
    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    // Loads file: URLs from disk at once; any other URL fails as it would on a machine with no network.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public readonly string url;
        public readonly byte[] bytes = new byte[0];
        public readonly string error;
        Texture2D _texture;

        public WWW(string url)
        {
            this.url = url;
            if (url == null || !url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) { error = "no network"; return; }
            try { bytes = File.ReadAllBytes(new Uri(url).LocalPath); }
            catch (Exception e) { error = e.Message; }
        }

        public override bool keepWaiting { get { return false; } }
        public Texture2D texture
        {
            get
            {
                if (_texture == null && error == null) { _texture = new Texture2D { name = url }; _texture.LoadImage(bytes); }
                return _texture;
            }
        }
        public void Dispose() { }
    }
}

namespace UnityEngine.AI
{
    // No navigation mesh here: the agent keeps its destination and does not move by itself.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, acceleration = 8f;
        public Vector3 destination { get; set; }

        public bool SetDestination(Vector3 target) { destination = target; return true; }
    }

    public class NavMeshObstacle : Behaviour { }
}
