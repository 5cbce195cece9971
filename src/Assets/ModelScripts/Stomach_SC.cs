/*
 * Places one pair of stomach models in an AR scene and lets the user scale, switch and remove
 * them, driven each frame by Update from string flags that the small setter methods at the end of
 * the class write. Update first checks the ARCore session status and schedules a quit on error.
 * Then it takes one of two paths. With planes enabled, it adds a visualizer for each newly
 * detected plane and raycasts taps against tracked geometry. Otherwise it hides plane visuals and
 * intersects taps with a flat plane through this object's position. Both paths anchor a whole
 * model and a parts model chosen by modelname, turn them toward the camera, then apply pinch zoom,
 * visibility and deletion from the shared flags.
 */
using System.Collections.Generic;
using GoogleARCore;
using UnityEngine;

public class Stomach_SC : MonoBehaviour
{
    /// <summary>
    /// Used to turn placed models toward the viewer, and in the no-plane path to turn a tap into a
    /// ray.
    /// </summary>
    public Camera m_firstPersonCamera;
    /// <summary>
    /// Instantiated once per newly detected tracked plane; its ObjectPlaneVisualizer component is
    /// used without a null check, so the prefab must carry one.
    /// </summary>
    public GameObject m_trackedPlanePrefab;

    /// <summary>
    /// Set once a quit is scheduled, so the toast and the delayed quit happen only once rather than
    /// every frame.
    /// </summary>
    private bool m_IsQuitting;

    /// <summary>
    /// Pinch baseline captured when a finger begins; later frames scale initialScale by the ratio
    /// of current to initial finger distance.
    /// </summary>
    float initialFingersDistance;
    Vector3 initialScale;
    /// <summary>
    /// stomach and stomachcross are whole models, the _parts fields their companion models;
    /// modelname picks which pair a tap spawns.
    /// </summary>
    public GameObject stomach, stomach_parts, stomachcross, stomachcross_parts;
    Touch touch;
    /// <summary>
    /// Keeps the last point where a tap ray met the fallback plane; a miss leaves the previous
    /// value, initially the zero vector, in place.
    /// </summary>
    Vector3 pos; //position of the AR object

    bool zoomEnabled;
    /// <summary>
    /// Amount added to every axis of both models' localScale on each frame while it is nonzero; for
    /// example 0.01 grows a 1,1,1 model to 1.6,1.6,1.6 after 60 frames.
    /// </summary>
    float jssonScale;

    /// <summary>
    /// The current pair; placing a new pair destroys the old one, so at most one pair is live.
    /// </summary>
    GameObject arObjects, arObjectsParts;

    /// <summary>
    /// Reused buffer that GetTrackables fills with only the planes first seen this frame.
    /// </summary>
    private List<TrackedPlane> m_NewPlanes = new List<TrackedPlane>();

    /// <summary>
    /// Flags are compared with exact strings ("true" or "Yes"); any other value, including
    /// different casing, counts as off.
    /// </summary>
    private string showParts = "false", sureDelete = string.Empty, modelname = string.Empty, planeEnabled = "false";

    private void Start()
    {

    }

