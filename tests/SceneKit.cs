using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds what a level's scene holds on the Unity stand-in: a camera at z = -100, so a pointer at
/// (x, y) is the world point (x, y, 0), and the "SettingPanel" with SettingsManager.
/// </summary>
static class SceneKit
{
    public static SettingsManager Settings;

    public static void New()
    {
        EngineHost.Reset();
        GameObject cam = new GameObject("Main Camera", typeof(Camera));
        cam.transform.position = new Vector3(0f, 0f, -100f);
        GameObject panel = new GameObject("SettingPanel", typeof(AudioSource), typeof(AudioSource));
        panel.SetActive(false);
        Settings = panel.AddComponent<SettingsManager>();
        AudioSource[] sources = panel.GetComponents<AudioSource>();
        Settings.effectSource = sources[0];
        Settings.loopSource = sources[1];
        Settings.btnClickClip = Clip("click");
        Settings.revealClip = Clip("reveal");
        Settings.dropClip = Clip("drop");
        Settings.levelFinishClip = Clip("finish");
        Settings.effectClips = new AudioClip[12];
        for (int i = 0; i < 12; i++) { Settings.effectClips[i] = Clip("effect" + i); }
        panel.SetActive(true);
    }

    /// <summary>The clip SettingsManager played last as a one-shot effect.</summary>
    public static string LastSound { get { return Settings.effectSource.oneShots.Count == 0 ? null : Settings.effectSource.oneShots[^1].name; } }

    public static AudioClip Clip(string name) { return AudioClip.Create(name, 1, 1, 44100, false); }

    public static Sprite Blank(float width = 100f, float height = 100f, string name = "blank")
    {
        return Sprite.Create(new Texture2D((int)width, (int)height) { name = name }, new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f));
    }

    /// <summary>A UI object with Image, CanvasGroup and Animator, at (x, y) under parent.</summary>
    public static GameObject Ui(string name, GameObject parent = null, float x = 0f, float y = 0f)
    {
        GameObject obj = new GameObject(name, typeof(RectTransform), typeof(Image), typeof(CanvasGroup), typeof(Animator));
        if (parent != null) { obj.transform.SetParent(parent.transform); }
        obj.transform.position = new Vector3(x, y, 0f);
        obj.GetComponent<Image>().sprite = Blank();
        return obj;
    }

    public static GameObject[] Uis(string name, int count, GameObject parent = null)
    {
        GameObject[] objs = new GameObject[count];
        for (int i = 0; i < count; i++) { objs[i] = Ui(name + i, parent, i * 10f, 0f); }
        return objs;
    }

    /// <summary>Adds the script to an inactive object so that its fields can be set before Awake.</summary>
    public static T Script<T>(string name = null) where T : MonoBehaviour
    {
        GameObject obj = new GameObject(name ?? typeof(T).Name, typeof(RectTransform), typeof(Image), typeof(CanvasGroup), typeof(Animator));
        obj.SetActive(false);
        return obj.AddComponent<T>();
    }

    public static ParticleSystem Particle(string name = "particle")
    {
        return new GameObject(name, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
    }

    /// <summary>Puts the pointer over the object, as the player's finger would be.</summary>
    public static void PointAt(GameObject target)
    {
        EngineHost.SetPointer(target.transform.position.x, target.transform.position.y);
    }

    public static bool Draggable(GameObject obj) { return obj.GetComponent<CanvasGroup>().blocksRaycasts; }
}
