/*
 * Places a chosen pair of models on a surface where the user taps and lets them be resized,
 * switched between the whole and parts view, or removed. Update runs every frame in one of two
 * modes chosen by planeEnabled. With planes on, it spawns visualizers for newly found ARCore
 * planes and hit-tests taps against them; otherwise it hides plane visuals and projects taps onto
 * a horizontal plane through this object's position. Both modes share one model pair (arObjects,
 * arObjectsParts), which is created, anchored and destroyed together, with only one of the two
 * shown at a time. The string setters at the end only store flags, and Update acts on them on
 * later frames.
 */
using GoogleARCore;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Hibiscus_SC : MonoBehaviour
{
    /// <summary>
    /// Camera that the placed models turn to face; in the plane-free mode it also turns taps into
    /// rays.
    /// </summary>
    public Camera m_firstPersonCamera;
    /// <summary>
    /// Spawned once per newly detected plane; GetComponent in Update expects it to carry an
    /// ObjectPlaneVisualizer.
    /// </summary>
    public GameObject m_trackedPlanePrefab;

    /// <summary>
    /// Set once an error has been reported, so the toast and the delayed quit are scheduled only
    /// once.
    /// </summary>
    private bool m_IsQuitting = false;
    /// <summary>
    /// Pixel distance between the two fingers when the pinch began; it is the divisor on every
    /// later pinch frame.
    /// </summary>
    private float initialFingersDistance;
    /// <summary>
    /// Scale of the visible model at pinch start; pinching multiplies this saved value, not the
    /// current scale, so the factor does not compound from frame to frame.
    /// </summary>
    private Vector3 initialScale;

    /// <summary>
    /// The first of each pair is the whole model and the "_parts" one is the parts view; modelname
    /// "hibiscusflower" or "hibiscus_cross" picks the pair.
    /// </summary>
    public GameObject hibiscus;
    public GameObject hibiscus_parts;
    public GameObject hibiscus_cross;
    public GameObject hibiscus_cross_parts;

    /// <summary>
    /// Holds the first touch of the latest frame that had any touch; the plane-free pinch check
    /// reads it.
    /// </summary>
    private Touch touch;
    /// <summary>
    /// Last point where a tap ray met the virtual plane; it persists, so a tap whose ray misses
    /// reuses the earlier point, which starts at the origin.
    /// </summary>
    private Vector3 pos;

    /// <summary>
    /// Reused buffer that GetTrackables fills each frame.
    /// </summary>
    private List<TrackedPlane> m_NewPlanes = new List<TrackedPlane>();

    /// <summary>
    /// Compared with the exact, case-sensitive text "true"; any other value shows the whole model.
    /// </summary>
    private string showParts = "false";
    /// <summary>
    /// "Yes" asks Update to delete the current pair once; Update then clears it.
    /// </summary>
    private string sureDelete = string.Empty;
    /// <summary>
    /// Empty until ChangeModel runs; with no matching name, a tap spawns no prefab.
    /// </summary>
    private string modelname = string.Empty;
    /// <summary>
    /// "true" selects ARCore plane hit tests; any other value selects the virtual-plane mode.
    /// </summary>
    private string planeEnabled = "false";
    /// <summary>
    /// While true, taps do not place models and two-finger pinches resize instead.
    /// </summary>
    private bool zoomEnabled = false;
    /// <summary>
    /// Added to every scale axis of both models on each frame while nonzero; e.g. 0.01 takes a
    /// scale of 1 to 1.6 after 60 frames.
    /// </summary>
    private float jssonScale = 0f;
    /// <summary>
    /// The placed whole model; it and arObjectsParts always come from the same prefab pair and hang
    /// from the same anchor.
    /// </summary>
    private GameObject arObjects;
    private GameObject arObjectsParts;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Runs before any AR work on every frame; once an error is found, later calls return at
        // once.
        _QuitOnConnectionErrors();
        if (planeEnabled == "true")
        {
            // The scale change is additive and repeats every frame, so the models keep growing or
            // shrinking until ChangeScale stores 0.
            if (jssonScale != 0f && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }

            // The New filter returns only planes first detected since the last frame, so each
            // plane gets one visualizer rather than one per frame.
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

            if (Input.touchCount > 0)
            {
                // Only the first finger can place a model.
                touch = Input.GetTouch(0);
                // Placement happens only on the frame a finger goes down and only with zoom off,
                // so a held finger or a pinch never re-places the model.
                if (touch.phase == TouchPhase.Began && !zoomEnabled)
                {
                    TrackableHit hit;
                    // Accepts hits inside a detected plane's outline or on a feature point that
                    // has an estimated surface normal.
                    TrackableHitFlags raycastFilter = TrackableHitFlags.PlaneWithinPolygon |
                                                      TrackableHitFlags.FeaturePointWithSurfaceNormal;
                    // A tap that hits nothing creates no anchor and changes nothing.
                    if (Frame.Raycast(touch.position.x, touch.position.y, raycastFilter, out hit))
                    {
                        // Create an anchor to allow ARCore to track the hitpoint as understanding of
                        // the physical world evolves.
                        var anchor = hit.Trackable.CreateAnchor(hit.Pose);
                        // An existing pair is destroyed before the new one is made, so at most one
                        // pair is in the scene.
                        switch (modelname)
                        {
                            case "hibiscusflower":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(hibiscus, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(hibiscus_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "hibiscus_cross":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(hibiscus_cross, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(hibiscus_cross_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            default:
                                break;
                        }

                        // Compensate for the hitPose rotation facing away from the raycast (i.e.
                        // camera).
                        if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != 0)
                        {
                            // For plane hits the model yaws to face the camera: the target is the
                            // camera position moved down to the hit's height, so the model does
                            // not tilt. Feature-point hits keep the hit pose's rotation.
                            Vector3 cameraPositionSameY = m_firstPersonCamera.transform.position;
                            cameraPositionSameY.y = hit.Pose.position.y;
                            arObjectsParts.transform.LookAt(cameraPositionSameY, arObjectsParts.transform.up);
                        }
                        // Parenting to the anchor lets ARCore move the model as its estimate of
                        // the point improves; setting the parent after LookAt keeps the world
                        // rotation just set.
                        arObjectsParts.transform.parent = anchor.transform;
                        if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != 0)
                        {
                            Vector3 cameraPositionSameY = m_firstPersonCamera.transform.position;
                            cameraPositionSameY.y = hit.Pose.position.y;
                            arObjects.transform.LookAt(cameraPositionSameY, arObjects.transform.up);
                        }
                        arObjects.transform.parent = anchor.transform;

                        // The new pair gets its visibility at once instead of waiting for the
                        // per-frame sync below.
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

            // A pinch needs exactly two touches with zoom mode on.
            if (Input.touchCount == 2 && zoomEnabled)
            {
                // When either finger has just touched down, the baseline is recorded instead of
                // scaling, so scaling always starts from this pinch's own distance.
                if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    initialFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);

                    // Only the model now shown is captured and scaled; the hidden one keeps its
                    // size.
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
                    float currentDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                    // e.g. fingers moving from 200 px to 300 px apart give 1.5, turning a starting
                    // scale of (1, 1, 1) into (1.5, 1.5, 1.5).
                    float scaleFactor = currentDistance / initialFingersDistance;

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

            // Reapplies showParts every frame, so a ShowParts call takes effect without a new tap.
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

            // Deletes once and clears the request, so a pair placed later is not removed by the
            // same request.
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
            // Runs every frame in this mode and hides visualizers made while tracked-plane mode
            // was on.
            OnTogglePlanes(false);


            if (jssonScale != 0f && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }

            // A virtual floor: a horizontal plane through this object's position with an upward
            // normal, used in place of ARCore hit tests.
            Plane appPlane = new Plane(Vector3.up, transform.position);

            if (Input.touchCount > 0)
            {
                touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began && !zoomEnabled)
                {
                    Ray ray = m_firstPersonCamera.ScreenPointToRay(Input.GetTouch(0).position);
                    float distance = 0.0f;


                    // If the ray runs parallel to or away from the plane, Raycast returns false
                    // and pos keeps its previous value.
                    if (appPlane.Raycast(ray, out distance))
                    {
                        pos = ray.GetPoint(distance);
                    }
                    // The virtual plane gives no hit orientation, so this object's rotation is
                    // used.
                    Pose hitPose = new Pose(pos, transform.rotation);
                    // The anchor is tied to a world pose, not to any detected trackable.
                    var anchor = Session.CreateAnchor(hitPose);
                    switch (modelname)
                    {
                        case "hibiscusflower":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(hibiscus, hitPose.position, hitPose.rotation);
                            arObjectsParts = Instantiate(hibiscus_parts, hitPose.position, hitPose.rotation);
                            break;
                        case "hibiscus_cross":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(hibiscus_cross, hitPose.position, hitPose.rotation);
                            arObjectsParts = Instantiate(hibiscus_cross_parts, hitPose.position, hitPose.rotation);
                            break;
                        default:
                            break;
                    }

                    // Unlike the plane mode, both models are always turned toward the camera here,
                    // at the same height.
                    Vector3 cameraPositionSameY = m_firstPersonCamera.transform.position;
                    cameraPositionSameY.y = hitPose.position.y;
                    arObjects.transform.LookAt(cameraPositionSameY, arObjects.transform.up);
                    arObjects.transform.parent = anchor.transform;

                    Vector3 cameraPositionSameY2 = m_firstPersonCamera.transform.position;
                    cameraPositionSameY2.y = hitPose.position.y;
                    arObjectsParts.transform.LookAt(cameraPositionSameY2, arObjectsParts.transform.up);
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
                // touch holds this frame's first finger, because the block above sets it whenever
                // any touch exists.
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
                    float currentDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                    float scaleFactor = currentDistance / initialFingersDistance;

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


            // Same per-frame visibility sync as in the plane mode.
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

            // Same one-shot deletion as in the plane mode.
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
    /// Checks the ARCore session and, on error, shows a toast and quits half a second later so the
    /// toast can appear. A denied camera permission gets its own message; every other error status
    /// gets the general one.
    /// </summary>
    private void _QuitOnConnectionErrors()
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
            // Invoke finds _DoQuit by name, so renaming that method stops the quit.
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

    /// <summary>
    /// Reached only through the delayed Invoke in _QuitOnConnectionErrors.
    /// </summary>
    private void _DoQuit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Shows a short Android toast through Unity's Java bridge: it reads the current activity from
    /// Unity's player class and posts the toast to the UI thread, where Android toasts must be
    /// made. With no current activity, nothing is shown.
    /// </summary>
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
                // Duration 0 is Toast.LENGTH_SHORT.
                AndroidJavaObject toastObject = toastClass.CallStatic<AndroidJavaObject>(
                    "makeText", unityActivity, message, 0);
                toastObject.Call("show");
            }));
        }
    }

    /// <summary>
    /// Shows or hides every object tagged "plane" by switching both its Renderer and its
    /// ObjectPlaneVisualizer; each tagged object is expected to carry both components.
    /// </summary>
    public void OnTogglePlanes(bool flag)
    {
        GameObject[] planeObjs;
        planeObjs = GameObject.FindGameObjectsWithTag("plane");

        foreach (GameObject planeObj in planeObjs)
        {
            Renderer planeRender = planeObj.GetComponent<Renderer>();
            ObjectPlaneVisualizer objectPlaneVisualizer = planeObj.GetComponent<ObjectPlaneVisualizer>();
            planeRender.enabled = flag;
            objectPlaneVisualizer.enabled = flag;
        }
    }

    /// <summary>
    /// Stored as given; only names matched in Update's switch spawn anything on the next tap.
    /// </summary>
    void ChangeModel(string getModelname)
    {
        modelname = getModelname;
    }

    /// <summary>
    /// Update applies the new value on the next frame, even without a tap.
    /// </summary>
    void ShowParts(string show)
    {
        showParts = show;
    }

    /// <summary>
    /// Only the exact text "Yes" triggers deletion.
    /// </summary>
    void DeleteObject(string willDelete)
    {
        sureDelete = willDelete;
    }

    /// <summary>
    /// Any value other than the exact "Yes" turns zoom off and allows tap placement again.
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
    /// <summary>
    /// Only "true" selects tracked-plane mode; any other text makes Update hide plane visuals every
    /// frame.
    /// </summary>
    void EnablePlane(string WillEnablePlane)
    {
        planeEnabled = WillEnablePlane;
    }

    /// <summary>
    /// float.Parse uses the current culture and throws on text that is not a number; the value then
    /// keeps being added to the scale every frame until 0 is stored.
    /// </summary>
    void ChangeScale(string scale)
    {
        jssonScale = float.Parse(scale);
    }

}
