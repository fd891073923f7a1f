/*
 * Drives the player's input through Program.Run commands (press a panel button, click, drag,
 * right-click, key) in the Calm scene. It checks the text from Program.Show, the selection list,
 * unit targets and base counters. Screen point 160,210 is where Show places West's base, and the
 * drag from 120,170 to 200,250 boxes it.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    /// <summary>
    /// Move West releases 5 of West's 10 troops. With only 3 left, the next press releases all 3,
    /// for 8 units. The queue field is read through reflection because it is not public.
    /// </summary>
    [Fact]
    public void PanelsFollowTheirBasesAndTheirButtonsReleaseAndQueueTroops()
    {
        Scene.Calm();
        Furniture west = Scene.Base("West");
        Program.Run("press Move West");
        Assert.Contains("base West  Player  troops 5  health 60  at (160,210)", Program.Show());
        Assert.Contains("units Player 5 ", Program.Show());
        Assert.Equal(IdentityColors.FromIdentity(Identity.Player), Scene.Units(Identity.Player)[0].gameObject.GetComponentsInChildren<Renderer>(true)[0].material.color);
        west.troops = 3;
        Program.Run("press Move West");
        Assert.Contains("units Player 8 ", Program.Show());
        FieldInfo queue = typeof(Furniture).GetField("queue", BindingFlags.NonPublic | BindingFlags.Instance);
        int queued = (int)queue.GetValue(west);
        Program.Run("press New West");
        Assert.True((int)queue.GetValue(west) > queued);
    }

    /// <summary>
    /// There are six Player units, but the one moved to the origin stays outside the box, so 5 are
    /// selected. The AI1 unit is never taken. A click on empty ground clears the selection, and so
    /// does Escape.
    /// </summary>
    [Fact]
    public void ClicksSelectOnePlayerEntityAndADragThePlayersUnitsInside()
    {
        Scene.Calm();
        Program.Run("click 160 210");
        Assert.Contains("(160,210)  selected", Program.Show());
        Program.Run("click 640 390");
        Assert.Empty(RTSEntity.GetSelected());
        Program.Run("press Move West");
        Scene.Base("East").UngarrisonUnit().transform.position = new Vector3(-15, 0, -5);
        Scene.Base("West").UngarrisonUnit().transform.position = new Vector3(0, 0, 0);
        Program.Run("drag 120 170 200 250");
        Assert.Contains("units Player 6 (5 selected)", Program.Show());
        Assert.Contains("units AI1 1 (0 selected)", Program.Show());
        Program.Run("click 300 100");
        Assert.Empty(RTSEntity.GetSelected());
        Program.Run("drag 120 170 200 250");
        Program.Run("key Escape");
        Assert.Empty(RTSEntity.GetSelected());
    }

    /// <summary>
    /// A right-click with nothing selected moves no one. Splitting the output on the walk sound
    /// gives 3 pieces, so the sound played twice, once for each right-click that had units
    /// selected.
    /// </summary>
    [Fact]
    public void RightClicksSendTheSelectedUnitsToTheGroundOrABaseWithTheWalkSound()
    {
        Scene.Calm();
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Program.Run("press Move West");
        Program.Run("rclick 400 100");
        Engine.Run(5);
        Assert.Contains("units Player 5 (0 selected) (160,210)", Program.Show());
        Program.Run("drag 120 170 200 250");
        Program.Run("rclick 400 100");
        Engine.Run(5);
        Assert.Contains("units Player 5 (5 selected) (400,100)", Program.Show());
        Program.Run("rclick 400 300");
        Assert.Equal(3, output.ToString().Split("sound: walk").Length);
        Assert.True(Scene.Units(Identity.Player)[0].furnitureTarget == Scene.Base("Center"));
    }

    /// <summary>
    /// Five units sent back to West raise it from 20 to 25 again. Then 15 units take Center: the
    /// owner changes exactly once, 5 troops remain, and a second later the base has grown to 6.
    /// </summary>
    [Fact]
    public void UnitsReinforceTheirOwnBaseAndCaptureOthers()
    {
        Scene.Calm();
        Scene.Base("West").troops = 25;
        Program.Run("press Move West");
        Program.Run("drag 120 170 200 250");
        Program.Run("rclick 160 210");
        Assert.Contains("base West  Player  troops 25", Program.Show());

        int changes = 0;
        Furniture.OnChangeOwnerDelegate seen = delegate { changes++; };
        Furniture.OnChangeOwner += seen;
        Program.Run("press Move West");
        Program.Run("press Move West");
        Program.Run("press Move West");
        Program.Run("drag 120 170 200 250");
        Program.Run("rclick 400 300");
        Engine.Run(5);
        Furniture.OnChangeOwner -= seen;
        Assert.Equal(1, changes);
        Assert.Contains("base Center  Player  troops 5", Program.Show());
        Assert.Equal(IdentityColors.FromIdentity(Identity.Player), Program.Panel(Scene.Base("Center").gameObject).furnitureHealth.fillRect.GetComponent<UnityEngine.UI.Image>().color);
        Engine.Run(1);
        Assert.Contains("base Center  Player  troops 6", Program.Show());
    }

    /// <summary>
    /// Selecting West twice counts once and East, which belongs to another side, is not added. The
    /// released unit adds one, for 2.
    /// </summary>
    [Fact]
    public void SelectionKeepsOutOtherSidesAndRepeats()
    {
        Scene.Calm();
        Furniture west = Scene.Base("West");
        west.Select();
        west.Select();
        Scene.Base("East").Select();
        west.UngarrisonUnit().Select();
        Assert.Equal(2, RTSEntity.GetSelected().Count);
        RTSEntity.UnselectAll();
        Assert.Empty(RTSEntity.GetSelected());
        Assert.False(west.selected);
    }

    /// <summary>
    /// Switching the second unit to West takes it off Center's attacker count. Destroying the first
    /// unit drops Center's count, and the second rejoins West within the frame, giving 10 − 2 + 1 =
    /// 9 troops.
    /// </summary>
    [Fact]
    public void TargetCountsFallBackWhenTheTargetChangesTheUnitArrivesOrDies()
    {
        Scene.Calm();
        Furniture west = Scene.Base("West");
        Furniture center = Scene.Base("Center");
        RTSUnit first = west.UngarrisonUnit();
        RTSUnit second = west.UngarrisonUnit();
        first.SetTarget(center);
        second.SetTarget(center);
        second.SetTarget(west);
        Assert.Equal(1, center.attackers);
        Assert.Equal(1, west.reinforcements);
        UnityEngine.Object.Destroy(first.gameObject);
        Engine.Frame();
        Assert.Equal(0, center.attackers);
        Assert.Equal(0, west.reinforcements);
        Assert.Equal(9, west.troops);
    }

    /// <summary>
    /// Two of the five arriving East units cancel Center's 2 troops, and the capture turns the
    /// other 3 into AI1 troops.
    /// </summary>
    [Fact]
    public void ACaptureTurnsTheSurplusAttackersIntoTheNewOwnersTroops()
    {
        Scene.Calm();
        Furniture center = Scene.Base("Center");
        center.troops = 2;
        int i;
        for (i = 0; i < 5; i++)
        {
            center.GarrisonUnit(Scene.Base("East").UngarrisonUnit());
        }
        Assert.Equal(Identity.AI1, center.owner);
        Assert.Equal(3, center.troops);
    }
}
