/*
 * Lets the user tap to place a tomato plant in an ARCore scene, as a full model plus a parts model
 * that share one anchor and pose, with only one copy shown at a time. Every frame, Update checks
 * the session for errors and then takes one of two paths, selected by planeEnabled: raycasting
 * against tracked planes, or against a fixed horizontal plane at this object's height. The private
 * string setters only record values; Update acts on them in the frames that follow. The placed
 * pair is kept in two fields, and each placement, pinch, visibility sync and deletion works on
 * those fields.
 */
using GoogleARCore;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TomatoPlant_SC : MonoBehaviour
{
    /// <summary>
    /// Used for the fixed-plane tap ray, and as the target the placed copies turn toward.
    /// </summary>
    public Camera m_firstPersonCamera;
    public GameObject m_trackedPlanePrefab;
    /// <summary>
    /// Filled each frame with only newly detected planes, so a visualizer is created once per
    /// plane.
    /// </summary>
    private List<TrackedPlane> m_NewPlanes = new List<TrackedPlane>();
    /// <summary>
    /// Guards against scheduling the error toast and quit again on every later frame.
    /// </summary>
    private bool m_IsQuitting = false;
    /// <summary>
    /// Finger spread and visible-copy scale recorded when a pinch starts; later frames scale
    /// relative to them.
    /// </summary>
    private float initialFingersDistance;
    private Vector3 initialScale;

    /// <summary>
    /// Matched as exact strings: "true" shows parts, "Yes" deletes, and the model name picks the
    /// prefab pair.
    /// </summary>
    private string showParts = "false";
    private string sureDelete = string.Empty;
    private string modelname = string.Empty;

    /// <summary>
    /// Full plant prefab and its parts prefab, always instantiated together at the same pose.
    /// </summary>
    public GameObject tomatoplant;
    public GameObject tomatoplant_parts;

    private Touch touch;
    private Vector3 pos;
    private bool zoomEnabled = false;
    /// <summary>
    /// Added to both copies' scale on every frame while nonzero. For example, -0.005 held for 100
    /// frames shrinks a scale of 1 to 0.5.
    /// </summary>
    private float jssonScale = 0;
    /// <summary>
    /// The exact value "true" uses ARCore plane hits; anything else uses the fixed plane.
    /// </summary>
    private string planeEnabled = "false";

    /// <summary>
    /// The single placed pair; placing again destroys it first.
    /// </summary>
    GameObject arObjects;
    GameObject arObjectsParts;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Error checking happens before any input handling, on every frame.
        _QuitOnConnectionErrors();
        if (planeEnabled == "true")
        {
            // The step is applied only when both copies exist.
            if (jssonScale != 0 && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }

            // TrackableQueryFilter.New returns only the planes that appeared since the last frame.
            Session.GetTrackables<TrackedPlane>(m_NewPlanes, TrackableQueryFilter.New);
            for (int i = 0; i < m_NewPlanes.Count; i++)
            {
                // Each new plane gets one visualizer instance under this object, bound to that
                // plane.
                GameObject planeObject = Instantiate(m_trackedPlanePrefab, Vector3.zero, Quaternion.identity,
                    transform);
                planeObject.GetComponent<ObjectPlaneVisualizer>().Initialize(m_NewPlanes[i]);
            }

            if (Input.touchCount > 0)
            {
                touch = Input.GetTouch(0);
                // Placement needs a fresh first touch and zoom off, so the two gestures never mix.
                if (touch.phase == TouchPhase.Began && !zoomEnabled)
                {
                    // Hits inside plane polygons, or on feature points with a known surface
                    // normal.
                    const TrackableHitFlags RaycastFilter = TrackableHitFlags.PlaneWithinPolygon |
                        TrackableHitFlags.FeaturePointWithSurfaceNormal;

                    if (Frame.Raycast(touch.position.x, touch.position.y, RaycastFilter, out TrackableHit hit))
                    {
                        // Anchored to the trackable that was hit, so the plant follows tracking
                        // corrections on that surface.
                        var anchor = hit.Trackable.CreateAnchor(hit.Pose);

                        // Only "tomatoplant" spawns a pair; any other name leaves the existing
                        // pair untouched.
                        switch (modelname)
                        {
                            case "tomatoplant":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(tomatoplant, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(tomatoplant_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                        }

                        // Only plane hits rotate the copy to face the camera horizontally. The
                        // target's Y is set to the hit height so the model does not tilt.
                        if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                        {
                            Vector3 cameraPositionSameY = m_firstPersonCamera.transform.position;
                            cameraPositionSameY.y = hit.Pose.position.y;
                            arObjectsParts.transform.LookAt(cameraPositionSameY, arObjectsParts.transform.up);
                        }
                        // Parenting keeps the current world pose and ties the copy to the anchor
                        // from then on.
                        arObjectsParts.transform.parent = anchor.transform;

                        if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                        {
                            Vector3 cameraPositionSameY = m_firstPersonCamera.transform.position;
                            cameraPositionSameY.y = hit.Pose.position.y;
                            arObjects.transform.LookAt(cameraPositionSameY, arObjects.transform.up);
                        }
                        arObjects.transform.parent = anchor.transform;

                        // Exactly one copy is active, according to showParts.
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

            // Pinch to scale only runs with two fingers down and zoom enabled.
            if (Input.touchCount == 2 && zoomEnabled)
            {
                // A newly placed finger restarts the baseline, so the ratio always starts at 1.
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
                    // Ratio of current spread to baseline: 150 px growing to 75 px halves the
                    // captured scale. Only the visible copy changes.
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

            // Reapplied each frame so a ShowParts change is visible immediately.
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

            // Consumed once: both copies are destroyed and the request is cleared.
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
            // Every plane-tagged object is hidden each frame while this path is active.
            OnTogglePlanes(false);

            if (jssonScale != 0 && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }

            // Plane with an upward normal through this object's position; taps land on it.
            Plane plane = new Plane(Vector3.up, this.transform.position);

            if (Input.touchCount > 0)
            {
                touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began && !zoomEnabled)
                {
                    var ray = m_firstPersonCamera.ScreenPointToRay(Input.GetTouch(0).position);
                    var distance = 0.0f;

                    // A miss, such as a ray parallel to or pointing away from the plane, leaves
                    // pos at its last value, which is zero before any hit.
                    if (plane.Raycast(ray, out distance))
                    {
                        pos = ray.GetPoint(distance);
                    }

                    // Pose uses this object's rotation; the anchor is created in the session, not
                    // on a trackable.
                    var myPose = new Pose(pos, this.transform.rotation);
                    var anchor = Session.CreateAnchor(myPose);

                    // Any name other than "tomatoplant" spawns nothing here.
                    switch (modelname)
                    {
                        case "tomatoplant":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(tomatoplant, myPose.position, myPose.rotation);
                            arObjectsParts = Instantiate(tomatoplant_parts, myPose.position, myPose.rotation);
                            break;
                    }

                    // In this path both copies always face the camera at the placement height,
                    // with no hit-type check.
                    Vector3 cameraPositionSameY = m_firstPersonCamera.transform.position;
                    cameraPositionSameY.y = myPose.position.y;
                    arObjects.transform.LookAt(cameraPositionSameY, arObjects.transform.up);
                    arObjects.transform.parent = anchor.transform;

                    Vector3 cameraPositionSameY2 = m_firstPersonCamera.transform.position;
                    cameraPositionSameY2.y = myPose.position.y;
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
                // touch was set from GetTouch(0) earlier this frame, since two touches also
                // satisfy the placement block's check.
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
    /// Checks for a denied camera permission first, then for any other session error status.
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
            // Quit runs half a second after the toast is posted, invoked by method name.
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
    /// Builds a short Android toast from Unity's current activity, and skips it when there is no
    /// activity.
    /// </summary>
    private static void _ShowAndroidToastMessage(string message)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        if (unityActivity != null)
        {
            AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
            // The toast work is posted to the Android UI thread, where toasts must be created.
            unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                // 0 is Toast.LENGTH_SHORT.
                AndroidJavaObject toastObject = toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity,
                    message, 0);
                toastObject.Call("show");
            }));
        }
    }

    /// <summary>
    /// Sets both the renderer and the visualizer of every "plane"-tagged object to flag, found by a
    /// scene-wide tag search.
    /// </summary>
    public void OnTogglePlanes(bool flag)
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("plane");

        foreach (GameObject plane in objs)
        {
            Renderer planeRenderer = plane.GetComponent<Renderer>();
            ObjectPlaneVisualizer planeVisualizer = plane.GetComponent<ObjectPlaneVisualizer>();

            planeRenderer.enabled = flag;
            planeVisualizer.enabled = flag;
        }
    }

    /// <summary>
    /// These setters only store their argument; Update compares it, case-sensitively, on the next
    /// frame.
    /// </summary>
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

    /// <summary>
    /// "Yes" turns zoom on and blocks tap placement; any other text turns it off.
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
    /// Selects Update's placement path from the next frame; placed models are not moved.
    /// </summary>
    private void EnablePlane(string WillEnablePlane)
    {
        planeEnabled = WillEnablePlane;
    }

    /// <summary>
    /// float.Parse follows the current culture and throws on text that is not a number, leaving the
    /// previous step unchanged.
    /// </summary>
    private void ChangeScale(string scale)
    {
        jssonScale = float.Parse(scale);
    }
}
