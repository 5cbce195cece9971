/*
 * Checks that the menu holds a model's scene request while AR scenes may not load, and carries it
 * out once they may.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void NavigatingLoadsTheModelsArSceneOnlyWhileArScenesMayLoad()
    {
        Host.Open(Scenes.Menu);
        GameObject menu = GameObject.Find("InitialScripts");

        menu.SendMessage("willLoadArScene", "No");
        menu.SendMessage("NavigateSceneModel", "Mitosis");
        Host.Frames(3);
        Assert.DoesNotContain("scene: AR_Mitosis", Engine.Log);

        menu.SendMessage("willLoadArScene", "Yes");
        // One frame for the menu to ask for the scene, and one for the engine to load the pending
        // scene.
        Host.Frames(2);
        Assert.Contains("scene: AR_Mitosis", Engine.Log);
        Assert.NotNull(GameObject.Find("Mitosis_SC").GetComponent<Mitosis_SC>());
    }
}
