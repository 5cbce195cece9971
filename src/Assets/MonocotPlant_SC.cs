/*
 * Places a monocot plant model on a tapped surface, as a full model and a parts version, and keeps
 * only one of the pair active. On each frame Update first checks the ARCore session, which may
 * show a toast and schedule a quit. Then planeEnabled picks a path. With "true" it adds
 * visualizers for newly found planes and places by ARCore hit test. Otherwise it hides plane
 * visuals and places where the tap ray meets a horizontal plane through this object. Both paths
 * then apply per-frame scale steps, pinch zoom, visibility and deletion, driven by fields that the
 * string setters at the end change.
 */
using System.Collections.Generic;
using UnityEngine;
using GoogleARCore;

public class MonocotPlant_SC : MonoBehaviour
{

    public Camera m_firstPersonCamera;
    public GameObject m_trackedPlanePrefab;

    /// <summary>
    /// Becomes true when a quit is scheduled, so the toast and delayed quit happen at most once.
    /// </summary>
    private bool m_IsQuitting = false;
    /// <summary>
    /// Only the exact string "true" shows the parts; any other value leaves the full model visible.
    /// </summary>
    private string showParts = "false";
    /// <summary>
    /// Finger spacing in screen pixels at pinch start; later spacings are divided by it to get the
    /// scale factor.
    /// </summary>
    private float initialFingersDistance;
    /// <summary>
    /// Scale of the visible model at pinch start, so each frame scales from this base instead of
    /// compounding.
    /// </summary>
    private Vector3 initialScale;
    /// <summary>
    /// Holds "Yes" after DeleteObject asks for removal; Update clears it once both models are gone.
    /// </summary>
    string sureDelete = string.Empty;
    public GameObject monocotplant;
    public GameObject monocotplant_parts;
    /// <summary>
    /// Selects the prefab pair a tap creates; only "monocotplant" matches the switch cases.
    /// </summary>
    string modelname = string.Empty;
    /// <summary>
    /// Stores the primary touch; the fallback path's pinch check reads its phase from here.
    /// </summary>
    Touch touch;
    /// <summary>
    /// Fallback placement point; when the ray misses the virtual plane it keeps the last tap's
    /// point, which starts at the origin.
    /// </summary>
    private Vector3 pos;
    /// <summary>
    /// The exact string "true" selects the ARCore plane path; every other value uses the virtual
    /// plane.
    /// </summary>
    string planeEnabled = "false";
    private bool zoomEnabled;
    /// <summary>
    /// Added to every axis of both models' local scale on each frame while nonzero; for example
    /// -0.005 takes a scale of 1 down to 0.5 after 100 frames.
    /// </summary>
    private float jssonScale;
    /// <summary>
    /// Placed full model, or null when none is placed.
    /// </summary>
    private GameObject arObjects;
    /// <summary>
    /// Parts instance, kept in step with monocotplant's full instance.
    /// </summary>
    private GameObject arObjectsParts;
    /// <summary>
    /// Reused buffer refilled each frame with only the planes first seen in that frame.
    /// </summary>
    List<TrackedPlane> m_NewPlanes = new List<TrackedPlane>();

    //Start run one time  
    void Start()
    {
    }

