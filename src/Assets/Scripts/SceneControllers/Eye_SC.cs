/*
 * Places an eye model in the AR scene where the user taps, and lets the user switch views,
 * pinch-scale, grow and delete it through string-valued settings. Each frame Update first checks
 * the ARCore session for errors. It then takes one of two paths chosen by planeEnabled: with
 * ARCore plane detection it shows new planes and raycasts taps against tracked geometry, and
 * otherwise it hides plane visuals and raycasts taps against a horizontal plane through this
 * object. Both paths put a whole model and a parts model on one anchor and show only one of them,
 * picked by showParts. The private setters only store values that the next Update reads.
 */
using GoogleARCore;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Eye_SC : MonoBehaviour
{
    /// <summary>
    /// Placed models turn to face this camera's position, and when plane detection is off it also
    /// builds the tap ray.
    /// </summary>
    public Camera m_firstPersonCamera;
    public GameObject m_trackedPlanePrefab;
    /// <summary>
    /// Reused buffer that GetTrackables refills each frame with only the planes first detected in
    /// that frame.
    /// </summary>
    private List<TrackedPlane> m_NewPlanes = new List<TrackedPlane>();

    /// <summary>
    /// Set once an ARCore error has scheduled a quit, so the toast and the delayed quit are not
    /// repeated on every later frame.
    /// </summary>
    private bool m_IsQuitting = false;
    /// <summary>
    /// Pixel distance between two fingers when a pinch starts; later frames divide by it to get the
    /// zoom ratio.
    /// </summary>
    private float initialFingersDistance;
    /// <summary>
    /// Local scale of the visible model captured at pinch start, so zoom scales from this fixed
    /// base instead of compounding frame by frame.
    /// </summary>
    private Vector3 initialScale;

    /// <summary>
    /// Update compares showParts and planeEnabled with "true" and sureDelete with "Yes", so any
    /// other text counts as off.
    /// </summary>
    string showParts = "false";
    string sureDelete = string.Empty;
    /// <summary>
    /// Only "eye" creates new models on a tap; with any other value no new models are instantiated.
    /// </summary>
    string modelname = string.Empty;
    string planeEnabled = "false";

    /// <summary>
    /// Prefabs for the whole eye and its parts view; each placement instantiates both at the same
    /// pose.
    /// </summary>
    public GameObject eye, eye_parts;

    private Touch touch;
    /// <summary>
    /// Last tap point on the virtual plane; it persists between frames, so a ray that misses the
    /// plane reuses the previous point, or Vector3.zero before any hit.
    /// </summary>
    Vector3 pos;
    

    /// <summary>
    /// When true, taps no longer place models and two-finger touches scale the visible one.
    /// </summary>
    bool zoomEnabled= false;
    /// <summary>
    /// While nonzero, this is added to every axis of both models' local scale on each frame, so
    /// 0.01 takes a scale of 1 to 1.6 after 60 frames.
    /// </summary>
    float jssonScale = 0f;

    /// <summary>
    /// The current placed pair, whole model and parts model; placing destroys the old pair first,
    /// so at most one pair exists.
    /// </summary>
    GameObject arObjects, arObjectsParts;

    // Use this for initialization
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        // Runs before any input handling so an ARCore failure is reported on every frame until a
        // quit is scheduled.
        _QuitOnConnectionErrors();
        // "true" places on ARCore-detected planes and feature points; any other value uses the
        // virtual-plane path in the else branch.
        if (planeEnabled == "true")
        {

            if (jssonScale != 0 && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }

            // The New filter returns only planes first seen this frame, so each plane is given a
            // visualizer once rather than every frame.
            Session.GetTrackables<TrackedPlane>(m_NewPlanes, TrackableQueryFilter.New);
            for (int i = 0; i < m_NewPlanes.Count; i++)
            {
                // Instantiate a plane visualization prefab and set it to track the new plane. The transform is set to
                // the origin with an identity rotation since the mesh for our prefab is updated in Unity World
                // coordinates.
                GameObject planeObject = Instantiate(m_trackedPlanePrefab, Vector3.zero, Quaternion.identity,
                    transform);
                planeObject.GetComponent<ObjectPlaneVisualizer>().Initialize(m_NewPlanes[i]);
            }

            
            // Only the first touch is read for placement, and a tap is that touch in its Began
            // phase.
            if ( Input.touchCount > 0 )
            {
                touch = Input.GetTouch( 0 );
                switch(touch.phase)
                {
                    //if clicked on screen
                    case TouchPhase.Began:
                        TrackableHit hit;
                        // Accept hits on a detected plane inside its boundary, or on a feature
                        // point that has an estimated surface normal.
                        TrackableHitFlags raycastFilter = 
                            TrackableHitFlags.PlaneWithinPolygon | 
                            TrackableHitFlags.FeaturePointWithSurfaceNormal;
                        // Placement is skipped while zoom is on, so the first finger of a pinch
                        // does not move the model.
                        if (!zoomEnabled && Frame.Raycast(touch.position.x, touch.position.y, raycastFilter, out hit))
                        {
                            // The anchor is created on the hit trackable so ARCore keeps it fixed
                            // to that surface as tracking refines.
                            var anchor = 
                                hit.Trackable.CreateAnchor(hit.Pose);

                            switch (modelname)
                            {
                                case "eye":
                                    // Destroy the previous pair before creating the new one so
                                    // only one eye stays in the scene.
                                    if (arObjects != null || arObjectsParts != null)
                                    {
                                        Destroy(arObjects);
                                        Destroy(arObjectsParts);
                                    }
                                    arObjects = Instantiate(eye, hit.Pose.position, hit.Pose.rotation);
                                    arObjectsParts = Instantiate(eye_parts, hit.Pose.position, hit.Pose.rotation);
                                    break;
                                default:
                                    break;

                            }

                            // Only plane hits are turned toward the camera; setting the target's
                            // height to the hit height makes LookAt rotate about the vertical
                            // only, so the model stays upright. A feature-point hit keeps the hit
                            // pose rotation.
                            if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                            {
                                Vector3 targetPosition = m_firstPersonCamera.transform.position;
                                targetPosition.y = hit.Pose.position.y;
                                arObjectsParts.transform.LookAt(targetPosition, arObjectsParts.transform.up);

                            }
                            // Parenting to the anchor makes the model follow ARCore's pose updates
                            // for that surface; assigning the parent keeps the current world
                            // position.
                            arObjectsParts.transform.parent = anchor.transform;

                            if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                            {
                                Vector3 targetPosition = m_firstPersonCamera.transform.position;
                                targetPosition.y =  hit.Pose.position.y;
                                arObjects.transform.LookAt(targetPosition, arObjects.transform.up);

                            }
                            arObjects.transform.parent = anchor.transform;


                            // Show only one of the pair right after placing, matching showParts.
                            if (showParts=="true")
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
                        break;

                    default:
                        break;
                }

            }



            //ZOOM IN-OUT
            if (Input.touchCount == 2 && zoomEnabled)
            {


                // A finger newly down in either slot starts a pinch: record the baseline distance
                // and the visible model's scale.
                if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    initialFingersDistance =
                        Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                    if (showParts=="true")
                    {
                        initialScale = arObjectsParts.transform.localScale;
                    }
                    else
                    {
                        initialScale = arObjects.transform.localScale;
                    }
               

                } else
                {
                    // Scale follows finger spread relative to the start: fingers moving from 200
                    // to 300 pixels give a factor of 1.5, so a start scale of 1 becomes 1.5.
                    var currentFingersDistance =
                        Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                    var scaleFactor = currentFingersDistance / initialFingersDistance;

                    // Only the visible model is scaled; the hidden one keeps its own scale until
                    // it is shown.
                    if (showParts=="true")
                    {
                        arObjectsParts.transform.localScale = initialScale * scaleFactor;
                    }
                    else
                    {
                        arObjects.transform.localScale = initialScale * scaleFactor;
                    }
                  
                }
            }

            // Re-applied every frame so a ShowParts call between taps swaps the visible model
            // without a new placement.
            if (arObjects != null && arObjectsParts != null)
            {
                if (showParts=="true")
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

            // One delete request removes both models, and clearing the flag stops later frames
            // from acting on it again. Destroy takes effect at the end of the frame, after which
            // Unity's null check on the fields returns true.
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



        else // START WITHOUT PLANE DETECTION
        {
            // Called every frame in this mode to hide the renderer and visualizer of every object
            // tagged "plane".
            OnTogglePlanes(false);



            // Same per-frame growth as in the plane-detection path, applied before handling input.
            if (jssonScale != 0 && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }

            // Virtual horizontal plane through this object's position, used in place of detected
            // surfaces.
            Plane plane = new Plane(Vector3.up, transform.position);

            if (Input.touchCount>0)
            {

                touch = Input.GetTouch(0);
                switch (touch.phase)
                {
                    //if clicked on screen
                    case TouchPhase.Began:

                        if (!zoomEnabled)
                        {
                            // Intersect the tap ray with the virtual plane; the hit point becomes
                            // the placement position.
                            Ray ray = m_firstPersonCamera.ScreenPointToRay(Input.GetTouch(0).position);
                            float rayDistance = 0f;
                            if (plane.Raycast(ray, out rayDistance))
                            {
                                pos = ray.GetPoint(rayDistance);
                            }

                            // The pose takes this object's rotation, and the anchor is created on
                            // the session rather than on a trackable.
                            var anchorPose = new Pose(pos, transform.rotation);
                            var anchor = Session.CreateAnchor(anchorPose);

                            switch (modelname)
                            {
                                case "eye":
                                    if (arObjects != null || arObjectsParts != null)
                                    {
                                        Destroy(arObjects);
                                        Destroy(arObjectsParts);
                                    }
                                    arObjects = Instantiate(eye, anchorPose.position, anchorPose.rotation );
                                    arObjectsParts = Instantiate(eye_parts, anchorPose.position, anchorPose.rotation );

                                    break;
                                default:
                                    break;
                            }

                            // Both models face the camera with the target held at anchor height,
                            // so only the yaw changes, then each moves under the anchor.
                            Vector3 targetPosition = m_firstPersonCamera.transform.position;
                            targetPosition.y = anchorPose.position.y;
                            arObjects.transform.LookAt(targetPosition, arObjects.transform.up);
                            arObjects.transform.parent = anchor.transform;

                            Vector3 targetPositionParts = m_firstPersonCamera.transform.position;
                            targetPositionParts.y = anchorPose.position.y;
                            arObjectsParts.transform.LookAt(targetPositionParts, arObjectsParts.transform.up);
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

                        break;
                    default:
                        break;
                }
            }

            //ZOOM IN-OUT
            if (Input.touchCount == 2 && zoomEnabled)
            {


                // touch was reassigned from Input.GetTouch(0) earlier this frame because
                // touchCount is 2, so this checks the same first finger as the other path.
                if (touch.phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    initialFingersDistance =
                        Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                    if (showParts=="true")
                    {
                        initialScale = arObjectsParts.transform.localScale;
                    }
                    else
                    {
                        initialScale=arObjects.transform.localScale;
                    }
                }
                else
                {
                    var currentFingersDistance =
                        Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                    var scaleFactor = currentFingersDistance / initialFingersDistance;

                    if (showParts=="true")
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

            // Same one-shot delete as the plane-detection path: destroy both, then clear the
            // request.
            if (sureDelete == "Yes")
            {
                if (arObjects!=null)
                {
                    Destroy(arObjects);
                }
                if ( arObjectsParts!=null)
                {
                    Destroy(arObjectsParts);
                }
                sureDelete= string.Empty;
            }
        }



    }

    private void _QuitOnConnectionErrors()
    {
        // Once a quit is scheduled, later frames return at once.
        if (m_IsQuitting)
        {
            return;
        }

        // Quit if ARCore was unable to connect and give Unity some time for the toast to appear.
        if (Session.Status == SessionStatus.ErrorPermissionNotGranted)
        {
            // A permission refusal gets its own message; any other error status gets the generic
            // one below.
            _ShowAndroidToastMessage("Camera permission is needed to run this application.");
            m_IsQuitting = true;
            // Quit half a second later so the toast can appear before the app closes.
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
        // Called by name through Invoke after the toast delay.
        Application.Quit();
    }


    private static void _ShowAndroidToastMessage(string message)
    {
        // The current Android activity, reached through Unity's player class, hosts the toast.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        if (unityActivity != null)
        {
            AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
            // Android toasts must be created on the UI thread, while Unity scripts run on their
            // own thread, so creation is posted with runOnUiThread.
            unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                AndroidJavaObject toastObject =
                    toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity, message, 0);
                toastObject.Call("show");
            }));
        }
    }

    public void OnTogglePlanes(bool flag)
    {
        // Objects are found by the "plane" tag, so only tagged visualizers are affected; both
        // their Renderer and ObjectPlaneVisualizer are toggled.
        GameObject[] planes = GameObject.FindGameObjectsWithTag("plane");
        foreach (var plane in planes)
        {
            var planeVisualizer = plane.GetComponent<ObjectPlaneVisualizer>();
            var renderer = plane.GetComponent<Renderer>();
            renderer.enabled = flag;
            planeVisualizer.enabled = flag;
        }
    }

    private void ChangeModel( string getModelname)
    {
        // Read on the next tap; models already placed stay until then.
        modelname = getModelname;
    }

    private void ShowParts(string show)
    {
        // Applied on the next frame by Update's per-frame visibility check.
        showParts = show;
    }

    private void DeleteObject(string willDelete)
    {
        // "Yes" triggers deletion on the next frame; Update clears the value afterwards.
        sureDelete = willDelete;
    }

    private void ZoomObject (string zoomEnable)
    {
        // Only the exact string "Yes" enables zoom; anything else, including "yes", disables it.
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
        // Switches Update's branch from the next frame on; only "true" selects plane detection.
        planeEnabled = WillEnablePlane;
    }

    private void ChangeScale (string scale)
    {
        // float.Parse uses the current culture and throws on text that is not a number; "0" stops
        // the per-frame growth.
        jssonScale = float.Parse(scale);
    }
}
