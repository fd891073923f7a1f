/*
 * Drives a level through Program's text commands and checks the text that Program.Show returns.
 * The first test sets input axes and waits, then reads the camera position. The second hovers a
 * button, then sends a pointer-exit straight to that button's EventTrigger to see the hint appear
 * and then go.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class ViewTests
{
    [Fact]
    public void TheAxesPanLevelAndZoomAlongForwardEachStoppingAtItsLimit()
    {
        Program.Start("Level1");
        Program.Run("axis Horizontal 1");
        Program.Run("wait 1");
        Assert.Contains("camera (10, 20, 0)", Program.Show());
        Program.Run("axis Horizontal 0");
        Program.Run("axis Vertical -1");
        Program.Run("wait 1");
        Assert.Contains("camera (10, 20, -5)", Program.Show());
        Program.Run("axis Vertical 0");
        Program.Run("axis Mouse ScrollWheel 1");
        Program.Run("wait 0.5");
        Input.axes.Clear();
        Assert.Contains("camera (10, 10, 5)", Program.Show());
    }

    [Fact]
    public void HoveringAButtonShowsItsHintAndLeavingClearsIt()
    {
        Program.Start("Level1");
        Engine.Frame();
        Program.Run("hover Move West");
        Assert.Contains("hint Send out 5 troops", Program.Show());
        PointerEventData leave = new PointerEventData();
        Program.Panel(Scene.Base("West").gameObject).transform.FindChild("Move").GetComponent<EventTrigger>().OnPointerExit(leave);
        // The trigger must mark the exit event as used.
        Assert.True(leave.used);
        Assert.DoesNotContain("hint", Program.Show());
    }
}
