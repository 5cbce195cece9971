using System;
using System.Collections.Generic;
using GoogleARCore;
using UnityEngine;
using UnityEngine.UI;

#if UNITY_EDITOR
using Input = GoogleARCore.InstantPreviewInput;
#endif

public class Brain_SC : MonoBehaviour
{

    public Camera m_firstPersonCamera;
    public GameObject m_trackedPlanePrefab;
    private List<TrackedPlane> m_NewPlanes = new List<TrackedPlane>();
    private bool m_IsQuitting = false;

    /// Touch Parameters
    Touch touch;
    Vector3 pos;
    bool zoomEnabled = false;
    float initialFingersDistance;
    Vector3 initialScale;

    /// Changeable Parameters
    string showParts = "false";
    string sureDelete = string.Empty;
    string modelname = string.Empty;
    string planeEnabled = "false";
    float jssonScale = 0;

    /// Appears Models
    public GameObject brain;
    public GameObject brain_parts;
    public GameObject brain_cross;
    public GameObject brain_cross_parts;

    GameObject arObjects;
    GameObject arObjectsParts;


    void Start()
    {

    }


    void Update()
    {
        _QuitOnConnectionErrors();
        /// AR CORE                     ///
        if (planeEnabled == "true")
        {
            /// Add the scale value to the models
            if (jssonScale != 0 && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }


            /// Detect planes in surroundings
            Session.GetTrackables<TrackedPlane>(m_NewPlanes, TrackableQueryFilter.New);
            for (int i = 0; i < m_NewPlanes.Count; i++)
            {
                GameObject planeObject = Instantiate(m_trackedPlanePrefab, Vector3.zero, Quaternion.identity, transform);
                planeObject.GetComponent<ObjectPlaneVisualizer>().Initialize(m_NewPlanes[i]);
            }


            /// if the user touches to screen
            if (Input.touchCount > 0)
            {
                if ((touch = Input.GetTouch(0)).phase == TouchPhase.Began && zoomEnabled == false)
                {
                    TrackableHit hit;
                    TrackableHitFlags raycastFilter = TrackableHitFlags.PlaneWithinPolygon | TrackableHitFlags.FeaturePointWithSurfaceNormal;

                    if (Frame.Raycast(touch.position.x, touch.position.y, raycastFilter, out hit))
                    {
                        var anchor = hit.Trackable.CreateAnchor(hit.Pose);

                        switch (modelname)
                        {
                            case "brain":
                                {

                                    /// delete the previous object if it exist
                                    if (arObjects != null || arObjectsParts != null)
                                    {
                                        Destroy(arObjects);
                                        Destroy(arObjectsParts);
                                    }

                                    /// instantiate the new model
                                    arObjects = Instantiate(brain, hit.Pose.position, hit.Pose.rotation);
                                    arObjectsParts = Instantiate(brain_parts, hit.Pose.position, hit.Pose.rotation);


                                    break;
                                }
                            case "brain_cross":
                                {

                                    /// delete the previous object if it exist
                                    if (arObjects != null || arObjectsParts != null)
                                    {
                                        Destroy(arObjects);
                                        Destroy(arObjectsParts);
                                    }

                                    /// instantiate the new model
                                    arObjects = Instantiate(brain_cross, hit.Pose.position, hit.Pose.rotation);
                                    arObjectsParts = Instantiate(brain_cross_parts, hit.Pose.position, hit.Pose.rotation);
                                    break;
                                }

                        }


                        /// turn the model to the camera if the hit is inside a plane
                        if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                        {
                            Vector3 camera_position = m_firstPersonCamera.transform.position;
                            camera_position.y = hit.Pose.position.y;
                            arObjectsParts.transform.LookAt(camera_position, arObjectsParts.transform.up);
                        }

                        /// arObjectsParts belongs to this anchor
                        arObjectsParts.transform.parent = anchor.transform;


                        /// turn the model to the camera if the hit is inside a plane
                        if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                        {
                            Vector3 camera_position = m_firstPersonCamera.transform.position;
                            camera_position.y = hit.Pose.position.y;
                            arObjects.transform.LookAt(camera_position, arObjects.transform.up);
                        }

                        /// arObjects belongs to this anchor
                        arObjects.transform.parent = anchor.transform;

                        if (showParts == "true")
                        {
                            /// Show parts of the model
                            arObjects.SetActive(false);
                            arObjectsParts.SetActive(true);
                        }
                        else
                        {
                            /// Show model
                            arObjectsParts.SetActive(false);
                            arObjects.SetActive(true);
                        }
                    }
                }
            }

            /// zoom in, zoom out parameters
            if (Input.touchCount == 2 && zoomEnabled)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
                {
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
                    float currentFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                    float scaleFactor = currentFingersDistance / initialFingersDistance;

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


            /// Show model parameters
            if (arObjects != null && arObjectsParts != null)
            {
                if (showParts == "true")
                {
                    /// Show parts of the model
                    arObjects.SetActive(false);
                    arObjectsParts.SetActive(true);
                }
                else
                {
                    /// Show model
                    arObjectsParts.SetActive(false);
                    arObjects.SetActive(true);
                }
            }


            /// delete the object parameters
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

                /// make this variable string empty because it is user's decision
                sureDelete = string.Empty;
            }


        }
        /// MARKER-BASED
        else
        {
            /// Close Planes
            OnTogglePlanes(false);

            /// Add the scale value to the models
            if (jssonScale != 0 && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }

            /// plane to create AR object
            Plane plane = new Plane(Vector3.up, transform.position);

            /// check if the screen is touched
            if (Input.touchCount > 0)
            {
                if ((touch = Input.GetTouch(0)).phase == TouchPhase.Began && zoomEnabled == false)
                {
                    Ray raycast = m_firstPersonCamera.ScreenPointToRay(Input.GetTouch(0).position);
                    float raycastDistance = 0f;

                    if (plane.Raycast(raycast, out raycastDistance))
                    {
                        pos = raycast.GetPoint(raycastDistance);
                    }

                    Pose pose = new Pose(pos, transform.rotation);
                    var anchor = Session.CreateAnchor(pose);

                    switch (modelname)
                    {
                        case "brain":
                            {
                                /// delete the previous object if it exist
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }

                                /// Instantiate new model
                                arObjects = Instantiate(brain, pose.position, pose.rotation);
                                arObjectsParts = Instantiate(brain_parts, pose.position, pose.rotation);

                                break;
                            }
                        case "brain_cross":
                            {
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }

                                /// Instantiate new model
                                arObjects = Instantiate(brain_cross, pose.position, pose.rotation);
                                arObjectsParts = Instantiate(brain_cross_parts, pose.position, pose.rotation);
                                break;
                            }

                    }

                    Vector3 camera_position = m_firstPersonCamera.transform.position;
                    camera_position.y = pose.position.y;
                    arObjects.transform.LookAt(camera_position, arObjects.transform.up);

                    /// arObjects belongs to this anchor
                    arObjects.transform.parent = anchor.transform;



                    Vector3 camera_position2 = m_firstPersonCamera.transform.position;
                    camera_position2.y = pose.position.y;
                    arObjectsParts.transform.LookAt(camera_position2, arObjectsParts.transform.up);

                    /// arObjectsParts belongs to this anchor
                    arObjectsParts.transform.parent = anchor.transform;

                    if (showParts == "true")
                    {
                        /// Show parts of the model
                        arObjects.SetActive(false);
                        arObjectsParts.SetActive(true);
                    }
                    else
                    {
                        /// Show model
                        arObjectsParts.SetActive(false);
                        arObjects.SetActive(true);
                    }
                }
            }

