/*
 * Runs every AR scene's controller through the model names it accepts, using three tables: the
 * names per controller type, the model names whose prefab is named otherwise, and the models
 * placed without a parts clone. Member-data methods turn the scene list and the parts-less table
 * into test rows, each in both plane modes. Every test opens its scene, picks a model by
 * ChangeModel and taps before checking clones, scale, hiding, deletion and logged errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Every scene of the example's table, and every model that its controller's switch (modelname) names.
public class SceneTableTests
{
    private static readonly Dictionary<Type, string> s_models = new Dictionary<Type, string>
    {
        { typeof(TMV_Virus_Sc), "tmvvirus" },
        { typeof(BacterioPhage_Sc), "bacteriophage bacteriophage_cross" },
        { typeof(IVirus_Sc), "influenzavirus" },
        { typeof(RSB_SC), "rodshapedbacterium" },
        { typeof(TomatoPlant_SC), "tomatoplant" },
        { typeof(TomatoRoot_SC), "tomatoroot tomatoroot_mview" },
        { typeof(TomatoStem_SC), "tomatostem tomatostem_mview" },
        { typeof(MangoFruit_SC), "mangofruit mangofruit_cross" },
        { typeof(TomatoLeaf_SC), "tomatoleaf tomatoleaf_mview" },
        { typeof(Seed_SC), "seed seedcross" },
        { typeof(Hibiscus_SC), "hibiscusflower hibiscus_cross" },
        { typeof(MonocotPlant_SC), "monocotplant" },
        { typeof(MonocotRoot_SC), "monocotroot monocotroot_mview" },
        { typeof(CornSMV_SC), "monocotstem_mview" },
        { typeof(BananaLeaf_SC), "monocotleaf monocotleaf_mview" },
        { typeof(MSeed_SC), "monocotseed monocotseed_cross" },
        { typeof(Tissue_SC), "tissue" },
        { typeof(SkeltolMuscle_SC), "skeletolmuscle cardiacmuscle visceralmuscle" },
        { typeof(SimpleSquamous_SC), "simplesquamous simplecuboidal simplecolumnar stratifiedsquamous stratifiedcuboidal stratifiedcolumnar pseudocolumnar transitionaltissue" },
        { typeof(AnimalCell_SC), "animalcell" },
        { typeof(EukyorticCell_SC), "eukaryoticcell" },
        { typeof(Mitosis_SC), "mitosis" },
        { typeof(MiosisI_SC), "meiosis1" },
        { typeof(MeiosisII_SC), "meiosis2" },
        { typeof(Symplastic_SC), "symplastic" },
        { typeof(Stomach_SC), "stomach stomachcross" },
        { typeof(Lungs_SC), "lungs lungscross" },
        { typeof(Lympatic_SC), "lympatic" },
        { typeof(Heart_SC), "heart heart_cross" },
        { typeof(Kidney_SC), "kidney kidney_cross" },
        { typeof(Brain_SC), "brain brain_cross" },
        { typeof(Ear_SC), "ear" },
        { typeof(Eye_SC), "eye" },
        { typeof(Skin_SC), "skin" },
        {
            typeof(ObjectPlacerController),
            "tmvvirus bacteriophage bacteriophage_cross influenzavirus rodshapedbacterium tomatoplant tomatoroot tomatoroot_mview " +
            "tomatostem tomatostem_mview mangofruit mangofruit_cross tomatoleaf tomatoleaf_mview seed seedcross hibiscusflower " +
            "hibiscus_cross monocotplant monocotroot monocotroot_mview monocotstem_mview monocotleaf monocotleaf_mview monocotseed " +
            "monocotseed_cross tissue skeletolmuscle cardiacmuscle visceralmuscle simplesquamous simplecuboidal simplecolumnar " +
            "stratifiedsquamous stratifiedcuboidal stratifiedcolumnar pseudocolumnar transitionaltissue plantcell animalcell " +
            "eukaryoticcell mitosis meiosis1 meiosis2 xylem translocation symplastic stomach stomachcross lungs lungscross lympatic " +
            "heart heart_cross kidney kidney_cross brain brain_cross ear eye skin typicalneuron"
        },
    };

    // Model names whose prefab field is named otherwise.
    private static readonly Dictionary<string, string> s_prefabs = new Dictionary<string, string>
    {
        { "hibiscusflower", "hibiscus" },
        { "rodshapedbacterium", "rodshapedBaterium" },
    };

    // The models that come without a parts prefab, each after a model with parts of the same controller.
    private static readonly (Type controller, string model, string modelBefore)[] s_withoutParts =
    {
        (typeof(MangoFruit_SC), "mangofruit", "mangofruit_cross"),
        (typeof(MSeed_SC), "monocotseed", "monocotseed_cross"),
        (typeof(SkeltolMuscle_SC), "skeletolmuscle", "visceralmuscle"),
        (typeof(SkeltolMuscle_SC), "cardiacmuscle", "visceralmuscle"),
        (typeof(ObjectPlacerController), "mangofruit", "mitosis"),
        (typeof(ObjectPlacerController), "monocotroot", "mitosis"),
        (typeof(ObjectPlacerController), "monocotleaf", "mitosis"),
        (typeof(ObjectPlacerController), "monocotseed", "mitosis"),
        (typeof(ObjectPlacerController), "skeletolmuscle", "mitosis"),
        (typeof(ObjectPlacerController), "cardiacmuscle", "mitosis"),
    };

    /// <summary>
    /// Gives two rows per scene of Scenes.ArScenes, one opened with a plane already found and one
    /// without, so every scene runs in both plane modes.
    /// </summary>
    public static IEnumerable<object[]> ScenesInBothModes()
    {
        return Scenes.ArScenes.Keys.SelectMany(scene => new[] { new object[] { scene, true }, new object[] { scene, false } });
    }

    /// <summary>
    /// Rows carry an index into s_withoutParts rather than the tuple itself, paired with each plane
    /// mode, so its ten entries give twenty rows.
    /// </summary>
    public static IEnumerable<object[]> ModelsWithoutPartsInBothModes()
    {
        return Enumerable.Range(0, s_withoutParts.Length).SelectMany(i => new[] { new object[] { i, true }, new object[] { i, false } });
    }

    [Theory]
    [MemberData(nameof(ScenesInBothModes))]
    public void ATapPlacesACloneOfEachModelsPrefabAndOfItsParts(string sceneName, bool planeMode)
    {
        Type controllerType = Scenes.ArScenes[sceneName];
        GameObject controller = planeMode ? Host.OpenWithPlane(sceneName) : Host.Open(sceneName);
        // Each name is split from the controller's space-separated list and tapped in turn in the
        // same scene, so every tap after the first follows the previous model's placement.
        foreach (string model in s_models[controllerType].Split(' '))
        {
            controller.SendMessage("ChangeModel", model);
            Host.Tap(Host.FloorTap);
            // A name found in s_prefabs uses its field name instead, so hibiscusflower is expected
            // as hibiscus(Clone) and hibiscus_parts(Clone).
            string prefab = s_prefabs.TryGetValue(model, out string field) ? field : model;
            // A model counts as parts-less only when this exact pair of controller and model is
            // listed; for example, mangofruit under MangoFruit_SC expects just mangofruit(Clone).
            bool hasParts = !s_withoutParts.Any(m => m.controller == controllerType && m.model == model);
            // Both the order and the full list are checked, so the model clone must come before
            // its parts clone and no clone of the previous model may remain.
            Assert.Equal(hasParts ? new[] { prefab + "(Clone)", prefab + "_parts(Clone)" } : new[] { prefab + "(Clone)" }, Host.Clones());
        }
    }

    [Theory]
    [MemberData(nameof(ModelsWithoutPartsInBothModes))]
    public void AModelWithoutPartsIsPlacedZoomedScaledHiddenAndDeletedLikeAnyOther(int index, bool planeMode)
    {
        var (controllerType, model, modelBefore) = s_withoutParts[index];
        // Picks the first scene whose controller has this type; First throws if no scene uses it.
        string sceneName = Scenes.ArScenes.First(scene => scene.Value == controllerType).Key;
        GameObject controller = planeMode ? Host.OpenWithPlane(sceneName) : Host.Open(sceneName);
        // A model with parts is placed first, so the switch to the parts-less model starts from a
        // state where a parts clone exists.
        controller.SendMessage("ChangeModel", modelBefore);
        Host.Tap(Host.FloorTap);

        controller.SendMessage("ChangeModel", model);
        Engine.Log.Clear();
        Host.Tap(Host.FloorTap);
        GameObject placed = Host.Find(model + "(Clone)");
        Host.AssertPlacedFacingCamera(placed, Host.FloorTapPoint);
        // Only the new model's clone remains, so placing it removed both clones of the model
        // before.
        Assert.Equal(new[] { model + "(Clone)" }, Host.Clones());

        // With zooming on, two fingers move from 200 to 400 pixels apart; then a 0.5 scale step
        // runs for one frame and is stopped by 0, and the expected end scale is 2.5 on every axis.
        controller.SendMessage("ZoomObject", "Yes");
        Host.Touch(TouchPhase.Began, new Vector2(440f, 600f), new Vector2(640f, 600f));
        Host.Touch(TouchPhase.Moved, new Vector2(340f, 600f), new Vector2(740f, 600f));
        controller.SendMessage("ZoomObject", "No");
        controller.SendMessage("ChangeScale", "0.5");
        Engine.RunFrame();
        controller.SendMessage("ChangeScale", "0");
        Host.AssertNear(new Vector3(2.5f, 2.5f, 2.5f), placed.transform.localScale);

        // Showing parts when there is no parts clone is expected to hide the placed model and to
        // log no error.
        controller.SendMessage("ShowParts", "true");
        Engine.RunFrame();
        Assert.False(placed.activeSelf);
        Assert.Empty(Host.Errors());

        // Deleting takes one frame to leave no clones.
        controller.SendMessage("DeleteObject", "Yes");
        Engine.RunFrame();
        Assert.Empty(Host.Clones());
    }

    [Theory]
    [MemberData(nameof(ScenesInBothModes))]
    public void ScaleStepsWaitForAModelAndAPinchStartsWhenTheSecondFingerLands(string sceneName, bool planeMode)
    {
        Type controllerType = Scenes.ArScenes[sceneName];
        string model = s_models[controllerType].Split(' ')[0];
        GameObject controller = planeMode ? Host.OpenWithPlane(sceneName) : Host.Open(sceneName);
        // A 0.1 scale step is set for one frame while no model exists; the test later expects it
        // to have changed nothing and to log no error.
        controller.SendMessage("ChangeScale", "0.1");
        Engine.RunFrame();
        controller.SendMessage("ChangeModel", model);
        Host.Tap(Host.FloorTap);
        controller.SendMessage("ChangeScale", "0");
        GameObject placed = Host.Find((s_prefabs.TryGetValue(model, out string field) ? field : model) + "(Clone)");
        Assert.NotNull(placed);

        controller.SendMessage("ZoomObject", "Yes");
        // The first finger lands alone; in the next frame it moves while the second finger lands
        // 200 pixels away, and the pinch is expected to start from that distance.
        Host.Touch(TouchPhase.Began, new Vector2(440f, 600f));
        Input.SetTouches(new Touch { position = new Vector2(440f, 600f), phase = TouchPhase.Moved }, new Touch { position = new Vector2(640f, 600f), phase = TouchPhase.Began });
        Engine.RunFrame();
        Host.Touch(TouchPhase.Moved, new Vector2(340f, 600f), new Vector2(740f, 600f));
        // Moving the fingers to 400 pixels apart doubles the distance, and the expected scale of 2
        // matches a pinch measured from the second finger's landing with no earlier scale step
        // applied.
        Assert.Equal(2f, placed.transform.localScale.x, 3);

        // Two frames after deleting, no clone is left and no error has been logged.
        controller.SendMessage("DeleteObject", "Yes");
        Host.Frames(2);
        Assert.Empty(Host.Clones());
        Assert.Empty(Host.Errors());
    }
}
