/*
 * Places and manipulates one pair of tomato root models, either on surfaces ARCore detects or,
 * when plane mode is off, on a fixed horizontal plane through this object. The pair is a whole
 * model and a parts model, created together at the same spot. Update reads string-valued state
 * stored by the one-argument setters at the bottom (model name, parts toggle, zoom, delete
 * request, plane mode, per-frame scale step) and runs one of two nearly identical branches. Each
 * branch applies the scale step, places on a single-finger tap, pinch-scales on two fingers,
 * enforces which model of the pair is visible, then handles a pending delete, in that order.
 * Before any of that, every frame checks the ARCore session status and schedules an app quit on
 * error.
 */
using System.Collections.Generic;
using UnityEngine;
using GoogleARCore;

public class TomatoRoot_SC : MonoBehaviour
{
    /// <summary>
    /// Its position is used to turn newly placed models toward the viewer, and in virtual mode the
    /// tap ray is cast from it.
    /// </summary>
    public Camera m_firstPersonCamera;
    /// <summary>
    /// Instantiated once for each newly detected ARCore plane in AR mode; the instance must carry
    /// an ObjectPlaneVisualizer.
    /// </summary>
    public GameObject m_trackedPlanePrefab;
    /// <summary>
    /// Set once an error toast has been shown and a quit scheduled, so later frames neither repeat
    /// the toast nor queue more quits.
    /// </summary>
    private bool m_IsQuitting;


    /////////////////////////////////// Object ////////////////////////////////////////////////
    private float initialFingersDistance;
    /// <summary>
    /// Local scale of the visible model captured when a pinch begins; each later pinch frame
    /// multiplies this stored value rather than the current scale, so the change does not compound.
    /// </summary>
    private Vector3 initialScale;
    /// <summary>
    /// Prefab pairs: the model name "tomatoroot" spawns tomatoroot with tomatoroot_parts, and
    /// "tomatoroot_mview" spawns the two _mview prefabs.
    /// </summary>
    public GameObject tomatoroot;
    public GameObject tomatoroot_parts;
    public GameObject tomatoroot_mview;
    public GameObject tomatoroot_mview_parts;
    /// <summary>
    /// Holds the first touch of the current frame; it is assigned whenever at least one touch
    /// exists, and the virtual-mode pinch test reads its phase.
    /// </summary>
    private Touch touch;

    /// <summary>
    /// Last point hit on the virtual plane, kept across frames. A tap whose ray misses the plane
    /// places the model at the previous hit point, or at the world origin before any hit.
    /// </summary>
    Vector3 pos;

