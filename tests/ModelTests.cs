/*
 * Places the mitosis model with a tap on a found plane, then drives it with the messages the
 * native screens send: switching to its parts, pinch zoom, stepwise growth and deletion. Each test
 * checks the model clone and its parts clone together, finding them by name in the scene.
 */
using UnityEngine;
using Xunit;

// What the native screens do to a placed model.
public class ModelTests
{
    /// <summary>
    /// The fingers start 200 pixels apart and end 400 apart, so a pinch between them gives a ratio
    /// of 2.
    /// </summary>
    private static readonly Vector2[] s_fingersDown = { new Vector2(440f, 600f), new Vector2(640f, 600f) };
    private static readonly Vector2[] s_fingersApart = { new Vector2(340f, 600f), new Vector2(740f, 600f) };

    [Fact]
    public void ShowPartsSwitchesBetweenTheWholeModelAndItsParts()
    {
        GameObject controller = Host.Place("AR_Mitosis", "mitosis");
        GameObject model = Host.Find("mitosis(Clone)");
        GameObject parts = Host.Find("mitosis_parts(Clone)");

        controller.SendMessage("ShowParts", "true");
        Engine.RunFrame();
        Assert.False(model.activeSelf);
        Assert.True(parts.activeSelf);

        controller.SendMessage("ShowParts", "false");
        Engine.RunFrame();
        Assert.True(model.activeSelf);
        Assert.False(parts.activeSelf);
    }

    [Fact]
    public void APinchScalesTheShownCloneByTheRatioOfTheDistancesOnlyWhileZoomIsOn()
    {
        GameObject controller = Host.Place("AR_Mitosis", "mitosis");
        controller.SendMessage("ZoomObject", "Yes");
        Host.Touch(TouchPhase.Began, s_fingersDown);
        Host.Touch(TouchPhase.Moved, s_fingersApart);
        Assert.Equal(2f, Host.Find("mitosis(Clone)").transform.localScale.x, 3);
        // Only the shown clone scales; the parts clone keeps its scale of 1.
        Assert.Equal(1f, Host.Find("mitosis_parts(Clone)").transform.localScale.x, 3);

        controller.SendMessage("ShowParts", "true");
        Host.Touch(TouchPhase.Began, s_fingersDown);
        Host.Touch(TouchPhase.Moved, s_fingersApart);
        // With the parts shown, the same pinch doubles the parts clone, while the model clone
        // keeps the 2 it already had.
        Assert.Equal(2f, Host.Find("mitosis(Clone)").transform.localScale.x, 3);
        Assert.Equal(2f, Host.Find("mitosis_parts(Clone)").transform.localScale.x, 3);

        // With zoom off the fingers going down are a tap, which places the model anew, and their moving does nothing.
        controller.SendMessage("ZoomObject", "No");
        Host.Touch(TouchPhase.Began, s_fingersDown);
        Host.Touch(TouchPhase.Moved, s_fingersApart);
        Assert.Equal(1f, Host.Find("mitosis_parts(Clone)").transform.localScale.x, 3);
    }

    [Fact]
    public void ChangeScaleGrowsBothClonesEachFrameUntilItIsZero()
    {
        GameObject controller = Host.Place("AR_Mitosis", "mitosis");
        controller.SendMessage("ChangeScale", "0.1");
        Host.Frames(2);
        controller.SendMessage("ChangeScale", "0");
        Engine.RunFrame();
        // From a scale of 1, each of the two frames at 0.1 adds 0.1, and the frame after 0 adds
        // nothing, giving 1.2.
        Host.AssertNear(new Vector3(1.2f, 1.2f, 1.2f), Host.Find("mitosis(Clone)").transform.localScale);
        Host.AssertNear(new Vector3(1.2f, 1.2f, 1.2f), Host.Find("mitosis_parts(Clone)").transform.localScale);
    }

    [Fact]
    public void DeleteObjectRemovesBothClonesOnlyOnYes()
    {
        GameObject controller = Host.Place("AR_Mitosis", "mitosis");
        controller.SendMessage("DeleteObject", "No");
        Engine.RunFrame();
        // Clones lists the names in order and leaves out the found plane's clone.
        Assert.Equal(new[] { "mitosis(Clone)", "mitosis_parts(Clone)" }, Host.Clones());

        controller.SendMessage("DeleteObject", "Yes");
        Engine.RunFrame();
        Assert.Empty(Host.Clones());
    }
}
