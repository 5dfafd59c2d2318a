// Stand-in for Unity's UI (UnityEngine.UI), not the real one: the graphics keep their sprite,
// colour and CanvasRenderer alpha, and a cross-fade really runs over the player loop.
namespace UnityEngine.UI
{
    public sealed class CanvasRenderer : Component
    {
        float alpha = 1f;

        public void SetAlpha(float alpha) { this.alpha = alpha; }
        public float GetAlpha() { return alpha; }
    }

    public sealed class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        float fadeFrom, fadeTo, fadeTime, fadeElapsed;
        bool fading;

        /// <summary>
        /// This stub gives null when no CanvasRenderer was added to the object, so the fade then
        /// throws, unlike Unity, where every Graphic brings a CanvasRenderer with it.
        /// </summary>
        public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>(); } }

        /// <summary>Moves the CanvasRenderer's alpha to alpha over duration seconds.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            // The ignoreTimeScale argument is not used here: the fade always advances by
            // Time.deltaTime, whereas Unity advances it by unscaled time when that argument is
            // true.
            fadeFrom = canvasRenderer.GetAlpha();
            fadeTo = alpha;
            fadeTime = duration;
            fadeElapsed = 0f;
            fading = true;
            if (duration <= 0f) { Update(); }
        }

        void Update()
        {
            if (!fading) { return; }
            fadeElapsed += Time.deltaTime;
            float t = fadeTime <= 0f ? 1f : Mathf.Clamp01(fadeElapsed / fadeTime);
            canvasRenderer.SetAlpha(fadeFrom + (fadeTo - fadeFrom) * t);
            fading = t < 1f;
        }
    }

    public sealed class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public sealed class Text : Graphic
    {
        public string text;
    }

    public sealed class Outline : Behaviour { }

    public sealed class Scrollbar : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly System.Collections.Generic.List<UnityAction> listeners = new System.Collections.Generic.List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        /// <summary>With no inspector here, a listener added counts as persistent.</summary>
        public int GetPersistentEventCount() { return listeners.Count; }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) { call(); }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public class EventTrigger : MonoBehaviour
    {
        public virtual void OnPointerClick(PointerEventData eventData) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>
    /// A load takes effect at the start of the next frame: the scene's objects go, but those kept
    /// by DontDestroyOnLoad, and sceneLoaded lets the host build the next scene.
    /// </summary>
    public static class SceneManager
    {
        static string active = string.Empty;
        static string pending;

        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) { pending = sceneName; }
        public static Scene GetActiveScene() { return new Scene { name = active }; }
        public static Scene GetSceneByName(string name) { return name == active ? GetActiveScene() : new Scene(); }

        internal static void LoadPending()
        {
            if (pending == null) { return; }
            active = pending;
            pending = null;
            foreach (GameObject g in GameObject.all.ToArray())
            {
                if (g.transform.parent == null && !g.kept && !g.destroyed) { Object.Destroy(g); }
            }
            if (sceneLoaded != null) { sceneLoaded(GetActiveScene(), LoadSceneMode.Single); }
        }

        internal static void Clear()
        {
            active = string.Empty;
            pending = null;
            sceneLoaded = null;
        }
    }
}