            /// zoom in, zoom out parameters
            if (Input.touchCount == 2 && zoomEnabled)
            {
                if (touch.phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
                {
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
                    float currentFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                    float scaleFactor = currentFingersDistance / initialFingersDistance;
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

            /// Show model parameters
            if (arObjects != null && arObjectsParts != null)
            {
                if (showParts == "true")
                {
                    /// Show parts of the model
                    arObjects.SetActive(false);
                    arObjectsParts.SetActive(true);
                }
                else
                {
                    /// Show model
                    arObjectsParts.SetActive(false);
                    arObjects.SetActive(true);
                }
            }


            /// delete the object parameters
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

                /// make this variable string empty because it is user's decision
                sureDelete = string.Empty;
            }
        }
    }


    void _QuitOnConnectionErrors()
    {
        if (m_IsQuitting)
        {
            return;
        }

        // Quit if ARCore was unable to connect and give Unity some time for the toast to appear.
        if (Session.Status == SessionStatus.ErrorPermissionNotGranted)
        {
            _ShowAndroidToastMessage("Camera permission is needed to run this application.");
            m_IsQuitting = true;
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
        Application.Quit();
    }

    private static void _ShowAndroidToastMessage(string message)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityActivity =
            unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        if (unityActivity != null)
        {
            AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
            unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                AndroidJavaObject toastObject =
                    toastClass.CallStatic<AndroidJavaObject>(
                        "makeText", unityActivity, message, 0);
                toastObject.Call("show");
            }));
        }
    }


    /// <summary>
    /// This function is for enabling Plane parameters
    /// </summary>
    /// <param name="flag: true - false"></param>
    public void OnTogglePlanes(bool flag)
    {
        GameObject[] planes = GameObject.FindGameObjectsWithTag("plane");

        foreach (GameObject plane in planes)
        {
            Renderer planeRenderer = plane.GetComponent<Renderer>();
            ObjectPlaneVisualizer planeVisualizer = plane.GetComponent<ObjectPlaneVisualizer>();

            planeRenderer.enabled = flag;
            planeVisualizer.enabled = flag;

        }
    }

    /// <summary>
    /// This function is for catching the current model name
    /// </summary>
    /// <param name="getModelname: the name of the object that will be appear"></param>
    private void ChangeModel(string getModelname)
    {
        modelname = getModelname;
    }

    /// <summary>
    /// This function is for catching the current state :
    ///  show parts of the object or show the object itself
    /// </summary>
    /// <param name="show: true - false"></param>
    private void ShowParts(string show)
    {
        showParts = show;
    }

    /// <summary>
    /// This function is for catching the user decision
    /// </summary>
    /// <param name="willDelete: true - false"></param>
    private void DeleteObject(string willDelete)
    {
        sureDelete = willDelete;
    }

    /// <summary>
    /// This function is for catching the user decision:
    /// zoom in - zoom out
    /// </summary>
    /// <param name="zoomEnable: true - false"></param>
    private void ZoomObject(string zoomEnable)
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

    /// <summary>
    /// This function is for catching the user decision:
    /// should the planes appear in AR enviroment or not
    /// </summary>
    /// <param name="WillEnablePlane: true - false"></param>
    private void EnablePlane(string WillEnablePlane)
    {
        planeEnabled = WillEnablePlane;
    }

    /// <summary>
    /// This function is for catching the scale value
    /// </summary>
    /// <param name="scale : a float number as text"></param>
    private void ChangeScale(string scale)
    {
        float size = float.Parse(scale);
        jssonScale = size;
    }
}
