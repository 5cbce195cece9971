/*
 * Places one AR leaf model pair, a whole model and a matching parts model, at a tapped point, and
 * supports pinch resizing and switching between the two views. Each frame, Update chooses between
 * ARCore plane and feature-point raycasting, which also adds a visualizer for each new plane, and
 * a fallback ray onto a horizontal plane through this object. The two paths share the model
 * references, the pinch baseline and the string flags that the one-argument setters at the bottom
 * store. Because those flags are re-read every frame, a new setting takes effect on the next
 * Update.
 */
using UnityEngine;
using GoogleARCore;
using System.Collections.Generic;
using GoogleARCoreInternal;
public class BananaLeaf_SC : MonoBehaviour
{
    /// <summary>
    /// Camera that models turn toward; in the no-plane path it is also where the tap ray starts.
    /// </summary>
    public Camera m_firstPersonCamera;
    public GameObject m_trackedPlanePrefab;
    /// <summary>
    /// Latches after the first connection error so the message and the delayed quit are not queued
    /// again on later frames.
    /// </summary>
    private bool m_IsQuitting = false;
    /// <summary>
    /// Finger distance and model scale captured when a pinch starts; each later frame multiplies
    /// the saved scale by the distance ratio.
    /// </summary>
    private float initialFingersDistance;
    private Vector3 initialScale;
    /// <summary>
    /// Two model choices, each backed by a whole prefab and a parts prefab that are created
    /// together at one pose.
    /// </summary>
    public GameObject monocotleaf;
    public GameObject monocotleaf_parts;
    public GameObject monocotleaf_mview;
    public GameObject monocotleaf_mview_parts;
    /// <summary>
    /// This frame's first touch; the no-plane pinch check reuses it after it is assigned earlier in
    /// the same Update.
    /// </summary>
    private Touch touch;
    /// <summary>
    /// Last hit on the fallback plane, kept across frames so a missed ray reuses the previous
    /// point.
    /// </summary>
    private Vector3 pos;
    private bool zoomEnabled = false;
    /// <summary>
    /// Added to each scale axis on every frame while nonzero: a step of -0.01 shrinks a (1,1,1)
    /// model to (0.5,0.5,0.5) in 50 frames.
    /// </summary>
    private float jssonScale = 0;
    /// <summary>
    /// The only placed pair; it is destroyed before a new one is made, so there is never more than
    /// one.
    /// </summary>
    private GameObject arObjects;
    private GameObject arObjectsParts;
    
	void Start () {
        
		
	}
	
