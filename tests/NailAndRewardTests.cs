/*
 * Runs the nail-decoration level and the two reward scripts on scenes built by SceneKit. Nail
 * builds a fresh naildecor whose Sprite[] fields hold distinct blanks, so Assert.Same can tell
 * which entry a pick used. Drop imitates one drag from a panel button onto the model slot of a
 * category. The first two tests hop between "NailDecor" and "Finger" scenes, where static
 * CommonManager flags carry picks forward. The last three check that RewardManager and
 * RewardDressup save unlocks in PlayerPrefs and free the item once the video call returns.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class NailAndRewardTests
{
    static GameObject U(string n, float x = 0f, float y = 0f) { return SceneKit.Ui(n, null, x, y); }
    static GameObject Off(string n) { GameObject g = U(n); g.SetActive(false); return g; }
    /// <summary>
    /// Makes c objects n0 to n(c-1) on row y, 10 units apart in x; e.g. Row("b", 3, -100) puts b2
    /// at (20, -100), so PointAt can tell them apart.
    /// </summary>
    static GameObject[] Row(string n, int c, float y = 0f) { return Enumerable.Range(0, c).Select(i => U(n + i, i * 10f, y)).ToArray(); }
    /// <summary>
    /// Creates the CG_MediationHandler object that the reward scripts call for video ads.
    /// </summary>
    static void Ads() { new GameObject("Ads", typeof(CG_MediationHandler)); }

    /// <summary>
    /// Parents g under parent and adds an ObjManager whose btn is g and whose one myParts slot
    /// starts empty.
    /// </summary>
    static GameObject Om(GameObject g, GameObject parent)
    {
        g.transform.SetParent(parent.transform);
        ObjManager o = g.AddComponent<ObjManager>();
        o.btn = g;
        o.myParts = new GameObject[1];
        return g;
    }

    static void Clear()
    {
        // Clears the static CommonManager flags that carry picks between scenes, so one test's
        // picks do not show up in the next.
        CommonManager.IsFingerDeco = CommonManager.IsNailDeco = CommonManager.isNailSticker = CommonManager.isStone = CommonManager.isRing = CommonManager.isBangle = false;
    }

    static naildecor Nail(string mode)
    {
        SceneKit.New();
        Ads();
        naildecor n = SceneKit.Script<naildecor>();
        foreach (var f in typeof(naildecor).GetFields().Where(f => f.FieldType == typeof(Sprite[])))
        {
            f.SetValue(n, Enumerable.Range(0, 50).Select(i => SceneKit.Blank()).ToArray());
        }
        n.modelSpr = n.modelSpr.Take(30).ToArray();
        n.panelPropsSpr = new Sprite[30];
        n.LevelMode = mode;
        n.panel2 = U("panel2");
        n.panel3 = U("panel3");
        // Ten panel buttons sit at y = -100, x = 0 to 90, under panel2; the reward script gets the
        // same array as RewardObjBtns.
        n.panelBtns = Row("b", 10, -100f).Select(b => Om(b, n.panel2)).ToArray();
        foreach (GameObject b in n.panelBtns) { b.AddComponent<Outline>(); }
        // modelParts and modelpartsD share the spots (0, 100) and (10, 100), so a drop on
        // modelParts[0] or [1] lands where modelpartsD shows colour or design; ModelParts2 lies
        // apart at y = 200.
        n.modelParts = Row("p", 3, 100f);
        n.modelpartsD = Row("d", 2, 100f);
        n.ModelParts2 = Row("q", 3, 200f);
        n.panel2Groups = Row("g", 2);
        n.BG = U("bg");
        n.Nail = U("nail");
        n.FingerColor = U("finger");
        n.runObj = U("run");
        n.ApplyBtn = Off("apply");
        n.DoneBtn = Off("done");
        n.closeBtn = U("close");
        n.closeBtn2 = U("close2");
        n.rewPart = SceneKit.Particle();
        n.reward = SceneKit.Script<RewardDressup>();
        n.reward.rewardIds = new int[0];
        n.reward.rewardBtnsParent = U("pool");
        n.reward.RewardObjBtns = n.panelBtns;
        n.reward.gameObject.SetActive(true);
        n.gameObject.SetActive(true);
        EngineHost.Frame();
        return n;
    }

    /// <summary>
    /// Opens the category's panel, drags button i and releases it over modelParts[category]; e.g.
    /// Drop(n, 1, 3) drags b3 to (10, 100).
    /// </summary>
    static void Drop(naildecor n, int category, int i)
    {
        n.showPanel2props(category);
        n.BeginDrag(n.panelBtns[i]);
        SceneKit.PointAt(n.modelParts[category]);
        n.OnDrag();
        n.EndDrag();
    }

    [Fact]
    public void NailDecorPicksShowInFingerModeAndFingerPicksShowBackInNailDecor()
    {
        Clear();
        naildecor n = Nail("NailDecor");
        Drop(n, 0, 2);
        Drop(n, 1, 3);
        Drop(n, 2, 1);
        // Button 3 of category 1 puts modelSpr[8] on its slot, and a good drop plays 'reveal'.
        Assert.Same(n.modelSpr[8], n.modelParts[1].GetSprite());
        Assert.Equal("reveal", SceneKit.LastSound);
        n.nailDecBtn();
        EngineHost.Frame();
        Assert.Equal("SingleNail", SceneManager.GetActiveScene().name);

        // The Finger scene opens with BGSpr[2], fingerSpr[3] and PlainNail[1], the picks just made
        // in NailDecor.
        naildecor f = Nail("Finger");
        Assert.Same(f.BGSpr[2], f.BG.GetSprite());
        Assert.Same(f.fingerSpr[3], f.FingerColor.GetSprite());
        Assert.Same(f.PlainNail[1], f.Nail.GetSprite());
        Drop(f, 0, 4);
        // The colour from button 4 shows nailColor[14] on both the button and modelpartsD[0],
        // hides the plain nail and shows Apply.
        Assert.Same(f.nailColor[14], f.panelBtns[4].GetSprite());
        Assert.Same(f.nailColor[14], f.modelpartsD[0].GetSprite());
        Assert.False(f.Nail.activeSelf);
        Assert.True(f.ApplyBtn.activeSelf);
        Drop(f, 1, 2);
        Assert.Same(f.NailDesign[12], f.modelpartsD[1].GetSprite());
        Drop(f, 2, 3);
        Assert.Same(f.modelSpr[23], f.modelParts[2].GetSprite());
        f.ApplyAll();
        EngineHost.Frame();
        Assert.Equal("naildeco", SceneManager.GetActiveScene().name);

        naildecor d = Nail("NailDecor");
        // Back in NailDecor, the Finger sticker and stone and both earlier model picks show again,
        // and Done is offered.
        Assert.Same(d.NailStickerSpr[12], d.ModelParts2[1].GetSprite());
        Assert.Same(d.NailStoneSpr[3], d.ModelParts2[2].GetSprite());
        Assert.Same(d.modelSpr[8], d.modelParts[1].GetSprite());
        Assert.Same(d.modelSpr[11], d.modelParts[2].GetSprite());
        Assert.True(d.DoneBtn.activeSelf);

        // After FromDone, a Finger pass with only a colour leaves the next NailDecor without any
        // sticker or stone sprite.
        d.FromDone();
        d.nailDecBtn();
        EngineHost.Frame();
        f = Nail("Finger");
        Drop(f, 0, 4);
        f.ApplyAll();
        EngineHost.Frame();
        d = Nail("NailDecor");
        Assert.DoesNotContain(d.ModelParts2[1].GetSprite(), d.NailStickerSpr);
        Assert.DoesNotContain(d.ModelParts2[2].GetSprite(), d.NailStoneSpr);
    }

    [Fact]
    public void CloseButtonsDropStickerAndStoneAndFromDoneLeavesTheNextVisitsBare()
    {
        Clear();
        naildecor f = Nail("Finger");
        Drop(f, 0, 4);
        Drop(f, 1, 2);
        Drop(f, 2, 3);
        f.closeSticker();
        f.closeStone();
        Assert.False(f.modelpartsD[1].activeSelf);
        Assert.False(f.modelParts[2].activeSelf);
        f.ApplyAll();
        EngineHost.Frame();

        naildecor d = Nail("NailDecor");
        // The colour index depends on nail shape: shapeId * 10 + button, e.g. shapeId 1 with
        // button 4 gives NailColorspr[14].
        Assert.Same(d.NailColorspr[CommonManager.shapeId * 10 + 4], d.ModelParts2[0].GetSprite());
        Assert.DoesNotContain(d.ModelParts2[1].GetSprite(), d.NailStickerSpr);
        Assert.DoesNotContain(d.ModelParts2[2].GetSprite(), d.NailStoneSpr);
        Drop(d, 0, 2);
        d.FromDone();
        d.nailDecBtn();
        EngineHost.Frame();

        // FromDone also leaves this Finger visit with no background from BGSpr, and the NailDecor
        // after it without Done.
        f = Nail("Finger");
        Assert.DoesNotContain(f.BG.GetSprite(), f.BGSpr);
        f.ApplyAll();
        EngineHost.Frame();
        Assert.False(Nail("NailDecor").DoneBtn.activeSelf);
    }

    /// <summary>
    /// Two reward buttons and two items with both popups hidden; the string saved under rewardName
    /// holds one '0' or '1' per item.
    /// </summary>
    static RewardManager Manager(bool onStart = true)
    {
        RewardManager m = SceneKit.Script<RewardManager>();
        m.rewardBtns = Row("rb", 2);
        m.rewardObjs = Row("item", 2, 50f);
        m.adPop1 = Off("pop1");
        m.adPop2 = Off("pop2");
        m.rewardPart = SceneKit.Particle();
        m.rewardName = "Nails";
        m.rewardOnStart = onStart;
        m.gameObject.SetActive(true);
        return m;
    }

    [Fact]
    public void RewardManagerWithoutRewardOnStartKeepsTheOtherSavedFlags()
    {
        SceneKit.New();
        Ads();
        PlayerPrefs.SetString("Nails", "10");
        RewardManager m = Manager(false);
        EngineHost.Run(0.1f);
        m.rewardAdClick(m.rewardBtns[1]);
        m.closeAndPlayAd();
        EngineHost.Frame();
        // With rewardOnStart false, the saved '1' for item 0 stays and item 1 is added, giving
        // '11'.
        Assert.Equal("11", PlayerPrefs.GetString("Nails"));
    }

    [Fact]
    public void RewardManagerVideoUnlocksTheItemAndALaterSceneRestoresIt()
    {
        SceneKit.New();
        Ads();
        RewardManager m = Manager();
        // A tap before the 0.1 s load shows adPop2; after it, adPop1 offers the video.
        m.rewardAdClick(m.rewardBtns[1]);
        Assert.True(m.adPop2.activeSelf);
        Assert.False(m.adPop1.activeSelf);
        EngineHost.Run(0.1f);
        Assert.False(SceneKit.Draggable(m.rewardObjs[1]));
        m.rewardAdClick(m.rewardBtns[1]);
        Assert.True(m.adPop1.activeSelf);
        m.closeAndPlayAd();
        Assert.False(m.adPop1.activeSelf);
        EngineHost.Frame();
        // The unlocked button fades to alpha 0 and its item takes raycasts again; the string
        // becomes '01'.
        Assert.Equal(0f, m.rewardBtns[1].GetComponent<CanvasGroup>().alpha);
        Assert.Equal(1f, m.rewardBtns[0].GetComponent<CanvasGroup>().alpha);
        Assert.True(SceneKit.Draggable(m.rewardObjs[1]));
        Assert.Equal("01", PlayerPrefs.GetString("Nails"));
        Assert.True(m.rewardPart.isPlaying);

        // The next scene is built while the next video is loaded: it plays only on a tap.
        EngineHost.Run(0.1f);
        Assert.True(CG_MediationHandler.Instance.rewardBasedVideo.IsLoaded());
        RewardManager n = null;
        // The Manager built on sceneLoaded reads '01': button 1 is hidden and item 1 is draggable,
        // while item 0 stays locked.
        SceneManager.sceneLoaded += (scene, mode) => n = Manager();
        SceneManager.LoadScene("Next");
        EngineHost.Run(0.1f);
        Assert.True(CG_MediationHandler.Instance.rewardBasedVideo.IsLoaded());
        Assert.True(n.rewardBtns[0].activeSelf);
        Assert.False(n.rewardBtns[1].activeSelf);
        Assert.False(SceneKit.Draggable(n.rewardObjs[0]));
        Assert.True(SceneKit.Draggable(n.rewardObjs[1]));
    }

    [Fact]
    public void RewardDressupCoversLockedItemsAndTheVideoUnlocksOneForGood()
    {
        SceneKit.New();
        Ads();
        RewardDressup r = SceneKit.Script<RewardDressup>();
        GameObject panel = U("panel");
        GameObject[] items = Row("", 3).Select(b => Om(b, panel)).ToArray();
        r.rewardBtnsParent = U("pool");
        for (int i = 0; i < 2; i++) { Om(Off("cover" + i), r.rewardBtnsParent); }
        r.RewardObjBtns = items;
        // rewardIds names items 1 and 2; the PlayerPrefs key is rewardName plus the position in
        // rewardIds, so unlocking items[2] sets 'Nail1'.
        r.rewardIds = new[] { 1, 2 };
        r.rewardName = "Nail";
        r.adPopups = new[] { Off("pop0"), Off("pop1") };
        r.particles = new[] { SceneKit.Particle(), SceneKit.Particle() };
        r.gameObject.SetActive(true);
        r.UnlockReward(items[2]);
        Assert.True(r.adPopups[1].activeSelf);
        EngineHost.Frame();

        // RewardCheck moves a pool cover into items[2]'s panel at its position, stores it in
        // myParts[0] and locks items[2]; items[0] is no reward and stays draggable.
        r.RewardCheck();
        GameObject cover = items[2].GetComponent<ObjManager>().myParts[0];
        Assert.True(cover.activeSelf);
        Assert.Same(panel.transform, cover.transform.parent);
        Assert.Equal(items[2].GetPosition(), cover.GetPosition());
        Assert.False(SceneKit.Draggable(items[2]));
        Assert.True(SceneKit.Draggable(items[0]));
        r.UnlockReward(cover);
        Assert.True(r.adPopups[0].activeSelf);
        // The popup closes at once; 0.1 s later the cover returns to the pool, items[2] is freed,
        // 'Nail1' becomes 1 and particles[1] plays.
        r.PlayVideoAds();
        Assert.False(r.adPopups[0].activeSelf);
        EngineHost.Run(0.1f);
        Assert.False(cover.activeSelf);
        Assert.Same(r.rewardBtnsParent.transform, cover.transform.parent);
        Assert.True(SceneKit.Draggable(items[2]));
        Assert.False(SceneKit.Draggable(items[1]));
        Assert.Equal(1, PlayerPrefs.GetInt("Nail1"));
        Assert.Equal(0, PlayerPrefs.GetInt("Nail0"));
        Assert.True(r.particles[1].isPlaying);
        Assert.Equal("reveal", SceneKit.LastSound);
        r.RewardCheck();
        Assert.True(SceneKit.Draggable(items[2]));
        Assert.False(SceneKit.Draggable(items[1]));

        // Enabled while no mediation object exists, it waits for none.
        CG_MediationHandler.Instance = null;
        r.gameObject.SetActive(false);
        r.gameObject.SetActive(true);
    }
}
