using System.Collections.Generic;
using UnityEngine;
using GoogleARCore;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

#if UNITY_EDITOR
using Input = GoogleARCore.InstantPreviewInput;
#endif



public class Seed_SC : MonoBehaviour {

    public Camera m_firstPersonCamera;

    public GameObject m_trackedPlanePrefab;

    private List<TrackedPlane> m_NewPlanes = new List<TrackedPlane>();

    private bool m_IsQuitting = false;

    private float initialFingersDistance;
    private Vector3 initialScale;


    public GameObject seed;
    public GameObject seed_parts;
    public GameObject seedcross;
    public GameObject seedcross_parts;


    private Touch touch;


    private Vector3 pos;

    private string showParts = "false";
    private string sureDelete = string.Empty;
    private string modelname = string.Empty;
    private bool zoomEnabled;
    private string planeEnabled = "false";

    private float jssonScale;

    // Associated ARCore object.
    private GameObject arObjects;
    private GameObject arObjectsParts;


    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame

    void Update () {
        _QuitOnConnectionErrors();

        // when Plane On
        if (planeEnabled == "true")
        {


            if (jssonScale != 0 && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }

            Session.GetTrackables<TrackedPlane>(m_NewPlanes, TrackableQueryFilter.New);

            for (int i = 0; i < m_NewPlanes.Count; i++)
            {
                // Instantiate a plane visualization prefab and set it to track the new plane. 
                // The transform is set to the origin with an identity rotation since the 
                // mesh for the plane update in clamped space.
                GameObject planeObject = Instantiate(m_trackedPlanePrefab, Vector3.zero,Quaternion.identity,transform);
                planeObject.GetComponent<ObjectPlaneVisualizer>().Initialize(m_NewPlanes[i]);
            }

            if(Input.touchCount > 0)
            {
                touch = Input.GetTouch(0);


                if (touch.phase == TouchPhase.Began && !zoomEnabled)
                {
                    TrackableHit hit;
                    TrackableHitFlags raycastFilter =
                    TrackableHitFlags.PlaneWithinPolygon |
                    TrackableHitFlags.FeaturePointWithSurfaceNormal;



                    if (Frame.Raycast(
                        touch.position.x, touch.position.y, raycastFilter, out hit))
                    {
                        // Add AR Object at the anchor.
                        Anchor anchor = hit.Trackable.CreateAnchor(hit.Pose);
                        switch (modelname)
                        {
                            case "seed":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    // delete already had objects
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }


                                arObjects = Instantiate(seed, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(seed_parts, hit.Pose.position, hit.Pose.rotation);

                                break;
                            case "seedcross":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    // delete already had objects
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }


                                arObjects = Instantiate(seedcross, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(seedcross_parts, hit.Pose.position, hit.Pose.rotation);

                                break;
                        }

                        if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                        {
                            // plane check
                            Vector3 targetPosition = m_firstPersonCamera.transform.position;
                            targetPosition.y = hit.Pose.position.y;
                            arObjectsParts.transform.LookAt(targetPosition, arObjectsParts.transform.up);
                        }

                        arObjectsParts.transform.parent = anchor.transform;

                        if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                        {
                            // plane check
                            Vector3 targetPosition = m_firstPersonCamera.transform.position;
                            targetPosition.y = hit.Pose.position.y;
                            arObjects.transform.LookAt(targetPosition, arObjects.transform.up);
                        }

                        arObjects.transform.parent = anchor.transform;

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
            



            if (Input.touchCount ==2 && zoomEnabled)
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
                sureDelete = string.Empty;
            }
        }
        else
        {
            OnTogglePlanes(false);

            if (jssonScale != 0 && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }


            var plane = new UnityEngine.Plane(Vector3.up, transform.position);


            if (Input.touchCount > 0)
            {
                touch = Input.GetTouch(0);

                

                if (touch.phase == TouchPhase.Began && !zoomEnabled)
                {
                    Ray ray = m_firstPersonCamera.ScreenPointToRay(Input.GetTouch(0).position);
                    float distance;
                    if (plane.Raycast(ray, out distance))
                    {
                        pos = ray.GetPoint(distance);
                    }


                    Pose hitPose = new Pose(pos, transform.rotation);

                    Anchor anchor = Session.CreateAnchor(hitPose);


                    switch (modelname)
                    {
                        case "seed":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }

                            arObjects = Instantiate(seed, hitPose.position, hitPose.rotation);
                            arObjectsParts = Instantiate(seed_parts, hitPose.position, hitPose.rotation);
                            break;

                        case "seedcross":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }

                            arObjects = Instantiate(seedcross, hitPose.position, hitPose.rotation);
                            arObjectsParts = Instantiate(seedcross_parts, hitPose.position, hitPose.rotation);
                            break;

                        default:
                            break;
                    }


                    



                    Vector3 targetPosition = m_firstPersonCamera.transform.position;
                    targetPosition.y = hitPose.position.y;
                    arObjects.transform.LookAt(targetPosition, arObjects.transform.up);
                    

                    arObjects.transform.parent = anchor.transform;

                    Vector3 targetPosition2 = m_firstPersonCamera.transform.position;
                    targetPosition2.y = hitPose.position.y;
                    arObjectsParts.transform.LookAt(targetPosition2, arObjectsParts.transform.up);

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
                sureDelete = string.Empty;
            }
        }

    }

    /// <summary>
    /// Quit the application if there was a connection error for the ARCore session.
    /// </summary>
    private void _QuitOnConnectionErrors()
    {
        // Do nothing if already quitting.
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
            _ShowAndroidToastMessage(
                "ARCore encountered a problem connecting.  Please start the app again.");
            m_IsQuitting = true;
            Invoke("_DoQuit", 0.5f);
        }
    }

    private void _DoQuit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Show an Android toast message.
    /// </summary>
    private static void _ShowAndroidToastMessage(string message)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        if (unityActivity != null)
        {
            AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
            unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                AndroidJavaObject toastObject = toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity, message, 0);
                toastObject.Call("show");
            }));
        }
    }

    public void OnTogglePlanes(bool flag)
    {
        GameObject[] planeObjects = GameObject.FindGameObjectsWithTag("plane");

        foreach (var planeObject in planeObjects)
        {
            Renderer Rend = planeObject.GetComponent<Renderer>();
            ObjectPlaneVisualizer planeVisual = planeObject.GetComponent<ObjectPlaneVisualizer>();
            Rend.enabled = flag;
            planeVisual.enabled = flag;
        }
    }


    private void ChangeModel(string getModelname)
    {
        modelname = getModelname;
    }

    private void ShowParts(string show)
    {
        showParts = show;
    }

    private void DeleteObject(string willDelete)
    {
        sureDelete = willDelete;
    }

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

    private void EnablePlane(string WillEnablePlane)
    {
        planeEnabled = WillEnablePlane;
    }

    private void ChangeScale(string scale)
    {
        jssonScale = float.Parse(scale);
    }
}
