/*
 * Places and manipulates one of three muscle models in an ARCore scene, with all of the work done
 * in Update each frame. A string flag selects one of two placement modes. With plane detection on,
 * newly detected ARCore planes get visualizers and a tap is raycast against planes and feature
 * points. With it off, plane visuals are hidden and a tap is projected onto a horizontal plane
 * through this controller's position. Either way the chosen prefab is spawned at the tap, turned
 * toward the camera and parented to an anchor; fields written by the private string setters then
 * drive scaling, the parts view and deletion on later frames, and session errors show an Android
 * toast and quit half a second later.
 */
using System.Collections.Generic;
using UnityEngine;

using GoogleARCore;
using UnityEngine.UI;

public class SkeltolMuscle_SC : MonoBehaviour
{
    public Camera m_firstPersonCamera;

    public GameObject m_trackedPlanePrefab;

    /// <summary>
    /// Set once a session error has scheduled the quit, so the toast and the delayed quit happen
    /// only once.
    /// </summary>
    private bool m_IsQuitting = false;


    /// <summary>
    /// Finger distance and model scale captured when a two-finger gesture starts; later frames
    /// scale relative to these, not to the previous frame.
    /// </summary>
    private float initialFingersDistance;
    private Vector3 initialScale;

    /// <summary>
    /// Prefabs chosen by modelname; only the visceral model has a parts prefab, which is spawned
    /// next to it at the same pose.
    /// </summary>
    public GameObject skeletolmuscle;
    public GameObject cardiacmuscle;
    public GameObject visceralmuscle;
    public GameObject visceralmuscle_parts;

    /// <summary>
    /// First touch of the current frame; the planeless branch reads it again in its two-finger
    /// check.
    /// </summary>
    private Touch touch;

    /// <summary>
    /// Last point where a tap ray met the horizontal plane; it persists across taps, so a ray that
    /// misses reuses the previous point (zero before any hit).
    /// </summary>
    private Vector3 pos;
    /// <summary>
    /// While true, taps do not place models and two-finger pinches scale instead.
    /// </summary>
    private bool zoomEnabled = false;

    /// <summary>
    /// Added to every scale axis each frame while nonzero, so growth is continuous: 0.01 at 60
    /// frames a second takes a scale of 1 to about 1.6 in one second, and it keeps going until set
    /// back to 0.
    /// </summary>
    private float jssonScale;

    /// <summary>
    /// The full model and its parts variant; placing a new model destroys both first, and showParts
    /// decides which one is active.
    /// </summary>
    GameObject arObjects;
    GameObject arObjectsParts;

    /// <summary>
    /// Reused buffer that ARCore refills with only the planes first tracked since the last query,
    /// so a plane gets a visualizer only once.
    /// </summary>
    private List<TrackedPlane> m_NewPlanes = new List<TrackedPlane>();

    /// <summary>
    /// Flags are strings because the setters receive strings; only the exact, case-sensitive values
    /// "true" and "Yes" switch behavior, any other text counts as off.
    /// </summary>
    private string showParts = "false";

    private string sureDelete = string.Empty;

    private string modelname = string.Empty;

    private string planeEnabled = "false";

    void Start()
    {

    }


