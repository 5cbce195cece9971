/*
 * Drives an AR scene's controller by named messages, adds planes to a test session, runs frames
 * and taps the screen, then checks where clones land and which plane objects are drawn. Each test
 * sends EnablePlane and ChangeModel before any tap, since the outcome of a tap depends on both
 * settings.
 */
using System.Linq;
using GoogleARCore;
using UnityEngine;
using Xunit;

public class PlacementTests
{
    [Fact]
    public void ATapOnAFoundPlanePlacesTheModelThereFacingTheCamera()
    {
        GameObject controller = Host.Open("AR_Mitosis");
        controller.SendMessage("EnablePlane", "true");
        controller.SendMessage("ChangeModel", "mitosis");
        // A table top that the tap meets at (0, 0.5, 1.55), and a plane out of the way.
        Session.AddPlane(new Vector3(0f, 0.5f, 1.5f), 1f, 1f);
        Session.AddPlane(new Vector3(3f, 0f, 5f), 1f, 1f);
        Engine.RunFrame();
        // One frame is enough for the controller to give each found plane its own tagged child
        // with a visualizer, so the two added planes give a count of two.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("plane")
            .Count(p => p.transform.parent == controller.transform && p.GetComponent<ObjectPlaneVisualizer>() != null));

        // This point is expected to meet neither plane, and a tap that misses places nothing.
        Host.Tap(new Vector2(540f, 1500f));
        Assert.Empty(Host.Clones());

        Host.Tap(Host.FloorTap);
        GameObject model = Host.Find("mitosis(Clone)");
        GameObject parts = Host.Find("mitosis_parts(Clone)");
        Host.AssertPlacedFacingCamera(model, new Vector3(0f, 0.5f, 1.55f));
        Host.AssertPlacedFacingCamera(parts, new Vector3(0f, 0.5f, 1.55f));
        // Both clones land at the same point, but only the model is shown while the parts clone
        // stays inactive.
        Assert.True(model.activeSelf);
        Assert.False(parts.activeSelf);
    }

    [Fact]
    public void WithoutPlaneDetectionATapPlacesTheModelOnTheFloorAndHidesThePlanes()
    {
        GameObject controller = Host.OpenWithPlane("AR_Mitosis");
        GameObject plane = GameObject.FindGameObjectsWithTag("plane").Single();

        // Turning plane detection off is expected to hide the plane that was already found, both
        // its renderer and its visualizer.
        controller.SendMessage("EnablePlane", "false");
        controller.SendMessage("ChangeModel", "mitosis");
        // The middle of the screen looks at the floor 4 m ahead, past the plane.
        Host.Tap(new Vector2(540f, 960f));
        Host.AssertPlacedFacingCamera(Host.Find("mitosis(Clone)"), new Vector3(0f, 0f, 4f));
        Host.AssertPlacedFacingCamera(Host.Find("mitosis_parts(Clone)"), new Vector3(0f, 0f, 4f));
        Assert.False(plane.GetComponent<Renderer>().enabled);
        Assert.False(plane.GetComponent<ObjectPlaneVisualizer>().enabled);
    }

    [Fact]
    public void EachFoundPlaneShowsItsOutlineUntilItIsNoLongerTracked()
    {
        GameObject controller = Host.Open("AR_Mitosis");
        controller.SendMessage("EnablePlane", "true");
        TrackedPlane found = Session.AddPlane(new Vector3(1f, 0.25f, 3f), 2f, 1f);
        // The controller makes the plane's object; its visualizer draws from the next frame on.
        Host.Frames(2);
        GameObject plane = GameObject.FindGameObjectsWithTag("plane").Single();
        Assert.Same(controller.transform, plane.transform.parent);
        Assert.True(plane.GetComponent<Renderer>().enabled);
        // A plane centred at (1, 0.25, 3) with size 2 by 1 spans x from 0 to 2 and z from 2.5 to
        // 3.5 at height 0.25, which gives these four corners.
        Vector3[] outline = { new Vector3(0f, 0.25f, 2.5f), new Vector3(2f, 0.25f, 2.5f), new Vector3(2f, 0.25f, 3.5f), new Vector3(0f, 0.25f, 3.5f) };
        // Both sides are sorted by their text, so the check ignores the order in which the mesh
        // lists its vertices.
        Assert.Equal(outline.OrderBy(v => v.ToString()), plane.GetComponent<MeshFilter>().mesh.vertices.OrderBy(v => v.ToString()));

        found.TrackingState = TrackingState.Stopped;
        Engine.RunFrame();
        Assert.False(plane.GetComponent<Renderer>().enabled);
    }
}
