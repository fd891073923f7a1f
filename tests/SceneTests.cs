/*
 * Checks scene flow: the Menu battle, its Play and Exit buttons, the Next, Menu and Retry buttons
 * after a game ends, and that loading a new scene clears the static events.
 */
using UnityEngine;
using Xunit;

public class SceneTests
{
    /// <summary>
    /// The menu battle has no countdown, so West has 14 troops after one second rather than the 11
    /// a level shows. Engine.quit is reset because it is static and would carry into later tests.
    /// </summary>
    [Fact]
    public void TheMenuBattleStartsAtOncePlayOpensALevelAndExitQuits()
    {
        Program.Start("Menu");
        Assert.Null(GameObject.Find("Countdown"));
        Program.Run("wait 1");
        Assert.Equal(14, Scene.Base("West").troops);
        Program.Run("click 400 345");
        Assert.StartsWith("Level", Engine.activeScene);
        Assert.NotNull(GameObject.Find("Countdown"));
        Program.Start("Menu");
        Program.Run("click 400 255");
        Assert.True(Engine.quit);
        Engine.quit = false;
    }

    [Fact]
    public void NextOpensTheOtherLevelMenuLoadsAtOnceAndRetryWhenPressed()
    {
        Program.Start("Level1");
        MainController main;
        foreach (string next in new string[] { "Level2", "Level1" })
        {
            main = GameObject.Find("MainController").GetComponent<MainController>();
            main.EntityDefeated(Identity.AI1);
            main.EntityDefeated(Identity.AI2);
            main.EntityDefeated(Identity.AI3);
            Program.Run("press Next");
            Assert.Equal(next, Engine.activeScene);
        }
        main = GameObject.Find("MainController").GetComponent<MainController>();
        main.EntityDefeated(Identity.Player);
        Program.Run("press Menu");
        Assert.Equal("Menu", Engine.activeScene);

        // A second after the loss the old controller still exists, and it compares equal to null
        // once Retry reloads Level2. The 4 seconds that follow cover the 3-second countdown and
        // one second of growth.
        Program.Start("Level2");
        main = GameObject.Find("MainController").GetComponent<MainController>();
        main.EntityDefeated(Identity.Player);
        Program.Run("wait 1");
        Assert.True(main != null);
        Program.Run("press Retry");
        Assert.Equal("Level2", Engine.activeScene);
        Assert.True(main == null);
        Program.Run("wait 4");
        Assert.Contains("base South  Player  troops 11  health 59", Program.Show());
    }

    [Fact]
    public void ASceneChangeLeavesNoSubscriberOfTheOldScene()
    {
        Program.Start("Level1");
        Program.Run("wait 4");
        Program.Run("press Move West");
        Engine.Load("Level2");
        Assert.Null(MainController.OnGameStart);
        Assert.Null(Furniture.OnChangeOwner);
        Assert.Null(Furniture.OnFurnitureDestroyed);
        Assert.Null(RTSUnit.OnUnitCreated);
        Assert.Null(RTSUnit.OnUnitDestroyed);
    }
}
