// Stand-in for the Unity engine (not the engine itself): camera, sprites, animation, particles and
// sound. Nothing is drawn or heard; each records what the scripts ask of it.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>The first active camera of the scene.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in GameObject.all)
                {
                    Camera camera = g.GetComponent<Camera>();
                    if (camera != null && camera.enabled && g.activeInHierarchy) { return camera; }
                }
                return null;
            }
        }

        /// <summary>Plain enough: a screen point is its offset from the camera, z its depth.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.position + position; }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public int width { get; private set; }
        public int height { get; private set; }
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture.name };
        }
    }

    public sealed class Animator : Behaviour
    {
        /// <summary>Not a Unity API: the state last played.</summary>
        public string state { get; private set; }

        public void Play(string stateName) { state = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }

        public void Play() { isPlaying = true; }
        public void Emit(int count) { particleCount += count; }
    }

    public sealed class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>Not a Unity API: the clips played as one-shots, in order.</summary>
        public System.Collections.Generic.List<AudioClip> oneShots { get; } = new System.Collections.Generic.List<AudioClip>();

        public void Play() { isPlaying = true; }
        public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); }
        public void Stop() { isPlaying = false; }
    }
}