	// Update is called once per frame
	void Update () {
        // Checked first so a failed AR session starts its shutdown before any tracking calls run.
        _QuitOnConnectionErrors();

        // Only the exact string "true" uses ARCore surfaces; everything else, including the
        // default "false", uses the fallback plane.
        if (planeEnabled == "true")
        {
            if (jssonScale != 0 && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale * 1, jssonScale * 1, jssonScale * 1);
                arObjectsParts.transform.localScale += new Vector3(jssonScale * 1, jssonScale * 1, jssonScale * 1);
            }
            
            // The New filter yields planes found this frame only, so each detected plane is given
            // a single visualizer.
            Session.GetTrackables<TrackedPlane>(m_NewPlanes, TrackableQueryFilter.New);
            
            for (int i = 0; i < m_NewPlanes.Count; i++)
            {
                // Instantiate a plane visualization prefab and set it to track the new plane. The
                // transform is set to the origin with an identity rotation since the mesh for our
                // prefab is updated in Unity World coordinates.
                GameObject planeObject = Instantiate(m_trackedPlanePrefab, Vector3.zero, Quaternion.identity,
                    transform);
                planeObject.GetComponent<ObjectPlaneVisualizer>().Initialize(m_NewPlanes[i]);
            }


            if (Input.touchCount > 0)
            {
                touch = Input.GetTouch(0);
                // Tap placement needs a touch that just began and zoom turned off; with zoom on,
                // touches only drive pinch scaling.
                if ((touch.phase == TouchPhase.Began) && !zoomEnabled)
                {
                    TrackableHit hit;
                    TrackableHitFlags raycastFilter = TrackableHitFlags.PlaneWithinPolygon |
                        TrackableHitFlags.FeaturePointWithSurfaceNormal;
                    // Accepts hits inside a plane's polygon or on feature points with a surface
                    // normal; without a hit nothing is created.
                    if (Frame.Raycast(touch.position.x, touch.position.y, raycastFilter, out hit))
                    {
                        // Anchoring to the hit trackable keeps the model on the real surface as
                        // ARCore updates its estimate.
                        var anchor = hit.Trackable.CreateAnchor(hit.Pose);
                        // An unrecognised modelname creates nothing new, and the code that follows
                        // acts on the existing arObjects pair.
                        switch (modelname)
                        {
                            case "monocotleaf":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(monocotleaf, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(monocotleaf_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "monocotleaf_mview":

                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(monocotleaf_mview, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(monocotleaf_mview_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                        }
                        // Plane hits make the model face the camera; feature-point hits leave it
                        // at the hit pose's rotation.
                        if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                        {
                            Vector3 targetPosition = m_firstPersonCamera.transform.position;
                            // Using the hit's height for the target keeps the facing direction
                            // level, so the model turns only about its vertical axis.
                            targetPosition.y = hit.Pose.position.y;
                            arObjectsParts.transform.LookAt(targetPosition, arObjectsParts.transform.up);
                        }

                        // Parenting after the rotation keeps the world pose, and the model then
                        // moves with the anchor.
                        arObjectsParts.transform.parent = anchor.transform;

                        if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                        {
                            Vector3 targetPosition = m_firstPersonCamera.transform.position;
                            targetPosition.y = hit.Pose.position.y;
                            arObjects.transform.LookAt(targetPosition, arObjects.transform.up);
                        }

                        arObjects.transform.parent = anchor.transform;
                        // Shows the parts view when showParts is "true" and the whole view
                        // otherwise; only one is active.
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
            // Pinch needs exactly two touches with zoom on, and it scales only the view that is
            // currently active.
            if (Input.touchCount == 2 && zoomEnabled)
            {
                // Either finger landing resets the baseline, so scaling restarts from the current
                // size rather than jumping.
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
                    var currentFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                    // For example, fingers moving from 400 px apart to 200 px give 0.5, halving
                    // the saved scale.
                    var scaleFactor = currentFingersDistance / initialFingersDistance;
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
            // Runs every frame so a showParts change shows at once, even with no new tap.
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
            // Deletes both objects once and then clears the flag, so the next frame does not run
            // the deletion again.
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
            // Called every frame in this path, so plane visuals created earlier stay hidden while
            // planes are off.
            OnTogglePlanes(false);

            if (jssonScale != 0 && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale*1, jssonScale*1, jssonScale*1);
                arObjectsParts.transform.localScale += new Vector3(jssonScale*1, jssonScale*1, jssonScale*1);
            }

            // Upward-facing plane through this object's position, used in place of a detected
            // surface.
            Plane plane = new Plane(Vector3.up, transform.position);
            if (Input.touchCount > 0)
            {
                
                touch = Input.GetTouch(0);

                if ((touch.phase == TouchPhase.Began) && !zoomEnabled)
                {
                    Ray ray = m_firstPersonCamera.ScreenPointToRay(Input.GetTouch(0).position);
                    float rayDistance = 0f;
                    // A ray that never meets the plane, such as one pointing above the horizon,
                    // leaves pos at its last value.
                    if (plane.Raycast(ray, out rayDistance))
                    {
                        pos = ray.GetPoint(rayDistance);

                    }

                    Pose p = new Pose(pos, transform.rotation);
                    // Anchor created directly in the session at the computed pose with this
                    // object's rotation, since no trackable was hit.
                    Anchor a = Session.CreateAnchor(p, null);

                    switch (modelname)
                    {
                        case "monocotleaf":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(monocotleaf, p.position, p.rotation);
                            arObjectsParts = Instantiate(monocotleaf_parts, p.position, p.rotation);
                            break;
                        case "monocotleaf_mview":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(monocotleaf_mview, p.position, p.rotation);
                            arObjectsParts = Instantiate(monocotleaf_mview_parts, p.position, p.rotation);
                            break;
                    }

                    // In this path the models always face the camera on a level line, whatever the
                    // pose came from.
                    Vector3 targetPosition = m_firstPersonCamera.transform.position;
                    targetPosition.y = p.position.y;
                    arObjects.transform.LookAt(targetPosition, arObjects.transform.up);

                    arObjects.transform.parent = a.transform;

                    Vector3 targetPosition2 = m_firstPersonCamera.transform.position;
                    targetPosition2.y = p.position.y;
                    arObjectsParts.transform.LookAt(targetPosition2, arObjectsParts.transform.up);

                    arObjectsParts.transform.parent = a.transform;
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
                // The cached first touch equals Input.GetTouch(0) here because it was assigned
                // earlier this frame.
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
                    var currentFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                    var scaleFactor = currentFingersDistance / initialFingersDistance;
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
    /// Treats a missing camera permission and any other session error as fatal: it shows a toast
    /// and quits once.
    /// </summary>
    private void _QuitOnConnectionErrors()
    {
        if (m_IsQuitting)
        {
            return;
        }

        // Quit if ARCore was unable to connect.

        if (Session.Status == SessionStatus.ErrorPermissionNotGranted)
        {
            _ShowAndroidToastMessage("Camera permission is needed to run this application.");
            m_IsQuitting = true;
            // The 0.5 s delay gives the toast time to show; the string must match the name _DoQuit
            // exactly.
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
    /// Builds and shows a short Android toast via JNI, and does nothing if there is no current
    /// Unity activity.
    /// </summary>
    private static void _ShowAndroidToastMessage(string message)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        if (unityActivity != null)
        {
            AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
            // Toasts have to be made on Android's UI thread, so the call is posted there; 0 is
            // Toast.LENGTH_SHORT.
            unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                AndroidJavaObject toastObject =
                    toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity, message, 0);
                toastObject.Call("show");
            }));
        }
    }
    /// <summary>
    /// Sets the Renderer and ObjectPlaneVisualizer of every "plane"-tagged object to the same
    /// enabled state; both components are expected on each one.
    /// </summary>
    public void OnTogglePlanes(bool flag)
    {
        foreach (GameObject myObject in GameObject.FindGameObjectsWithTag("plane"))
        {
            Renderer r = myObject.GetComponent<Renderer>();
            ObjectPlaneVisualizer opv = myObject.GetComponent<ObjectPlaneVisualizer>();

            r.enabled = flag;
            opv.enabled = flag;
        }
    }
    /// <summary>
    /// Flags kept as strings exactly as the setters receive them; Update matches "true" and "Yes"
    /// with exact, case-sensitive comparison.
    /// </summary>
    private string showParts = "false";
    private string sureDelete = string.Empty;
    private string modelname = string.Empty;
    private string planeEnabled = "false";
    /// <summary>
    /// Buffer that GetTrackables refills each frame with newly detected planes.
    /// </summary>
    private List<TrackedPlane> m_NewPlanes = new List<TrackedPlane>();
    /// <summary>
    /// The new model name is used on the next tap; an already placed pair stays until then.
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
    /// Zoom is on only for the exact text "Yes"; any other value turns it off and lets taps place
    /// models again.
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
    /// "true" selects ARCore surface placement in Update; any other text selects the flat-plane
    /// fallback.
    /// </summary>
    void EnablePlane(string WillEnablePlane)
    {
        planeEnabled = WillEnablePlane;
    }
    /// <summary>
    /// Parses text such as "-0.01" into the per-frame scale step; text that is not a number makes
    /// float.Parse throw, so jssonScale keeps its previous value.
    /// </summary>
    void ChangeScale(string scale)
    {
        jssonScale = float.Parse(scale);
    }
}
