/*
 * Drives the two dress-up managers through one level builder that sets their public fields by
 * reflection, so a single fixture serves both types. Level returns the script as dynamic, which
 * lets tests call methods and read fields that only one type may have. It also fills the static
 * slots, covers and parts arrays that the tests inspect directly. The tests cover dropping props
 * onto parts, the end-of-level sequence and the screenshot button hiding. They also cover manual
 * and automatic layouts of panel 3, and unlocking reward props with and without a video ad object.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class DressupTests
{
    /// <summary>
    /// Each Level call replaces these arrays, so they always describe the most recent level.
    /// </summary>
    static GameObject[] slots, covers, parts;

    static GameObject Ui(string n, GameObject p = null, bool on = true, float x = 0, float y = 0)
    {
        GameObject g = SceneKit.Ui(n, p, x, y);
        g.SetActive(on);
        return g;
    }

    /// <summary>
    /// A prop or cover slot: an ObjManager whose button is the slot itself, with one entry in
    /// myParts.
    /// </summary>
    static GameObject Slot(string n, GameObject p)
    {
        GameObject g = Ui(n, p);
        ObjManager o = g.AddComponent<ObjManager>();
        o.btn = g;
        o.myParts = new GameObject[1];
        return g;
    }

    // A started level: 2 parts (groups "22" and "4"), 4 prop slots, 8 props of 150 x (100 + 20i), 2 reward covers.
    static dynamic Level<T>(string mode = "", bool auto = true, bool reward = false, bool video = false, bool scroll = false) where T : MonoBehaviour
    {
        SceneKit.New();
        // In the video case the mediation handler object is created first, before the script under
        // test.
        if (video) { new GameObject("CG_MediationHandler", typeof(CG_MediationHandler)); }
        T t = SceneKit.Script<T>();
        dynamic m = t;
        // GetField returns null for a field the type does not declare, and the ?. then skips the
        // call. That is what lets one field list fit both managers.
        void Set(string f, object v) => typeof(T).GetField(f)?.SetValue(t, v);
        foreach (string f in new[] { "model", "panel1", "panel2", "panel2S", "panel3S", "p3BtnUp", "p3BtnDown", "OuterParent" }) { Set(f, Ui(f)); }
        // These objects start hidden; the tests expect scripts to show them.
        foreach (string f in new[] { "doneBtn", "nextBtn", "Frame", "moreBtn" }) { Set(f, Ui(f, on: false)); }
        GameObject p3 = Ui("panel3"), props = Ui("props", p3), rewards = Ui("rewards"), content = Ui("content");
        p3.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 400);
        // With scroll on, the slots go under the scroll content; otherwise they go under props
        // inside panel3.
        slots = Enumerable.Range(0, 4).Select(i => Slot("slot" + i, scroll ? content : props)).ToArray();
        covers = Enumerable.Range(0, 2).Select(i => Slot("cover" + i, rewards)).ToArray();
        parts = new[] { Ui("part0", x: 300, y: 100), Ui("part1", x: 300, y: -100) };
        Set("panel3", p3); Set("Panel3PropsParent", props); Set("rewardBtnsParent", rewards);
        Set("panel3Content", content.GetComponent<RectTransform>()); Set("isScrollAvailable", scroll);
        Set("Character", new[] { Ui("girl", x: 50, y: 20), Ui("boy", x: 80, y: 30) });
        Set("characterParts", parts);
        // For DressupManager, modelParts is a two-element array of nulls; the other type gets the
        // parts array itself.
        Set("modelParts", t is DressupManager ? new GameObject[2] : parts);
        Set("particles", new[] { SceneKit.Particle(), SceneKit.Particle() });
        Set("popups", new[] { Ui("videoPopup", on: false), Ui("noVideoPopup", on: false) });
        Set("CamBtn", new[] { Ui("cam", on: false) });
        Set("HideButtons", new[] { Ui("home"), Ui("shot") });
        Set("capture", new GameObject("capture", typeof(CaptureAndSave)).GetComponent<CaptureAndSave>());
        Set("modelPropsSpr", Enumerable.Range(0, 8).Select(i => SceneKit.Blank(name: "m" + i)).ToArray());
        // Prop sprite i is 150 wide and 100 + 20i tall, so sizes read back later show which sprite
        // a slot holds. For example, slot 1 of part 0 is 150 x 120.
        Set("panel3PropsSpr", Enumerable.Range(0, 8).Select(i => SceneKit.Blank(150, 100 + 20 * i, "p" + i)).ToArray());
        Set("levelMode", mode); Set("defaultStart", true); Set("hitValue", 20f); Set("panel3PropsCount", 4);
        // Part 0 is described by "22" and part 1 by "4"; the tests expect the down button only for
        // part 0. rewardIds lists props 5 and 1.
        Set("p3Groups", new[] { "22", "4" }); Set("propsGaps", new[] { 10f, 10f }); Set("IndividualPropSize", new[] { 100, 100 });
        Set("AutoButtonPosition", auto); Set("isRewardAvailable", reward); Set("rewardIds", new[] { 5, 1 });
        Set("nonDragableIds", new int[0]); Set("dressPartIds", new int[0]); Set("OnComplete", new UnityEvent());
        if (video)
        {
            VideoAdsManager ads = SceneKit.Script<VideoAdsManager>();
            ads.OnVideoAvailable = new UnityEvent();
            ads.OnVideoAvailable.AddListener(() => m.VideoAdAvailable());
            ads.OnVideoComplete = new UnityEvent();
            ads.OnVideoComplete.AddListener(() => m.VideoAdComplete());
            Set("videoAdObj", ads.gameObject);
        }
        // Activates only after every field is set, then runs a frame so the script has started
        // before the test acts.
        t.gameObject.SetActive(true);
        EngineHost.Frame();
        return m;
    }

    [Theory, InlineData(false), InlineData(true)]
    public void PropsDroppedOnTheOpenPartDressItAndTheLastPartShowsTheDoneButton(bool quatedex)
    {
        dynamic m = quatedex ? Level<DressupManagerQuatedex>() : Level<DressupManager>();
        GameObject done = m.doneBtn, prop = slots[1];
        Sprite[] spr = m.modelPropsSpr;
        void Drop(GameObject target) { m.BeginDrag(prop); SceneKit.PointAt(target); m.OnDrag(); m.EndDrag(); }
        for (int p = 0; p < 2; p++)
        {
            m.ShowPanel3Props(p);
            Assert.Equal(p == 0, ((GameObject)m.p3BtnDown).activeSelf); // part 1 has one group
            Vector3 start = prop.transform.position;
            // A drop on the other part must leave this part's sprite blank. The right part then
            // takes sprite p * 4 + 1 (sprite 1 for part 0, sprite 5 for part 1), and the prop goes
            // back to its start position.
            Drop(parts[1 - p]);
            Assert.Equal("blank", parts[p].GetComponent<Image>().sprite.name);
            Drop(parts[p]);
            Assert.Same(spr[p * 4 + 1], parts[p].GetComponent<Image>().sprite);
            Assert.Equal(start, prop.transform.position);
            // The done button shows only once part 1 is dressed.
            Assert.Equal(p == 1, done.activeSelf);
        }
    }

    [Theory, InlineData(false, false), InlineData(true, false), InlineData(true, true)]
    public void LevelFinishedClosesThePanelsAndLevelFinished1ShowsTheEnd(bool quatedex, bool scroll)
    {
        // scroll reaches only the quatedex type; with scroll on, the scroll panels are the ones
        // expected to animate out.
        dynamic m = quatedex ? Level<DressupManagerQuatedex>(scroll: scroll) : Level<DressupManager>();
        GameObject done = m.doneBtn, next = m.nextBtn, more = m.moreBtn, panel2 = scroll ? m.panel2S : m.panel2, panel3 = scroll ? m.panel3S : m.panel3;
        int completed = 0;
        ((UnityEvent)m.OnComplete).AddListener(() => completed++);
        done.SetActive(true);
        // LevelFinished hides done, plays the right-hand animations on panels 2 and 3 and fires
        // OnComplete once. LevelFinished1 then shows next and more with the finish sound.
        m.LevelFinished();
        Assert.False(done.activeSelf);
        Assert.Equal("Pane2AnimR", panel2.GetComponent<Animator>().state);
        Assert.Equal("Pane3AnimR", panel3.GetComponent<Animator>().state);
        Assert.Equal(1, completed);
        m.LevelFinished1();
        Assert.True(next.activeSelf && more.activeSelf);
        Assert.Equal("finish", SceneKit.LastSound);
        // Only DressupManager is checked further: panel1 hides, the frame and camera button show,
        // and both characters keep the positions set in Level at scale 0.9.
        if (quatedex) { return; }
        GameObject[] chars = m.Character;
        Assert.False(((GameObject)m.panel1).activeSelf);
        Assert.True(((GameObject)m.Frame).activeSelf && ((GameObject[])m.CamBtn)[0].activeSelf);
        Assert.Equal(new Vector3(50, 20, 0), chars[0].transform.position);
        Assert.Equal(new Vector3(80, 30, 0), chars[1].transform.position);
        Assert.All(chars, c => Assert.True(c.activeSelf && c.transform.localScale.Equals(new Vector3(0.9f, 0.9f, 0.9f))));
    }

    [Fact]
    public void CaptureScreenHidesTheButtonsForTheShotAndShowsThemAgain03SecondsLater()
    {
        dynamic m = Level<DressupManager>();
        GameObject[] btns = m.HideButtons;
        // The buttons are still hidden at 0.26 s and back by 0.32 s, so their return falls between
        // those two times.
        m.CaptureScreen();
        Assert.Equal(1, ((CaptureAndSave)m.capture).captures);
        Assert.All(btns, b => Assert.False(b.activeSelf));
        EngineHost.Run(0.26f);
        Assert.All(btns, b => Assert.False(b.activeSelf));
        EngineHost.Run(0.06f);
        Assert.All(btns, b => Assert.True(b.activeSelf));
    }

    [Fact]
    public void ManualLayoutStacksTheShownPropsInAColumnCentredOnThePanel()
    {
        dynamic m = Level<DressupManagerQuatedex>(auto: false);
        // Showing part 1 before part 0 checks that the layout is redone for each part shown.
        m.ShowPanel3Props(1);
        m.ShowPanel3Props(0);
        RectTransform a = slots[0].GetComponent<RectTransform>(), b = slots[1].GetComponent<RectTransform>();
        // Part 0 shows props 0 and 1 at their sprite sizes. With a gap of 10 the column is 100 +
        // 10 + 120 = 230 tall, so when centred on 0 its top is 115. Slot 0's centre is then 115 -
        // 50 = 65, and slot 1's is 65 - 50 - 10 - 60 = -55.
        Assert.Equal(new Vector2(150, 100), a.sizeDelta);
        Assert.Equal(new Vector2(150, 120), b.sizeDelta);
        Assert.Equal(65f, a.anchoredPosition.y);
        Assert.Equal(-55f, b.anchoredPosition.y);
        Assert.False(slots[2].activeSelf);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void AutoLayoutStandsTheShownPropsInAColumnInsidePanel3(bool quatedex)
    {
        // DressupManager is run in Dress mode here; the quatedex type uses the default mode.
        dynamic m = quatedex ? Level<DressupManagerQuatedex>() : Level<DressupManager>("Dress");
        GameObject props = m.Panel3PropsParent;
        foreach (int p in new[] { 1, 0 })
        {
            m.ShowPanel3Props(p);
            RectTransform[] shown = slots.Where(s => s.activeSelf).Select(s => s.GetComponent<RectTransform>()).ToArray();
            // Part 1 shows four props and is expected to shrink the props parent below scale 1;
            // part 0 shows two and keeps scale 1.
            Assert.Equal(p == 1 ? 4 : 2, shown.Length);
            // Panel3 is 400 tall, so in the parent's unscaled units its half height is 200 /
            // scale. The loop walks down the shown slots, checking that each top lies at or below
            // the previous bottom and that the last bottom stays above the lower edge.
            float scale = props.transform.localScale.y, top = 200f / scale;
            Assert.True(p == 1 ? scale < 1f : scale == 1f);
            Assert.Equal(0f, props.transform.localPosition.y);
            foreach (RectTransform rt in shown)
            {
                Assert.InRange(rt.sizeDelta.x, 1f, 100.01f);
                Assert.True(rt.anchoredPosition.y + rt.sizeDelta.y / 2 <= top + 0.01f);
                top = rt.anchoredPosition.y - rt.sizeDelta.y / 2;
            }
            Assert.True(top >= -200f / scale - 0.01f);
        }
    }

    [Theory, InlineData(true), InlineData(false)]
    public void PlayVideoAdsUnlocksEachCoveredPropAfterItsVideoOrAtOnceWithoutAnAdObject(bool video)
    {
        dynamic m = Level<DressupManager>("Hat", reward: true, video: video);
        EngineHost.Frame();
        GameObject[] popups = m.popups;
        // A shown video's close loads the next, so the second unlock takes one tap too.
        foreach (int p in new[] { 0, 1 })
        {
            string key = "Hat" + (1 - p); // props 1 and 5 are rewardIds[1] and [0]
            m.ShowPanel3Props(p);
            // In each part slot 1 holds the reward prop: slot 0 is draggable, slot 1 is not, and
            // cover 0 sits exactly over slot 1.
            Assert.True(SceneKit.Draggable(slots[0]));
            Assert.False(SceneKit.Draggable(slots[1]));
            Assert.True(covers[0].activeSelf);
            Assert.Equal(slots[1].transform.position, covers[0].transform.position);
            m.UnlockReward(covers[0]);
            // Without an ad object the no-video popup shows. The test closes popup 1 itself, which
            // in the video case is already hidden.
            Assert.True(popups[video ? 0 : 1].activeSelf);
            popups[1].SetActive(false);
            m.PlayVideoAds();
            // With video, the popup closes at once but the unlock waits: the key stays 0 and the
            // slot stays locked until 0.1 s of time has run.
            if (video)
            {
                Assert.False(popups[0].activeSelf);
                Assert.Equal(0, PlayerPrefs.GetInt(key));
                Assert.False(SceneKit.Draggable(slots[1]));
                EngineHost.Run(0.1f);
            }
            Assert.Equal(1, PlayerPrefs.GetInt(key));
            Assert.Equal("reveal", SceneKit.LastSound);
            // Checks twice, with the part re-shown in between, that the unlocked slot stays
            // draggable and its cover stays hidden.
            for (int k = 0; k < 2; k++, m.ShowPanel3Props(p))
            {
                Assert.True(SceneKit.Draggable(slots[1]));
                Assert.False(covers[0].activeSelf);
            }
        }
    }
}
