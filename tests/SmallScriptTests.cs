/*
 * Exercises small Unity scene scripts through a test scene helper and a simulated engine clock.
 * Each test resets the scene, creates the script, wires its references while the object is still
 * inactive, then activates it. It then advances time in seconds or in single frames and checks
 * transforms, active flags, shown sprites or the last sound played. The static helpers build
 * hidden objects and sprite sets with telling names, and record which sprites an image shows over
 * time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SmallScriptTests
{
    [Fact]
    public void HomeTitlePopsInAfterAThirdOfASecondThenBobsAroundItsStartHeight()
    {
        SceneKit.New();
        HomeManager home = SceneKit.Script<HomeManager>();
        home.Title = SceneKit.Ui("Title", null, 0f, 3f);
        home.gameObject.SetActive(true);
        // 0.28 s is still short of a third of a second, so the title must not have started to
        // scale in yet.
        EngineHost.Run(0.28f);
        Assert.Equal(0f, home.Title.transform.localScale.x);
        // By 0.88 s in total, the pop-in has finished and the title is at full scale.
        EngineHost.Run(0.6f);
        Assert.Equal(Vector3.one, home.Title.transform.localScale);
        float min = 9f, max = -9f;
        // Over 160 frames the lowest y must land in 2.5–2.6 and the highest in 3.4–3.5, which is a
        // swing of about half a unit either side of 3.
        for (int i = 0; i < 160; i++)
        {
            EngineHost.Frame();
            min = System.Math.Min(min, home.Title.transform.position.y);
            max = System.Math.Max(max, home.Title.transform.position.y);
        }
        Assert.InRange(min, 2.5f, 2.6f);
        Assert.InRange(max, 3.4f, 3.5f);
    }

    [Fact]
    public void LevelEndShowsNextAndTheAdAndMoreButtonsWhereSetWithTheFinishSound()
    {
        foreach (bool set in new[] { false, true })
        {
            SceneKit.New();
            PoolCleanup pool = SceneKit.Script<PoolCleanup>();
            // Both objects exist in both passes, so in the unset pass the test can check that
            // LevelEnd leaves them hidden.
            GameObject ad = Hidden("AD"), more = Hidden("more");
            pool.nextBtn = Hidden("next");
            if (set) { pool.AD = ad; pool.moreBtn = more; }
            pool.gameObject.SetActive(true);
            EngineHost.Frame();
            pool.LevelEnd();
            Assert.True(pool.nextBtn.activeSelf);
            Assert.Equal(set, ad.activeSelf);
            Assert.Equal(set, more.activeSelf);
            Assert.Equal("finish", SceneKit.LastSound);
        }
    }

    [Fact]
    public void EyeTakesItsSetAndPlaceBlinksFramesThenHidesAndStopsWhenDisabled()
    {
        SceneKit.New();
        EyeBlinkControl eye = SceneKit.Script<EyeBlinkControl>();
        eye.isScriptControl = true;
        eye.myId = 2;
        eye.myPos = SceneKit.Uis("pos", 3);
        eye.sprs1 = Set(1); eye.sprs2 = Set(2); eye.sprs3 = Set(3); eye.sprs4 = Set(4);
        Image img = eye.GetComponent<Image>();
        // With the image disabled first, the recorded sequence starts with "-", the hidden state,
        // before any blink.
        img.enabled = false;
        eye.gameObject.SetActive(true);
        EngineHost.Frame();
        Assert.Equal(eye.myPos[2].transform.position, eye.transform.position);
        // myId 2 selects myPos[2] and the third set, sprs3. The eye opens through s30–s32, closes
        // back, then hides again.
        Assert.Equal(new[] { "-", "s30", "s31", "s32", "s31", "s30", "-" }, Seen(img, 180));
        eye.enabled = false;
        // Once the script is disabled, 250 frames show only the hidden state, so no further blink
        // starts.
        Assert.Equal(new[] { "-" }, Seen(img, 250));
    }

    [Fact]
    public void MoreClickOpensThePanelOnlyWhenAMoreGamesManagerIsInTheScene()
    {
        foreach (bool present in new[] { true, false })
        {
            SceneKit.New();
            GameObject panel = Hidden("panel");
            if (present) { new GameObject("MoreGamesManager").AddComponent<MoreGamesManager>().panel = panel; }
            MoreButtonClick more = SceneKit.Script<MoreButtonClick>();
            more.gameObject.SetActive(true);
            EngineHost.Frame();
            more.OnPointerClick(new UnityEngine.EventSystems.PointerEventData());
            Assert.Equal(present, panel.activeSelf);
        }
    }

    /// <summary>
    /// Starting inactive lets a test tell when a script activates the object.
    /// </summary>
    static GameObject Hidden(string name)
    {
        GameObject obj = new GameObject(name);
        obj.SetActive(false);
        return obj;
    }

    static Sprite[] Set(int k)
    {
        // The names encode set and frame: Set(3) yields s30, s31, s32.
        return new[] { SceneKit.Blank(name: "s" + k + "0"), SceneKit.Blank(name: "s" + k + "1"), SceneKit.Blank(name: "s" + k + "2") };
    }

    /// <summary>
    /// Samples the image once before each frame, writing "-" while it is disabled. A state is added
    /// only when it differs from the previous one, so a sprite held for many frames appears once.
    /// </summary>
    static List<string> Seen(Image img, int frames)
    {
        List<string> seen = new List<string>();
        for (int i = 0; i < frames; i++)
        {
            string now = img.enabled ? img.sprite.name : "-";
            if (seen.Count == 0 || seen[seen.Count - 1] != now) { seen.Add(now); }
            EngineHost.Frame();
        }
        return seen;
    }
}
