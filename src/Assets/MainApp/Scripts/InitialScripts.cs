/*
 * Switches to an AR scene chosen by a model name. NavigateSceneModel stores the name and
 * willLoadArScene allows or blocks loading. Update checks both on every frame and, when loading is
 * allowed and the name matches one of the listed display names, loads the matching scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitialScripts : MonoBehaviour
{
    /// <summary>
    /// Display name matched exactly, including case and punctuation, against the cases in Update;
    /// an empty or unknown name loads nothing.
    /// </summary>
    string loadModelName = string.Empty;
    /// <summary>
    /// Starts true, so a name stored before any willLoadArScene call loads right away.
    /// </summary>
    bool isLoadScene = true;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // When loading is blocked the switch tests an empty string, which no case matches. While a
        // name stays set and loading is allowed, LoadScene is called again on each frame until the
        // scene change takes effect.
        switch (isLoadScene ? loadModelName : string.Empty)
        {
            case "TMV virus":
                SceneManager.LoadScene("AR_TMV_Virus");
                break;
            case "Bacteriophage":
                SceneManager.LoadScene("AR_BacterioPhage");
                break;
            case "Influenza virus":
                SceneManager.LoadScene("AR_IVirus");
                break;
            case "Rod shaped bacterium":
                SceneManager.LoadScene("AR_RSB");
                break;
            case "Tomato flowering plant":
                SceneManager.LoadScene("AR_TomatoPlant");
                break;
            case "Tomato root":
                SceneManager.LoadScene("AR_TomatoRoot");
                break;
            case "Tomato stem":
                SceneManager.LoadScene("AR_TomatoStem");
                break;
            case "Mango fruit":
                SceneManager.LoadScene("AR_MangoFruit");
                break;
            case "Tomato leaf":
                SceneManager.LoadScene("AR_TLeaf");
                break;
            case "Seed":
                SceneManager.LoadScene("AR_Seed");
                break;
            case "Hibiscus flower":
                SceneManager.LoadScene("AR_Hibiscus");
                break;
            case "Corn flowering plant":
                SceneManager.LoadScene("AR_MonocotPlant");
                break;
            case "Corn root":
                SceneManager.LoadScene("AR_MonocotRoot");
                break;
            case "Corn stem microscopic view":
                SceneManager.LoadScene("AR_CornSMV");
                break;
            case "Banana leaf":
                SceneManager.LoadScene("AR_BananaLeaf");
                break;
            // Matching is exact, so "Corn Seed" and "Seed" reach different scenes.
            case "Corn Seed":
                SceneManager.LoadScene("AR_MSeed");
                break;
            case "Connective tissue and blood":
                SceneManager.LoadScene("AR_Tissue");
                break;
            case "Skeletal muscle":
                SceneManager.LoadScene("AR_SkeltolMuscle");
                break;
            case "Simple squamous":
                SceneManager.LoadScene("AR_SimpleSquamous");
                break;
            case "Plant cell":
                SceneManager.LoadScene("AR_PlantCell");
                break;
            case "Animal cell":
                SceneManager.LoadScene("AR_AnimalCell");
                break;
            case "Eukaryotic cell":
                SceneManager.LoadScene("AR_EukyorticCell");
                break;
            case "Mitosis":
                SceneManager.LoadScene("AR_Mitosis");
                break;
            case "Meiosis I":
                SceneManager.LoadScene("AR_MiosisI");
                break;
            case "Meiosis II":
                SceneManager.LoadScene("AR_MiosisII");
                break;
            case "Xylem, Phloem, Cambium":
                SceneManager.LoadScene("AR_Xylem");
                break;
            case "Translocation":
                SceneManager.LoadScene("AR_Translocation");
                break;
            case "Symplastic and Apoplastic":
                SceneManager.LoadScene("AR_Symplastic");
                break;
            case "Stomach":
                SceneManager.LoadScene("AR_Stomach");
                break;
            case "Lungs":
                SceneManager.LoadScene("AR_Lungs");
                break;
            case "Lympatic and Immune Systems":
                SceneManager.LoadScene("AR_Lympatic");
                break;
            case "Heart":
                SceneManager.LoadScene("AR_Heart");
                break;
            case "Kidney":
                SceneManager.LoadScene("AR_Kidney");
                break;
            case "Brain":
                SceneManager.LoadScene("AR_Brain");
                break;
            case "Ear":
                SceneManager.LoadScene("AR_Ear");
                break;
            case "Eye":
                SceneManager.LoadScene("AR_Eye");
                break;
            case "Skin":
                SceneManager.LoadScene("AR_Skin");
                break;
            case "Typical neuron":
                SceneManager.LoadScene("AR_TypicalNeuron");
                break;
        }
    }

    /// <summary>
    /// Only the exact text "Yes" allows loading; any other value blocks it.
    /// </summary>
    void willLoadArScene(string parameter)
    {
        if (parameter == "Yes")
        {
            isLoadScene = true;
        }
        else
        {
            isLoadScene = false;
        }
    }

    /// <summary>
    /// Stores the name only; the scene loads on a following Update if loading is allowed.
    /// </summary>
    void NavigateSceneModel(string theModelName)
    {
        loadModelName = theModelName;
    }
}
