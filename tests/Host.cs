using System.Collections.Generic;
using System.Linq;
using GoogleARCore;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine and the device are static, as on a phone: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the host as the example does: its scenes, the device's touches and planes, the native side's messages.
internal static class Host
{
    // A tap at this pixel meets the floor, and the plane below, at about (0, 0, 2.33).
    public static readonly Vector2 FloorTap = new Vector2(540f, 600f);
    public static readonly Vector3 FloorTapPoint = new Vector3(0f, 0f, 2.33f);

    // Starts the app in that scene and runs its first frame; returns the scene's controller, if it has one.
    public static GameObject Open(string sceneName)
    {
        // The engine's state is static and shared, so every test starts from a reset one.
        Engine.Reset();
        Engine.SceneBuilder = Scenes.Build;
        SceneManager.LoadScene(sceneName);
        Engine.RunFrame();
        // Scenes missing from Scenes.ArScenes, such as the menu, give null here.
        return Scenes.ArScenes.TryGetValue(sceneName, out var controller) ? GameObject.Find(controller.Name) : null;
    }

    // Opens the scene in plane mode with a plane found around the floor tap's point, and runs a frame.
    public static GameObject OpenWithPlane(string sceneName)
    {
        GameObject controller = Open(sceneName);
        // Plane mode is on before the plane is added, and the extra frame lets the controller pick
        // the plane up before any tap.
        controller.SendMessage("EnablePlane", "true");
        Session.AddPlane(new Vector3(0f, 0f, 2f), 2f, 2f);
        Engine.RunFrame();
        return controller;
    }

    // Opens the scene in plane mode and places the model with a tap on the plane.
    public static GameObject Place(string sceneName, string model)
    {
        GameObject controller = OpenWithPlane(sceneName);
        controller.SendMessage("ChangeModel", model);
        Tap(FloorTap);
        return controller;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.RunFrame();
        }
    }

    // Fingers on the screen for one frame.
    public static void Touch(TouchPhase phase, params Vector2[] positions)
    {
        // Every finger gets the same phase. A frame with mixed phases has to go through
        // Input.SetTouches directly.
        Input.SetTouches(positions.Select(p => new Touch { position = p, phase = phase }).ToArray());
        Engine.RunFrame();
    }

    public static void Tap(Vector2 position)
    {
        Touch(TouchPhase.Began, position);
    }

    // The live scene object of that name, or null.
    public static GameObject Find(string name)
    {
        return Engine.SceneObjects.SingleOrDefault(o => o.name == name);
    }

    // The models' clones in the scene, by name.
    public static IEnumerable<string> Clones()
    {
        // Plane objects are clones too, so the tag filter leaves them out. Sorting lets callers
        // compare against a fixed sequence.
        return Engine.SceneObjects.Where(o => o.name.EndsWith("(Clone)") && o.tag != "plane").Select(o => o.name).OrderBy(n => n);
    }

    public static IEnumerable<string> Errors()
    {
        return Engine.Log.Where(entry => entry.StartsWith("error"));
    }

    public static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        Assert.True(Distance(expected, actual) <= tolerance, "expected " + expected + ", was " + actual);
    }

    // Stands at the point, under an Anchor, and faces the camera at its own height.
    public static void AssertPlacedFacingCamera(GameObject model, Vector3 point)
    {
        AssertNear(point, model.transform.position);
        // The placed object must hang under an Anchor, not straight under the scene.
        Assert.NotNull(model.transform.parent.GetComponent<Anchor>());
        Vector3 toCamera = Camera.main.transform.position - model.transform.position;
        // Only the horizontal direction counts. For a camera at (0, y, 0) and a model at (0, 0,
        // 2.33), the model's forward axis must be (0, 0, -1).
        toCamera.y = 0f;
        AssertNear(toCamera * (1f / Distance(toCamera, Vector3.zero)), model.transform.rotation * new Vector3(0f, 0f, 1f));
    }

    private static float Distance(Vector3 a, Vector3 b)
    {
        Vector3 d = a - b;
        return (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
    }
}
