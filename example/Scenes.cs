using System;
using System.Collections.Generic;
using System.Reflection;
using GoogleARCore;
using UnityEngine;

// Stands in for the app's Unity scenes: builds the menu scene and each AR scene as its scene file would.
public static class Scenes
{
    public const string Menu = "MainApp";

    // Each AR scene and the controller script it holds.
    public static readonly Dictionary<string, Type> ArScenes = new Dictionary<string, Type>
    {
        { "AR_TMV_Virus", typeof(TMV_Virus_Sc) },
        { "AR_BacterioPhage", typeof(BacterioPhage_Sc) },
        { "AR_IVirus", typeof(IVirus_Sc) },
        { "AR_RSB", typeof(RSB_SC) },
        { "AR_TomatoPlant", typeof(TomatoPlant_SC) },
        { "AR_TomatoRoot", typeof(TomatoRoot_SC) },
        { "AR_TomatoStem", typeof(TomatoStem_SC) },
        { "AR_MangoFruit", typeof(MangoFruit_SC) },
        { "AR_TLeaf", typeof(TomatoLeaf_SC) },
        { "AR_Seed", typeof(Seed_SC) },
        { "AR_Hibiscus", typeof(Hibiscus_SC) },
        { "AR_MonocotPlant", typeof(MonocotPlant_SC) },
        { "AR_MonocotRoot", typeof(MonocotRoot_SC) },
        { "AR_CornSMV", typeof(CornSMV_SC) },
        { "AR_BananaLeaf", typeof(BananaLeaf_SC) },
        { "AR_MSeed", typeof(MSeed_SC) },
        { "AR_Tissue", typeof(Tissue_SC) },
        { "AR_SkeltolMuscle", typeof(SkeltolMuscle_SC) },
        { "AR_SimpleSquamous", typeof(SimpleSquamous_SC) },
        { "AR_PlantCell", typeof(ObjectPlacerController) },
        { "AR_AnimalCell", typeof(AnimalCell_SC) },
        { "AR_EukyorticCell", typeof(EukyorticCell_SC) },
        { "AR_Mitosis", typeof(Mitosis_SC) },
        { "AR_MiosisI", typeof(MiosisI_SC) },
        { "AR_MiosisII", typeof(MeiosisII_SC) },
        { "AR_Xylem", typeof(ObjectPlacerController) },
        { "AR_Translocation", typeof(ObjectPlacerController) },
        { "AR_Symplastic", typeof(Symplastic_SC) },
        { "AR_Stomach", typeof(Stomach_SC) },
        { "AR_Lungs", typeof(Lungs_SC) },
        { "AR_Lympatic", typeof(Lympatic_SC) },
        { "AR_Heart", typeof(Heart_SC) },
        { "AR_Kidney", typeof(Kidney_SC) },
        { "AR_Brain", typeof(Brain_SC) },
        { "AR_Ear", typeof(Ear_SC) },
        { "AR_Eye", typeof(Eye_SC) },
        { "AR_Skin", typeof(Skin_SC) },
        { "AR_TypicalNeuron", typeof(ObjectPlacerController) },
    };

    // Builds the scene of that name; the engine calls it when a script loads a scene.
    public static void Build(string sceneName)
    {
        if (sceneName == Menu)
        {
            new GameObject("InitialScripts").AddComponent<InitialScripts>();
            return;
        }

        Type controllerType = ArScenes[sceneName];
        Session.Reset();

        // The AR camera, about 1.5 m above the floor, looking ahead and down.
        GameObject cameraObject = new GameObject("AR Camera") { tag = "MainCamera" };
        cameraObject.transform.position = new Vector3(0f, 1.5f, 0f);
        cameraObject.transform.LookAt(new Vector3(0f, 0f, 4f), Vector3.up);
        Camera camera = cameraObject.AddComponent<Camera>();

        GameObject planePrefab = Engine.CreatePrefab("TrackedPlane");
        planePrefab.tag = "plane";
        planePrefab.AddComponent<Renderer>();
        planePrefab.AddComponent<MeshFilter>();
        planePrefab.AddComponent<ObjectPlaneVisualizer>();

        // The controller and its fields as the scene fills them; the models' art is a blank placeholder.
        Component controller = new GameObject(controllerType.Name).AddComponent(controllerType);
        foreach (FieldInfo field in controllerType.GetFields())
        {
            if (field.FieldType == typeof(Camera))
            {
                field.SetValue(controller, camera);
            }
            else if (field.Name == "m_trackedPlanePrefab")
            {
                field.SetValue(controller, planePrefab);
            }
            else if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(controller, Engine.CreatePrefab(field.Name));
            }
        }
    }
}
