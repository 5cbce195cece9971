/*
 * Places AR content where the user taps, shows either a whole model or its parts version, and lets
 * string messages rescale, pinch-zoom or delete it. Update does all the work each frame. It first
 * checks the ARCore session for errors, then branches on planeEnabled. With planes on, it adds
 * visualizers for newly found planes and places content at an ARCore hit. With planes off, it
 * hides the plane visuals and projects taps onto a horizontal plane through this object. The
 * string-taking methods only store a field that Update reads on later frames, and both instances
 * are created, anchored and destroyed together.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GoogleARCore;


public class Lympatic_SC : MonoBehaviour
{
    /// <summary>
    /// Used to turn placed models toward the viewer and, when planes are off, to build the ray for
    /// each tap.
    /// </summary>
    public Camera m_firstPersonCamera;
    /// <summary>
    /// Instantiated once for each newly detected plane; it must carry an ObjectPlaneVisualizer,
    /// which is fetched without a check.
    /// </summary>
    public GameObject m_trackedPlanePrefab;
    /// <summary>
    /// Set on the first session error so the toast and the delayed quit are scheduled only once.
    /// </summary>
    private bool m_IsQuitting;

    /// <summary>
    /// Screen-pixel distance between the two fingers when a pinch starts; later frames divide the
    /// current distance by it.
    /// </summary>
    float initialFingersDistance;
    /// <summary>
    /// Scale of the shown model captured at pinch start, e.g. (1,1,1) with fingers moving from 200
    /// to 300 px gives (1.5,1.5,1.5).
    /// </summary>
    Vector3 initialScale;

    /// <summary>
    /// Whole-model prefab; each placement instantiates it together with the parts prefab, and only
    /// one of the two is active.
    /// </summary>
    public GameObject lympatic;
    public GameObject lympatic_parts;

    /// <summary>
    /// showParts and planeEnabled count as on only when exactly "true", so "True" or any other text
    /// selects the other branch; sureDelete acts only on exactly "Yes".
    /// </summary>
    string showParts = "false";
    string sureDelete = string.Empty;
    /// <summary>
    /// Only "lympatic" matches the switch in Update; with any other value a tap makes no new
    /// instance.
    /// </summary>
    string modelname = string.Empty;
    string planeEnabled = "false";

    /// <summary>
    /// First touch of the current frame; the plane-off pinch check reuses it as finger 0.
    /// </summary>
    Touch touch;
    /// <summary>
    /// Last point where a tap ray met the horizontal plane; it persists, so a ray that misses
    /// places at the previous hit, or at the origin before any hit.
    /// </summary>
    private Vector3 pos;
    /// <summary>
    /// While true, taps no longer place models and two-finger pinches scale instead.
    /// </summary>
    private bool zoomEnabled;

    /// <summary>
    /// Added to every scale axis of both instances each frame while nonzero, e.g. 0.01 at 60 frames
    /// per second adds 0.6 per second; it keeps acting until ChangeScale sets 0.
    /// </summary>
    private float jssonScale;
    /// <summary>
    /// Reused buffer, refilled each frame with only the planes first found since the last query.
    /// </summary>
    private List<TrackedPlane> m_NewPlanes = new List<TrackedPlane>();
    /// <summary>
    /// Current instances; replaced on each placement and destroyed on a delete request.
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
        // Runs every frame; once an error has been seen it returns at once.
        _QuitOnConnectionErrors();
        // "true" places against ARCore planes and feature points; any other value uses a fixed
        // horizontal plane instead.
        if (planeEnabled == "true")
        {
            // Scaling here is additive per frame rather than a target size, so a negative value
            // shrinks the models frame by frame.
            if (jssonScale != 0f && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }
            // The New filter returns each plane only on the frame it is first found, so a plane
            // gets one visualizer rather than one per frame.
            Session.GetTrackables<TrackedPlane>(m_NewPlanes, TrackableQueryFilter.New);
            for (int i = 0; i < m_NewPlanes.Count; i++)
            {
                GameObject tmp_planeObject = GameObject.Instantiate(m_trackedPlanePrefab, Vector3.zero, Quaternion.identity, transform);
                tmp_planeObject.GetComponent<ObjectPlaneVisualizer>().Initialize(m_NewPlanes[i]);
            }
            if (Input.touchCount > 0)
            {
                touch = Input.GetTouch(0);
                // Only the frame a finger goes down places content, and only while zoom is off, so
                // pinch gestures never move it.
                if (touch.phase == TouchPhase.Began && zoomEnabled == false)
                {
                    TrackableHit tmp_Hit;
                    // Accepts hits inside a detected plane's boundary or on a feature point with
                    // an estimated surface normal.
                    TrackableHitFlags raycastFilter =
                            TrackableHitFlags.PlaneWithinPolygon |
                            TrackableHitFlags.FeaturePointWithSurfaceNormal;
                    if (Frame.Raycast(touch.position.x, touch.position.y, raycastFilter, out tmp_Hit))
                    {
                        // Both instances are parented under this anchor below so they stay fixed
                        // to the tracked surface as tracking is refined.
                        var anchor = tmp_Hit.Trackable.CreateAnchor(tmp_Hit.Pose);
                        switch (modelname)
                        {
                            case "lympatic":
                                // The old pair is destroyed before the new one is made, so at most
                                // one pair is kept in the fields.
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(lympatic, tmp_Hit.Pose.position, tmp_Hit.Pose.rotation);
                                arObjectsParts = Instantiate(lympatic_parts, tmp_Hit.Pose.position, tmp_Hit.Pose.rotation);
                                break;
                        }
                        // For plane hits only, the model looks at the camera position flattened to
                        // the hit height, so it turns toward the viewer without tilting;
                        // feature-point hits keep the hit rotation.
                        if ((tmp_Hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                        {
                            Vector3 cameraPositionSameY = m_firstPersonCamera.transform.position;
                            cameraPositionSameY.y = tmp_Hit.Pose.position.y;
                            arObjectsParts.transform.LookAt(cameraPositionSameY, arObjectsParts.transform.up);
                        }
                        // Setting parent keeps the world pose just set, so the LookAt result
                        // survives the reparenting.
                        arObjectsParts.transform.parent = anchor.transform;
                        if ((tmp_Hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                        {
                            Vector3 cameraPositionSameY = m_firstPersonCamera.transform.position;
                            cameraPositionSameY.y = tmp_Hit.Pose.position.y;
                            arObjects.transform.LookAt(cameraPositionSameY, arObjects.transform.up);
                        }
                        arObjects.transform.parent = anchor.transform;
                        // Shows only the selected instance of the pair.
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
            // Pinch zoom: on the frame either finger goes down, the baseline distance and scale
            // are stored; on later frames scale becomes baseline times the distance ratio.
            if (Input.touchCount == 2 && zoomEnabled == true)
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
                    // E.g. fingers moving from 100 to 150 px give 1.5, pinching to 50 px gives
                    // 0.5.
                    float distanceMultiplier = Vector2.Distance(Input.touches[0].position, Input.touches[1].position) / initialFingersDistance;
                    if (showParts == "true")
                    {
                        arObjectsParts.transform.localScale = initialScale * distanceMultiplier;
                    }
                    else
                    {
                        arObjects.transform.localScale = initialScale * distanceMultiplier;
                    }
                }
            }
            // Reapplied every frame so a ShowParts message takes effect without a new tap.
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
            // One-shot request: both instances are destroyed and the flag cleared so later frames
            // do not repeat it.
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
            // Hides every object tagged "plane" every frame in this mode, including visualizers
            // made while planes were on.
            OnTogglePlanes(false);
            if (jssonScale != 0f && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }
            // Horizontal plane through this object's position; taps are projected onto it instead
            // of onto ARCore geometry.
            Plane plane = new Plane(Vector3.up, transform.position);
            if (Input.touchCount > 0)
            {
                touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began && zoomEnabled == false)
                {
                    Ray ray = m_firstPersonCamera.ScreenPointToRay(Input.GetTouch(0).position);

                    float distance = 0.0f;
                    // If the ray runs parallel to the plane or points away from it, pos keeps its
                    // previous value.
                    if (plane.Raycast(ray, out distance))
                    {
                        pos = ray.GetPoint(distance);
                    }
                    // Uses this object's rotation, not a surface rotation; the LookAt calls below
                    // then turn the models toward the camera.
                    Pose touchPose = new Pose(pos, transform.rotation);
                    // Anchors a world pose directly rather than a trackable.
                    var anchor = Session.CreateAnchor(touchPose);
                    switch (modelname)
                    {
                        case "lympatic":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(lympatic, touchPose.position, touchPose.rotation);
                            arObjectsParts = Instantiate(lympatic_parts, touchPose.position, touchPose.rotation);
                            break;
                    }
                    // Unlike plane mode, the models face the camera after every placement.
                    Vector3 cameraPositionSameY = m_firstPersonCamera.transform.position;
                    cameraPositionSameY.y = touchPose.position.y;
                    arObjects.transform.LookAt(cameraPositionSameY, arObjects.transform.up);
                    arObjects.transform.parent = anchor.transform;
                    Vector3 cameraPositionSameY1 = m_firstPersonCamera.transform.position;
                    cameraPositionSameY1.y = touchPose.position.y;
                    arObjectsParts.transform.LookAt(cameraPositionSameY1, arObjectsParts.transform.up);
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
            // Same baseline-then-ratio pinch as plane mode.
            if (Input.touchCount == 2 && zoomEnabled == true)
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
                    float distanceMultiplier = Vector2.Distance(Input.touches[0].position, Input.touches[1].position) / initialFingersDistance;
                    if (showParts == "true")
                    {
                        arObjectsParts.transform.localScale = initialScale * distanceMultiplier;
                    }
                    else
                    {
                        arObjects.transform.localScale = initialScale * distanceMultiplier;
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
    /// Permission denial gets its own message and any other error status a generic one; both then
    /// quit after a short delay.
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
            // Invoke finds _DoQuit by name, so renaming that method stops the delayed quit without
            // a compile error.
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

    /// <summary>
    /// Shows an Android toast through JNI: fetches the current Unity activity and posts
    /// Toast.makeText(...).show() to its UI thread; 0 is Toast.LENGTH_SHORT, and nothing is shown
    /// when there is no current activity.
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
                AndroidJavaObject toastObject = toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity,
                    message, 0);
                toastObject.Call("show");
            }));
        }
    }

    /// <summary>
    /// Each tagged object must have both a Renderer and an ObjectPlaneVisualizer, since both are
    /// used without checks.
    /// </summary>
    public void OnTogglePlanes(bool flag)
    {
        GameObject[] tmp_PlaneObjects;
        tmp_PlaneObjects = GameObject.FindGameObjectsWithTag("plane");
        foreach (GameObject planeObject in tmp_PlaneObjects)
        {
            var planeRenderer = planeObject.GetComponent<Renderer>();
            var planeVisualizer = planeObject.GetComponent<ObjectPlaneVisualizer>();
            planeRenderer.enabled = flag;
            planeVisualizer.enabled = flag;
        }
    }

    /// <summary>
    /// This setter and the ones below store their argument unchanged; Update acts on it on later
    /// frames.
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
    /// Only the exact text "Yes" enables zoom, any other text disables it, and a null argument
    /// throws at Equals.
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
    /// Only "true" turns on ARCore plane mode.
    /// </summary>
    void EnablePlane(string WillEnablePlane)
    {
        planeEnabled = WillEnablePlane;
    }

    /// <summary>
    /// float.Parse uses the current culture and throws FormatException on non-numeric text; "0"
    /// stops the per-frame growth.
    /// </summary>
    void ChangeScale(string scale)
    {
        jssonScale = float.Parse(scale);
    }
}
