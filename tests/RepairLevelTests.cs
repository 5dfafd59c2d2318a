/*
 * Drives three repair levels with the pointer and the engine clock. FloorRepair tests check the
 * drill, plaster and tile steps, that closePopup fires one second after the last tile, and that
 * misses change nothing. RepairManager damages the room after two seconds, and its four popups can
 * be repaired in any order. InjuryManager chains ointment, wiping, bandage, eye drops and a tea
 * bag per eye, each step bringing out the next tool.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static SceneKit;

public class RepairLevelTests
{
    static GameObject[] Off(GameObject[] a) { foreach (var g in a) g.SetActive(false); return a; }
    static GameObject Off(string n, float y = 0) { return Off(new[] { Ui(n, null, 0, y) })[0]; }
    /// <summary>
    /// Name of the state the Animator was last told to play, null until one is set.
    /// </summary>
    static string State(GameObject g) { return g.GetComponent<Animator>().state; }
    /// <summary>
    /// Moves the pointer onto the target first, because the drag handlers read where the pointer
    /// is.
    /// </summary>
    static void Drag(GameObject to, Action drag) { PointAt(to); drag(); }
    /// <summary>
    /// Repeats a until done holds, at most 50 times, so a stuck step fails the next assert instead
    /// of hanging.
    /// </summary>
    static void Until(Func<bool> done, Action a) { for (int k = 0; k < 50 && !done(); k++) a(); }

    static FloorRepair Floor(out int[] closed)
    {
        New();
        var f = Script<FloorRepair>();
        f.brokenTile = Uis("b", 8);
        f.cementTitle = Off(Uis("c", 8));
        f.tiles = new[] { Ui("0-t", null, 0, -50), Ui("1-t", null, 10, -50), Ui("2-t", null, 20, -50) };
        f.tilesOnFloor = Off(Uis("f", 3));
        f.driller = Ui("0-drill", null, 0, -100);
        f.dHit = Ui("dHit", f.driller, 0, -100);
        f.plaster = Ui("1-plaster", null, 0, -100);
        f.pHit = Ui("pHit", f.plaster, 0, -100);
        f.hand = Ui("hand");
        f.tileBreak = Ui("fx");
        f.burstTitle = new[] { Particle(), Particle(), Particle() };
        // closed[0] counts closePopup calls; the lambda captures an array because C# forbids
        // capturing an out parameter.
        var n = closed = new int[1];
        f.closePopup = new UnityEvent();
        f.closePopup.AddListener(() => n[0]++);
        f.gameObject.SetActive(true);
        EngineHost.Frame();
        return f;
    }

    [Fact]
    public void FloorRepairDrillCementAndThreeTilesCloseThePopupOneSecondLater()
    {
        var f = Floor(out int[] closed);
        f.beginDriller(f.driller);
        Assert.True(Settings.loopSource.isPlaying);
        foreach (var t in f.brokenTile) Drag(t, f.dragDriller);
        EngineHost.Run(0.4f);
        // Dropping after all eight hits hides every broken tile, leaves 8 particles in
        // burstTitle[2], stops the loop and locks the drill at y = -100.
        f.dropDriller();
        Assert.All(f.brokenTile, t => Assert.False(t.activeSelf));
        Assert.Equal(8, f.burstTitle[2].particleCount);
        Assert.False(Settings.loopSource.isPlaying);
        Assert.False(Draggable(f.driller));
        Assert.Equal(-100f, f.driller.transform.position.y);
        // Within 0.36 s the drill shrinks to 0 and the plaster grows to 1.
        EngineHost.Run(0.36f);
        Assert.Equal(0f, f.driller.transform.localScale.x);
        Assert.Equal(1f, f.plaster.transform.localScale.x);

        f.beginDriller(f.plaster);
        foreach (var c in f.cementTitle) Drag(c, f.dragPlaster);
        EngineHost.Run(0.4f);
        f.dropPlaster();
        Assert.All(f.cementTitle, c => Assert.True(c.activeSelf));
        Assert.False(Draggable(f.plaster));
        EngineHost.Run(0.36f);
        Assert.Equal(0f, f.plaster.transform.localScale.x);
        Assert.All(f.tiles, t => Assert.Equal(0.6f, t.transform.localScale.x));

        for (int k = 0; k < 3; k++)
        {
            // Tile k goes onto slot k; after all three, every floor tile shows and the loose tiles
            // and cement hide.
            f.beginTile(f.tiles[k]);
            Drag(f.tilesOnFloor[k], f.dragTile);
            f.dropTile();
        }
        Assert.All(f.tilesOnFloor, t => Assert.True(t.activeSelf));
        Assert.All(f.tiles, t => Assert.False(t.activeSelf));
        Assert.All(f.cementTitle, c => Assert.False(c.activeSelf));
        // closePopup fires 1 s after the last tile: not at 0.98 s, once at 1.0 s, with the object
        // switched off.
        EngineHost.Run(0.98f);
        Assert.Equal(0, closed[0]);
        EngineHost.Run(0.02f);
        Assert.Equal(1, closed[0]);
        Assert.False(f.gameObject.activeSelf);
        Assert.Equal("reveal", LastSound);
    }

    [Fact]
    public void FloorRepairIgnoresADrillBetweenTilesAndATileOnAnotherSlot()
    {
        var f = Floor(out int[] closed);
        f.beginDriller(f.driller);
        // x = 5 lies between broken tiles b0 at x = 0 and b1 at x = 10, so the drill hits none and
        // returns to y = -100.
        EngineHost.SetPointer(5, 0);
        f.dragDriller();
        f.dropDriller();
        Assert.All(f.brokenTile, t => Assert.True(t.activeSelf));
        Assert.Equal(-100f, f.driller.transform.position.y);
        // tiles[1] dropped on slot 0 is refused: it stays active back at y = -50 and neither slot
        // shows.
        f.beginTile(f.tiles[1]);
        Drag(f.tilesOnFloor[0], f.dragTile);
        f.dropTile();
        Assert.True(f.tiles[1].activeSelf);
        Assert.Equal(-50f, f.tiles[1].transform.position.y);
        Assert.False(f.tilesOnFloor[0].activeSelf || f.tilesOnFloor[1].activeSelf);
    }

    [Fact]
    public void RepairManagerDamagesTheRoomThenFixingTheFourSpotsInAnyOrderEndsTheLevel()
    {
        New();
        var r = Script<RepairManager>();
        r.popupPanels = Off(Uis("p", 4));
        r.Btns = Uis("btn", 4);
        r.Btns.EnableDrag(false);
        r.Arrows = Off(Uis("a", 4));
        r.Bust = new[] { Particle() };
        r.nextBtn = Off("next");
        r.Board = Ui("board");
        var dirt = new[] { r.speakerDust = Off("sd"), r.cutDust = Off("cd"), r.floorDust = Off("fd"), r.chairBroken = Off("cb") };
        r.chairNew = Ui("cn");
        r.gameObject.SetActive(true);
        EngineHost.Frame();
        // Damage appears at 2.0 s, not 1.98 s: all four dirt objects show, the new chair hides,
        // every button drags and Bust plays.
        EngineHost.Run(1.98f);
        Assert.False(r.speakerDust.activeSelf);
        EngineHost.Run(0.02f);
        Assert.All(dirt, d => Assert.True(d.activeSelf));
        Assert.False(r.chairNew.activeSelf);
        Assert.All(r.Btns, b => Assert.True(Draggable(b)));
        Assert.True(r.Bust[0].isPlaying);
        // The board gets 'In' and the arrows show a further 1.0 s later.
        EngineHost.Run(0.98f);
        Assert.Null(State(r.Board));
        EngineHost.Run(0.02f);
        Assert.Equal("In", State(r.Board));
        Assert.All(r.Arrows, a => Assert.True(a.activeSelf));

        // close[n] pairs with popup n and dirt[n]: speaker, umbrella, floor, chair.
        Action[] close = { r.closeSpeaker, r.closeUmberlla, r.closeFloor, r.closeChair };
        var done = new bool[4];
        // The order 2, 0, 3, 1 checks that any order works; next stays hidden until all four are
        // done.
        foreach (int n in new[] { 2, 0, 3, 1 })
        {
            Assert.False(r.nextBtn.activeSelf);
            r.openPopup(n);
            Assert.True(r.popupPanels[n].activeSelf);
            Assert.All(r.Btns, b => Assert.False(Draggable(b)));
            Assert.All(r.Arrows, a => Assert.False(a.activeSelf));
            close[n]();
            done[n] = true;
            Assert.False(dirt[n].activeSelf || r.Btns[n].activeSelf);
            // After a close, only unfinished spots get back their arrow and draggable button.
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal(!done[i], r.Arrows[i].activeSelf);
                Assert.Equal(!done[i], Draggable(r.Btns[i]));
            }
        }
        Assert.True(r.chairNew.activeSelf);
        Assert.Equal("Out", State(r.Board));
        Assert.True(r.nextBtn.activeSelf);
        Assert.Equal("finish", LastSound);
    }

    [Fact]
    public void InjuryOintmentWipeBandageEyeDropsAndATeaBagOnEachEyeEndTheLevel()
    {
        New();
        var m = Script<InjuryManager>();
        m.cream = Uis("cream", 6); // showGuide points at cream[5]
        foreach (var c in m.cream) c.setAlpha(0);
        m.cream.EnableDrag(false);
        m.cuts = Uis("cut", 6);
        m.tool = new[] { Ui("0-oint", null, 0, -100), Ui("1-band", null, 10, -100), Ui("2-drops", null, 20, -100), Ui("3-tea", null, 30, -100) };
        m.ointHit = Ui("hit", m.tool[0], 0, -100);
        m.ointSpr = new[] { Blank(), Blank() };
        m.eye = Uis("eye", 2);
        m.teaBag = Off(Uis("bag", 2));
        m.band = Off("band");
        m.bigCut = Ui("big");
        m.face = Ui("face");
        m.Plate = Ui("plate");
        m.hand = Ui("hand");
        m.loader = Off("loader");
        m.bar = Ui("bar");
        m.arrow = Off("arrow");
        m.popup = Ui("popup");
        m.eyeAnim = Off("eyeAnim");
        m.extraTea = Off("tea", -200);
        m.timer1 = Off("timer");
        m.nextBtn = Off("next");
        m.gameObject.SetActive(true);
        EngineHost.Frame();
        Assert.True(m.tool[0].activeSelf && !m.tool[1].activeSelf);

        m.beginToolDrag(m.tool[0]);
        foreach (var c in m.cream)
        {
            Drag(c, m.onDragTool);
            // The first hit shows the loader with the bar at x scale 0.05 / 6, about 0.0083.
            if (c == m.cream[0]) Assert.True(m.loader.activeSelf && m.bar.transform.localScale.x == 0.05f / 6);
            // Each cream spot is rubbed until opaque; the ointment hides only after cream[5].
            Until(() => c.getAlpha() >= 1, m.onDragTool);
            Assert.Equal(c != m.cream[5], m.tool[0].activeSelf);
        }
        // Dropping hides the loader, sends the plate 'Out', shows the wipe arrow and makes the
        // cream draggable.
        m.dropTool();
        Assert.False(m.loader.activeSelf);
        Assert.Equal("Out", State(m.Plate));
        Assert.True(m.arrow.activeSelf);
        Assert.All(m.cream, c => Assert.True(Draggable(c)));

        // 200 wipes clear cream[0] but do not bring the bandage; it appears only with the last
        // spot.
        for (int k = 0; k < 200; k++) m.WipeCream(0);
        Assert.Equal(0f, m.cream[0].getAlpha());
        Assert.False(m.tool[1].activeSelf);
        for (int i = 0; i < 6; i++)
        {
            Until(() => m.cream[i].getAlpha() < 0.01f, () => m.WipeCream(i));
            Assert.Equal(i == 5, m.tool[1].activeSelf);
        }
        Assert.All(m.cuts, c => Assert.True(c.getAlpha() < 0.01f));
        Assert.All(m.cream, c => Assert.False(Draggable(c)));
        Assert.False(m.arrow.activeSelf);
        Assert.True(m.tool[1].activeSelf);

        m.beginToolDrag(m.tool[1]);
        // The bandage dropped on bigCut shows band and hides the tool; the drops appear 1 s later.
        Drag(m.bigCut, m.onDragTool);
        m.dropTool();
        Assert.True(m.band.activeSelf);
        Assert.False(m.tool[1].activeSelf);
        EngineHost.Run(1f);
        Assert.True(m.tool[2].activeSelf);

        m.beginToolDrag(m.tool[2]);
        // Drops on the face play eyeAnim for 2.5 s, then show extraTea; the tea tool comes 1 s
        // after.
        Drag(m.face, m.onDragTool);
        m.dropTool();
        Assert.True(m.eyeAnim.activeSelf);
        EngineHost.Run(2.5f);
        Assert.False(m.eyeAnim.activeSelf);
        Assert.True(m.extraTea.activeSelf);
        EngineHost.Run(1f);
        Assert.True(m.tool[3].activeSelf);

        for (int e = 0; e < 2; e++)
        {
            Assert.False(m.nextBtn.activeSelf);
            if (e == 1)
            {
                // Eye 0, done in round one, takes no second bag: teaBag[0] stays hidden and
                // extraTea stays.
                m.beginToolDrag(m.tool[3]);
                Drag(m.eye[0], m.onDragTool);
                m.dropTool();
                Assert.False(m.teaBag[0].activeSelf);
                Assert.True(m.extraTea.activeSelf);
            }
            m.beginToolDrag(m.tool[3]);
            Drag(m.eye[e], m.onDragTool);
            m.dropTool();
            Assert.True(m.teaBag[e].activeSelf);
            Assert.False(m.extraTea.activeSelf || Draggable(m.tool[3]));
            // Each bag stays 6 s; the tool is draggable again only after the first eye.
            EngineHost.Run(5.98f);
            Assert.True(m.teaBag[e].activeSelf);
            EngineHost.Run(0.02f);
            Assert.False(m.teaBag[e].activeSelf);
            Assert.Equal(e == 0, Draggable(m.tool[3]));
        }
        Assert.True(m.nextBtn.activeSelf);
        Assert.Equal("finish", LastSound);
    }
}
