/*
 * Places AR ear models with ARCore and manages them. A tap creates two models at the touched spot,
 * a whole model and a parts model, and only one of them is visible at a time. The setter methods
 * at the end only store string settings. Update reads those settings each frame and uses them to
 * choose between ARCore plane hit-testing and a fixed horizontal plane through this object, and to
 * grow, pinch-scale, show or hide, and delete the models. Before any of that, Update checks the
 * ARCore session; on an error it shows an Android toast and quits half a second later.
 */
using System.Collections.Generic;
using GoogleARCore;
using UnityEngine;


public class Ear_SC : MonoBehaviour
{
    public Camera m_firstPersonCamera;
    public GameObject m_trackedPlanePrefab;
    /// <summary>
    /// Becomes true once a session error has been handled, so the toast and the delayed quit are
    /// scheduled only once.
    /// </summary>
    private bool m_IsQuitting = false;
    /// <summary>
    /// This distance and initialScale below are captured when a pinch starts; every later pinch
    /// frame scales relative to this pair.
    /// </summary>
    float initialFingersDistance = 0;
    Vector3 initialScale;

    public GameObject ear;
    public GameObject ear_parts;

    /// <summary>
    /// Holds the first touch of the current frame; the virtual-plane branch reads it again in its
    /// pinch check.
    /// </summary>
    Touch touch;
    /// <summary>
    /// The last point hit on the virtual plane. It survives across frames, so a tap whose ray
    /// misses reuses the previous point, or the zero vector before any hit.
    /// </summary>
    Vector3 pos;

    /// <summary>
    /// While true, taps stop placing models and two-finger gestures rescale instead; only
    /// ZoomObject sets it.
    /// </summary>
    bool zoomEnabled;
    /// <summary>
    /// An increment added to every axis of both models' scale on each frame while it is nonzero.
    /// Nothing resets it after use, so growth continues until ChangeScale sets it to zero.
    /// </summary>
    float jssonScale;

    /// <summary>
    /// The whole model and the parts model are created and destroyed as a pair, and the per-frame
    /// visibility switch needs both to be non-null.
    /// </summary>
    GameObject arObjects;
    GameObject arObjectsParts;

    /// <summary>
    /// A reused buffer that GetTrackables overwrites with the planes first detected since the
    /// previous frame.
    /// </summary>
    List<TrackedPlane> m_NewPlanes = new List<TrackedPlane>();

    /// <summary>
    /// These flags are compared against exact text: showParts "true", sureDelete "Yes", modelname
    /// "ear" and planeEnabled "true". Any other value, including different letter case, counts as
    /// off.
    /// </summary>
    string showParts = "false";
    string sureDelete = string.Empty;
    string modelname = string.Empty;
    string planeEnabled = "false";
    //---------------------------- START ----------------------------//
    void Start()
    {

    }

