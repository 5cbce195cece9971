/*
 * Places an AR model pair with ARCore and Unity, driven by string flags that the private setters
 * at the end of the class store and Update reads every frame. Each tap instantiates the meiosis2
 * and meiosis2_parts prefabs together at the hit point, turns them toward the camera and parents
 * them to a new anchor, and showParts decides which one is active. With planeEnabled "true", taps
 * are raycast against detected planes and feature points; otherwise they hit a level plane through
 * this object's position. Both modes share pinch zoom, per-frame scale steps and delete, after a
 * session-error check that quits once.
 */
using System.Collections.Generic;
using GoogleARCore;
using UnityEngine;

public class MeiosisII_SC : MonoBehaviour
{
    public Camera m_firstPersonCamera;
    public GameObject m_trackedPlanePrefab;

    /// <summary>
    /// Set once an error quit is scheduled, so the toast and the delayed _DoQuit are issued one
    /// time and not again on every later frame.
    /// </summary>
    private bool m_IsQuitting = false;

    /// <summary>
    /// Screen distance in pixels between the two fingers when the pinch began; later pinch frames
    /// divide by it.
    /// </summary>
    float initialFingersDistance;
    /// <summary>
    /// Local scale of the visible object captured at pinch start; each pinch frame scales from this
    /// value rather than the current scale, so the factor does not compound from frame to frame.
    /// </summary>
    Vector3 initialScale;

    public GameObject meiosis2;
    public GameObject meiosis2_parts;

    private Touch touch;
    /// <summary>
    /// Last point hit on the level plane, kept between taps, so a tap whose ray misses the plane
    /// reuses the previous point (Vector3.zero before any hit).
    /// </summary>
    private Vector3 pos;

    /// <summary>
    /// While true, single-finger taps place nothing and two-finger input rescales the visible
    /// object instead.
    /// </summary>
    private bool zoomEnabled;
    /// <summary>
    /// Added to the local scale of both objects on every frame while non-zero, so it acts as a rate
    /// rather than a one-off step: 0.01 at 60 frames per second grows each axis by about 0.6 per
    /// second until it is set back to 0.
    /// </summary>
    float jssonScale;

    /// <summary>
    /// The placed whole-model instance; arObjectsParts is its counterpart from the parts prefab,
    /// and Update creates, shows and destroys the two as a pair.
    /// </summary>
    GameObject arObjects;

    GameObject arObjectsParts;
    /// <summary>
    /// Reused buffer that Session.GetTrackables refills with the planes new in the current frame.
    /// </summary>
    private List<TrackedPlane> m_NewPlanes = new List<TrackedPlane>();
    /// <summary>
    /// The string flags are compared with exact, case-sensitive values: only "true" shows the parts
    /// model or selects plane mode, and only "Yes" deletes, so "True" or "yes" take the other path.
    /// </summary>
    string showParts = "false";
    /// <summary>
    /// One-shot request set through DeleteObject and cleared to empty once Update has destroyed the
    /// pair.
    /// </summary>
    string sureDelete = string.Empty;
    /// <summary>
    /// Selects which prefab pair a tap instantiates; only "meiosis2" creates objects.
    /// </summary>
    string modelname = string.Empty;
    string planeEnabled = "false";

    void Start()
    {
        

    }

