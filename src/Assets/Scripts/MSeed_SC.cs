/*
 * Places one AR model where the user taps, then lets the user scale it, switch between a whole
 * view and a parts view, and delete it. Update runs every frame and takes one of two paths
 * depending on planeEnabled. With planes on, it adds visuals for newly found ARCore planes and
 * raycasts taps against them. With planes off, it hides plane visuals and projects taps onto a
 * fixed horizontal plane through this object's position. Both paths read the string and float
 * fields that the single-argument setters at the end write, so a change takes effect on the next
 * Update.
 */
using System.Collections.Generic;
using UnityEngine;
using GoogleARCore;

public class MSeed_SC : MonoBehaviour
{
    public Camera m_firstPersonCamera;
    public GameObject m_trackedPlanePrefab;
    /// <summary>
    /// Set once the session reports an error, so the toast and the delayed quit are scheduled only
    /// once instead of every frame.
    /// </summary>
    private bool m_IsQuitting = false;
    /// <summary>
    /// Screen distance in pixels between the two touches when a pinch starts; it is the divisor for
    /// the pinch scale factor.
    /// </summary>
    private float initialFingersDistance;
    /// <summary>
    /// Local scale of the visible model captured at pinch start; each later pinch frame multiplies
    /// it by the current factor.
    /// </summary>
    private Vector3 initialScale;
    public GameObject monocotseed;
    public GameObject monocotseed_cross;
    public GameObject monocotseed_cross_parts;
    /// <summary>
    /// Holds the first touch of the frame, stored by the tap check and read again by the pinch
    /// check on the fixed-plane path.
    /// </summary>
    private Touch touch;
    /// <summary>
    /// Last point hit on the fixed plane. It is kept across frames, so a tap whose ray misses the
    /// plane reuses the previous point.
    /// </summary>
    private Vector3 pos;
    /// <summary>
    /// When true, taps do not place a model and two-finger pinches scale it instead.
    /// </summary>
    private bool zoomEnabled;
    /// <summary>
    /// Added to every axis of the model's local scale on each frame while it is nonzero, so it acts
    /// as a per-frame rate rather than a one-time step.
    /// </summary>
    private float jssonScale;
    private GameObject arObjects;
    private GameObject arObjectsParts;
    /// <summary>
    /// Reused buffer that GetTrackables refills each frame.
    /// </summary>
    private List<TrackedPlane> m_NewPlanes = new List<TrackedPlane>();
    /// <summary>
    /// Only the exact string "true" selects the parts view; any other value shows the whole model.
    /// </summary>
    private string showParts = "false";
    /// <summary>
    /// One-shot request: "Yes" deletes the models on the next Update and is then cleared.
    /// </summary>
    private string sureDelete = string.Empty;
    /// <summary>
    /// Selects which prefab a tap instantiates; the empty default matches no case, so a tap creates
    /// nothing.
    /// </summary>
    private string modelname = string.Empty;
    /// <summary>
    /// Only the exact string "true" selects the ARCore plane path; any other value uses the fixed
    /// plane.
    /// </summary>
    private string planeEnabled = "false";

    private void Start()
    {

    }

