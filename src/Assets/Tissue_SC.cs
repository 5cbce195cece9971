/*
 * Places one AR model pair, a whole model and a parts model, with ARCore and lets touch input and
 * string settings from private setter methods adjust it. Each frame Update checks for session
 * errors and then runs one of two modes chosen by planeEnabled: tapping onto detected planes or
 * feature points, or tapping onto a flat plane through this object's position. In both modes a tap
 * replaces the pair, anchors it and turns it toward the camera, and a two-finger pinch rescales
 * whichever model is visible. A nonzero jssonScale grows both models every frame, showParts picks
 * which one is active, and DeleteObject("Yes") destroys both once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using GoogleARCore;


public class Tissue_SC : MonoBehaviour
{
    /// <summary>
    /// Camera used for fallback tap rays and as the target the placed models turn to face.
    /// </summary>
    public Camera m_firstPersonCamera;
    /// <summary>
    /// Instantiated once for every newly detected plane; it must carry an ObjectPlaneVisualizer,
    /// which receives the plane.
    /// </summary>
    public GameObject m_trackedPlanePrefab;

    /// <summary>
    /// Reused buffer that GetTrackables fills each frame with only the planes first seen since the
    /// previous frame.
    /// </summary>
    private List<TrackedPlane> m_NewPlanes = new List<TrackedPlane>();
    /// <summary>
    /// Set once a quit is scheduled, so the toast and delayed quit are not repeated every frame.
    /// </summary>
    private bool m_IsQuitting;
    /// <summary>
    /// Distance in pixels between the two fingers when the pinch began.
    /// </summary>
    private float initialFingersDistance;
    /// <summary>
    /// Scale of the visible model when the pinch began; each pinch frame multiplies this, so
    /// scaling does not compound.
    /// </summary>
    private Vector3 initialScale;
    /// <summary>
    /// Only "true" shows the parts model; any other text shows the whole model.
    /// </summary>
    private string showParts = "false";
    /// <summary>
    /// Only "Yes" triggers deletion; Update clears it afterwards.
    /// </summary>
    private string sureDelete = string.Empty;

    /// <summary>
    /// Prefab pair spawned only when modelname is "tissue".
    /// </summary>
    public GameObject tissue;
    public GameObject tissue_parts;

    /// <summary>
    /// First touch of the current frame; the fallback pinch block reads its phase too.
    /// </summary>
    private Touch touch;
    /// <summary>
    /// Last hit point on the fallback plane; starts at Vector3.zero and is reused when a ray
    /// misses.
    /// </summary>
    private Vector3 pos;
    /// <summary>
    /// Only "tissue" spawns models on a tap; other values still create an anchor.
    /// </summary>
    private string modelname = string.Empty;
    /// <summary>
    /// "true" selects the detected-plane mode; any other value selects the fallback mode.
    /// </summary>
    private string planeEnabled = "false";
    /// <summary>
    /// True disables tap placement and enables pinch scaling.
    /// </summary>
    private bool zoomEnabled;
    /// <summary>
    /// Added to each scale axis of both models on every frame while nonzero; for example, 0.05
    /// turns a scale of 1 into 1.5 after ten frames.
    /// </summary>
    private float jssonScale;

    //planes will be false and will circle arround object
    //plane will be true and will be tapped on plane to draw object
    private GameObject arObjects;
    /// <summary>
    /// arObjects is the whole model and this is the parts model; both remain null until a
    /// successful tap and are replaced as a pair.
    /// </summary>
    private GameObject arObjectsParts;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame before any mode logic; the rest of Update proceeds regardless of the
        // session's tracking state.
        _QuitOnConnectionErrors();
        if (planeEnabled == "true")
        {
            if (jssonScale != 0 && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);

            }
            // New returns each plane once, so one visualizer is created per plane, parented under
            // this object.
            Session.GetTrackables<TrackedPlane>(m_NewPlanes, TrackableQueryFilter.New);

            for (int i = 0; i < m_NewPlanes.Count; i++)
            {
                GameObject planeObject = Instantiate(m_trackedPlanePrefab, Vector3.zero, Quaternion.identity,
                    transform);
                planeObject.GetComponent<ObjectPlaneVisualizer>().Initialize(m_NewPlanes[i]);
            }

            if (Input.touchCount > 0)
            {
                touch = Input.GetTouch(0);

                if (touch.phase == TouchPhase.Began)
                {
                    // With zoom on, a finger landing starts a pinch and must not place a model.
                    if (!zoomEnabled)
                    {
                        TrackableHit hit;
                        TrackableHitFlags raycastFilter =
                            TrackableHitFlags.PlaneWithinPolygon |
                            TrackableHitFlags.FeaturePointWithSurfaceNormal;

                        // Accepts hits inside a plane polygon or on a feature point with a surface
                        // normal; a miss changes nothing.
                        if (Frame.Raycast(touch.position.x, touch.position.y, raycastFilter, out hit))
                        {
                            // Anchored to the hit trackable so the models follow ARCore's updates
                            // to that surface.
                            var anchor = hit.Trackable.CreateAnchor(hit.Pose);

                            switch (modelname)
                            {
                                case "tissue":
                                    // Removes the previous pair, keeping at most one pair in the
                                    // scene.
                                    if (arObjects != null || arObjectsParts != null)
                                    {
                                        Destroy(arObjects);
                                        Destroy(arObjectsParts);
                                    }
                                    arObjects = Instantiate(tissue, hit.Pose.position, hit.Pose.rotation);
                                    arObjectsParts = Instantiate(tissue_parts, hit.Pose.position, hit.Pose.rotation);
                                    break;
                            }


                            // Only plane hits turn the model toward the camera; matching the
                            // camera height to the hit keeps the turn horizontal, and
                            // feature-point hits keep the hit rotation.
                            if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                            {
                                var cameraPosition = m_firstPersonCamera.transform.position;
                                cameraPosition.y = hit.Pose.position.y;
                                arObjectsParts.transform.LookAt(cameraPosition, arObjectsParts.transform.up);
                            }

                            // Parenting keeps the world pose, so it follows the LookAt rather than
                            // preceding it.
                            arObjectsParts.transform.parent = anchor.transform;

                            if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                            {
                                var cameraPosition = m_firstPersonCamera.transform.position;
                                cameraPosition.y = hit.Pose.position.y;
                                arObjects.transform.LookAt(cameraPosition, arObjects.transform.up);
                            }

                            arObjects.transform.parent = anchor.transform;

                            // Enforces that only one of the pair is visible right after placement.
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

            // Exactly two fingers and zoom mode are needed for scaling.
            if (Input.touchCount == 2 && zoomEnabled)
            {
                // Either finger landing resets the baseline, so the scale does not jump when the
                // user re-grips.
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
                    // Example: fingers moving from 400 px apart to 200 px give 0.5, halving the
                    // starting scale.
                    float factor = currentFingersDistance / initialFingersDistance;
                    if (showParts == "true")
                    {
                        arObjectsParts.transform.localScale = initialScale * factor;
                    }
                    else
                    {
                        arObjects.transform.localScale = initialScale * factor;
                    }
                }
            }

            // Repeated every frame so a ShowParts change shows up without another tap.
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
                // Cleared so deletion happens once; the next tap can place a fresh pair.
                sureDelete = string.Empty;
            }
        }
        else
        {
            // Each frame in this mode, hides the renderer and visualizer script of every object
            // tagged "plane".
            OnTogglePlanes(false);
            if (jssonScale != 0 && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);

            }
            // Upward-facing plane through this object's position, standing in for detected
            // surfaces.
            var plane = new Plane(Vector3.up, transform.position);

            if (Input.touchCount > 0)
            {
                touch = Input.GetTouch(0);

                if (touch.phase == TouchPhase.Began)
                {
                    if (!zoomEnabled)
                    {
                        Ray raycast = m_firstPersonCamera.ScreenPointToRay(Input.GetTouch(0).position);
                        float raycastDistance = 0;

                        // Raycast fails when the ray is parallel to the plane or points away from
                        // it, leaving pos at its previous value.
                        if (plane.Raycast(raycast, out raycastDistance))
                        {
                            pos = raycast.GetPoint(raycastDistance);
                        }
                        
                        // Orientation comes from this object's rotation, not from the tap.
                        Pose pose = new Pose(pos, transform.rotation);
                        // Free world anchor, not tied to any detected trackable.
                        var anchor = Session.CreateAnchor(pose);

                        switch (modelname)
                        {
                            case "tissue":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(tissue, pose.position, pose.rotation);
                                arObjectsParts = Instantiate(tissue_parts, pose.position, pose.rotation);
                                break;
                        }

                        // Both models turn toward the camera at the placement height, so they
                        // rotate only around the vertical axis.
                        var cameraPosition = m_firstPersonCamera.transform.position;
                        cameraPosition.y = pose.position.y;
                        arObjects.transform.LookAt(cameraPosition, arObjects.transform.up);

                        arObjects.transform.parent = anchor.transform;

                        var cameraPositionParts = m_firstPersonCamera.transform.position;
                        cameraPositionParts.y = pose.position.y;
                        arObjectsParts.transform.LookAt(cameraPositionParts, arObjectsParts.transform.up);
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

            if (Input.touchCount == 2 && zoomEnabled)
            {
                // touch already holds touch 0 for this frame, refreshed above because touchCount
                // is at least two.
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
                    float factor = currentFingersDistance / initialFingersDistance;

                    if (showParts == "true")
                    {
                        arObjectsParts.transform.localScale = initialScale * factor;
                    }
                    else
                    {
                        arObjects.transform.localScale = initialScale * factor;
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
        // Guards against scheduling a second quit while one is pending.
        if (m_IsQuitting)
        {
            return;
        }

        // Quit if ARCore was unable to connect and give Unity some time for the toast to appear.
        if (Session.Status == SessionStatus.ErrorPermissionNotGranted)
        {
            _ShowAndroidToastMessage("Camera permission is needed to run this application.");
            m_IsQuitting = true;
            // Invoke finds _DoQuit by its name string, so renaming that method breaks the quit.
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
        // Gets the current Android activity through Unity's Java bridge.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        if (unityActivity != null)
        {
            AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
            // Android toasts must be built on the UI thread, so the work is posted to it.
            unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                // Duration 0 is Android's short toast length.
                AndroidJavaObject toastObject = toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity,
                    message, 0);
                toastObject.Call("show");
            }));
        }
    }

    public void OnTogglePlanes(bool flag)
    {
        // Each tagged object needs a Renderer and an ObjectPlaneVisualizer, or the enabled
        // assignment on a null component throws.
        var objects = GameObject.FindGameObjectsWithTag("plane");
        foreach (var obj in objects)
        {
            Renderer trackedPlaneRenderer = obj.GetComponent<Renderer>();
            var script = obj.GetComponent<ObjectPlaneVisualizer>();
            trackedPlaneRenderer.enabled = flag;
            script.enabled = flag;

        }
    }

    private void ChangeModel(string getModelname)
    {
        // Read by Update on the next tap to choose the prefab.
        modelname = getModelname;
    }

    private void ShowParts(string show)
    {
        // Applied on the next frame by Update's visibility sync.
        showParts = show;
    }

    private void DeleteObject(string willDelete)
    {
        // Acted on only for the exact text "Yes".
        sureDelete = willDelete;
    }

    private void ZoomObject(string zoomEnable)
    {
        // Case-sensitive exact match on "Yes"; a null argument throws NullReferenceException.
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
        // Changes the mode from the next frame without moving existing models.
        planeEnabled = WillEnablePlane;
    }

    private void ChangeScale(string scale)
    {
        // Parsed with the current culture's decimal separator; non-numeric text throws
        // FormatException and keeps the old value.
        jssonScale = float.Parse(scale);
    }
}
