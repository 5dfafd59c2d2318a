/*
 * Runs the payment level once without scene files. Main builds the first scene's objects, hooks
 * OnSceneLoaded and taps level 0, then steps frames until Payment is the active scene. The
 * callback builds that scene and leaves the MoneyManager and the slots in static fields, which
 * Main reads from then on. Drag and SlotOf then act as the player. The ad calls at the end show
 * which callbacks the services named NullAdNetwork and NullAdHandler fire.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.Ads.Api;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// The start of the game on the Unity stand-in: builds in code what Unity's scene files would hold.
/// </summary>
public static class Program
{
    /// <summary>
    /// Set by OnSceneLoaded when Payment loads and null before that, so Main reads them only after
    /// its wait loop.
    /// </summary>
    static MoneyManager money;
    static GameObject[] slots;

    public static void Main()
    {
        Random.InitState(7);

        // The first scene: the sounds panel and the ad mediation object, both kept across scenes.
        GameObject panel = new GameObject("SettingPanel", typeof(AudioSource), typeof(AudioSource));
        // Built inactive because AddComponent on an active object runs Awake and OnEnable at once.
        // Here they run only at SetActive(true), after the sources and clips are assigned.
        panel.SetActive(false);
        SettingsManager settings = panel.AddComponent<SettingsManager>();
        // The sources come back in the order the constructor added them: the first plays one-shot
        // effects, the second the looping sounds.
        AudioSource[] sources = panel.GetComponents<AudioSource>();
        settings.effectSource = sources[0];
        settings.loopSource = sources[1];
        settings.btnClickClip = Clip("click");
        settings.revealClip = Clip("reveal");
        settings.dropClip = Clip("drop");
        settings.levelFinishClip = Clip("finish");
        panel.SetActive(true);
        Object.DontDestroyOnLoad(panel);
        // Created active, so its Awake runs inside this constructor and sets
        // CG_MediationHandler.Instance before any level looks for it.
        new GameObject("CG_MediationHandler", typeof(CG_MediationHandler));

        // The level menu, and a tap on its first level.
        MenuManager menu = new GameObject("MenuManager", typeof(RectTransform)).AddComponent<MenuManager>();
        menu.levelNames = new[] { "Payment" };
        menu.Btns = new[] { Ui("PaymentBtn", null, 0f, 0f, Blank("btn", 200f, 100f)) };
        SceneManager.sceneLoaded += OnSceneLoaded;
        // One frame before the tap, so the menu's Start has run.
        EngineHost.Frame();
        menu.LoadLevel(0);
        Console.WriteLine("Menu: tapped level 0, sound \"" + settings.effectSource.oneShots[^1].name + "\"");
        // Frames are stepped until Payment is the active scene. Nothing bounds this loop, so a
        // load that never finishes hangs here.
        while (SceneManager.GetActiveScene().name != "Payment")
        {
            EngineHost.Frame();
        }
        Console.WriteLine("Payment loaded at " + Time.time.ToString("F2") + " s, SettingPanel kept: " + (GameObject.Find("SettingPanel") != null));

        // The pieces' Start, which keeps where a rejected drop goes back to, runs a frame later.
        EngineHost.Frame();
        List<GameObject> pieces = new List<GameObject>();
        int amount = 0;
        // Each piece's name is read as its value, so summing the parsed names gives the amount. A
        // name that is not a whole number throws FormatException.
        for (int i = 0; i < money.parentObj.childCount; i++)
        {
            pieces.Add(money.parentObj.GetChild(i).gameObject);
            amount += int.Parse(pieces[i].name);
        }
        Console.WriteLine("Amount to pay: " + amount + " in " + pieces.Count + " pieces");
        foreach (GameObject piece in pieces)
        {
            Console.WriteLine("  " + piece.name + " at " + piece.transform.position);
        }

        // The first drop goes to the wrong slot: the next slot along, wrapping at the end. A piece
        // named 50 is at index 5, and (5 + 1) % 6 is 0, so it is dropped on Slot1.
        Drag(pieces[0], slots[(SlotOf(pieces[0]) + 1) % slots.Length]);
        foreach (GameObject piece in pieces)
        {
            Drag(piece, slots[SlotOf(piece)]);
        }
        Console.WriteLine("Next button shown: " + money.nextBtn.activeSelf + ", paid: " + CommonManager.isPaid);

        // The ad library with its null network and handler.
        IAdNetwork network = new AdNetworkFactory().GetService("NullAdNetwork", "app-key");
        Console.WriteLine("Ad network: " + network.GetType().Name + ", ad available: " + ((IInterstitialAd)network).IsInterstitialAdAvailable());
        IAdHandler handler = new AdHandlerFactory().GetService("NullAdHandler");
        WelbeVelAdvertisement ads = new WelbeVelAdvertisement(handler);
        List<string> calls = new List<string>();
        // Each callback only appends its name, so the line printed next lists those that ran
        // during the call. The list is cleared before the next call.
        ads.ShowInterstitialAd(() => calls.Add("onClosed"), () => calls.Add("onFailed"));
        Console.WriteLine("Interstitial (" + handler.GetType().Name + "): " + string.Join(", ", calls));
        calls.Clear();
        ads.ShowRewardedVideoAd(() => calls.Add("onSucces"), () => calls.Add("onClosed"), () => calls.Add("onFailed"));
        Console.WriteLine("Rewarded video: " + string.Join(", ", calls));
    }

    /// <summary>Builds the level's scene, as its scene file would.</summary>
    static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name != "Payment")
        {
            return;
        }
        GameObject cam = new GameObject("Main Camera", typeof(Camera));
        cam.transform.position = new Vector3(0f, 0f, -100f);
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        int[] values = { 1, 2, 5, 10, 20, 50 };
        Sprite[] sprites = new Sprite[values.Length];
        slots = new GameObject[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            sprites[i] = Blank("rs" + values[i], 120f, 60f);
            // The slots sit in a row at y 150, 150 apart and centred on 0: i = 0 gives x -375, and
            // i = 5 gives 375.
            slots[i] = Ui("Slot" + values[i], canvas, i * 150f - 375f, 150f, sprites[i]);
        }
        // This note is handed to MoneyManager as moneyObj, built inactive and with no parent.
        // ObjManager is added while it is inactive, so its Awake and OnEnable wait until the note,
        // or a copy of it, is activated.
        GameObject note = Ui("Note", null, 0f, 0f, sprites[0]);
        note.SetActive(false);
        note.AddComponent<ObjManager>();
        GameObject next = Ui("NextBtn", canvas, 400f, -300f, Blank("next", 100f, 100f));
        next.SetActive(false);

        money = new GameObject("MoneyManager", typeof(RectTransform)).AddComponent<MoneyManager>();
        money.myCamera = cam.GetComponent<Camera>();
        money.settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        money.moneyies = slots;
        money.moneyObj = note;
        money.moeneySprs = sprites;
        money.rsVals = values;
        money.parentObj = Ui("Pieces", canvas, -400f, -150f, null).transform;
        money.nextBtn = next;
        money.partcle = new GameObject("Particle", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        money.levelMode = string.Empty;
    }

    /// <summary>Drags the piece over the target as the player would, and lets it go.</summary>
    static void Drag(GameObject piece, GameObject target)
    {
        EngineHost.SetPointer(target.transform.position.x, target.transform.position.y);
        money.OnDrag(piece);
        money.HitTest(piece);
        // The result is read from the piece's CanvasGroup: raycasts turned off counts as placed.
        bool placed = !piece.GetComponent<CanvasGroup>().blocksRaycasts;
        Console.WriteLine("Drag " + piece.name + " to " + target.name + ": " + (placed ? "placed" : "goes back")
            + " at " + piece.transform.position);
    }

    static int SlotOf(GameObject piece)
    {
        // Gives the index of the piece's value in rsVals, or -1 if the value is not among them.
        return Array.IndexOf(money.rsVals, int.Parse(piece.name));
    }

    static GameObject Ui(string name, GameObject parent, float x, float y, Sprite sprite)
    {
        GameObject obj = new GameObject(name, typeof(RectTransform), typeof(Image), typeof(CanvasGroup));
        if (parent != null)
        {
            // SetParent keeps the world position, and the next line sets it anyway, so x and y are
            // world coordinates.
            obj.transform.SetParent(parent.transform);
        }
        obj.transform.position = new Vector3(x, y, 0f);
        obj.GetComponent<Image>().sprite = sprite;
        return obj;
    }

    static Sprite Blank(string name, float width, float height)
    {
        return Sprite.Create(new Texture2D((int)width, (int)height) { name = name }, new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f));
    }

    static AudioClip Clip(string name)
    {
        return AudioClip.Create(name, 1, 1, 44100, false);
    }
}
