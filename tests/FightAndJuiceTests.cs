/*
 * Plays one fight level and two juice-bar scenarios end to end. Each test builds a fresh scene,
 * fills the script's public fields with plain UI objects, activates the script and runs a frame.
 * It then steps time with EngineHost between simulated drags and button calls. Juice is the shared
 * juice setup and sets most fields by reflection from a name list. Drink builds one drink from a
 * given pair of fruit buttons and returns the glass left on the plate, and Serve drags that glass
 * to a target.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class FightAndJuiceTests
{
    static GameObject U(string n, bool on = true) { GameObject g = SceneKit.Ui(n); g.SetActive(on); return g; }
    static Sprite[] Sprs(int n) { return Enumerable.Range(0, n).Select(i => SceneKit.Blank()).ToArray(); }
    static Sprite Spr(GameObject g) { return g.GetComponent<Image>().sprite; }
    static void At(GameObject g, float x, float y) { g.transform.position = new Vector3(x, y, 0f); }
    /// <summary>
    /// Makes g a lockable prop button: an ObjManager whose button is g, with one entry in myParts.
    /// </summary>
    static void Obj(GameObject g) { ObjManager o = g.AddComponent<ObjManager>(); o.btn = g; o.myParts = new GameObject[1]; }

    [Fact]
    public void BalloonOnKnobFilledInTwoStepsThenTenHitsOnMovingCharactersEndTheLevel()
    {
        SceneKit.New();
        // Fixing the seed makes the characters' movement, and so the hit loop below, repeat the
        // same way on every run.
        Random.InitState(1);
        FightManager f = SceneKit.Script<FightManager>();
        f.hand = U("hand"); f.knob = U("knob"); f.wheel = U("wheel"); f.arrow1 = U("arrow1", false);
        f.balloonMain = U("balloon", false); f.basket = U("basket", false); f.fillSet = U("fillSet");
        f.loader = U("loader", false); f.bar = U("bar"); f.endPos = U("end"); f.moreBtn = U("more", false);
        f.nextBtn = new[] { U("next", false) };
        f.basketBalloon = new[] { U("pillow") };
        f.balloonFillSpr = Sprs(6); f.charPillowesSprs = Sprs(10);
        f.charBtns = SceneKit.Uis("char", 2);
        f.charACs = f.charBtns.Select(c => c.GetComponent<Animator>()).ToArray();
        f.playerPillowes = new[] { U("p0", false), U("p1", false) };
        f.charPillowParticls = new[] { SceneKit.Particle(), SceneKit.Particle() };
        At(f.knob, 50f, 50f);
        // The wheel starts undraggable; the test expects the balloon drop to unlock it.
        f.wheel.EnableDrag(false);
        f.gameObject.SetActive(true);
        EngineHost.Frame();

        GameObject shape = U("1-b");
        // Dropping shape 1-b on the knob is expected to show fill sprite 3 and pillow sprite 5,
        // and to return the shape to the origin.
        f.beginDragBalloon(shape); SceneKit.PointAt(f.knob); f.onDragBalloon(); f.DropBalloon();
        Assert.True(f.balloonMain.activeSelf);
        Assert.Same(f.balloonFillSpr[3], Spr(f.balloonMain));
        Assert.Same(f.charPillowesSprs[5], Spr(f.basketBalloon[0]));
        Assert.True(SceneKit.Draggable(f.wheel));
        Assert.Equal(Vector3.zero, shape.transform.position);

        // StartFill locks the wheel and adds one fill step per second: sprite 4 at 1 s and sprite
        // 5 at 2 s. At 3 s the wheel is free again and the loop sound has stopped.
        f.StartFill();
        Assert.False(SceneKit.Draggable(f.wheel));
        EngineHost.Run(1f);
        Assert.Same(f.balloonFillSpr[4], Spr(f.balloonMain));
        EngineHost.Run(1f);
        Assert.Same(f.balloonFillSpr[5], Spr(f.balloonMain));
        Assert.False(SceneKit.Draggable(f.wheel));
        EngineHost.Run(1f);
        Assert.True(SceneKit.Draggable(f.wheel));
        Assert.False(SceneKit.Settings.loopSource.isPlaying);

        // A second StartFill swaps the fill set for the basket and starts the hitting stage.
        f.StartFill();
        Assert.True(f.basket.activeSelf);
        Assert.False(f.fillSet.activeSelf);
        // A hit before any character moves is expected to show no pillow.
        f.HeadHitControl(0);
        Assert.False(f.playerPillowes[0].activeSelf);

        // After half a second one character is moving. Hitting it shows its pillow for about half
        // a second and emits 100 particles, and the character moves again within a second.
        EngineHost.Run(0.5f);
        int c = System.Array.IndexOf(f.isMoving, true);
        f.HeadHitControl(c);
        Assert.True(f.playerPillowes[c].activeSelf);
        EngineHost.Run(0.52f);
        Assert.False(f.playerPillowes[c].activeSelf);
        Assert.Equal(100, f.charPillowParticls[c].particleCount);
        EngineHost.Run(1f);
        Assert.True(f.isMoving[c]);

        // The earlier hit counts as the first. Each frame, the loop hits any moving character
        // until ten hits; the 5000-frame bound makes a stuck level fail the count instead of
        // hanging.
        int hits = 1;
        for (int t = 0; hits < 10 && t < 5000; t++)
        {
            EngineHost.Frame();
            for (int n = 0; n < 2 && hits < 10; n++) { if (f.isMoving[n]) { f.HeadHitControl(n); hits++; } }
        }
        Assert.Equal(10, hits);
        // The end is delayed: next and more appear within 1.6 s after the tenth hit, with the
        // finish sound.
        Assert.False(f.nextBtn[0].activeSelf);
        EngineHost.Run(1.6f);
        Assert.True(f.nextBtn[0].activeSelf);
        Assert.True(f.moreBtn.activeSelf);
        Assert.Equal("finish", SceneKit.LastSound);
    }

    static JuiceManager Juice(int[] rewardIds, int pool)
    {
        SceneKit.New();
        JuiceManager j = SceneKit.Script<JuiceManager>();
        foreach (string n in ("hand Jar 7-iceBowl 8-water 9-milk 10-soyaMilk 11-Lid BowlAnim runObj Juice waterOnJar milkOnJar sMilkOnJar iceOnJar "
            + "LidOnJar arrow MixerBtn Mixer JuiceColor Popup fruit cream straw NxtBtn prevBtn JuicePanel dneBtn Plate GlassPrefab GlassPos "
            + "Character startPos MidPos EndPos nextBtn orderPopup characterHit dustbin wrongPop rewardBtnsParent").Split())
        {
            // For names with a dash the field is the part after it, so "7-iceBowl" sets iceBowl,
            // while the object keeps the full name.
            typeof(JuiceManager).GetField(n.Substring(n.IndexOf('-') + 1)).SetValue(j, SceneKit.Ui(n));
        }
        j.dneBtn.SetActive(false); j.nextBtn.SetActive(false); j.wrongPop.SetActive(false); j.orderPopup.SetActive(false);
        At(j.Jar, 0f, 50f); At(j.JuiceColor, 0f, -50f); At(j.characterHit, 100f, 0f); At(j.dustbin, -100f, 0f);
        j.FruitBtns = Enumerable.Range(0, 6).Select(i => SceneKit.Ui(i + "-f")).ToArray();
        j.fruitPart = SceneKit.Uis("part", 8);
        j.FillAnimation = SceneKit.Uis("fill", 3);
        j.FruitOnJar = SceneKit.Uis("onJar", 2);
        j.chars = SceneKit.Uis("char", 2);
        j.orderImg = SceneKit.Uis("order", 3);
        j.JuiceBtns = SceneKit.Uis("item", 3);
        foreach (GameObject b in j.JuiceBtns) { Obj(b); }
        j.popFruitSpr = Sprs(11); j.BowlSpr = Sprs(8); j.fruitsOnJarSpr = Sprs(6); j.juiceSpr = Sprs(6); j.juiceColorSpr = Sprs(6);
        j.panelProsSpr = Sprs(18);
        j.revPart = SceneKit.Particle();
        j.particles = new[] { SceneKit.Particle(), SceneKit.Particle() };
        j.popups = new[] { U("pop0", false), U("pop1", false) };
        j.rewardIds = rewardIds;
        // Makes pool reward buttons under rewardBtnsParent before the script starts.
        for (int i = 0; i < pool; i++) { Obj(SceneKit.Ui("reward" + i, j.rewardBtnsParent)); }
        j.gameObject.SetActive(true);
        EngineHost.Frame();
        return j;
    }

    static GameObject Drink(JuiceManager j, int a, int b)
    {
        // Picks the milk the current order asks for: order entry 2 equal to 9 selects milk, any
        // other value soya milk.
        GameObject milk = j.curOrderID[2] == 9 ? j.milk : j.soyaMilk;
        // Each ingredient is dropped on the jar and given time to animate: 3 s for water and milk,
        // 1 s for the rest.
        foreach (GameObject g in new[] { j.FruitBtns[a], j.FruitBtns[b], j.iceBowl, j.water, milk, j.Lid })
        {
            j.beginFruit(g); SceneKit.PointAt(j.Jar); j.dragFruit(); j.dropFruit();
            EngineHost.Run(g == j.water || g == milk ? 3f : 1f);
        }
        // After the lid, the jar is expected closed to drags, fruit a shown on the jar and the
        // mixer ready. Three seconds of mixing then give juice colour b.
        Assert.False(SceneKit.Draggable(j.Lid));
        Assert.Same(j.fruitsOnJarSpr[a], Spr(j.FruitOnJar[0]));
        Assert.True(SceneKit.Draggable(j.MixerBtn));
        j.OnOffMixer(); EngineHost.Run(3f); j.OnOffMixer();
        Assert.Same(j.juiceColorSpr[b], Spr(j.JuiceColor));
        // Each of the three panels adds its first item to the drink. Done shows only after the
        // last one, and the straw ends up with panel sprite 12.
        for (int g = 0; g < 3; g++)
        {
            Assert.False(j.dneBtn.activeSelf);
            j.showPanel(g); j.BeginDragItems(j.JuiceBtns[0]); SceneKit.PointAt(j.JuiceColor); j.dragItems(); j.dropItems();
        }
        Assert.Same(j.panelProsSpr[12], Spr(j.straw));
        Assert.True(j.fruit.activeSelf && j.cream.activeSelf && j.straw.activeSelf);
        Assert.True(j.dneBtn.activeSelf);
        j.closePopup();
        // The finished glass is the plate's first child.
        return j.Plate.transform.GetChild(0).gameObject;
    }

    static void Serve(JuiceManager j, GameObject glass, GameObject to)
    {
        j.BeginDragJuice(glass); SceneKit.PointAt(to); j.dragItems(); j.DropJuice();
    }

    [Fact]
    public void SwappedFruitsGoToTheBinAndTheCustomerStaysTheRightDrinkBringsTheNextCustomerAndTheSixthEndsTheLevel()
    {
        JuiceManager j = Juice(new int[0], 0);
        // After 2.1 s the first customer, chars[1], is in place with the order popup up. The order
        // is copied so later state can be compared with it.
        EngineHost.Run(2.1f);
        Assert.True(j.orderPopup.activeSelf);
        Assert.True(j.chars[1].activeSelf);
        int[] order = (int[])j.curOrderID.Clone();

        // Swapping the fruits makes the wrong drink: the customer shows the wrong popup and the
        // glass returns to GlassPos. The bin then takes the glass and empties the plate, and the
        // same customer asks for the same order again.
        GameObject glass = Drink(j, order[1], order[0]);
        Serve(j, glass, j.characterHit);
        Assert.True(j.wrongPop.activeSelf);
        Assert.Equal(j.GlassPos.transform.position, glass.transform.position);
        Serve(j, glass, j.dustbin);
        Assert.False(j.wrongPop.activeSelf);
        Assert.Equal(0, j.Plate.transform.childCount);
        EngineHost.Run(2.1f);
        Assert.True(j.orderPopup.activeSelf);
        Assert.Equal(order, j.curOrderID);
        Assert.Equal(j.MidPos.transform.position, j.Character.transform.position);

        // The right drink empties the plate and slides it out. Within two spans of 2.1 s, chars[0]
        // replaces chars[1] and reaches MidPos with a new order.
        glass = Drink(j, order[0], order[1]);
        Serve(j, glass, j.characterHit);
        Assert.Equal(0, j.Plate.transform.childCount);
        Assert.Equal("PlateOut", j.Plate.GetComponent<Animator>().state);
        Assert.False(j.orderPopup.activeSelf);
        EngineHost.Run(2.1f);
        Assert.True(j.chars[0].activeSelf);
        Assert.False(j.chars[1].activeSelf);
        EngineHost.Run(2.1f);
        Assert.True(j.orderPopup.activeSelf);
        Assert.Equal(j.MidPos.transform.position, j.Character.transform.position);

        // Five more right drinks, each given 4.2 s for the customer change, make six in all and
        // end the level with the next button.
        for (int k = 0; k < 5; k++)
        {
            Serve(j, Drink(j, j.curOrderID[0], j.curOrderID[1]), j.characterHit);
            EngineHost.Run(4.2f);
        }
        Assert.False(j.orderPopup.activeSelf);
        Assert.True(j.nextBtn.activeSelf);
    }

    [Fact]
    public void LockedItemUnlocksAtOnceWithoutAdsManagerAndOnlyAfterTheVideoWithIt()
    {
        // Two reward ids and two reward buttons. With no ads manager the no-video popup shows, and
        // PlayVideoAds unlocks at once: it stores Juice0, frees item 1 and hides the button under
        // its parent.
        JuiceManager j = Juice(new[] { 7, 8 }, 2);
        j.showPanel(1);
        GameObject[] o = j.rewardBtns;
        Assert.False(SceneKit.Draggable(j.JuiceBtns[1]));
        j.UnlockReward(o[0]);
        Assert.True(j.popups[1].activeSelf);
        j.PlayVideoAds();
        Assert.Equal(1, PlayerPrefs.GetInt("Juice0"));
        Assert.True(SceneKit.Draggable(j.JuiceBtns[1]));
        Assert.False(o[0].activeSelf);
        Assert.Same(j.rewardBtnsParent.transform, o[0].transform.parent);

        // Adding a mediation handler and an active ads manager wired to the script's callbacks
        // switches to the video path. The popup closes at once, but Juice1 and item 2 unlock only
        // a frame later.
        new GameObject("Mediation", typeof(CG_MediationHandler));
        VideoAdsManager v = SceneKit.Script<VideoAdsManager>();
        v.OnVideoAvailable = new UnityEvent(); v.OnVideoAvailable.AddListener(j.VideoAdAvailable);
        v.OnVideoComplete = new UnityEvent(); v.OnVideoComplete.AddListener(j.VideoAdComplete);
        v.gameObject.SetActive(true);
        j.videoAdsMngr = v;
        EngineHost.Frame();
        j.UnlockReward(o[1]);
        Assert.True(j.popups[0].activeSelf);
        j.PlayVideoAds();
        Assert.False(j.popups[0].activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Juice1"));
        Assert.False(SceneKit.Draggable(j.JuiceBtns[2]));
        EngineHost.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("Juice1"));
        Assert.True(SceneKit.Draggable(j.JuiceBtns[2]));
        Assert.False(o[1].activeSelf);
    }
}