    /// <summary>
    /// While true, single-finger taps no longer place models and two-finger pinches rescale
    /// instead.
    /// </summary>
    private bool zoomEnabled;
    /// <summary>
    /// Added to every axis of both models' local scale on each frame while nonzero, until
    /// ChangeScale sets it to 0. For example, 0.01 at 60 frames per second grows a scale of 1 to
    /// about 1.6 after one second.
    /// </summary>
    private float jssonScale;
    /// <summary>
    /// The currently placed pair; a new placement destroys the previous pair first, so this script
    /// keeps at most one pair.
    /// </summary>
    private GameObject arObjects;
    private GameObject arObjectsParts;
    /// <summary>
    /// Reused buffer that GetTrackables refills each frame with the planes first detected in that
    /// frame.
    /// </summary>
    private List<TrackedPlane> m_NewPlanes = new List<TrackedPlane>();
    /// <summary>
    /// These four fields hold raw strings from the setters and are compared by exact,
    /// case-sensitive match: showParts and planeEnabled act only on "true", sureDelete only on
    /// "Yes", and modelname only on the two names in the placement switch.
    /// </summary>
    private string showParts = "false";
    private string sureDelete = string.Empty;
    private string modelname = string.Empty;
    private string planeEnabled = "false";
    /////////////////////////////////// Object ////////////////////////////////////////////////

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        // Runs before either branch so a failed session is caught on the first frame it shows up;
        // once m_IsQuitting is set the check returns at once.
        _QuitOnConnectionErrors();
        //////////////////////////////////////////// AR Mode Here ///////////////////////////////////////////////////
        if (planeEnabled == "true")
        {
             
            // Applied to both models of the pair before placement and pinch, so the hidden model
            // accumulates the same step as the visible one.
            if (jssonScale != 0 && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }

            // Each new plane gets its own visualizer instance, created at the origin under this
            // object and bound to that plane through Initialize.
            Session.GetTrackables<TrackedPlane>(m_NewPlanes, TrackableQueryFilter.New);
            for (int i = 0; i < m_NewPlanes.Count; i++)
            {
                GameObject planeObject = Instantiate(m_trackedPlanePrefab, Vector3.zero, Quaternion.identity,
                    transform);
                planeObject.GetComponent<ObjectPlaneVisualizer>().Initialize(m_NewPlanes[i]);
            }

            // Placement happens only on the frame the first finger touches down and only while
            // zoom is off, so a held or moving finger does not spawn repeatedly.
            if (Input.touchCount > 0)
            {
                // Raycast against the location the player touched to search for planes.
                if ((touch = Input.GetTouch(0)).phase == TouchPhase.Began && !zoomEnabled)
                {
                    TrackableHit hit;
                    // Hits inside a detected plane's polygon and hits on a feature point with an
                    // estimated surface normal both count; other hit types are ignored.
                    TrackableHitFlags raycastFilter =
                        TrackableHitFlags.PlaneWithinPolygon|
                        TrackableHitFlags.FeaturePointWithSurfaceNormal;

                    if (Frame.Raycast(touch.position.x, touch.position.y, raycastFilter, out hit))
                    {
                        // The anchor is created before the switch, so one is made for every
                        // successful raycast, even when the model name matches no case.
                        var anchor = hit.Trackable.CreateAnchor(hit.Pose);
                        // Each case destroys the old pair before creating the new one at the hit
                        // pose; a name matching no case leaves the old pair in place.
                        switch (modelname)
                        {
                            case "tomatoroot":
                                // To make object appear when touch
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(tomatoroot, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(tomatoroot_parts, hit.Pose.position, hit.Pose.rotation);
                                break;

                            case "tomatoroot_mview":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(tomatoroot_mview, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(tomatoroot_mview_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                        }
                        // Only plane hits turn the model. The camera position is flattened to the
                        // hit's height, so LookAt rotates the model about its vertical axis to
                        // face the viewer without tilting it. Feature-point hits keep the hit pose
                        // rotation.
                        if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                        {
                            Vector3 cameraPositionSameY = m_firstPersonCamera.transform.position;
                            cameraPositionSameY.y = hit.Pose.position.y;
                            arObjectsParts.transform.LookAt(cameraPositionSameY, arObjectsParts.transform.up);
                        }
                        // Parenting to the anchor lets ARCore's pose updates for that anchor carry
                        // the model as tracking refines.
                        arObjectsParts.transform.parent = anchor.transform;

                        if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                        {
                            Vector3 cameraPositionSameY = m_firstPersonCamera.transform.position;
                            cameraPositionSameY.y = hit.Pose.position.y;
                            arObjects.transform.LookAt(cameraPositionSameY, arObjects.transform.up);
                        }
                        arObjects.transform.parent = anchor.transform;

                        // Only one member of the new pair is shown: the parts model when showParts
                        // is "true", otherwise the whole model.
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

            ////////////////////////////////// To Enable Scaling option start here ////////////////////////////////////////
            if (Input.touchCount == 2 && zoomEnabled)
            {
                // The finger distance when either finger lands is the baseline. Later frames set
                // scale to the baseline scale times current over baseline distance, so 200 px
                // growing to 300 px turns a scale of 1 into 1.5. Only the visible model is scaled,
                // so the other keeps its own scale when the parts toggle flips. A baseline of zero
                // makes the float division give infinity or NaN.
                if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    initialFingersDistance = Vector2.Distance(Input.touches[0].position,
                    Input.touches[1].position);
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
                    var currentFingerDistance = Vector2.Distance(Input.touches[0].position,
                    Input.touches[1].position);

                    var scaleFactor = currentFingerDistance / initialFingersDistance;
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
            ////////////////////////////////// To Enable Scaling option end here ////////////////////////////////////////

            if (arObjects != null && arObjectsParts != null)
            {
                // Re-applied every frame so a change made through ShowParts takes effect without a
                // new placement.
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

            ///////////////////// To Delete Object Here ////////////////////
            if (sureDelete == "Yes")
            {
                // Deleting needs the pending "Yes" and clears it afterwards, so one request
                // removes the current pair once; each model is checked separately.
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
            ///////////////////// To Delete Object Here ////////////////////
        }
        //////////////////////////////////////////// AR Mode Here ///////////////////////////////////////////////////
        ////////////////////////////////////////// Virtual Mode Here ////////////////////////////////////////////////
        else
        {
            // Virtual mode hides the renderer and visualizer of every plane-tagged object on each
            // frame, including planes created earlier in AR mode.
            OnTogglePlanes(false);

            if (jssonScale != 0 && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }

            // Create a plane (origin, normal)
            Plane plane = new Plane(Vector3.up, transform.position);
            // Check for touch
            if (Input.touchCount > 0)
            {
                // Raycast against the location the player touched to search for planes.
                if ((touch = Input.GetTouch(0)).phase == TouchPhase.Began && !zoomEnabled)
                {

                    Ray ray = m_firstPersonCamera.ScreenPointToRay(Input.GetTouch(0).position);

                    // When the ray points away from the plane, Raycast returns false and pos is
                    // left unchanged, so the model goes to the previous point.
                    float enter = 0.0f;
                    // Check if the transparent plane was hit by the raycast
                    if (plane.Raycast(ray, out enter))
                    {
                        // Get point of intersection of the raycast and plane and save it in a vector3
                        pos = ray.GetPoint(enter);
                    }

                    // The pose takes this object's rotation, and the anchor comes from the ARCore
                    // session rather than from a trackable, since no detected surface is involved
                    // in this mode.
                    Pose objectPose = new Pose(pos, transform.rotation);
                    var anchor = Session.CreateAnchor(objectPose);
                    switch (modelname)
                    {
                        case "tomatoroot":
                            // To make object appear when touch
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(tomatoroot, objectPose.position, objectPose.rotation);
                            arObjectsParts = Instantiate(tomatoroot_parts, objectPose.position, objectPose.rotation);
                            break;

                        case "tomatoroot_mview":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(tomatoroot_mview, objectPose.position, objectPose.rotation);
                            arObjectsParts = Instantiate(tomatoroot_mview_parts, objectPose.position, objectPose.rotation);
                            break;
                    }
                    // Unlike AR mode, both models are turned toward the flattened camera position
                    // on every virtual placement, then parented to the anchor.
                    Vector3 cameraPositionSameY = m_firstPersonCamera.transform.position;
                    cameraPositionSameY.y = objectPose.position.y;
                    arObjects.transform.LookAt(cameraPositionSameY, arObjects.transform.up);
                    arObjects.transform.parent = anchor.transform;

                    Vector3 cameraPositionSameY2 = m_firstPersonCamera.transform.position;
                    cameraPositionSameY2.y = objectPose.position.y;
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

            ////////////////////////////////// To Enable Scaling option start here ////////////////////////////////////////
            if (Input.touchCount == 2 && zoomEnabled)
            {
                // Same pinch rule as in AR mode; touch is the first touch already read this frame,
                // because two touches imply the earlier assignment ran.
                if (touch.phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    initialFingersDistance = Vector2.Distance(Input.touches[0].position,
                    Input.touches[1].position);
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
                    var currentFingerDistance = Vector2.Distance(Input.touches[0].position,
                    Input.touches[1].position);

                    var scaleFactor = currentFingerDistance / initialFingersDistance;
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
            ////////////////////////////////// To Enable Scaling option end here ////////////////////////////////////////
            if (arObjects != null && arObjectsParts != null)
            {
                // As in AR mode, this keeps exactly one member of an existing pair active each
                // frame.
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

            ///////////////////// To Delete Object Here ////////////////////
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
            ///////////////////// To Delete Object Here ////////////////////
        }
        ////////////////////////////////////////// Virtual Mode Here ////////////////////////////////////////////////
    }

    /// <summary>
    /// Checks the ARCore session status once per frame. A missing camera permission and any other
    /// error state each show their own toast, set m_IsQuitting and schedule _DoQuit half a second
    /// later, giving the toast time to appear before the app closes.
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
            // Invoke finds the target by name, so renaming _DoQuit breaks the scheduled quit
            // without a compile error.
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
    /// Shows a short Android toast through JNI by getting the current Unity activity and, if
    /// present, building and showing the toast inside runOnUiThread, since Android expects toasts
    /// on its UI thread. The duration 0 is Toast.LENGTH_SHORT.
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
                AndroidJavaObject toastObject =
                    toastClass.CallStatic<AndroidJavaObject>(
                        "makeText", unityActivity, message, 0);
                toastObject.Call("show");
            }));
        }
    }

    /// <summary>
    /// Sets both the Renderer and the ObjectPlaneVisualizer of every object tagged "plane" to flag;
    /// each such object must carry both components, or the property access fails.
    /// </summary>
    public void OnTogglePlanes(bool flag)
    {
        GameObject[] trackedPlaneObjects = GameObject.FindGameObjectsWithTag("plane");
        foreach (GameObject trackedPlaneObject in trackedPlaneObjects)
        {
            Renderer meshRenderer = trackedPlaneObject.GetComponent<Renderer>();
            ObjectPlaneVisualizer planeVisualizer = trackedPlaneObject.GetComponent<ObjectPlaneVisualizer>();
            meshRenderer.enabled = flag;
            planeVisualizer.enabled = flag;
        }
    }

    /// <summary>
    /// Each setter from here on only stores its argument; Update acts on the new value on its next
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
    /// Only the exact string "Yes" enables zoom; any other value disables it, and a null argument
    /// throws because Equals is called on it.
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
    /// Only "true" selects AR mode; any other value, including "True", selects virtual mode.
    /// </summary>
    private void EnablePlane(string WillEnablePlane)
    {
        planeEnabled = WillEnablePlane;
    }
    /// <summary>
    /// float.Parse uses the device's current culture, so the decimal separator the string needs
    /// depends on locale. A non-numeric string throws FormatException and leaves the previous step
    /// in place.
    /// </summary>
    private void ChangeScale(string scale)
    {
        jssonScale = float.Parse(scale);
    }
}