    /// <summary>
    /// Each branch runs in order: scale step, tap placement, pinch zoom, syncing which object is
    /// visible, then deletion, so a delete requested this frame happens after any placement from
    /// the same frame.
    /// </summary>
    void Update()
    {
        _QuitOnConnectionErrors();

        if (planeEnabled == "true")
        {
            // Both objects grow by the same step so they stay the same size when showParts
            // switches between them; skipped until both exist.
            if (jssonScale != 0.0f && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }
            // TrackableQueryFilter.New yields only planes first detected since the last frame, so
            // planes that appear while the other branch runs never get a visualizer here.
            Session.GetTrackables<TrackedPlane>(m_NewPlanes, TrackableQueryFilter.New);
            for (int i = 0; i < m_NewPlanes.Count; i++)
            {
                // One visualizer prefab instance per new plane, parented under this object and
                // bound to its plane by Initialize.
                GameObject planeObject = Instantiate(m_trackedPlanePrefab, Vector3.zero, Quaternion.identity, transform);
                planeObject.GetComponent<ObjectPlaneVisualizer>().Initialize(m_NewPlanes[i]);

            }


            if (Input.touchCount > 0)
            {

                touch = touch = Input.GetTouch(0);
                // Only the first frame of a touch places a model, so a held finger does not
                // re-place it every frame; with zoom on, taps are ignored.
                if (touch.phase == TouchPhase.Began && !zoomEnabled)
                {


                    TrackableHit hit;
                    // Accepts hits inside a detected plane's polygon or on a feature point that
                    // has an estimated surface normal.
                    TrackableHitFlags raycastFilter = TrackableHitFlags.PlaneWithinPolygon | TrackableHitFlags.FeaturePointWithSurfaceNormal;

                    if (Frame.Raycast(touch.position.x, touch.position.y, raycastFilter, out hit))
                    {

                        // The anchor is created on the hit trackable so ARCore keeps the model
                        // attached to it as that trackable's pose is refined.
                        var anchor = hit.Trackable.CreateAnchor(hit.Pose);

                        switch (modelname)
                        {
                            case "meiosis2":

                                // A new tap replaces the previous pair instead of adding another
                                // one.
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects );
                                    Destroy(arObjectsParts);
                                }

                                arObjects = Instantiate(meiosis2, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(meiosis2_parts, hit.Pose.position, hit.Pose.rotation);
                                break;

                        }


                        // Only plane hits turn the model; feature-point hits keep the hit pose
                        // rotation. The camera position is flattened to the hit's height so LookAt
                        // turns without tilting: camera at (0, 1.5, 2) and hit at (0, 0, 0) give
                        // the target (0, 0, 2).
                        if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                        {
                            Vector3 m_CameraPositionPart = m_firstPersonCamera.transform.position;
                            m_CameraPositionPart.y = hit.Pose.position.y;
                            arObjectsParts.transform.LookAt(m_CameraPositionPart, arObjectsParts.transform.up);



                        }
                        
                        
                        // Parenting after LookAt keeps the world rotation just set, and from then
                        // on the object follows the anchor.
                        arObjectsParts.transform.parent = anchor.transform;

                        if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                        {
                            Vector3 m_CameraPosition = m_firstPersonCamera.transform.position;
                            m_CameraPosition.y = hit.Pose.position.y;
                            arObjects.transform.LookAt(m_CameraPosition, arObjects.transform.up);



                        }
                        
                        
                        arObjects.transform.parent = anchor.transform;


                        // Leaves exactly one of the pair active, matching showParts.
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

            // Pinch zoom needs exactly two touches; a third finger stops it.
            if (Input.touchCount == 2 && zoomEnabled)
            {
                // When either finger lands, the pinch restarts from the current distance and
                // scale, so adding the second finger does not make the size jump.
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
                    // Ratio of current to starting finger distance: starting at 200 pixels with
                    // scale 1, fingers at 300 pixels give factor 1.5 and scale 1.5 on each axis.
                    // Only the visible object is scaled, so the hidden one keeps its size.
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

            // Reapplied every frame so a ShowParts change takes effect without a new tap.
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

            // Destroy completes at the end of the frame; afterwards Unity's null comparison treats
            // both fields as null, so the null checks elsewhere skip them.
            if(sureDelete == "Yes"){
                if (arObjects != null)
                {
                    Destroy(arObjects);

                }

                if (arObjectsParts != null)
                {
                    Destroy(arObjectsParts);
                }

                // Cleared so each request deletes only once.
                sureDelete = string.Empty;
                    
            }



        }
        else
        {
            // Called every frame in this mode, hiding the renderers and visualizers of every
            // object tagged "plane"; this class calls OnTogglePlanes only with false.
            OnTogglePlanes(false);
			if (jssonScale != 0.0f && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }

            // Horizontal plane with an upward normal through this object's world position; taps
            // are intersected with it.
            Plane plane = new Plane(Vector3.up, transform.position);
            if (Input.touchCount > 0)
            {

                touch = touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began && !zoomEnabled)
                {

                    Ray raycast = m_firstPersonCamera.ScreenPointToRay(Input.GetTouch(0).position);

                    float enter = 0.0f;

                    // Plane.Raycast returns false when the ray is parallel to the plane or points
                    // away from it; pos then keeps its earlier value.
                    if (plane.Raycast(raycast, out enter))
                    {

                        pos = raycast.GetPoint(enter);

                    }


                    // The anchor takes this object's rotation, since there is no surface
                    // orientation to use.
                    Pose hitPose = new Pose(pos, transform.rotation);
                    var anchor = Session.CreateAnchor(hitPose);

                    switch (modelname)
                    {
                        case "meiosis2":

                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects );
                                Destroy(arObjectsParts);
                            }

                            arObjects = Instantiate(meiosis2, hitPose.position, hitPose.rotation);
                            arObjectsParts = Instantiate(meiosis2_parts, hitPose.position, hitPose.rotation);
                            break;

                    }
                    // In this mode both objects always turn toward the camera, as there is no hit
                    // type to check.
                    Vector3 m_CameraPosition = m_firstPersonCamera.transform.position;
                    m_CameraPosition.y = hitPose.position.y;
                    arObjects.transform.LookAt(m_CameraPosition, arObjects.transform.up);
                    arObjects.transform.parent = anchor.transform;
                    Vector3 m_CameraPositionPart = m_firstPersonCamera.transform.position;
                    m_CameraPositionPart.y = hitPose.position.y;
                    arObjectsParts.transform.LookAt(m_CameraPositionPart, arObjectsParts.transform.up);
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
                // touch holds touch 0 from this frame, because two touches mean the earlier
                // touchCount > 0 block already read it.
                if (touch.phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
                {

                    // Cache the first touch distance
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
                    // Get the distance between touches
                    float currentFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);

                    // Find how much the distance has changed as a factor
                    float scaleFactor = currentFingersDistance / initialFingersDistance;

                    // Apply that factor to the cached scale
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
    /// Polls Session.Status; a missing camera permission and any other error status get different
    /// toasts, and both quit after 0.5 seconds.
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
            // Invoke finds the method by this name string, so renaming _DoQuit silently stops the
            // quit; the delay lets the toast appear first.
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
    /// Show an Android toast message.
    /// </summary>
    /// <param name="message">Message string to show in the toast.</param>
    private static void _ShowAndroidToastMessage(string message)
    {
        // Gets the current Android activity from Unity's player class through Unity's Java bridge.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityActivity =
            unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        if (unityActivity != null)
        {
            AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
            // The toast is built and shown on the Android UI thread through runOnUiThread;
            // duration 0 is Toast.LENGTH_SHORT.
            unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                AndroidJavaObject toastObject = toastClass.CallStatic<AndroidJavaObject>(
                    "makeText", unityActivity, message, 0);
                toastObject.Call("show");
            }));
        }
    }

    /// <summary>
    /// Sets both the Renderer and the ObjectPlaneVisualizer of every object tagged "plane"; each
    /// such object must carry both components.
    /// </summary>
    public void OnTogglePlanes(bool flag)
    {

        GameObject[] planes = GameObject.FindGameObjectsWithTag("plane");
        for (int i = 0; i < planes.Length; i++)
        {
            var renderer = planes[i].GetComponent<Renderer>();
            var planeVisualizer = planes[i].GetComponent<ObjectPlaneVisualizer>();
            renderer.enabled = flag;
            planeVisualizer.enabled = flag;
        }

    }

    /// <summary>
    /// Each setter below takes one string and stores it in a field that Update reads on the next
    /// frame; nothing in this class calls them.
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
    /// Only the exact string "Yes" turns zoom on; any other value turns it off.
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
    /// Stores the value unchanged; Update enters plane mode only on exactly "true".
    /// </summary>
    private void EnablePlane(string WillEnablePlane)
    {
        planeEnabled = WillEnablePlane;
    }

    private void ChangeScale(string scale)
    {
        // float.Parse uses the current culture and throws on text that is not a number, leaving
        // jssonScale unchanged.
        jssonScale = float.Parse(scale);
    }

}
