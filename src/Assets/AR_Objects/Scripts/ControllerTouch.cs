using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ControllerTouch : MonoBehaviour
{
    RaycastHit thehit;
    Ray ray;

    // Start is called before the first frame update
    void Start()
    {
   
    }


    // Update is called once per frame
    void Update()
    {
    }

  

  
    
}
