/*
 * Places a pair of 3D models (a whole model and its "_parts" variant) in an AR scene where the
 * user taps, lets a two-finger pinch resize the visible one, and switches which of the two is
 * shown. Update runs every frame and branches on planeEnabled: when "true" it uses ARCore plane
 * detection and hit tests, otherwise it hides plane visuals and projects the tap onto a flat
 * horizontal plane through this object's position. Both branches read the same state: model name,
 * show-parts flag, zoom flag, delete request and per-frame scale step. The one-argument string
 * methods at the end of the class set that state. ARCore connection errors show an Android toast
 * and quit the app half a second later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GoogleARCore;

public class SimpleSquamous_SC : MonoBehaviour
{
	/// <summary>
	/// Used to turn screen touches into rays and to turn placed models toward the viewer.
	/// </summary>
	public Camera m_firstPersonCamera;
	/// <summary>
	/// Instantiated once per newly detected ARCore plane; it must carry an ObjectPlaneVisualizer
	/// component, which Update initializes with the plane.
	/// </summary>
	public GameObject m_trackedPlanePrefab;
	/// <summary>
	/// Each model prefab is paired with a "_parts" prefab, and the switch in Update picks a pair by
	/// the string in modelname, which matches the field name.
	/// </summary>
	public GameObject simplesquamous;
	public GameObject simplesquamous_parts;
	public GameObject simplecuboidal;
	public GameObject simplecuboidal_parts;
	public GameObject simplecolumnar;
	public GameObject simplecolumnar_parts;
	public GameObject stratifiedsquamous;
	public GameObject stratifiedsquamous_parts;
	public GameObject stratifiedcuboidal;
	public GameObject stratifiedcuboidal_parts;
	public GameObject stratifiedcolumnar;
	public GameObject stratifiedcolumnar_parts;
	public GameObject pseudocolumnar;
	public GameObject pseudocolumnar_parts;
	public GameObject transitionaltissue;
	public GameObject transitionaltissue_parts;
	

    /// <summary>
    /// Holds touch 0 of the current frame; the non-plane branch reads it again in its pinch check.
    /// </summary>
    private Touch touch;

    /// <summary>
    /// Set once an error toast is scheduled, so later frames neither show the toast again nor queue
    /// more quits.
    /// </summary>
    private bool m_IsQuitting = false;

    /// <summary>
    /// Last point hit on the virtual plane; kept across frames, so a tap whose ray misses reuses
    /// the previous point (Vector3.zero before any hit).
    /// </summary>
    private Vector3 pos;
    /// <summary>
    /// While true, taps no longer place models and two-finger gestures scale instead.
    /// </summary>
    private bool zoomEnabled = false;
    /// <summary>
    /// Finger distance in pixels when the pinch began; the ratio to it drives scaling.
    /// </summary>
    private float initialFingersDistance;
    /// <summary>
    /// Scale of the visible model when the pinch began.
    /// </summary>
    private Vector3 initialScale;
    
    /// <summary>
    /// Compared against the exact string "true"; any other value shows the whole model instead of
    /// the parts.
    /// </summary>
    private string showParts = "false";
    
    /// <summary>
    /// "Yes" makes the next Update destroy the current pair and then clear this field.
    /// </summary>
    private string sureDelete = string.Empty;

    /// <summary>
    /// A name that matches no case leaves the current pair in place; that pair is then turned and
    /// reparented to the new anchor as usual.
    /// </summary>
    private string modelname = string.Empty;

    /// <summary>
    /// Reused buffer that GetTrackables refills each frame.
    /// </summary>
    private List<TrackedPlane> m_NewPlanes = new List<TrackedPlane>();

    /// <summary>
    /// Exactly "true" selects the ARCore plane branch in Update; anything else selects the
    /// virtual-plane branch.
    /// </summary>
    private string planeEnabled = "false";

    /// <summary>
    /// Added to the scale of both models on every frame while non-zero, so it grows or shrinks them
    /// steadily; for example 0.01 takes a scale of 1 to 1.6 after 60 frames.
    /// </summary>
    private float jssonScale = 0;

	/// <summary>
	/// The whole model and its parts variant; each tap destroys the previous pair before creating a
	/// new one, so at most one pair exists.
	/// </summary>
	private GameObject arObjects;
	private GameObject arObjectsParts;

    // Start is called before the first frame update
    void Start()
    {
    }

    private void Update()
    {
        // Runs before any tracking work so that an ARCore error starts the quit path on the same
        // frame it appears.
        _QuitOnConnectionErrors();
    	if(planeEnabled == "true")
    	{
    		// The step is per frame, not per second, so the growth rate depends on frame rate.
    		if(jssonScale != 0 && arObjects != null && arObjectsParts != null)
            {
                arObjects.transform.localScale +=  new Vector3(jssonScale, jssonScale, jssonScale);
                arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }

	    	// TrackableQueryFilter.New returns only planes first detected since the last call, so
	    	// each plane gets exactly one visualizer.
	    	Session.GetTrackables<TrackedPlane>(m_NewPlanes, TrackableQueryFilter.New);
	    	for (int i = 0; i < m_NewPlanes.Count; i++)
	        {
	            // Instantiate a plane visualization prefab and set it to track the new plane. The transform is set to
	            // the origin with an identity rotation since the mesh for our prefab is updated in Unity World
	            // coordinates.
	            GameObject planeObject = Instantiate(m_trackedPlanePrefab, Vector3.zero, Quaternion.identity,transform);
	            planeObject.GetComponent<ObjectPlaneVisualizer>().Initialize(m_NewPlanes[i]);
	        }

	        // Only touch 0 is used for placement.
	        if (Input.touchCount > 0)
	        {
	            touch = Input.GetTouch(0);

	           // Requiring zoom to be off keeps the first finger of a pinch from placing a new
	           // model.
	           if(touch.phase == TouchPhase.Began && zoomEnabled == false)
	            {
	            	TrackableHit hit;
		            // Accepts hits inside a detected plane's polygon or on feature points that
		            // have an estimated surface normal.
		            TrackableHitFlags raycastFilter = TrackableHitFlags.PlaneWithinPolygon |
		                TrackableHitFlags.FeaturePointWithSurfaceNormal;

		            if (Frame.Raycast(touch.position.x, touch.position.y, raycastFilter, out hit))
		            {
		                    // The anchor pins the models to the hit point while ARCore refines its
		                    // tracking; the models are parented to it below.
		                    Anchor anchor = hit.Trackable.CreateAnchor(hit.Pose);

		                    switch(modelname)
		                    {
		                    	case "simplesquamous":
		                    	{
		                    		// Clears the old pair first so only the newly placed pair
		                    		// remains in the scene.
		                    		if(arObjects != null || arObjectsParts != null)
		                    		{
		                    			Destroy(arObjects);
		                    			Destroy(arObjectsParts);
		                    		}
		                    		arObjects = Instantiate(simplesquamous, hit.Pose.position, hit.Pose.rotation);
		                    		arObjectsParts = Instantiate(simplesquamous_parts, hit.Pose.position, hit.Pose.rotation);
		                		break;
		                    	}case "simplecuboidal":
		                    	{
		                    		if(arObjects != null || arObjectsParts != null)
		                    		{
		                    			Destroy(arObjects);
		                    			Destroy(arObjectsParts);
		                    		}
		                    		arObjects = Instantiate(simplecuboidal, hit.Pose.position, hit.Pose.rotation);
		                    		arObjectsParts = Instantiate(simplecuboidal_parts, hit.Pose.position, hit.Pose.rotation);
		                		break;
		                    	}case "simplecolumnar":
		                    	{
		                    		if(arObjects != null || arObjectsParts != null)
		                    		{
		                    			Destroy(arObjects);
		                    			Destroy(arObjectsParts);
		                    		}
		                    		arObjects = Instantiate(simplecolumnar, hit.Pose.position, hit.Pose.rotation);
		                    		arObjectsParts = Instantiate(simplecolumnar_parts, hit.Pose.position, hit.Pose.rotation);
		                		break;
		                    	}case "stratifiedsquamous":
		                    	{
		                    		if(arObjects != null || arObjectsParts != null)
		                    		{
		                    			Destroy(arObjects);
		                    			Destroy(arObjectsParts);
		                    		}
		                    		arObjects = Instantiate(stratifiedsquamous, hit.Pose.position, hit.Pose.rotation);
		                    		arObjectsParts = Instantiate(stratifiedsquamous_parts, hit.Pose.position, hit.Pose.rotation);
		                		break;
		                    	}case "stratifiedcuboidal":
		                    	{
		                    		if(arObjects != null || arObjectsParts != null)
		                    		{
		                    			Destroy(arObjects);
		                    			Destroy(arObjectsParts);
		                    		}
		                    		arObjects = Instantiate(stratifiedcuboidal, hit.Pose.position, hit.Pose.rotation);
		                    		arObjectsParts = Instantiate(stratifiedcuboidal_parts, hit.Pose.position, hit.Pose.rotation);
		                		break;
		                    	}case "stratifiedcolumnar":
		                    	{
		                    		if(arObjects != null || arObjectsParts != null)
		                    		{
		                    			Destroy(arObjects);
		                    			Destroy(arObjectsParts);
		                    		}
		                    		arObjects = Instantiate(stratifiedcolumnar, hit.Pose.position, hit.Pose.rotation);
		                    		arObjectsParts = Instantiate(stratifiedcolumnar_parts, hit.Pose.position, hit.Pose.rotation);
		                		break;
		                    	}case "pseudocolumnar":
		                    	{
		                    		if(arObjects != null || arObjectsParts != null)
		                    		{
		                    			Destroy(arObjects);
		                    			Destroy(arObjectsParts);
		                    		}
		                    		arObjects = Instantiate(pseudocolumnar, hit.Pose.position, hit.Pose.rotation);
		                    		arObjectsParts = Instantiate(pseudocolumnar_parts, hit.Pose.position, hit.Pose.rotation);
		                		break;
		                    	}case "transitionaltissue":
		                    	{
		                    		if(arObjects != null || arObjectsParts != null)
		                    		{
		                    			Destroy(arObjects);
		                    			Destroy(arObjectsParts);
		                    		}
		                    		arObjects = Instantiate(transitionaltissue, hit.Pose.position, hit.Pose.rotation);
		                    		arObjectsParts = Instantiate(transitionaltissue_parts, hit.Pose.position, hit.Pose.rotation);
		                		break;
		                    	}
		                    }

		                // Only hits on a plane turn the parts model to face the camera;
		                // feature-point hits keep the rotation of the hit pose.
		                if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
		                {
		                    // Get the camera position and match the y-component with the hit position.
		                    Vector3 cameraPositionSameY = m_firstPersonCamera.transform.position;
		                    // Giving the target the model's own height keeps LookAt a pure turn
		                    // about the vertical axis, so the model does not tilt toward the
		                    // camera.
		                    cameraPositionSameY.y = hit.Pose.position.y;

		                    arObjectsParts.transform.LookAt(cameraPositionSameY, arObjectsParts.transform.up);
		                }

		                // Setting transform.parent keeps the current world pose, so the turn
		                // applied above survives and the model then follows the anchor.
		                arObjectsParts.transform.parent = anchor.transform;

		                if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
		                {
		                    // Get the camera position and match the y-component with the hit position.
		                    Vector3 cameraPositionSameY = m_firstPersonCamera.transform.position;
		                    cameraPositionSameY.y = hit.Pose.position.y;

		                    arObjects.transform.LookAt(cameraPositionSameY, arObjects.transform.up);
		                }

		                arObjects.transform.parent = anchor.transform;

		                // Only one model of the pair is active at a time, chosen by showParts.
		                if(showParts == "true")
				        {
				            arObjects.SetActive(false);
				            arObjectsParts.SetActive(true);
				        }else{
				            arObjectsParts.SetActive(false);
				            arObjects.SetActive(true);
				        } 
		        	}
	        	}
	        }

	        // On the frame either finger lands, the finger distance and current scale are stored;
	        // later frames scale that stored value by the ratio of distances. Example: fingers
	        // start 200 px apart on a scale of 1 and spread to 300 px, giving 300 / 200 = 1.5.
	        if(Input.touchCount == 2 && zoomEnabled == true)
	        {
	            if(Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
	            {
	                initialFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
	                // Only the visible model is measured and scaled, so the hidden one keeps its
	                // own size.
	                if(showParts == "true")
			        {
				         initialScale = arObjectsParts.transform.localScale;
				    }else{
				        initialScale = arObjects.transform.localScale;
				    }
	                
	            }else{
	                float currentFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);

	                float scaleFactor = currentFingersDistance / initialFingersDistance;
	                if(showParts == "true")
			        {
			         arObjectsParts.transform.localScale = initialScale * scaleFactor;
			        }else{
			            arObjects.transform.localScale = initialScale * scaleFactor;
			        }
	            }
	        }
	        // Reapplied every frame so a change to showParts takes effect at once, without waiting
	        // for a tap.
	        if(arObjects != null && arObjectsParts != null)
	        {
	        if(showParts == "true")
			{
			    arObjects.SetActive(false);
			    arObjectsParts.SetActive(true);
			}else{
			    arObjectsParts.SetActive(false);
			    arObjects.SetActive(true);
			} 
	        }
	         // The request is consumed once: the field is cleared after the models are destroyed.
	         if(sureDelete == "Yes")
	        {
	        	if(arObjects != null)
	        	{
	        		Destroy(arObjects);
	        	}
	        	if(arObjectsParts != null)
	        	{
	        		Destroy(arObjectsParts);
	        	}
	            sureDelete = string.Empty;
	        }
    	}else{
    		// Called on every frame of this branch, hiding every object tagged "plane" and
    		// disabling its visualizer.
    		OnTogglePlanes(false);

    		// Same per-frame scale step as in the plane branch.
    		if(jssonScale != 0 && arObjects != null && arObjectsParts != null)
		    {
		        arObjects.transform.localScale +=  new Vector3(jssonScale, jssonScale, jssonScale);
		        arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
		    }

		    // A horizontal plane through this object's position; in this mode, taps land on it
		    // instead of on real surfaces.
		    Plane plane = new Plane(Vector3.up, transform.position);

		    if (Input.touchCount > 0)
	        {
	            touch = Input.GetTouch(0);

	            if(touch.phase == TouchPhase.Began && zoomEnabled == false)
	            {
	                
	                Ray ray = m_firstPersonCamera.ScreenPointToRay(Input.GetTouch(0).position);
	                float rayDistance = 0;

		             // Fails when the ray is parallel to the plane or points away from it; pos
		             // then keeps its previous value.
		             if(plane.Raycast(ray, out rayDistance))
		                {
		                    pos = ray.GetPoint(rayDistance);
		                }
		                // Uses this object's rotation rather than a surface orientation, since
		                // there is no detected surface here.
		                Pose rayPose = new Pose(pos, transform.rotation);
		                // A free anchor at the computed pose, not attached to any tracked plane.
		                Anchor anchor = Session.CreateAnchor(rayPose);

		                // Same model selection as the plane branch, but placed at the
		                // virtual-plane pose.
		                switch(modelname)
		                    {
		                    	case "simplesquamous":
		                    	{
		                    		if(arObjects != null || arObjectsParts != null)
		                    		{
		                    			Destroy(arObjects);
		                    			Destroy(arObjectsParts);
		                    		}
		                    		arObjects = Instantiate(simplesquamous, rayPose.position, rayPose.rotation);
		                    		arObjectsParts = Instantiate(simplesquamous_parts, rayPose.position, rayPose.rotation);
		                		break;
		                    	}case "simplecuboidal":
		                    	{
		                    		if(arObjects != null || arObjectsParts != null)
		                    		{
		                    			Destroy(arObjects);
		                    			Destroy(arObjectsParts);
		                    		}
		                    		arObjects = Instantiate(simplecuboidal, rayPose.position, rayPose.rotation);
		                    		arObjectsParts = Instantiate(simplecuboidal_parts, rayPose.position, rayPose.rotation);
		                		break;
		                    	}case "simplecolumnar":
		                    	{
		                    		if(arObjects != null || arObjectsParts != null)
		                    		{
		                    			Destroy(arObjects);
		                    			Destroy(arObjectsParts);
		                    		}
		                    		arObjects = Instantiate(simplecolumnar, rayPose.position, rayPose.rotation);
		                    		arObjectsParts = Instantiate(simplecolumnar_parts, rayPose.position, rayPose.rotation);
		                		break;
		                    	}case "stratifiedsquamous":
		                    	{
		                    		if(arObjects != null || arObjectsParts != null)
		                    		{
		                    			Destroy(arObjects);
		                    			Destroy(arObjectsParts);
		                    		}
		                    		arObjects = Instantiate(stratifiedsquamous, rayPose.position, rayPose.rotation);
		                    		arObjectsParts = Instantiate(stratifiedsquamous_parts, rayPose.position, rayPose.rotation);
		                		break;
		                    	}case "stratifiedcuboidal":
		                    	{
		                    		if(arObjects != null || arObjectsParts != null)
		                    		{
		                    			Destroy(arObjects);
		                    			Destroy(arObjectsParts);
		                    		}
		                    		arObjects = Instantiate(stratifiedcuboidal, rayPose.position, rayPose.rotation);
		                    		arObjectsParts = Instantiate(stratifiedcuboidal_parts, rayPose.position, rayPose.rotation);
		                		break;
		                    	}case "stratifiedcolumnar":
		                    	{
		                    		if(arObjects != null || arObjectsParts != null)
		                    		{
		                    			Destroy(arObjects);
		                    			Destroy(arObjectsParts);
		                    		}
		                    		arObjects = Instantiate(stratifiedcolumnar, rayPose.position, rayPose.rotation);
		                    		arObjectsParts = Instantiate(stratifiedcolumnar_parts, rayPose.position, rayPose.rotation);
		                		break;
		                    	}case "pseudocolumnar":
		                    	{
		                    		if(arObjects != null || arObjectsParts != null)
		                    		{
		                    			Destroy(arObjects);
		                    			Destroy(arObjectsParts);
		                    		}
		                    		arObjects = Instantiate(pseudocolumnar, rayPose.position, rayPose.rotation);
		                    		arObjectsParts = Instantiate(pseudocolumnar_parts, rayPose.position, rayPose.rotation);
		                		break;
		                    	}case "transitionaltissue":
		                    	{
		                    		if(arObjects != null || arObjectsParts != null)
		                    		{
		                    			Destroy(arObjects);
		                    			Destroy(arObjectsParts);
		                    		}
		                    		arObjects = Instantiate(transitionaltissue, rayPose.position, rayPose.rotation);
		                    		arObjectsParts = Instantiate(transitionaltissue_parts, rayPose.position, rayPose.rotation);
		                		break;
		                    	}
		                    }

		                // turn the models to face the camera
		                
		                Vector3 cameraPositionSameY = m_firstPersonCamera.transform.position;
	                    cameraPositionSameY.y = rayPose.position.y;

	                    arObjects.transform.LookAt(cameraPositionSameY, arObjects.transform.up);

		                arObjects.transform.parent = anchor.transform;
		                
		                
		                Vector3 cameraPositionSameY2 = m_firstPersonCamera.transform.position;
	                    cameraPositionSameY2.y = rayPose.position.y;

	                    arObjectsParts.transform.LookAt(cameraPositionSameY2, arObjectsParts.transform.up);

		                arObjectsParts.transform.parent = anchor.transform;
		            // Only one model of the pair is active, chosen by showParts.
		            if(showParts == "true")
			        {
			            arObjects.SetActive(false);
			            arObjectsParts.SetActive(true);
			        }else{
			            arObjectsParts.SetActive(false);
			            arObjects.SetActive(true);
			        } 
		            
	            }
	        }
	        if(Input.touchCount == 2 && zoomEnabled == true)
	        {
	            // touch holds touch 0 of this frame, because two touches means the touchCount > 0
	            // block above has just assigned it.
	            if(touch.phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
	            {
	                initialFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
	                if(showParts == "true")
			        {
				         initialScale = arObjectsParts.transform.localScale;
				    }else{
				        initialScale = arObjects.transform.localScale;
				    }
	                
	            }else{
	                float currentFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);

	                // Same ratio scaling as the plane branch: the baseline scale times current
	                // distance divided by starting distance.
	                float scaleFactor = currentFingersDistance / initialFingersDistance;
	                if(showParts == "true")
			        {
			         arObjectsParts.transform.localScale = initialScale * scaleFactor;
			        }else{
			            arObjects.transform.localScale = initialScale * scaleFactor;
			        }
	            }
	        }
	        // Keeps the active model in step with showParts on every frame.
	        if(arObjects != null && arObjectsParts != null)
	        {
	        if(showParts == "true")
			{
			    arObjects.SetActive(false);
			    arObjectsParts.SetActive(true);
			}else{
			    arObjectsParts.SetActive(false);
			    arObjects.SetActive(true);
			} 
	        }
	        // Destroys the current pair on request and clears the request so it runs once.
	        if(sureDelete == "Yes")
	        {
	        	if(arObjects != null)
	        	{
	        		Destroy(arObjects);
	        	}
	        	if(arObjectsParts != null)
	        	{
	        		Destroy(arObjectsParts);
	        	}
	            sureDelete = string.Empty;
	        }
    	}
    }

    

    /// <summary>
    /// Checks ARCore's session status on each frame until an error is found.
    /// </summary>
    private void _QuitOnConnectionErrors()
    {
        // Once quitting has started, later frames do nothing here.
        if (m_IsQuitting)
        {
            return;
        }

        // Quit if ARCore was unable to connect and give Unity some time for the toast to appear.
        if (Session.Status == SessionStatus.ErrorPermissionNotGranted)
        {
            _ShowAndroidToastMessage("Camera permission is needed to run this application.");
            m_IsQuitting = true;
            // The delay gives the toast time to show; Invoke finds the method by name, so the
            // string must stay equal to _DoQuit's name.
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
        // Unity's player class exposes the running Android activity through its static
        // currentActivity field.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        // Without an activity there is nowhere to show a toast, so the message is dropped.
        if (unityActivity != null)
        {
            AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
            // Android toasts must be created on the UI thread, hence runOnUiThread rather than a
            // direct call from Unity's thread.
            unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                // Duration 0 is Android's Toast.LENGTH_SHORT.
                AndroidJavaObject toastObject = toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity,
                    message, 0);
                toastObject.Call("show");
            }));
        }
    }

    
    /// <summary>
    /// Every object tagged "plane" must have both a Renderer and an ObjectPlaneVisualizer, since
    /// both are used without a null check. FindGameObjectsWithTag searches the scene on each call,
    /// and Update calls this on every frame in virtual-plane mode.
    /// </summary>
    public void OnTogglePlanes(bool flag)
    {
        foreach ( GameObject obj in GameObject.FindGameObjectsWithTag("plane")){
            Renderer rend = obj.GetComponent<Renderer>();
            ObjectPlaneVisualizer planeVisualizer = obj.GetComponent<ObjectPlaneVisualizer>();
            rend.enabled = flag;
            planeVisualizer.enabled = flag;
        }
    }

    /// <summary>
    /// The name takes effect on the next placing tap; models already placed stay as they are.
    /// </summary>
    private void ChangeModel(string getModelname)
    {
    	modelname = getModelname;
    }

    /// <summary>
    /// Expects "true" or "false"; Update reads it on each frame to decide which model of the pair
    /// is active.
    /// </summary>
    private void ShowParts(string show)
    {
       showParts = show;
      
    }

    /// <summary>
    /// Only "Yes" triggers deletion in Update; other values stay stored but do nothing.
    /// </summary>
    private void DeleteObject(string willDelete)
    {
        sureDelete = willDelete;
    }

    private void ZoomObject(string zoomEnable)
    {
        // The match is exact and case-sensitive, so any string but "Yes" turns zoom off.
        if(zoomEnable.Equals("Yes"))
        {
            zoomEnabled = true;
        }else{
            zoomEnabled = false;
        }
    }

    /// <summary>
    /// Expects "true" to use ARCore planes; any other string switches to the virtual plane and
    /// hides plane visuals.
    /// </summary>
    private void EnablePlane(string WillEnablePlane)
    {
        planeEnabled = WillEnablePlane;
    }

    private void ChangeScale(string scale)
    {
        // float.Parse uses the current culture's number format and throws on text it cannot parse,
        // leaving jssonScale unchanged; "0" stops the per-frame growth.
        jssonScale = float.Parse(scale);
    }

}