    private void Update()
    {
        // Runs before any placement so a failed session schedules its quit even on frames that do
        // nothing else.
        _QuitOnConnectionErrors();
        #region Planes
        if (planeEnabled == "true")
        {
            // Both models grow together so switching between whole and parts keeps their sizes
            // matched, unlike pinch zoom, which scales only the visible one.
            if (jssonScale != 0 && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }

            // Get all planes and display them.
            Session.GetTrackables<TrackedPlane>(m_NewPlanes, TrackableQueryFilter.New);
            // Because the query returns only new planes, each plane gets exactly one visualizer,
            // created under this object's transform.
            for (int i = 0; i < m_NewPlanes.Count; i++)
            {
                GameObject planeObject = Instantiate(m_trackedPlanePrefab, Vector3.zero, Quaternion.identity, transform);
                planeObject.GetComponent<ObjectPlaneVisualizer>().Initialize(m_NewPlanes[i]);
            }
            // Handle one finger touch and move
            if (Input.touchCount > 0)
            {
                touch = Input.GetTouch(0);
                // New taps are ignored while zoom mode is on, so the first finger of a pinch does
                // not move the model.
                if (Input.GetTouch(0).phase == TouchPhase.Began && !zoomEnabled)
                {
                    TrackableHit hit;
                    TrackableHitFlags raycastFilter = TrackableHitFlags.PlaneWithinPolygon | TrackableHitFlags.FeaturePointWithSurfaceNormal;
                    if (Frame.Raycast(touch.position.x, touch.position.y, raycastFilter, out hit))
                    {
                        // The anchor is created first and the models are parented to it below, so
                        // they follow ARCore's later corrections to that pose.
                        Anchor anchor = hit.Trackable.CreateAnchor(hit.Pose);
                        // Any other modelname spawns nothing; the existing pair, if any, keeps its
                        // world position but is re-aimed and re-parented to the new anchor.
                        switch (modelname)
                        {
                            case "stomach":
                                // Removing the old pair before spawning keeps a single pair in the
                                // scene.
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(stomach, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(stomach_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "stomachcross":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(stomachcross, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(stomachcross_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                        }

                        // Only hits inside a plane polygon are turned to face the camera;
                        // feature-point hits keep the hit pose rotation.
                        if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                        {
                            Vector3 cameraPositionSameY = m_firstPersonCamera.transform.position;
                            // Flattening the camera position to the hit height makes LookAt turn
                            // the model only about the vertical axis; camera at 1,1.5,2 and hit at
                            // y 0 give target 1,0,2.
                            cameraPositionSameY.y = hit.Pose.position.y;

                            arObjectsParts.transform.LookAt(cameraPositionSameY, arObjectsParts.transform.up);
                        }

                        // Assigning parent keeps the current world pose, so the model stays where
                        // it was spawned.
                        arObjectsParts.transform.parent = anchor.transform;

                        if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                        {
                            Vector3 cameraPositionSameY = m_firstPersonCamera.transform.position;
                            cameraPositionSameY.y = hit.Pose.position.y;

                            // Cameras "forward" is positive Z. We want the away TOWARDS the camera
                            arObjects.transform.LookAt(cameraPositionSameY, arObjects.transform.up);
                        }

                        arObjects.transform.parent = anchor.transform;

                        // Only one of the pair is visible at a time, chosen by showParts.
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

            // Pinch zoom needs exactly two touches and zoom mode on; three fingers do nothing.
            if (Input.touchCount == 2 && zoomEnabled)
            {
                // The baseline resets whenever either finger starts, so each new pinch scales from
                // the size the model has at that moment.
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
                    // Ratio against the baseline, not the previous frame, so no error builds up;
                    // fingers going from 200 to 300 pixels apart give 1.5, turning scale 1 into
                    // 1.5.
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
            // Visibility is reapplied every frame so a ShowParts change takes effect without a new
            // tap.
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

            // Deletion runs once per request: the flag is cleared afterward. Destroyed objects
            // compare equal to null in Unity, so the null checks on later frames treat the pair as
            // gone.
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
        #endregion
        #region No Planes
        else
        {
            // Every frame in this path, all plane-tagged objects have their renderer and
            // visualizer disabled.
            OnTogglePlanes(false);
            if (jssonScale != 0 && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }

            // Horizontal plane through this component's position, used in place of tracked
            // geometry.
            Plane plane = new Plane(Vector3.up, transform.position);

            // Handle one finger touch and move
            if (Input.touchCount > 0)
            {
                touch = Input.GetTouch(0);

                if (Input.GetTouch(0).phase == TouchPhase.Began && !zoomEnabled)
                {
                    Ray raycast = m_firstPersonCamera.ScreenPointToRay(Input.GetTouch(0).position);
                    float domist = 0.0f;
                    // The raycast fails when the ray is parallel to the plane or points away from
                    // it; pos then keeps its last value.
                    if (plane.Raycast(raycast, out domist))
                    {
                        pos = raycast.GetPoint(domist);
                    }

                    // The pose takes this object's rotation; the LookAt calls below then turn the
                    // models toward the camera.
                    Pose pose = new Pose(pos, transform.rotation);
                    Anchor anchor = Session.CreateAnchor(pose);

                    switch (modelname)
                    {
                        case "stomach":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(stomach, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(stomach_parts, pose.position, pose.rotation);
                            break;
                        case "stomachcross":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(stomachcross, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(stomachcross_parts, pose.position, pose.rotation);
                            break;
                    }
                    // Unlike the tracked-plane path, both models here always face the camera,
                    // regardless of what the ray hit.
                    Vector3 cameraPositionSameY = m_firstPersonCamera.transform.position;
                    cameraPositionSameY.y = pose.position.y;

                    // Cameras "forward" is positive Z. We want the away TOWARDS the camera
                    arObjects.transform.LookAt(cameraPositionSameY, arObjects.transform.up);
                    arObjects.transform.parent = anchor.transform;

                    Vector3 cameraPositionSameY1 = m_firstPersonCamera.transform.position;
                    cameraPositionSameY1.y = pose.position.y;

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

            if (Input.touchCount == 2 && zoomEnabled)
            {
                // touch was set from GetTouch(0) earlier this frame, since touchCount is above
                // zero here.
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

            // Same one-shot deletion as the tracked-plane path; the flag is cleared even when no
            // pair exists.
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
        #endregion
    }

    /// <summary>
    /// The permission error is checked first so it gets its own message; any other error status
    /// gets the generic one. Both show a toast, then quit half a second later.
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
            // Invoke finds _DoQuit by name, so renaming that method stops the quit without a
            // compile error.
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
    /// Reaches the current Android activity through Unity's Java bridge and posts the toast to the
    /// UI thread, which Android requires for toasts; with no activity, nothing is shown.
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
    /// Sets the renderer and visualizer of every object tagged "plane" on or off; each such object
    /// must carry both components, since neither lookup is checked.
    /// </summary>
    public void OnTogglePlanes(bool flag)
    {
        GameObject[] planes;
        planes = GameObject.FindGameObjectsWithTag("plane");
        foreach (GameObject plane in planes)
        {

            Renderer r = plane.GetComponent<Renderer>();
            ObjectPlaneVisualizer script = plane.GetComponent<ObjectPlaneVisualizer>();

            r.enabled = flag;
            script.enabled = flag;
        }
    }

    /// <summary>
    /// Only "stomach" and "stomachcross" match the placement switch; the new name applies on the
    /// next tap, not to the model already placed.
    /// </summary>
    private void ChangeModel(string getModelname)
    {
        modelname = getModelname;
    }

    /// <summary>
    /// "true" shows the parts model and any other value the whole model, from the next Update on.
    /// </summary>
    private void ShowParts(string show)
    {
        showParts = show;
    }

    /// <summary>
    /// "Yes" removes the current pair on the next Update, after which the flag resets to empty.
    /// </summary>
    private void DeleteObject(string willDelete)
    {
        sureDelete = willDelete;
    }

    /// <summary>
    /// Exact, case-sensitive "Yes" turns on pinch zoom and blocks placement taps; anything else
    /// restores tap placement.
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
    /// "true" selects ARCore plane raycasting; any other value selects the fallback flat plane and
    /// hides plane visuals.
    /// </summary>
    private void EnablePlane(string WillEnablePlane)
    {
        planeEnabled = WillEnablePlane;
    }

    /// <summary>
    /// float.Parse uses the current culture and throws on text that is not a number; "0" stops the
    /// per-frame growth and a negative value shrinks both models each frame.
    /// </summary>
    private void ChangeScale(string scale)
    {
        jssonScale = float.Parse(scale);
    }
}
