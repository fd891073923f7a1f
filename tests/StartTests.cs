/*
 * Checks how a level starts: the 3-2-1-0 countdown, a start at once without a UI canvas or with a
 * disabled MainController, and owned bases that trade durability for troops until they are
 * destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void CountdownShowsTwoOneZeroASecondApartThenStartsTheGame()
    {
        Program.Start("Level1");
        Text countdown = GameObject.Find("Countdown").GetComponent<Text>();
        // Just under one second still shows 3, and one more frame turns it to 2. At 0 the
        // countdown object is destroyed, though its text can still be read through the reference.
        // West gains its first troop a second later.
        Engine.Run(1 - Time.deltaTime);
        Assert.Equal("3", countdown.text);
        Engine.Frame();
        Assert.Equal("2", countdown.text);
        Engine.Run(1);
        Assert.Equal("1", countdown.text);
        Assert.Equal(10, Scene.Base("West").troops);
        Engine.Run(1);
        Assert.Equal("0", countdown.text);
        Assert.True(countdown == null);
        Engine.Run(1);
        Assert.Equal(11, Scene.Base("West").troops);
    }

    [Fact]
    public void WithoutUICanvasTheGameStartsAtOnceAndADisabledControllerSkipsTheCountdown()
    {
        int started = 0;
        MainController.GameStartDelegate count = delegate { started++; };
        Scenes.Register();
        // Bare renames UICanvas so that no object has that name, and OnGameStart fires on the
        // first frame. Quiet disables the controller, which sets skipCountdown. No Countdown
        // appears in either scene.
        Engine.scenes["Bare"] = delegate { Engine.scenes["Level1"](); GameObject.Find("UICanvas").name = "Canvas"; };
        Engine.scenes["Quiet"] = delegate { Engine.scenes["Level1"](); GameObject.Find("MainController").GetComponent<MainController>().enabled = false; };
        Engine.Load("Bare");
        MainController.OnGameStart += count;
        Engine.Frame();
        MainController.OnGameStart -= count;
        Assert.Equal(1, started);
        Assert.Null(GameObject.Find("Countdown"));

        Engine.Load("Quiet");
        Engine.Frame();
        Assert.True(MainController.skipCountdown);
        Assert.Null(GameObject.Find("Countdown"));
        Engine.Run(1);
        Assert.Equal(11, Scene.Base("West").troops);
        Assert.Equal(10, Scene.Base("Center").troops);
    }

    [Fact]
    public void OwnedBasesTurnDurabilityIntoTroopsAndReleaseThemAllAtZero()
    {
        Program.Start("Level1");
        Engine.Run(3);
        Furniture west = Scene.Base("West");
        FurnitureUI panel = Program.Panel(west.gameObject);
        Engine.Run(1);
        Assert.Equal(11, west.troops);
        Assert.Equal(59, west.durability);
        Assert.Equal("11", panel.label.text);
        Assert.Equal(59f, panel.furnitureHealth.value);
        Assert.Equal(60, Scene.Base("Center").durability);

        int destroyed = 0;
        Furniture.OnFurnitureDestroyedDelegate seen = delegate (Furniture building) { destroyed += building == west ? 1 : 0; };
        Furniture.OnFurnitureDestroyed += seen;
        // Each second an owned base trades 1 durability for 1 troop. At durability 1, the next
        // second brings West to 0 and releases all 12 of its troops as units. The Particle object
        // lasts between 1.9 and 2.1 seconds.
        west.durability = 1;
        Engine.Run(1);
        Furniture.OnFurnitureDestroyed -= seen;
        Assert.Equal(1, destroyed);
        Assert.Equal(12, Scene.Units(Identity.Player).Count);
        Assert.True(west == null);
        Assert.True(panel == null);
        GameObject particle = GameObject.Find("Particle");
        Engine.Run(1.9f);
        Assert.False(particle == null);
        Engine.Run(0.2f);
        Assert.True(particle == null);
    }
}