    //Update run every frame
    void Update()
    {
        // Checked before input handling, so errors are handled even on frames without touches.
        _QuitOnConnectionErrors();
        if (planeEnabled == "true")
        {
            // Applied on each frame, not once, so the change accumulates until ChangeScale sets 0.
            if (jssonScale != 0 && arObjects != null && arObjectsParts != null) {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }
            // Get the planes detected for this frame.
            Session.GetTrackables<TrackedPlane>(m_NewPlanes, TrackableQueryFilter.New);
            // The New filter means each plane gets exactly one visualizer, on the frame it is
            // first detected.
            for (int i = 0; i < m_NewPlanes.Count; i++)
            {
                // Instantiate a plane visualization prefab and set it to track the new plane. The transform is set to
                // the origin with an identity rotation since the mesh for our prefab is updated in Unity World
                // coordinates.
                GameObject planeObject = Instantiate(m_trackedPlanePrefab, Vector3.zero, Quaternion.identity, transform);
                // The prefab must carry an ObjectPlaneVisualizer, which is given the plane it will
                // follow.
                planeObject.GetComponent<ObjectPlaneVisualizer>().Initialize(m_NewPlanes[i]);
            }
            if (Input.touchCount > 0)
            {
                touch = Input.GetTouch(0);
                // Only a fresh touch with zoom off places a model, so the first finger of a pinch
                // does not move it.
                if (touch.phase == TouchPhase.Began && !zoomEnabled)
                {
                    TrackableHit hit;
                    // Allows hits inside a plane's polygon or on feature points that have an
                    // estimated surface normal.
                    TrackableHitFlags filter = TrackableHitFlags.PlaneWithinPolygon | TrackableHitFlags.FeaturePointWithSurfaceNormal;
                    // When the hit test finds nothing, the tap has no effect.
                    if (Frame.Raycast(touch.position.x, touch.position.y, filter, out hit))
                    {
                        // Anchor on the hit trackable; both models are parented to it so they stay
                        // fixed to the surface as tracking updates.
                        var anchor = hit.Trackable.CreateAnchor(hit.Pose);
                        switch (modelname)
                        {
                            case "monocotplant":
                                // Removes the previous pair before spawning, so only one pair is
                                // placed.
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(monocotplant, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(monocotplant_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                        }
                        // Plane hits turn the model toward the camera; feature-point hits keep the
                        // hit pose's rotation.
                        if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                        {
                            Vector3 cameraPositionSamePlaneHeight = m_firstPersonCamera.transform.position;
                            // Using the hit height for the target keeps LookAt from tilting the
                            // model, so it turns only about its vertical axis.
                            cameraPositionSamePlaneHeight.y = hit.Pose.position.y;
                            //maak het object naar de camera toe draaien
                            arObjectsParts.transform.LookAt(cameraPositionSamePlaneHeight, arObjectsParts.transform.up);
                        }
                        // Make game object a child of the anchor.
                        arObjectsParts.transform.parent = anchor.transform;
                        // Same turn for the full model, keeping the pair aligned.
                        if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                        {
                            //maak het object naar de camera toe draaien
                            Vector3 cameraPositionSamePlaneHeight = m_firstPersonCamera.transform.position;
                            cameraPositionSamePlaneHeight.y = hit.Pose.position.y;
                            arObjects.transform.LookAt(cameraPositionSamePlaneHeight, arObjects.transform.up);
                        }
                        // Setting the parent this way keeps the world pose, so the rotation above
                        // survives.
                        arObjects.transform.parent = anchor.transform;
                        // Sets visibility at once so the hidden instance of the new pair does not
                        // render.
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
            // Pinch scaling needs exactly two touches with zoom turned on.
            if (Input.touchCount == 2 && zoomEnabled)
            {
                // When either finger lands, the current spacing and scale become the new base.
                if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    initialFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                    if (showParts == "true")
                    {
                        // Only the visible instance is scaled, so the two instances can end up at
                        // different sizes.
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
                    // For example, fingers moving from 400 px to 200 px apart give 0.5, halving
                    // the base scale.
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
            // Runs every frame, so a ShowParts change applies without a new tap.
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
            // Deletion runs once: both models are destroyed and the request cleared, so new
            // placements stay.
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
            // Runs every frame on this path, hiding all objects tagged "plane", including those
            // made on the other path.
            OnTogglePlanes(false);
            if (jssonScale != 0 && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }
            // Horizontal plane through this component's position, used instead of ARCore hit
            // tests.
            Plane plane = new Plane(Vector3.up, transform.position);
            if (Input.touchCount > 0)
            {
                touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began && !zoomEnabled)
                {
                    Ray ray = m_firstPersonCamera.ScreenPointToRay(Input.GetTouch(0).position);

                    float distance = 0;
                    // False when the ray is parallel to the plane or meets it behind the camera;
                    // pos then keeps its earlier value.
                    if (plane.Raycast(ray, out distance))
                    {
                        pos = ray.GetPoint(distance);
                    }

                    // Uses this object's rotation, since no surface orientation is known here.
                    Pose pose = new Pose(pos, transform.rotation);
                    // Anchor created on the session, not tied to any trackable.
                    var anchor = Session.CreateAnchor(pose);
                    switch (modelname)
                    {
                        case "monocotplant":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(monocotplant, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(monocotplant_parts, pose.position, pose.rotation);
                            break;
                    }

                    //maak het object naar de camera toe draaien
                    Vector3 cameraPositionSamePlaneHeight = m_firstPersonCamera.transform.position;
                    // Flattens the target's height so the model turns only about its vertical
                    // axis.
                    cameraPositionSamePlaneHeight.y = pose.position.y;
                    arObjects.transform.LookAt(cameraPositionSamePlaneHeight, arObjects.transform.up);
                     // Make game object a child of the anchor.
                    arObjects.transform.parent = anchor.transform;

                    //maak het object naar de camera toe draaien
                    Vector3 cameraPositionSamePlaneHeight2 = m_firstPersonCamera.transform.position;
                    // The parts instance gets the same turn and anchor as the full model.
                    cameraPositionSamePlaneHeight2.y = pose.position.y;
                    arObjectsParts.transform.LookAt(cameraPositionSamePlaneHeight2, arObjectsParts.transform.up);
                    // Make game object a child of the anchor.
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
                // The stored touch field holds touch 0 here, since it was read while touches were
                // present.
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
            
            // Enforces the parts or full choice each frame on the fallback path.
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
            // One-shot delete, as on the plane path.
            if(sureDelete == "Yes")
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
    /// For a permission error or any other session error, shows a toast and quits half a second
    /// later.
    /// </summary>
    private void _QuitOnConnectionErrors()
    {
        // Skips all checks once a quit is pending, so the toast is not repeated.
        if (m_IsQuitting)
        {
            return;
        }

        // Quit if ARCore was unable to connect and give Unity some time for the toast to appear.
        if (Session.Status == SessionStatus.ErrorPermissionNotGranted)
        {
            _ShowAndroidToastMessage("Camera permission is needed to run this application.");
            m_IsQuitting = true;
            // Invoke calls _DoQuit by this exact name after the delay, leaving time for the toast
            // to appear.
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
    /// Shows a short Android toast through JNI; skipped when Unity reports no current activity.
    /// </summary>
    private static void _ShowAndroidToastMessage(string message)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        if (unityActivity != null)
        {
            AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
            // Toasts must be made on the Android UI thread, so the work is posted with
            // runOnUiThread.
            unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                // The last argument is the duration; 0 is Toast.LENGTH_SHORT.
                AndroidJavaObject toastObject = toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity,
                    message, 0);
                toastObject.Call("show");
            }));
        }
    }

    //Manages visibility of planes depending on value of flag received as parameter.
    public void OnTogglePlanes(bool flag)
    {
        // Affects only objects tagged "plane"; each needs a Renderer and an ObjectPlaneVisualizer.
        GameObject[] planes = GameObject.FindGameObjectsWithTag("plane");
        foreach (GameObject plane in planes)
        {
            Renderer meshRend = plane.GetComponent<Renderer>();
            ObjectPlaneVisualizer planeVisualizer = plane.GetComponent<ObjectPlaneVisualizer>();
            meshRend.enabled = flag;
            planeVisualizer.enabled = flag;
        }
    }

    /// <summary>
    /// Takes effect at the next placing tap; a model already placed is kept.
    /// </summary>
    void ChangeModel(string getModelname) {
        modelname = getModelname;
    }

    /// <summary>
    /// "true" shows the parts; Update applies the change on its next run.
    /// </summary>
    void ShowParts(string show) {
        showParts = show;
    }

    /// <summary>
    /// Only "Yes" causes deletion; other values are kept but never acted on.
    /// </summary>
    void DeleteObject(string willDelete) {
        sureDelete = willDelete;
    }

    /// <summary>
    /// Case-sensitive "Yes" enables zoom and any other text disables it; while enabled, taps do not
    /// place models.
    /// </summary>
    void ZoomObject(string zoomEnable) {
        if (zoomEnable.Equals("Yes"))
        {
            zoomEnabled = true;
        }
        else {
            zoomEnabled = false;
        }
    }

    /// <summary>
    /// Stored unchanged; Update compares it with "true" each frame to pick its path.
    /// </summary>
    void EnablePlane(string WillEnablePlane) {
        planeEnabled = WillEnablePlane;
    }

    /// <summary>
    /// Culture-dependent parse; non-numeric text throws and leaves jssonScale as it was, and "0"
    /// stops scaling.
    /// </summary>
    void ChangeScale(string scale) {
        jssonScale = float.Parse(scale);
    }
}
