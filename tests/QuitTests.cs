/*
 * Checks how a scene ends: an ARCore error status logs one toast and quits a short delay later,
 * and the Escape key quits at once in the other scenes.
 */
using System.Linq;
using GoogleARCore;
using UnityEngine;
using Xunit;

public class QuitTests
{
    [Theory]
    [InlineData(SessionStatus.ErrorPermissionNotGranted, "toast: Camera permission is needed to run this application.")]
    [InlineData(SessionStatus.FatalError, "toast: ARCore encountered a problem connecting.  Please start the app again.")]
    public void AnArCoreErrorShowsItsToastOnceThenQuitsHalfASecondLater(SessionStatus status, string toast)
    {
        Host.Open("AR_Mitosis");
        Host.Frames(20);
        Assert.DoesNotContain(Engine.Log, entry => entry.StartsWith("toast") || entry == "quit");

        Session.Status = status;
        // Fourteen frames after the error the toast has been logged exactly once and the app has
        // not quit yet; the quit follows within two more frames.
        Host.Frames(14);
        Assert.Equal(new[] { toast }, Engine.Log.Where(entry => entry.StartsWith("toast")));
        Assert.False(Engine.HasQuit);
        Host.Frames(2);
        Assert.True(Engine.HasQuit);
    }

    [Theory]
    [InlineData("AR_PlantCell")]
    [InlineData("AR_IVirus")]
    [InlineData("AR_TMV_Virus")]
    public void TheBackKeyQuits(string sceneName)
    {
        Host.Open(sceneName);
        Input.PressKey(KeyCode.Escape);
        Engine.RunFrame();
        Assert.True(Engine.HasQuit);
    }
}
