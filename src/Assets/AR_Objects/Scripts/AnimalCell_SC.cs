/*
 * Places an animal-cell model and a parts variant of it in an ARCore scene, and lets string
 * commands adjust them. Update runs one of two mirrored paths chosen by planeEnabled. With planes
 * on, it draws detected planes and places the models on the raycast hit. With planes off, it hides
 * plane visuals and places the models where the tap ray meets a horizontal plane through this
 * object. Both paths share the two instance fields, the pinch baseline and the command fields that
 * the string-taking setters near the end write and Update reads. A session check runs first each
 * frame and, on an ARCore error, shows a toast and quits.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleARCore;

public class AnimalCell_SC : MonoBehaviour
{

    /// <summary>
    /// Used to cast the tap ray in the plane-off path and as the point that placed models turn to
    /// face.
    /// </summary>
    public Camera m_firstPersonCamera;
    /// <summary>
    /// Reused buffer; the New filter fills it only with planes first reported this frame, so each
    /// detected plane gets one visualizer instance.
    /// </summary>
    private List<TrackedPlane> m_NewPlanes = new List<TrackedPlane>();
    /// <summary>
    /// Instantiated once per new plane under this object, and must carry an ObjectPlaneVisualizer
    /// component.
    /// </summary>
    public GameObject m_trackedPlanePrefab;
    /// <summary>
    /// Set once a session error is handled, so the toast and the delayed quit are scheduled a
    /// single time rather than on every frame.
    /// </summary>
    private bool m_IsQuitting = false;
    /// <summary>
    /// Finger distance in pixels at the start of a pinch; the current distance is divided by it to
    /// get the scale factor.
    /// </summary>
    private float initialFingersDistance;
    /// <summary>
    /// Scale of the visible model when the pinch began; the factor multiplies this baseline and not
    /// the current scale, so scaling does not compound from frame to frame.
    /// </summary>
    private Vector3 initialScale;
    public GameObject animalcell;
    public GameObject animalcell_parts;
    /// <summary>
    /// Compared with the exact text "true"; any other value shows the whole model instead of the
    /// parts model.
    /// </summary>
    string showParts = "false";
    private Touch touch;
    /// <summary>
    /// Last point hit on the virtual ground plane; it is kept between taps, so a ray that misses
    /// reuses the previous point, or Vector3.zero before the first hit.
    /// </summary>
    Vector3 pos;
    /// <summary>
    /// Set to "Yes" to destroy both instances on the next frame, then cleared.
    /// </summary>
    string sureDelete = string.Empty;
    /// <summary>
    /// Only "animalcell" creates instances in the placement switches.
    /// </summary>
    string modelname = string.Empty;
    /// <summary>
    /// Exact "true" selects the ARCore plane path in Update; anything else selects the fixed
    /// virtual plane path.
    /// </summary>
    string planeEnabled = "false";
    /// <summary>
    /// When true, taps do not place models and two-finger pinches scale them instead.
    /// </summary>
    bool zoomEnabled = false;
    /// <summary>
    /// Added to every axis of both instances' local scale on each frame while nonzero; for example
    /// 0.01 grows (1,1,1) to (1.6,1.6,1.6) after 60 frames.
    /// </summary>
    float jssonScale = 0;

    /// <summary>
    /// The current instance of each model; both are replaced together on every placement.
    /// </summary>
    GameObject arObjects;
    GameObject arObjectsParts;
    // Start is called before the first frame update
    void Start()
    {
      
    }


    // Update is called once per frame
    void Update()
    {
        // Runs before any placement, so a failed session is caught on the first frame that reports
        // an error.
        _QuitOnConnectionErrors();
        if (planeEnabled == "true")
        {
            // Requires both instances, since the increment is applied to each of them.
            if(jssonScale != 0 && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }

            Session.GetTrackables<TrackedPlane>(m_NewPlanes, TrackableQueryFilter.New);
            for (int i = 0; i < m_NewPlanes.Count; i++)
            {
                // Each visualizer is parented under this object and initialized with the plane it
                // draws.
                GameObject planeObject = Instantiate(m_trackedPlanePrefab, Vector3.zero, Quaternion.identity,
                    transform);
                planeObject.GetComponent<ObjectPlaneVisualizer>().Initialize(m_NewPlanes[i]);
            }

            if (Input.touchCount > 0)
            {

                // input will save to this touch variable.
                touch = Input.GetTouch(0);
                // Only the first frame of the first touch places a model, so holding a finger down
                // does not re-place it.
                if (touch.phase == TouchPhase.Began)
                {


                    if (zoomEnabled == false)
                    {
                        TrackableHit hit;
                        // Accepts hits inside a detected plane's bounds or on feature points that
                        // have an estimated surface normal.
                        TrackableHitFlags raycastFilter = TrackableHitFlags.PlaneWithinPolygon |
                            TrackableHitFlags.FeaturePointWithSurfaceNormal;

                        if (Frame.Raycast(touch.position.x, touch.position.y, raycastFilter, out hit))
                        {
                            // create anchor for our object
                            var anchor = hit.Trackable.CreateAnchor(hit.Pose);

                            switch (modelname)
                            {
                                case "animalcell":
                                   
                                    // Both old instances are destroyed before new ones are made,
                                    // so a single pair exists at a time.
                                    if (arObjects != null || arObjectsParts != null)
                                    {
                                        Destroy(arObjects);
                                        Destroy(arObjectsParts);
                                      
                                    }

                                    arObjects = Instantiate(animalcell, hit.Pose.position, hit.Pose.rotation);
                                    arObjectsParts = Instantiate(animalcell_parts, hit.Pose.position, hit.Pose.rotation);
                              
                                    break;
                                

                             
                            }

                            // cause you are facing the camera 
                            if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                            {
                                // Get the camera position and match the y for the hit pose.
                                var cameraPositionSameY = m_firstPersonCamera.transform.position;
                                // Flattening the target to the hit height keeps LookAt a turn
                                // about the vertical, so the model faces the camera without
                                // tilting; feature-point hits skip this and keep the hit pose
                                // rotation.
                                cameraPositionSameY.y = hit.Pose.position.y;

                                // Have the new spawned object look at the camera so that we always face it.
                                // you are looking forward to the first person camera
                              
                                arObjectsParts.transform.LookAt(cameraPositionSameY, arObjectsParts.transform.up);

                            }

                            // Make object a child of the anchor.
                            arObjectsParts.transform.parent = anchor.transform;


                            // cause you are facing the camera 
                            if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                            {
                                // Get the camera position and match the y for the hit pose.
                                var cameraPositionSameY = m_firstPersonCamera.transform.position;
                                cameraPositionSameY.y = hit.Pose.position.y;

                                // Have the new spawned object look at the camera so that we always face it.
                                // you are looking forward to the first person camera
                               
                                arObjects.transform.LookAt(cameraPositionSameY, arObjects.transform.up);

                            }

                            // Make object a child of the anchor.
                            arObjects.transform.parent = anchor.transform;


                            // Shows one of the pair right after placement; the same choice is
                            // repeated below on every frame.
                            if (showParts == "true")
                            {
                                arObjects.SetActive(false);
                                arObjectsParts.SetActive(true);
                            }
                            else
                            {
                                arObjectsParts.SetActive(false);
                                arObjects.SetActive(true);
                            }
                        }
                    }
                }

            }

            // Calling of zoom in zoom out function
            // for two finger detection
            if (Input.touchCount == 2)
            {

                // Pinching scales only the visible model, chosen by showParts, at both the pinch
                // start and its updates.
                if (zoomEnabled == true)
                {
                    //Check if it's the start of a pinch  
                    if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
                    {
                        //store the distance and scal on the beginning           
                        initialFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                        if (showParts == "true")
                        {
                            initialScale = arObjectsParts.transform.localScale;
                        } else
                        {
                            initialScale = arObjects.transform.localScale;
                        }
                    }
                    else
                    {

                        //calculate the actual pinch
                        float currentFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                        // Example: fingers 200 px apart at the start and 300 px now give 1.5, so a
                        // baseline scale of (1,1,1) becomes (1.5,1.5,1.5); closing the fingers
                        // gives a factor below 1.
                        float scaleFactor = currentFingersDistance / initialFingersDistance;

                        //scale transform
                        if (showParts == "true")
                        {
                            arObjectsParts.transform.localScale = initialScale * scaleFactor;
                        }
                        else
                        {
                            arObjects.transform.localScale = initialScale * scaleFactor;
                        }
                    }
                }
            }


            // Re-applied every frame so a ShowParts change takes effect without a new tap.
            if (arObjects != null && arObjectsParts != null)
            {
                if (showParts == "true")
                {
                    arObjects.SetActive(false);
                    arObjectsParts.SetActive(true);
                }
                else
                {
                    arObjectsParts.SetActive(false);
                    arObjects.SetActive(true);
                }
            }

          

            // Destroy removes the objects at the end of the frame; the fields keep their
            // references, and Unity's equality reports destroyed objects as null, so later null
            // checks skip them.
            if (sureDelete == "Yes")
            {
                if (arObjects != null)
                {
                    Destroy(arObjects);
                }

                if (arObjectsParts != null)
                {
                    Destroy(arObjectsParts);
                }

                // Cleared so each request deletes once.
                sureDelete = string.Empty;
            }
        }
        else
        {
            // calling of no plane detector shader
            OnTogglePlanes(false);

            // Same per-frame scale increment as in the plane path.
            if (jssonScale != 0 && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }

            // Horizontal plane through this object's position; taps are projected onto it instead
            // of onto detected planes.
            Plane plane = new Plane(Vector3.up, transform.position);

            // Detects the input of the user.
            // Location of the users finger
            if (Input.touchCount > 0)
            {

                // input will save to this touch variable.
                touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began)
                {

                    if (zoomEnabled == false)
                    {
                        // if touch detected access this block
                        Ray ray = m_firstPersonCamera.ScreenPointToRay(Input.GetTouch(0).position);

                        float distance = 0;

                        // Raycast returns false when the ray is parallel to the plane or points
                        // away from it, and then pos is left unchanged.
                        if (plane.Raycast(ray, out distance))
                        {
                            pos = ray.GetPoint(distance);
                        }

                        // create Anchor
                        var pose = new Pose(pos, transform.rotation);
                        // The anchor sits at the projected point with this object's rotation and
                        // is not tied to any detected trackable.
                        var anchor = Session.CreateAnchor(pose);

                        switch (modelname)
                        {
                            case "animalcell":

                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                         
                                }

                                arObjects = Instantiate(animalcell, pose.position, pose.rotation);
                                arObjectsParts = Instantiate(animalcell_parts, pose.position, pose.rotation);
                       
                                break;
                           
     
                        }


                        // Get the camera position and match the y for the hit pose.
                        var cameraPositionSameY = m_firstPersonCamera.transform.position;
                        // Both models face the camera at the same height as the placement point,
                        // so they turn only about the vertical.
                        cameraPositionSameY.y = pose.position.y;

                        // Have the new spawned object look at the camera so that we always face it.
                        // you are looking forward to the first person camera
                        arObjects.transform.LookAt(cameraPositionSameY, arObjects.transform.up);

                        // Make object a child of the anchor.
                        arObjects.transform.parent = anchor.transform;


                        // Get the camera position and match the y for the hit pose.
                        var cameraPositionSameY2 = m_firstPersonCamera.transform.position;
                        cameraPositionSameY2.y = pose.position.y;
                        arObjectsParts.transform.LookAt(cameraPositionSameY2, arObjectsParts.transform.up);

                        // Both models hang under the one anchor, so they stay together as ARCore
                        // updates the anchor's pose.
                        arObjectsParts.transform.parent = anchor.transform;

                        if (showParts == "true")
                        {
                            arObjects.SetActive(false);
                            arObjectsParts.SetActive(true);
                        }
                        else
                        {
                            arObjectsParts.SetActive(false);
                            arObjects.SetActive(true);
                        }
                    }
                }

            }

            // Calling of zoom in zoom out function
            // for two finger detection
            if (Input.touchCount == 2)
            {
               
                    // touch still holds the first finger read earlier in this frame, so the check
                    // below tests both fingers for the start of a pinch.
                    if (zoomEnabled == true)
                    {
                        //Check if it's the start of a pinch  
                        if (touch.phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
                        {
                            //store the distance and scal on the beginning           
                            initialFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);

                            if (showParts == "true")
                            {
                                initialScale = arObjectsParts.transform.localScale;
                            }
                            else
                            {
                                initialScale = arObjects.transform.localScale;
                            }
                        }
                        else
                        {

                            //calculate the actual pinch
                            float currentFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                            // Same ratio as in the plane path; the baseline comes from the last
                            // pinch start that was seen.
                            float scaleFactor = currentFingersDistance / initialFingersDistance;

                            //scale transform
                            if (showParts == "true")
                            {
                                arObjectsParts.transform.localScale = initialScale * scaleFactor;
                            }
                            else
                            {
                                arObjects.transform.localScale = initialScale * scaleFactor;
                            }
                        }
                    }
                
            }

            // Same per-frame visibility sync as in the plane path.
            if (arObjects != null && arObjectsParts != null)
            {
                if (showParts == "true")
                {
                    arObjects.SetActive(false);
                    arObjectsParts.SetActive(true);
                }
                else
                {
                    arObjectsParts.SetActive(false);
                    arObjects.SetActive(true);
                }
            }

            if (sureDelete == "Yes")
            {
                if (arObjects != null)
                {
                    Destroy(arObjects);
                }

                if (arObjectsParts != null)
                {
                    Destroy(arObjectsParts);
                }
                
                // Cleared so each request deletes once.
                sureDelete = string.Empty;
            }
        }

    }

    /// <summary>
    /// Checks the ARCore session state; a missing camera permission gets its own message, and any
    /// other error gets a general one.
    /// </summary>
    private void _QuitOnConnectionErrors()
    {
        if (m_IsQuitting)
        {
            return;
        }

        // Quit if ARCore was unable to connect and give Unity some time for the toast to
        // appear.
        if (Session.Status == SessionStatus.ErrorPermissionNotGranted)
        {
            _ShowAndroidToastMessage("Camera permission is needed to run this application.");
            m_IsQuitting = true;
            // Invoke calls _DoQuit by name after half a second, giving the toast time to appear.
            Invoke("_DoQuit", 0.5f);
        }
        else if (Session.Status.IsError())
        {
            _ShowAndroidToastMessage("ARCore encountered a problem connecting.  Please start the app again.");
            m_IsQuitting = true;
            Invoke("_DoQuit", 0.5f);
        }
    }

    private void _DoQuit()
    {
        // Application.Quit closes the player; it has no effect when running inside the editor.
        Application.Quit();
    }

    private static void _ShowAndroidToastMessage(string message)
    {
        // Reaches the running Android activity through Unity's player class, which exists only in
        // an Android build.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject unityActivity =
            unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        if (unityActivity != null)
        {
            AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
            // The toast is built and shown inside a runnable posted to the activity's UI thread,
            // where Android requires toasts to be created.
            unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                AndroidJavaObject toastObject = toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity,
                    message, 0);
                toastObject.Call("show");
            }));
        }
    }

    /// <summary>
    /// Turns the renderer and visualizer of each object tagged "plane" on or off; the plane-off
    /// path calls it with false on every frame.
    /// </summary>
    public void OnTogglePlanes(bool flag)
    {

        GameObject[] gameObjects;
        gameObjects = GameObject.FindGameObjectsWithTag("plane");
        foreach (GameObject targetObject in gameObjects)
        {
            Renderer renderer = targetObject.GetComponent<Renderer>();
            ObjectPlaneVisualizer objectPlaneVisualizer = targetObject.GetComponent<ObjectPlaneVisualizer>();
            renderer.enabled = flag;
            objectPlaneVisualizer.enabled = flag;
        }
    }

    /// <summary>
    /// These setters take strings and only store values; Update reads them on the following frames.
    /// </summary>
    void ChangeModel(string getModelname)
    {
        modelname = getModelname;
    }

    void ShowParts(string show)
    {
        showParts = show;
    }

    void DeleteObject(string willDelete)
    {
        sureDelete = willDelete;
    }

    /// <summary>
    /// Only the exact text "Yes" enables pinch zoom; any other value disables it and lets taps
    /// place models again.
    /// </summary>
    void ZoomObject(string zoomEnable)
    {
        if (zoomEnable.Equals("Yes"))
        {
            zoomEnabled = true;
        }
        else
        {
            zoomEnabled = false;
        }
    }

    void EnablePlane(string WillEnablePlane)
    {
        planeEnabled = WillEnablePlane;
    }

    void ChangeScale(string scale)
    {
        // float.Parse follows the current culture's number format and throws on text that is not a
        // number; a value of 0 stops the per-frame scaling.
        jssonScale = float.Parse(scale);
    }
}