    //---------------------------- UPDATE ----------------------------//
    void Update()
    {
        // Runs before any AR work every frame; once m_IsQuitting is set it returns immediately.
        _QuitOnConnectionErrors();
        if (planeEnabled == "true")
        {
            // Example: with jssonScale 0.01 and a scale of (1,1,1), three frames give
            // (1.03,1.03,1.03). A negative value shrinks the models instead.
            if (jssonScale != 0 && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }
            //Do detect plane
            Session.GetTrackables<TrackedPlane>(m_NewPlanes, TrackableQueryFilter.New);
            // Each new plane gets its own visualizer instance, parented under this object and
            // bound to its plane through Initialize.
            for (int i = 0; i < m_NewPlanes.Count; ++i)
            {
                GameObject planeObject = Instantiate(m_trackedPlanePrefab, Vector3.zero, Quaternion.identity, transform);
                planeObject.GetComponent<ObjectPlaneVisualizer>().Initialize(m_NewPlanes[i]);
            }

            if (Input.touchCount > 0)
            {
                touch = Input.GetTouch(0);
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        // No placement while zoom mode is on, so the first finger of a pinch does
                        // not move the model.
                        if (!zoomEnabled)
                        {
                            TrackableHit hit;
                            TrackableHitFlags raycastFilter = TrackableHitFlags.PlaneWithinPolygon |
                                                              TrackableHitFlags.FeaturePointWithSurfaceNormal;

                            // A hit counts only inside a detected plane's polygon or on a feature
                            // point that has an estimated surface normal.
                            if (Frame.Raycast(touch.position.x, touch.position.y, raycastFilter, out hit))
                            {
                                // The anchor is created on the hit trackable. Parenting the models
                                // to it further down keeps them at that spot while ARCore refines
                                // its tracking.
                                var anchors = hit.Trackable.CreateAnchor(hit.Pose);
                                // Only "ear" creates a new pair. With any other name no models are
                                // created, and the code below re-orients and re-parents whatever
                                // pair is already held.
                                switch (modelname)
                                {

                                    case "ear":
                                        //Eğer sahne'de bir obje varsa onu temzile ve yeni objeye yer aç
                                        if (arObjects != null || arObjectsParts != null)
                                        {
                                            Destroy(arObjects);
                                            Destroy(arObjectsParts);
                                        }
                                        //obje oluştur
                                        arObjects = Instantiate(ear, hit.Pose.position, hit.Pose.rotation);
                                        arObjectsParts = Instantiate(ear_parts, hit.Pose.position, hit.Pose.rotation);
                                        break;
                                }


                                // On a plane hit, the parts model turns toward the camera with the
                                // camera's height replaced by the hit's height, so it rotates only
                                // about the vertical axis and does not tilt. Feature-point hits
                                // keep the rotation from the hit pose.
                                if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != 0)
                                {
                                    Vector3 cameraPositionSameY = m_firstPersonCamera.transform.position;
                                    cameraPositionSameY.y = hit.Pose.position.y;
                                    arObjectsParts.transform.LookAt(cameraPositionSameY, arObjectsParts.transform.up);
                                }
                                // Assigning the parent keeps the world pose the model already has;
                                // from then on it moves with the anchor.
                                arObjectsParts.transform.parent = anchors.transform;

                                if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != 0)
                                {

                                    Vector3 cameraPositionSameY = m_firstPersonCamera.transform.position;
                                    cameraPositionSameY.y = hit.Pose.position.y;
                                    arObjects.transform.LookAt(cameraPositionSameY, arObjects.transform.up);
                                }
                                arObjects.transform.parent = anchors.transform;

                                // Right after placement only one model of the pair is shown, using
                                // the same rule as the per-frame block below.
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
                        break;
                }
            }

            // Pinch scaling needs exactly two touches and zoom mode on, and it scales only
            // whichever model is currently shown.
            if (Input.touchCount == 2 && zoomEnabled)
            {
                // When either finger has just landed, the current distance and scale become the
                // baseline; on any other frame the model is scaled against that baseline.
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
                    // Example: a baseline of 200 px and a current distance of 300 px give a factor
                    // of 1.5, so (0.4,0.4,0.4) becomes (0.6,0.6,0.6). Bringing the fingers back to
                    // 200 px restores the baseline scale.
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

            // Re-applied every frame, so a ShowParts change takes effect without a new tap.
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

            // Destroys the pair once, then clears the flag so later frames do not repeat the
            // deletion.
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
            // Every frame in this mode, hides all objects tagged "plane". Plane detection is not
            // run here, so no new visualizers appear.
            OnTogglePlanes(false);

            if (jssonScale != 0 && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }
            // Plane that will be used for instantiation
            Plane plane = new Plane(Vector3.up, transform.position);

            if (Input.touchCount > 0)
            {
                touch = Input.GetTouch(0);

                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        if (!zoomEnabled)
                        {
                            // The tap is cast through the camera onto a horizontal plane that
                            // passes through this object's position with an upward normal.
                            Ray ray = m_firstPersonCamera.ScreenPointToRay(Input.GetTouch(0).position);
                            float enter = 0.0f;
                            // Raycast fails when the ray is parallel to the plane or points away
                            // from it; pos then keeps its earlier value.
                            if (plane.Raycast(ray, out enter))
                                pos = ray.GetPoint(enter);

                            // The pose takes this object's rotation rather than a surface
                            // orientation, and the anchor comes from the session, so it is not
                            // tied to any detected plane.
                            Pose hitPose = new Pose(pos, transform.rotation);
                            var anchor = Session.CreateAnchor(hitPose);

                            switch (modelname)
                            {

                                case "ear":
                                    //Eğer sahne'de bir obje varsa onu temzile ve yeni objeye yer aç
                                    if (arObjects != null || arObjectsParts != null)
                                    {
                                        Destroy(arObjects);
                                        Destroy(arObjectsParts);
                                    }
                                    //obje oluştur
                                    arObjects = Instantiate(ear, hitPose.position, hitPose.rotation);
                                    arObjectsParts = Instantiate(ear_parts, hitPose.position, hitPose.rotation);

                                    break;
                            }

                            // Both models turn horizontally toward the camera as in the plane-hit
                            // path, but here they always do, with no flag check.
                            Vector3 cameraPositionSameY = m_firstPersonCamera.transform.position;
                            cameraPositionSameY.y = hitPose.position.y;
                            arObjects.transform.LookAt(cameraPositionSameY, arObjects.transform.up);
                            arObjects.transform.parent = anchor.transform;
                            Vector3 cameraPositionSameYP = m_firstPersonCamera.transform.position;
                            cameraPositionSameYP.y = hitPose.position.y;
                            arObjectsParts.transform.LookAt(cameraPositionSameYP, arObjectsParts.transform.up);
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
                }
            }
            if (Input.touchCount == 2 && zoomEnabled)
            {
                // touch is the first touch stored earlier in this frame, so it is the same as
                // GetTouch(0).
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
                    // The scale is derived the same way as in the plane branch: current finger
                    // distance divided by the baseline distance.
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
            // A one-shot deletion, cleared after use just like in the plane branch.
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
    /// A denied camera permission and any other session error state each show a toast, set
    /// m_IsQuitting and call _DoQuit by name half a second later. Renaming _DoQuit would break the
    /// Invoke string.
    /// </summary>
    private void _QuitOnConnectionErrors()
    {
        if (m_IsQuitting)
        {
            return;
        }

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
    /// Gets Unity's current activity and posts the toast creation to the Android UI thread through
    /// runOnUiThread. If there is no activity, no toast is shown.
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
                AndroidJavaObject toastObject =
                    toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity,
                        message, 0);
                toastObject.Call("show");
            }));
        }
    }

    /// <summary>
    /// Sets both the Renderer and the ObjectPlaneVisualizer on every "plane"-tagged object to the
    /// flag. Update calls it with false on every frame of the virtual-plane mode.
    /// </summary>
    public void OnTogglePlanes(bool flag)
    {
        var planes = GameObject.FindGameObjectsWithTag("plane");
        foreach (var p in planes)
        {
            // ENABLE / DISABLE PLANE VISIBILITY
            var rend = p.GetComponent<Renderer>();
            var script = p.GetComponent<ObjectPlaneVisualizer>();
            rend.enabled = flag;
            script.enabled = flag;
        }
    }

    /// <summary>
    /// Nothing in this class calls these setters. Each one only stores its argument, and Update
    /// acts on it in the following frames.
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

    void ZoomObject(string zoomEnable)
    {
        // Only the exact, case-sensitive "Yes" turns zoom on; any other text turns it off. A null
        // argument throws NullReferenceException.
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
        // Only "true" selects the ARCore plane path on the next Update; any other value selects
        // the virtual plane.
        planeEnabled = WillEnablePlane;
    }

    void ChangeScale(string scale)
    {
        // Parsed with the current culture. Text that is not a number throws FormatException and
        // leaves jssonScale unchanged. The value is added every frame, so even 0.01 grows the
        // models steadily.
        jssonScale = float.Parse(scale);
    }
}
