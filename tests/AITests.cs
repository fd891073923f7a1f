/*
 * Tests the AI and the end of the game. Each test loads a level through Program.Start or
 * Engine.Load, advances it with Engine.Run or Engine.Frame, and reads bases, units and the
 * game-over UI by name. The engine and its scenes are static, shared state, so every test reloads
 * a scene before it acts.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AITests
{
    [Fact]
    public void AnAIPassSendsOnlyFreeTroopsAtTargetsTheyCanTake()
    {
        // The first 3 seconds are the countdown. East, with 30 troops and 10 attackers, should
        // keep 15 after a quarter second. Every AI1 unit should share one target, so the sorted
        // per-target counts are exactly {15}.
        Program.Start("Level1");
        Engine.Run(3);
        Furniture east = Scene.Base("East");
        east.troops = 30;
        east.attackers = 10;
        Engine.Run(0.25f);
        Assert.Equal(15, east.troops);
        Dictionary<Furniture, int> sent = new Dictionary<Furniture, int>();
        foreach (RTSUnit unit in Scene.Units(Identity.AI1))
        {
            sent[unit.furnitureTarget] = sent.GetValueOrDefault(unit.furnitureTarget) + 1;
        }
        List<int> counts = new List<int>(sent.Values);
        counts.Sort();
        Assert.Equal(new int[] { 15 }, counts);
    }

    [Fact]
    public void WithNoInputThePlayerLosesOnceItHasNoBasesAndNoUnits()
    {
        Program.Start("Level1");
        // After 62 seconds with no input the Player should have lost, the game-over UI should
        // show, and the controller should be disabled.
        Engine.Run(62);
        Assert.NotNull(GameObject.Find("GameOverUI"));
        Assert.NotNull(GameObject.Find("LoseUI"));
        Assert.Null(GameObject.Find("VictoryUI"));
        Assert.False(GameObject.Find("MainController").GetComponent<MainController>().enabled);
    }

    [Fact]
    public void ThePlayerWinsOnceEveryAISideHasNoBasesAndNoUnits()
    {
        Program.Start("Level1");
        Scene.Base("East").durability = 1;
        Scene.Base("North").durability = 1;
        Scene.Base("East").troops = 0;
        Scene.Base("North").troops = 0;
        Engine.Run(20);
        Assert.NotNull(GameObject.Find("GameOverUI"));
        Assert.NotNull(GameObject.Find("VictoryUI"));
        Assert.Null(GameObject.Find("LoseUI"));
    }

    [Fact]
    public void NoVictoryShowsAfterALoss()
    {
        // The Player's defeat comes first, so the later AI defeats must not add a victory.
        Program.Start("Level1");
        MainController main = GameObject.Find("MainController").GetComponent<MainController>();
        main.EntityDefeated(Identity.Player);
        main.EntityDefeated(Identity.AI1);
        main.EntityDefeated(Identity.AI2);
        main.EntityDefeated(Identity.AI3);
        Assert.NotNull(GameObject.Find("LoseUI"));
        Assert.Null(GameObject.Find("VictoryUI"));
    }

    [Fact]
    public void AnAIControllerWithoutItsControllerReportsNothing()
    {
        Scenes.Register();
        // Loose is Level1 with AI3's controller reference cleared. After AI1 and AI2 are defeated
        // and one Player unit is destroyed, only Level1 should end in victory.
        Engine.scenes["Loose"] = delegate { Engine.scenes["Level1"](); GameObject.Find("AI AI3").GetComponent<AIController>().controller = null; };
        foreach (string scene in new string[] { "Level1", "Loose" })
        {
            Engine.Load(scene);
            Engine.Run(3);
            MainController main = GameObject.Find("MainController").GetComponent<MainController>();
            main.EntityDefeated(Identity.AI1);
            main.EntityDefeated(Identity.AI2);
            Program.Run("press Move West");
            UnityEngine.Object.Destroy(Scene.Units(Identity.Player)[0].gameObject);
            Engine.Frame();
            Assert.Equal(scene == "Level1", GameObject.Find("VictoryUI") != null);
        }
    }
}