    /// <summary>
    /// Within either path the steps run in this order: scale increment, tap placement, pinch,
    /// visibility sync, then deletion. Because deletion runs last, a delete request removes
    /// anything placed in the same frame.
    /// </summary>
    private void Update()
    {
        // Runs before any AR work, so a failed session schedules the quit even on frames where
        // nothing else happens.
        _QuitOnConnectionErrors();
        if (planeEnabled == "true")
       {
             if (jssonScale != 0 && arObjects != null)
             {
                 // Example: with jssonScale 0.01 and a scale of (1,1,1), one frame gives
                 // (1.01,1.01,1.01) and 60 frames give (1.6,1.6,1.6).
                 arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                 if (arObjectsParts != null) arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
             }

             // TrackableQueryFilter.New returns each plane only once, so each newly detected plane
             // gets exactly one visualizer, parented under this object.
             Session.GetTrackables<TrackedPlane>(m_NewPlanes, TrackableQueryFilter.New);
             for (int i = 0; i < m_NewPlanes.Count; i++)
             {
                 GameObject planeObject = Instantiate(m_trackedPlanePrefab, Vector3.zero, Quaternion.identity, transform);

                 planeObject.GetComponent<ObjectPlaneVisualizer>().Initialize(m_NewPlanes[i]);
             }

             if (Input.touchCount > 0)
             {
                 // Only the Began phase of the first touch places a model, so a held finger places
                 // once. Taps are ignored here while zoom mode is on.
                 if ((touch = Input.GetTouch(0)).phase == TouchPhase.Began && !zoomEnabled)
                 {
                     TrackableHit hit;
                     // Accepts hits inside a detected plane's polygon and hits on feature points
                     // that have an estimated surface normal.
                     TrackableHitFlags raycastFilter = TrackableHitFlags.PlaneWithinPolygon | TrackableHitFlags.FeaturePointWithSurfaceNormal;

                     if (Frame.Raycast(touch.position.x, touch.position.y, raycastFilter, out hit))
                     {
                         // The anchor is created first so the new model can be parented to it and
                         // follow the tracked pose as ARCore refines it.
                         var anchor = hit.Trackable.CreateAnchor(hit.Pose);
                         // Any other modelname creates nothing, and the code below then acts on
                         // whatever arObjects already holds.
                         switch (modelname)
                         {
                             case "monocotseed":
                                 // Destroying first keeps a single placed model, so tapping with a
                                 // model name set replaces the current model.
                                 if (arObjects != null || arObjectsParts != null)
                                 {
                                     Destroy(arObjects);
                                     Destroy(arObjectsParts);
                                 }
                                 // This model has no parts object, which is why the later steps
                                 // check arObjectsParts for null.
                                 arObjects = Instantiate(monocotseed, hit.Pose.position, hit.Pose.rotation);
                                 break;

                             case "monocotseed_cross":
                                 if (arObjects != null || arObjectsParts != null)
                                 {
                                     Destroy(arObjects);
                                     Destroy(arObjectsParts);
                                 }
                                 arObjects = Instantiate(monocotseed_cross, hit.Pose.position, hit.Pose.rotation);
                                 arObjectsParts = Instantiate(monocotseed_cross_parts, hit.Pose.position, hit.Pose.rotation);
                                 break;
                         }
                         // Only hits inside a plane turn the model; a feature-point hit keeps the
                         // rotation of the hit pose.
                         if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                         {
                             Vector3 target = m_firstPersonCamera.transform.position;
                             // Setting the target's height to the hit's height makes LookAt turn
                             // the model only about the vertical axis, so it faces the camera
                             // without tilting. Example: a camera at (0,1.5,2) and a hit at
                             // (0,0,0) give a target of (0,0,2).
                             target.y = hit.Pose.position.y;
                             if (arObjectsParts != null) arObjectsParts.transform.LookAt(target, arObjectsParts.transform.up);
                         }
                         // Parenting happens after the rotation, so the world pose set above is
                         // kept while the anchor carries the model from then on.
                         if (arObjectsParts != null) arObjectsParts.transform.parent = anchor.transform;


                         if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                         {
                             Vector3 target = m_firstPersonCamera.transform.position;
                             target.y = hit.Pose.position.y;
                             arObjects.transform.LookAt(target, arObjects.transform.up);
                         }
                         arObjects.transform.parent = anchor.transform;
                         // Exactly one of the two objects is shown: the parts object when
                         // showParts is "true", otherwise the whole model.
                         if (showParts == "true")
                         {
                             arObjects.SetActive(false);
                             if (arObjectsParts != null) arObjectsParts.SetActive(true);
                         }
                         else
                         {
                             if (arObjectsParts != null) arObjectsParts.SetActive(false);
                             arObjects.SetActive(true);
                         }
                     }
                 }
             }
            // Pinch zoom needs exactly two touches with zoom mode on.
            if (Input.touchCount == 2 && zoomEnabled)
            {
                // When a finger lands, the baseline is reset, so scaling continues from the
                // current size instead of jumping.
                if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    initialFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                    if (showParts == "true")
                    {
                        // In parts mode the baseline comes from the parts object, and only that
                        // object is scaled below.
                        if (arObjectsParts != null) initialScale = arObjectsParts.transform.localScale;
                    }
                    else
                    {
                        initialScale = arObjects.transform.localScale;
                    }
                }
                else
                {
                    float currentFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                    // Ratio of the current finger spread to the starting spread. Example: 200 px
                    // at the start and 300 px now give 1.5, so a baseline of (1,1,1) becomes
                    // (1.5,1.5,1.5); pinching in to 100 px gives 0.5.
                    var scaleFactor = currentFingersDistance / initialFingersDistance;
                    if (showParts == "true")
                    {
                        if (arObjectsParts != null) arObjectsParts.transform.localScale = initialScale * scaleFactor;
                    }
                    else
                    {
                        arObjects.transform.localScale = initialScale * scaleFactor;
                    }
                }
            }
            // Reapplied every frame so that a ShowParts change is visible without a new tap.
            if (arObjects != null)
            {
                if (showParts == "true")
                {
                    arObjects.SetActive(false);
                    if (arObjectsParts != null) arObjectsParts.SetActive(true);
                }
                else
                {
                    if (arObjectsParts != null) arObjectsParts.SetActive(false);
                    arObjects.SetActive(true);
                }
            }
            // Runs after placement and scaling, then clears the request so the deletion happens
            // only once.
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
            // Hides the visual of every plane tagged "plane" on each frame while the fixed-plane
            // path is in use.
            OnTogglePlanes(false);
            if (jssonScale != 0 && arObjects != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                if (arObjectsParts != null) arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }

            // A horizontal plane with an upward normal through this component's world position;
            // taps are projected onto it instead of onto detected surfaces.
            Plane plane = new Plane(Vector3.up, transform.position);
            if (Input.touchCount > 0)
            {
                if ((touch = Input.GetTouch(0)).phase == TouchPhase.Began && !zoomEnabled)
                {
                    Ray ray = m_firstPersonCamera.ScreenPointToRay(Input.GetTouch(0).position);
                    float distance = 0f;
                    // Plane.Raycast returns false when the ray is parallel to the plane or points
                    // away from it, leaving pos unchanged.
                    if (plane.Raycast(ray, out distance))
                    {
                        pos = ray.GetPoint(distance);
                    }
                    // The rotation comes from this object's transform, because there is no hit
                    // surface to take it from.
                    Pose hitPose = new Pose(pos, transform.rotation);

                    // A session-level anchor that is not attached to any trackable.
                    var anchor = Session.CreateAnchor(hitPose);
                    switch (modelname)
                    {
                        case "monocotseed":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(monocotseed, hitPose.position, hitPose.rotation);
                            break;

                        case "monocotseed_cross":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(monocotseed_cross, hitPose.position, hitPose.rotation);
                            arObjectsParts = Instantiate(monocotseed_cross_parts, hitPose.position, hitPose.rotation);
                            break;
                    }

                    // Unlike the plane path, this always turns the model toward the camera, since
                    // there is no hit type to check.
                    Vector3 target = m_firstPersonCamera.transform.position;
                    target.y = hitPose.position.y;
                    arObjects.transform.LookAt(target, arObjects.transform.up);
                    arObjects.transform.parent = anchor.transform;


                    Vector3 targetParts = m_firstPersonCamera.transform.position;
                    targetParts.y = hitPose.position.y;
                    if (arObjectsParts != null) arObjectsParts.transform.LookAt(targetParts, arObjectsParts.transform.up);

                    if (arObjectsParts != null) arObjectsParts.transform.parent = anchor.transform;
                    if (showParts == "true")
                    {
                        arObjects.SetActive(false);
                        if (arObjectsParts != null) arObjectsParts.SetActive(true);
                    }
                    else
                    {
                        if (arObjectsParts != null) arObjectsParts.SetActive(false);
                        arObjects.SetActive(true);
                    }
                }
            }
            if (Input.touchCount == 2 && zoomEnabled)
            {
                // touch holds GetTouch(0) from this frame, because two touches also satisfy the
                // tap check above, which assigned it.
                if (touch.phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    initialFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                    if (showParts == "true")
                    {
                        if (arObjectsParts != null) initialScale = arObjectsParts.transform.localScale;
                    }
                    else
                    {
                        initialScale = arObjects.transform.localScale;
                    }
                }
                else
                {
                    float currentFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                    var scaleFactor = currentFingersDistance / initialFingersDistance;
                    if (showParts == "true")
                    {
                        if (arObjectsParts != null) arObjectsParts.transform.localScale = initialScale * scaleFactor;
                    }
                    else
                    {
                        arObjects.transform.localScale = initialScale * scaleFactor;
                    }
                }
            }
            if (arObjects != null)
            {
                if (showParts == "true")
                {
                    arObjects.SetActive(false);
                    if (arObjectsParts != null) arObjectsParts.SetActive(true);
                }
                else
                {
                    if (arObjectsParts != null) arObjectsParts.SetActive(false);
                    arObjects.SetActive(true);
                }
            }
            // Same one-shot deletion as on the plane path, and also run last in the frame.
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

    private void _QuitOnConnectionErrors()
    {
        // Once a quit has been scheduled, later frames skip the status checks.
        if (m_IsQuitting)
        {
            return;
        }

        // Quit if ARCore was unable to connect and give Unity some time for the toast to appear.
        if (Session.Status == SessionStatus.ErrorPermissionNotGranted)
        {
            // Refused camera permission gets its own message; every other error status falls
            // through to the general message below.
            _ShowAndroidToastMessage("Camera permission is needed to run this application.");
            m_IsQuitting = true;
            // Invoke finds the method by name, so renaming _DoQuit would stop the quit; the 0.5 s
            // delay gives the toast time to appear.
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
        // Gets the current Android activity through Unity's player class; these calls need the
        // Android runtime.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        if (unityActivity != null)
        {
            AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
            // The toast is created inside runOnUiThread, so it runs on the Android UI thread
            // rather than on Unity's thread.
            unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                // A duration of 0 is Toast.LENGTH_SHORT.
                AndroidJavaObject toastObject = toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity, message, 0);
                toastObject.Call("show");
            }));
        }
    }

    public void OnTogglePlanes(bool flag)
    {
        // Every object tagged "plane" needs both a Renderer and an ObjectPlaneVisualizer; if
        // either is missing, GetComponent returns null and setting enabled throws.
        var arrObjects = GameObject.FindGameObjectsWithTag("plane");
        foreach (var obj in arrObjects)
        {
            Renderer renderer = obj.GetComponent<Renderer>();
            ObjectPlaneVisualizer sc = obj.GetComponent<ObjectPlaneVisualizer>();
            renderer.enabled = flag;
            sc.enabled = flag;
        }
    }

    /// <summary>
    /// Takes effect on the next tap; a model already placed stays until it is replaced.
    /// </summary>
    private void ChangeModel(string getModelname)
    {
        modelname = getModelname;
    }

    /// <summary>
    /// The visibility sync in Update applies the new value on the next frame.
    /// </summary>
    private void ShowParts(string show)
    {
        showParts = show;
    }

    /// <summary>
    /// Only "Yes" triggers deletion, and the next Update consumes the request.
    /// </summary>
    private void DeleteObject(string willDelete)
    {
        sureDelete = willDelete;
    }

    /// <summary>
    /// The comparison is case-sensitive: only exactly "Yes" turns zoom on, and any other string
    /// turns it off.
    /// </summary>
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
    /// Switches Update between the ARCore plane path ("true") and the fixed-plane path (any other
    /// value).
    /// </summary>
    private void EnablePlane(string WillEnablePlane)
    {
        planeEnabled = WillEnablePlane;
    }

    /// <summary>
    /// float.Parse throws on text that is not a number and reads the decimal separator of the
    /// current culture. The value is then added to the scale every frame until it is set back to 0.
    /// </summary>
    private void ChangeScale(string scale)
    {
        jssonScale = float.Parse(scale);
    }
}
