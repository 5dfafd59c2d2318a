/*
 * Exercises two drag-driven scripts through the scene helpers. Each test builds a fresh scene,
 * sets the script's public fields by hand and activates its object. It then advances time with
 * EngineHost and drives drags by pointing at a target before calling the script's drag and drop
 * methods. The donut test walks a whole level, from the timed opening through sets of items, the
 * whisk choice and the mix. The other three tests share Step and the static Done counter, which
 * counts OnComplete calls and is reset by each Step.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class DonutAndDragTests
{
    /// <summary>
    /// Each call makes a new UI object at (x, y); the name comes from x alone, so objects at the
    /// same x share a name.
    /// </summary>
    static GameObject Ui(float x, float y = 0f) { return SceneKit.Ui("t" + x, null, x, y); }
    /// <summary>
    /// The fade checks read the alpha of the image's canvas renderer as its visible opacity.
    /// </summary>
    static float Shown(GameObject o) { return o.GetComponent<Image>().canvasRenderer.GetAlpha(); }

    /// <summary>
    /// The pointer is moved before the drag update, so that update and the drop after it both run
    /// with the pointer over the target.
    /// </summary>
    static void Drop(DonutMixing m, GameObject item, GameObject at)
    {
        m.BeginDragItems(item);
        SceneKit.PointAt(at);
        m.onDragItems();
        m.DropItems();
    }

    [Fact]
    public void DonutAsksItemsInSetsThenWhiskMixesAndLastSetEndsTheLevel()
    {
        SceneKit.New();
        DonutMixing m = SceneKit.Script<DonutMixing>();
        GameObject[] t = m.TableItems = SceneKit.Uis("t", 6);
        GameObject[] bowl = m.BowlItems = SceneKit.Uis("b", 6);
        m.BowlItemsAnim = SceneKit.Uis("a", 6);
        m.DragItems = new GameObject[6];
        m.DragItems[2] = Ui(0f); // item 2 is carried by another object
        // Splits the six items into sets of 5 and 1, so after the fifth item the whisk, item 5, is
        // expected to become the asked item (askID 5).
        m.ItemSeperator = new[] { 5, 1 };
        m.AnimTime = new[] { .5f, .5f, .5f, .5f, .5f, .5f };
        m.skipObjects = "";
        m.whiskSpr = new[] { SceneKit.Blank(), SceneKit.Blank(40f, 20f) };
        m.HandArrow = Ui(0f); m.Bowl = Ui(0f, -100f); m.Panel = Ui(0f);
        GameObject far = Ui(300f);
        m.MixPart = Ui(0f); m.nextBtn = Ui(0f);
        m.MixPart.SetActive(false); m.nextBtn.SetActive(false);
        m.gameObject.SetActive(true);
        // Runs past the opening; at that point only item 0 is expected to be draggable.
        EngineHost.Run(1.1f);
        Assert.True(SceneKit.Draggable(t[0]));
        Assert.False(SceneKit.Draggable(t[1]));

        // Two wrong drops: item 1 is not the asked item, and item 0 lands far from the bowl.
        // Neither fills a bowl slot, and item 0 is expected back at the origin.
        Drop(m, t[1], m.Bowl);
        Drop(m, t[0], far);
        Assert.True(t[0].activeSelf && t[1].activeSelf);
        Assert.False(bowl[0].activeSelf || bowl[1].activeSelf);
        Assert.Equal(new Vector3(0f, 0f, 0f), t[0].transform.position);

        // Drops items 0 to 4 in turn. After each drop, a begin-drag on the not-yet-asked item 5
        // and half a second of time are expected to leave the item shown, hide its bowl animation
        // and unlock the next item.
        for (int i = 0; i < 5; i++)
        {
            Drop(m, t[i], m.Bowl);
            Assert.True(bowl[i].activeSelf);
            Assert.False(SceneKit.Draggable(t[i]));
            m.BeginDragItems(t[5]);
            EngineHost.Run(.5f);
            Assert.True(t[i].activeSelf && !m.BowlItemsAnim[i].activeSelf && !bowl[5].activeSelf);
            if (i < 4) { Assert.True(SceneKit.Draggable(t[i + 1])); }
        }
        // Once the fifth set is done, table item 0 is expected at zero scale, while the whisk
        // stays at scale 1 and becomes the asked item.
        EngineHost.Run(1.1f);
        Assert.Equal(0f, t[0].transform.localScale.x);
        Assert.Equal(1f, t[5].transform.localScale.x);
        Assert.True(SceneKit.Draggable(t[5]));
        Assert.Equal(5, m.askID);

        // Choosing whisk 1 puts its sprite and its 40 x 20 size on the table whisk, puts the
        // sprite on the whisk's bowl animation, and plays PanelOut on the panel.
        m.selectWhisk(1);
        Assert.Same(m.whiskSpr[1], t[5].GetSprite());
        Assert.Equal(new Vector2(40f, 20f), t[5].GetComponent<RectTransform>().sizeDelta);
        Assert.Same(m.whiskSpr[1], m.BowlItemsAnim[5].GetSprite());
        Assert.Equal("PanelOut", m.Panel.GetComponent<Animator>().state);
        Assert.True(SceneKit.Draggable(t[5]));

        // The last drop opens the mix part. After 0.4 s the bowl image's alpha is expected between
        // 0.8 and 0.99, and the next button and finish sound only come by 0.6 s.
        Drop(m, t[5], m.Bowl);
        Assert.True(m.MixPart.activeSelf);
        EngineHost.Run(.4f);
        Assert.InRange(Shown(bowl[0]), .8f, .99f);
        Assert.False(m.nextBtn.activeSelf);
        EngineHost.Run(.2f);
        Assert.True(m.nextBtn.activeSelf);
        Assert.Equal("finish", SceneKit.LastSound);
    }

    /// <summary>
    /// Places n targets 100 units apart along x from x = 100, so none of them sits at the origin
    /// where the other helper objects are made.
    /// </summary>
    static GameObject[] Targets(int n)
    {
        GameObject[] t = new GameObject[n];
        for (int i = 0; i < n; i++) { t[i] = Ui(100f * (i + 1)); }
        return t;
    }

    /// <summary>
    /// mode picks the rule set, ends sets the number of single targets and pins the number of group
    /// 0 targets; the other groups are empty. One frame runs after activation so the script has
    /// started before any drag.
    /// </summary>
    static SimpleDragManager2 Step(string mode, int ends, int pins)
    {
        SceneKit.New();
        SimpleDragManager2 s = SceneKit.Script<SimpleDragManager2>();
        s.settingMngr = SceneKit.Settings;
        s.hand = Ui(0f); s.runObj = Ui(0f); s.closeBtn = Ui(0f);
        s.rewP = SceneKit.Particle();
        s.hitValue = 5f;
        s.stepMode = mode;
        s.endObjs = Targets(ends);
        s.group0EndObjs = Targets(pins);
        s.group1EndObjs = s.group2EndObjs = s.group3EndObjs = new GameObject[0];
        s.OnComplete = new UnityEvent();
        s.OnComplete.AddListener(() => Done++);
        Done = 0;
        s.gameObject.SetActive(true);
        EngineHost.Frame();
        return s;
    }

    static int Done;

    /// <summary>
    /// Checks that the dragged item turns invisible (alpha 0) as soon as the drag begins; the
    /// caller picks which end-drag method finishes the gesture.
    /// </summary>
    static void Drag(SimpleDragManager2 s, GameObject item, GameObject at)
    {
        s.BeginDrag(item);
        Assert.Equal(0f, item.getAlpha());
        SceneKit.PointAt(at);
        s.Drag();
    }

    [Fact]
    public void SingleTargetsTakeTheirOwnItemAndCloseTheStepASecondAfterTheLast()
    {
        SimpleDragManager2 s = Step("", 2, 0);
        GameObject[] ends = s.endObjs;
        GameObject[] items = SceneKit.Uis("i", 2);
        items[0].name = "0"; items[1].name = "1";

        // The items are named after their target index. Item 0 dropped on target 1 is expected to
        // be refused: it is fully visible again and stays active.
        Drag(s, items[0], ends[1]); s.EndDrag();
        Assert.Equal(1f, items[0].getAlpha());
        Assert.True(items[0].activeSelf);
        Assert.False(s.runObj.activeSelf);

        // A matching drop hides the item, moves the reward particle to the target and plays the
        // reveal sound.
        Drag(s, items[0], ends[0]); s.EndDrag();
        Assert.False(items[0].activeSelf);
        Assert.Equal(ends[0].transform.position, s.rewP.transform.position);
        Assert.Equal("reveal", SceneKit.LastSound);
        Drag(s, items[1], ends[1]); s.EndDrag();
        // Closing comes about a second after the last match: the step is still active at 0.9 s,
        // and at 1.1 s it is shut with OnComplete fired once.
        EngineHost.Run(.9f);
        Assert.True(s.gameObject.activeSelf);
        EngineHost.Run(.2f);
        Assert.False(s.gameObject.activeSelf || s.closeBtn.activeSelf);
        Assert.Equal(1, Done);
    }

    [Fact]
    public void PinSlotTakesOneItemShowsItsSpriteAndTheLastHidesTheStep()
    {
        // Pin mode with two hidden group 0 slots and two items named 0-0 and 0-1.
        SimpleDragManager2 s = Step("Pin", 0, 2);
        GameObject[] pins = s.group0EndObjs;
        pins[0].SetActive(false); pins[1].SetActive(false);
        GameObject a = SceneKit.Ui("0-0"), b = SceneKit.Ui("0-1");
        a.SetSprite(SceneKit.Blank(30f, 30f));

        Drag(s, a, pins[0]); s.GroupEndDrag();
        Assert.False(a.activeSelf);
        Assert.True(pins[0].activeSelf);
        Assert.Same(a.GetSprite(), pins[0].GetSprite());

        // A second item on a filled pin is refused, and the pin keeps the first sprite.
        Drag(s, b, pins[0]); s.GroupEndDrag();
        Assert.True(b.activeSelf);
        Assert.Equal(1f, b.getAlpha());
        Assert.Same(a.GetSprite(), pins[0].GetSprite());
        Assert.Equal(0, Done);

        // Filling the last pin fires OnComplete at once and zeroes the CanvasGroup alpha, while
        // the object itself stays active.
        Drag(s, b, pins[1]); s.GroupEndDrag();
        Assert.Same(b.GetSprite(), pins[1].GetSprite());
        Assert.Equal(1, Done);
        Assert.Equal(0f, s.GetComponent<CanvasGroup>().alpha);
        Assert.True(s.gameObject.activeSelf);
    }

    [Fact]
    public void EveryThirdPillowChangesTheModelAndTheNinthCompletesTheStep()
    {
        SimpleDragManager2 s = Step("", 0, 0);
        s.model = Ui(100f);
        s.modelSprs = new Sprite[6];
        for (int i = 0; i < 6; i++) { s.modelSprs[i] = SceneKit.Blank(); }
        PlayerPrefs.SetInt("PillowId", 1);
        GameObject[] p = SceneKit.Uis("p", 9);
        for (int i = 0; i < 9; i++) { p[i].name = i.ToString(); }
        Sprite first = s.model.GetSprite();

        // A drop away from the model is refused and restores the pillow's alpha.
        Drag(s, p[0], Ui(300f)); s.PillowEndDrag();
        Assert.Equal(1f, p[0].getAlpha());
        for (int i = 0; i < 9; i++)
        {
            Drag(s, p[i], s.model); s.PillowEndDrag();
            Assert.False(p[i].activeSelf);
            // Trace for i = 0..8: the model keeps its first sprite for i 0 and 1, then shows
            // modelSprs[3] for i 2 to 4, [4] for 5 to 7 and [5] for 8. So it changes on the third,
            // sixth and ninth pillow.
            Assert.Same(i < 2 ? first : s.modelSprs[3 + (i - 2) / 3], s.model.GetSprite());
            Assert.Equal(i < 8 ? 0 : 1, Done);
        }
        Assert.Equal(1f, s.GetComponent<CanvasGroup>().alpha);
        // The hide is delayed: alpha is still 1 right after the ninth drop and 0 after 1.1 s.
        EngineHost.Run(1.1f);
        Assert.Equal(0f, s.GetComponent<CanvasGroup>().alpha);
        Assert.True(s.gameObject.activeSelf);
    }
}