    /// <summary>
    /// Fixed order each frame: error check, scale drift, plane handling, placement on tap, pinch
    /// zoom, visibility sync, deletion; the two branches differ mainly in how the tap point and the
    /// anchor are found.
    /// </summary>
    void Update()
    {
        _QuitOnConnectionErrors();
        if (planeEnabled == "true")
        {
            // Drift runs before placement, so a model spawned this frame starts growing on the
            // next frame.
            if (jssonScale != 0 && arObjects != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                if (arObjectsParts != null) arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }

            Session.GetTrackables<TrackedPlane>(m_NewPlanes, TrackableQueryFilter.New);

            for (int i = 0; i < m_NewPlanes.Count; i++)
            {
                // Visualizers are created as children of this controller.
                GameObject planeObject = Instantiate(m_trackedPlanePrefab, Vector3.zero, Quaternion.identity,
                    transform);

                planeObject.GetComponent<ObjectPlaneVisualizer>().Initialize(m_NewPlanes[i]);
            }

            if (Input.touchCount > 0)
            {
                touch = Input.GetTouch(0);
                // Placement happens only on the frame a finger lands and never while zoom is on,
                // so dragging or pinching does not respawn the model.
                if (touch.phase == TouchPhase.Began && !zoomEnabled)
                {
                    // Raycast against the location the player touched to search for planes.
                    TrackableHit hit;
                    // Accepts hits inside a detected plane's outline or on feature points that
                    // have an estimated surface normal.
                    TrackableHitFlags raycastFilter = TrackableHitFlags.PlaneWithinPolygon |
                        TrackableHitFlags.FeaturePointWithSurfaceNormal;

                    if (Frame.Raycast(touch.position.x, touch.position.y, raycastFilter, out hit))
                    {
                        // Create an anchor to allow ARCore to track the hitpoint as understanding of
                        // the physical world evolves.
                        var anchor = hit.Trackable.CreateAnchor(hit.Pose);

                        // Each known name first destroys what is placed so only one model exists;
                        // an unknown or empty name spawns nothing, and the steps below then act on
                        // whatever arObjects already holds.
                        switch (modelname)
                        {
                            case "skeletolmuscle":

                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }

                                // arObjectsParts is not reassigned here; the destroyed parts
                                // object still passes null checks for the rest of this frame
                                // because Destroy is deferred, then Unity's null comparison
                                // reports it as null.
                                arObjects = Instantiate(skeletolmuscle, hit.Pose.position, hit.Pose.rotation);

                                break;

                            case "cardiacmuscle":

                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }

                                arObjects = Instantiate(cardiacmuscle, hit.Pose.position, hit.Pose.rotation);

                                break;

                            case "visceralmuscle":

                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }

                                arObjects = Instantiate(visceralmuscle, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(visceralmuscle_parts, hit.Pose.position, hit.Pose.rotation);

                                break;

                            default:
                                break;
                        }

                        // Only plane hits are turned; feature point hits keep the hit pose's
                        // rotation. Setting the camera point to the hit's height makes LookAt turn
                        // the model about its vertical axis only, so it faces the viewer without
                        // tilting.
                        if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                        {
                            Vector3 camPos = m_firstPersonCamera.transform.position;
                            camPos.y = hit.Pose.position.y;
                            if (arObjectsParts != null) arObjectsParts.transform.LookAt(camPos, arObjectsParts.transform.up);
                        }

                        // Assigning a parent keeps the world pose, so the model stays at the hit
                        // point and afterwards follows the anchor as ARCore refines tracking.
                        if (arObjectsParts != null) arObjectsParts.transform.parent = anchor.transform;

                        if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                        {
                            Vector3 camPos = m_firstPersonCamera.transform.position;
                            camPos.y = hit.Pose.position.y;
                            arObjects.transform.LookAt(camPos, arObjects.transform.up);
                        }

                        arObjects.transform.parent = anchor.transform;

                        // Shows the right variant at once; the per-frame sync below repeats this
                        // on every frame.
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


            if (Input.touchCount == 2 && zoomEnabled)
            {
                // When either finger lands the baseline is recorded; otherwise scale = baseline ×
                // current distance / starting distance. Example: fingers moving from 200 px to 300
                // px apart give a factor of 1.5, so a scale of 0.5 becomes 0.75.
                if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    initialFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                    if (showParts == "true")
                    {
                        // The baseline comes from whichever variant is visible, matching the
                        // object the else branch scales.
                        if (arObjectsParts != null) initialScale = arObjectsParts.transform.localScale;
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
                        if (arObjectsParts != null) arObjectsParts.transform.localScale = initialScale * scaleFactor;
                    }
                    else
                    {
                        arObjects.transform.localScale = initialScale * scaleFactor;
                    }
                }
            }



            // Keeps the active variant in step with showParts every frame, so a ShowParts change
            // takes effect without a new tap.
            if (showParts == "true")
            {
                if (arObjects != null) arObjects.SetActive(false);
                if (arObjectsParts != null) arObjectsParts.SetActive(true);
            }
            else
            {
                if (arObjectsParts != null) arObjectsParts.SetActive(false);
                if (arObjects != null) arObjects.SetActive(true);
            }

            // Clearing the flag makes one "Yes" delete only once; the fields keep the destroyed
            // objects, which Unity's null checks report as null on later frames.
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
            // Runs every frame in this mode and hides every object tagged "plane", including
            // visualizers created while detection was on.
            OnTogglePlanes(false);
            if (jssonScale != 0 && arObjects != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                if (arObjectsParts != null) arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }

            // Horizontal plane at the controller's height; taps are projected onto it instead of
            // onto detected surfaces.
            Plane plane = new Plane(Vector3.up, transform.position);

            if (Input.touchCount > 0)
            {

                touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began && !zoomEnabled)
                {
                    Ray ray = m_firstPersonCamera.ScreenPointToRay(Input.GetTouch(0).position);
                    float dis = 0;
                    // Raycast returns false when the ray is parallel to the plane or points away
                    // from it; pos then keeps its previous value.
                    if (plane.Raycast(ray, out dis))
                    {
                        pos = ray.GetPoint(dis);
                    }

                    // The pose uses the controller's rotation, and the session creates a free
                    // anchor that is not attached to any trackable.
                    Pose pose = new Pose(pos, transform.rotation);
                    var anchor = Session.CreateAnchor(pose);

                    switch (modelname)
                    {
                        case "skeletolmuscle":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(skeletolmuscle, pose.position, pose.rotation);

                            break;

                        case "cardiacmuscle":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(cardiacmuscle, pose.position, pose.rotation);

                            break;

                        case "visceralmuscle":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(visceralmuscle, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(visceralmuscle_parts, pose.position, pose.rotation);


                            break;

                        default:
                            break;
                    }
                    // Unlike the plane branch, the model is always turned toward the camera here,
                    // whatever was hit.
                    Vector3 camPos = m_firstPersonCamera.transform.position;
                    camPos.y = pose.position.y;
                    arObjects.transform.LookAt(camPos, arObjects.transform.up);
                    arObjects.transform.parent = anchor.transform;

                    Vector3 camPos2 = m_firstPersonCamera.transform.position;
                    camPos2.y = pose.position.y;
                    if (arObjectsParts != null) arObjectsParts.transform.LookAt(camPos2, arObjectsParts.transform.up);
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
                // touch already holds GetTouch(0) from this frame, because a touch count of 2 also
                // passed the check above.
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
                    var currentFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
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



            if (showParts == "true")
            {
                if (arObjects != null) arObjects.SetActive(false);
                if (arObjectsParts != null) arObjectsParts.SetActive(true);
            }
            else
            {
                if (arObjectsParts != null) arObjectsParts.SetActive(false);
                if (arObjects != null) arObjects.SetActive(true);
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
    /// First step of every frame; a permission denial gets its own message and any other error
    /// status a generic one.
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
            // Invoke looks the method up by name, so renaming _DoQuit would break the delayed
            // quit.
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
    /// Reaches the current Android activity through Unity's JNI bridge and posts the toast to the
    /// UI thread, as Android requires; 0 is Toast.LENGTH_SHORT. Nothing is shown if there is no
    /// current activity.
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
                    toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity, message, 0);
                toastObject.Call("show");
            }));
        }
    }

    /// <summary>
    /// Expects each tagged object to carry both a Renderer and an ObjectPlaneVisualizer; disabling
    /// both hides the plane and stops the visualizer's updates.
    /// </summary>
    public void OnTogglePlanes(bool flag)
    {
        GameObject[] planes = GameObject.FindGameObjectsWithTag("plane");

        foreach (GameObject plane in planes)
        {
            Renderer renderer = plane.GetComponent<Renderer>();
            ObjectPlaneVisualizer ov = plane.GetComponent<ObjectPlaneVisualizer>();

            renderer.enabled = flag;
            ov.enabled = flag;

        }
    }

    /// <summary>
    /// The setters only store their argument and Update acts on it; a new model name changes
    /// nothing until the next tap.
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

    private void ZoomObject(string zoomEnable)
    {
        // The comparison is exact and case-sensitive; any other text turns zoom off, and a null
        // argument throws.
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
    /// Any value other than exactly "true" selects planeless mode.
    /// </summary>
    private void EnablePlane(string WillEnablePlane)
    {
        planeEnabled = WillEnablePlane;
    }


    private void ChangeScale(string scale)
    {
        // float.Parse uses the current culture and throws FormatException on non-numeric text, in
        // which case the previous value stays.
        jssonScale = float.Parse(scale);
    }
}
