/*
 * Drives MenuManager through one level load: enabling it clears CommonManager.isPaid, and
 * LoadLevel(1) plays the click sound and at once stops the first button taking raycasts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LoadLevelPlaysTheClickLocksTheButtonsAndLoadsTheLevelHalfASecondLater()
    {
        SceneKit.New();
        CommonManager.isPaid = true;
        MenuManager menu = SceneKit.Script<MenuManager>();
        menu.levelNames = new[] { "Shop", "Donut" };
        menu.Btns = SceneKit.Uis("level", 2);
        menu.gameObject.SetActive(true);
        EngineHost.Frame();
        Assert.False(CommonManager.isPaid);

        menu.LoadLevel(1);
        Assert.Equal("click", SceneKit.LastSound);
        Assert.False(SceneKit.Draggable(menu.Btns[0]));
        // At 0.4 s no scene is active yet; the next 0.2 s crosses the 0.5 s delay, and "Donut",
        // levelNames[1], becomes active.
        EngineHost.Run(0.4f);
        Assert.Equal(string.Empty, SceneManager.GetActiveScene().name);
        EngineHost.Run(0.2f);
        Assert.Equal("Donut", SceneManager.GetActiveScene().name);
    }
}
