using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void PanelsFollowTheirBasesAndTheirButtonsReleaseAndQueueTroops()
    {
        Scene.Calm();
        Furniture west = Scene.Base("West");
        RectTransform place = (RectTransform)Program.Panel(west.gameObject).transform;
        Assert.Equal(160, place.anchoredPosition.x, 3);
        Assert.Equal(210, place.anchoredPosition.y, 3);
        Program.Run("press Move West");
        Assert.Equal(5, west.troops);
        Assert.Equal(5, Scene.Units(Identity.Player).Count);
        Assert.Equal(IdentityColors.FromIdentity(Identity.Player), Scene.Units(Identity.Player)[0].gameObject.GetComponentsInChildren<Renderer>(true)[0].material.color);
        west.troops = 3;
        Program.Run("press Move West");
        Assert.Equal(0, west.troops);
        Assert.Equal(8, Scene.Units(Identity.Player).Count);
        System.Reflection.FieldInfo queue = typeof(Furniture).GetField("queue", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        int queued = (int)queue.GetValue(west);
        Program.Run("press New West");
        Assert.True((int)queue.GetValue(west) > queued);
    }

    [Fact]
    public void ClicksSelectOnePlayerEntityAndADragThePlayersUnitsInside()
    {
        Scene.Calm();
        FurnitureUI west = Program.Panel(Scene.Base("West").gameObject);
        Program.Run("click 160 210");
        Assert.True(west.selectedUI.activeSelf);
        Program.Run("click 640 390");
        Assert.False(west.selectedUI.activeSelf);
        Assert.Empty(RTSEntity.GetSelected());

        Program.Run("press Move West");
        Scene.Base("East").UngarrisonUnit().transform.position = new Vector3(-15, 0, -5);
        Scene.Base("West").UngarrisonUnit().transform.position = new Vector3(0, 0, 0);
        Program.Run("drag 120 170 200 250");
        Assert.Equal(5, RTSEntity.GetSelectedOfType<RTSUnit>().Count);
        Assert.Equal(5, RTSEntity.GetSelected().Count);
        Program.Run("click 300 100");
        Assert.Empty(RTSEntity.GetSelected());
        Program.Run("drag 120 170 200 250");
        Program.Run("key Escape");
        Assert.Empty(RTSEntity.GetSelected());
    }

    [Fact]
    public void RightClicksSendTheSelectedUnitsToTheGroundOrABaseWithTheWalkSound()
    {
        Scene.Calm();
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Program.Run("press Move West");
        Program.Run("rclick 400 100");
        Engine.Run(5);
        Assert.Equal(new Vector3(-16, 0, -6), Scene.Units(Identity.Player)[0].transform.position);
        Assert.DoesNotContain("sound", output.ToString());

        Program.Run("drag 120 170 200 250");
        Program.Run("rclick 400 100");
        Assert.Contains("sound: walk", output.ToString());
        Engine.Run(5);
        Assert.True(Vector3.Distance(new Vector3(0, 0, -40 / 3f), Scene.Units(Identity.Player)[4].transform.position) < 0.01f);
        Program.Run("rclick 400 300");
        Assert.Equal(2, output.ToString().Split("sound: walk").Length - 1);
        Assert.True(Scene.Units(Identity.Player)[0].furnitureTarget == Scene.Base("Center"));
    }

    [Fact]
    public void UnitsReinforceTheirOwnBaseAndCaptureOthers()
    {
        Scene.Calm();
        Furniture west = Scene.Base("West");
        Furniture center = Scene.Base("Center");
        west.troops = 25;
        Program.Run("press Move West");
        Program.Run("drag 120 170 200 250");
        Program.Run("rclick 160 210");
        Assert.Equal(25, west.troops);

        int changes = 0;
        Furniture.OnChangeOwnerDelegate seen = delegate (Furniture building, Identity oldOwner) { changes += oldOwner == Identity.None ? 1 : 0; };
        Furniture.OnChangeOwner += seen;
        Program.Run("press Move West");
        Program.Run("press Move West");
        Program.Run("press Move West");
        Program.Run("drag 120 170 200 250");
        Program.Run("rclick 400 300");
        Engine.Run(4);
        Assert.Equal(Identity.None, center.owner);
        Engine.Run(1);
        Furniture.OnChangeOwner -= seen;
        Assert.Equal(1, changes);
        Assert.Equal(Identity.Player, center.owner);
        Assert.Equal(IdentityColors.FromIdentity(Identity.Player), Program.Panel(center.gameObject).furnitureHealth.fillRect.GetComponent<UnityEngine.UI.Image>().color);
        Assert.Equal(5, center.troops);
        Engine.Run(1);
        Assert.Equal(6, center.troops);
    }

    [Fact]
    public void SelectionKeepsOutOtherSidesAndRepeats()
    {
        Scene.Calm();
        Furniture west = Scene.Base("West");
        west.Select();
        west.Select();
        Scene.Base("East").Select();
        RTSUnit unit = west.UngarrisonUnit();
        unit.Select();
        Assert.Equal(2, RTSEntity.GetSelected().Count);
        RTSEntity.UnselectAll();
        Assert.Empty(RTSEntity.GetSelected());
        Assert.False(west.selected || unit.selected);
    }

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
        Assert.Equal(2, center.attackers);
        second.SetTarget(west);
        Assert.Equal(1, center.attackers);
        Assert.Equal(1, west.reinforcements);
        UnityEngine.Object.Destroy(first.gameObject);
        Engine.Frame();
        Assert.Equal(0, center.attackers);
        Assert.Equal(0, west.reinforcements);
        Assert.Equal(9, west.troops);
    }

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
