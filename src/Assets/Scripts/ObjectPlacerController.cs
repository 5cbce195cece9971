/*
 * Places a model picked by a string name where the user taps the screen in an ARCore scene. Once
 * placed, the user can switch to the model's parts version, resize it with a pinch, grow it by a
 * fixed step every frame, or delete it. Update does all the work once per frame. It quits on
 * ARCore errors and pauses while tracking is lost. It then takes one of two placement paths,
 * chosen by planeEnabled: hit-testing detected planes and feature points, or meeting the tap ray
 * with a flat plane through this object. The private setters at the bottom only store values in
 * fields, which the next tracked Update reads. The main and parts instances are kept as a pair in
 * arObjects and arObjectsParts, share one pose and anchor, and Update keeps just one of them
 * active.
 */
using GoogleARCore;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SpatialTracking;

/// <summary>
/// A MonoBehaviour, so Unity calls Update on every frame while the component is enabled. Every
/// scene object this class makes is created with Instantiate inside Update and removed there with
/// Destroy.
/// </summary>
public class ObjectPlacerController : MonoBehaviour
{
    /// <summary>
    /// Camera with two roles. In the flat-plane path it turns a screen tap into a ray. In both
    /// paths it gives the point each placed model turns to face, after that point's height is set
    /// to the model's own height.
    /// </summary>
    public Camera m_firstPersonCamera;

    /// <summary>
    /// Prefab cloned once for each newly detected ARCore plane in the plane path. OnTogglePlanes
    /// reaches these clones only through the "plane" tag, and reads a Renderer and an
    /// ObjectPlaneVisualizer from each one it finds.
    /// </summary>
    public GameObject m_trackedPlanePrefab;
    /// <summary>
    /// Buffer that Session.GetTrackables refills on every plane-path frame with only the planes
    /// first detected in that frame. Reusing one list avoids building a new one per frame.
    /// </summary>
    private List<TrackedPlane> m_NewPlanes = new List<TrackedPlane>();

    /// <summary>
    /// Name of the model the next placement tap creates. It must equal one of the case labels in
    /// Update exactly, including letter case. An empty or unknown name matches no case, so a tap
    /// then creates no new model.
    /// </summary>
    private string modelname = string.Empty;
    /// <summary>
    /// Selects the placement path. Only the exact string "true" uses ARCore plane and feature-point
    /// hits. Any other value, including the starting "false", uses the flat plane through this
    /// object and hides the plane visuals on every frame.
    /// </summary>
    private string planeEnabled = "false";
    /// <summary>
    /// Only the exact string "true" makes the parts instance the active one; every other value
    /// shows the main instance. Update applies this choice at placement and again on every later
    /// tracked frame.
    /// </summary>
    private string showParts = "false";
    /// <summary>
    /// One-shot delete request. When it equals "Yes", the next tracked Update destroys the current
    /// pair and sets it back to empty, so the delete runs on one frame only.
    /// </summary>
    private string sureDelete = string.Empty;

    /// <summary>
    /// Set once a quit has been scheduled. Later calls to _QuitOnConnectionErrors return at once,
    /// so the toast and the delayed quit are not scheduled again on every frame of the half-second
    /// wait.
    /// </summary>
    private bool m_IsQuitting;

    /// <summary>
    /// Prefabs come in pairs: a main model, and a matching _parts model placed at the same pose,
    /// with showParts choosing which is active. The case label for hibiscus and hibiscus_parts is
    /// "hibiscusflower", not the field name, while hibiscus_cross uses its own name as the label.
    /// </summary>
    public GameObject hibiscus, hibiscus_parts, hibiscus_cross, hibiscus_cross_parts;
    /// <summary>
    /// For most pairs, like this one, the case label in Update is the main field's name exactly.
    /// </summary>
    public GameObject tmvvirus, tmvvirus_parts;
    public GameObject bacteriophage, bacteriophage_parts;
    public GameObject bacteriophage_cross, bacteriophage_cross_parts;
    public GameObject influenzavirus, influenzavirus_parts;
    /// <summary>
    /// Picked by the case label "rodshapedbacterium", whose spelling differs from these field
    /// names.
    /// </summary>
    public GameObject rodshapedBaterium, rodshapedBaterium_parts;
    public GameObject tomatoplant, tomatoplant_parts;
    public GameObject tomatoroot, tomatoroot_parts;
    /// <summary>
    /// The _mview fields are separate prefabs with their own case labels, apart from tomatoroot
    /// above.
    /// </summary>
    public GameObject tomatoroot_mview, tomatoroot_mview_parts;
    public GameObject tomatostem, tomatostem_parts;
    public GameObject tomatostem_mview, tomatostem_mview_parts;
    /// <summary>
    /// Has no _parts partner, so its case creates only the main instance. monocotroot, monocotleaf,
    /// monocotseed, skeletolmuscle and cardiacmuscle below are the same.
    /// </summary>
    public GameObject mangofruit;
    /// <summary>
    /// Unlike mangofruit above, this one has a parts prefab, and its case creates both.
    /// </summary>
    public GameObject mangofruit_cross, mangofruit_cross_parts;
    public GameObject tomatoleaf, tomatoleaf_parts;
    public GameObject tomatoleaf_mview, tomatoleaf_mview_parts;
    public GameObject seed, seed_parts;
    public GameObject seedcross, seedcross_parts;
    public GameObject monocotplant, monocotplant_parts;
    /// <summary>
    /// monocotroot has no parts prefab, while monocotroot_mview has one; each has its own case
    /// label.
    /// </summary>
    public GameObject monocotroot, monocotroot_mview, monocotroot_mview_parts;
    public GameObject monocotstem_mview, monocotstem_mview_parts;
    /// <summary>
    /// monocotleaf has no parts prefab; monocotleaf_mview has one.
    /// </summary>
    public GameObject monocotleaf, monocotleaf_mview, monocotleaf_mview_parts;
    /// <summary>
    /// monocotseed has no parts prefab; monocotseed_cross has one.
    /// </summary>
    public GameObject monocotseed, monocotseed_cross, monocotseed_cross_parts;
    public GameObject tissue, tissue_parts;
    /// <summary>
    /// Neither field has a parts prefab, so their cases set only arObjects.
    /// </summary>
    public GameObject skeletolmuscle, cardiacmuscle;
    /// <summary>
    /// Has a parts prefab, unlike the two muscle fields above.
    /// </summary>
    public GameObject visceralmuscle, visceralmuscle_parts;
    public GameObject simplesquamous, simplesquamous_parts;
    public GameObject simplecuboidal, simplecuboidal_parts;
    public GameObject simplecolumnar, simplecolumnar_parts;
    public GameObject stratifiedsquamous, stratifiedsquamous_parts;
    public GameObject stratifiedcuboidal, stratifiedcuboidal_parts;
    public GameObject stratifiedcolumnar, stratifiedcolumnar_parts;
    public GameObject pseudocolumnar, pseudocolumnar_parts;
    public GameObject transitionaltissue, transitionaltissue_parts;
    public GameObject plantcell, plantcell_parts;
    public GameObject animalcell, animalcell_parts;
    public GameObject eukaryoticcell, eukaryoticcell_parts;
    public GameObject mitosis, mitosis_parts;
    public GameObject meiosis1, meiosis1_parts;
    public GameObject meiosis2, meiosis2_parts;
    public GameObject xylem, xylem_parts;
    public GameObject translocation, translocation_parts;
    public GameObject symplastic, symplastic_parts;
    public GameObject stomach, stomach_parts;
    public GameObject stomachcross, stomachcross_parts;
    public GameObject lungs, lungs_parts;
    public GameObject lungscross, lungscross_parts;
    public GameObject lympatic, lympatic_parts;
    public GameObject heart, heart_parts;
    public GameObject heart_cross, heart_cross_parts;
    public GameObject kidney, kidney_parts;
    public GameObject kidney_cross, kidney_cross_parts;
    public GameObject brain, brain_parts;
    public GameObject brain_cross, brain_cross_parts;
    public GameObject ear, ear_parts;
    public GameObject eye, eye_parts;
    public GameObject skin, skin_parts;
    public GameObject typicalneuron, typicalneuron_parts;

    /// <summary>
    /// Live clone of the main model. At most one exists, because every case destroys the previous
    /// clone before making a new one. It is parented to the anchor created for the tap that placed
    /// it.
    /// </summary>
    private GameObject arObjects;
    /// <summary>
    /// Live clone of the parts model, placed, turned and parented like arObjects. The cases with no
    /// parts prefab destroy the old parts clone but never assign a new one to this field.
    /// </summary>
    private GameObject arObjectsParts;
    private GameObject catObject;

    /// <summary>
    /// Touch 0 of the current frame, stored whenever any finger is down. The flat-plane pinch test
    /// reads its phase instead of calling GetTouch(0) a second time.
    /// </summary>
    private Touch touch;
    /// <summary>
    /// Last point where a tap ray met the flat plane. It starts as Vector3.zero. When a later ray
    /// misses, it keeps its old value, so that tap places the model at the previous point.
    /// </summary>
    private Vector3 pos;

    public float defaultScaleX, defaultScaleY, defaultScaleZ;
    public float currentScaleX, currentScaleY, currentScaleZ;
    /// <summary>
    /// initialFingersDistance is the screen distance in pixels between the two fingers, taken when
    /// either last touched down in zoom mode. jssonScale is the step ChangeScale sets; it is added
    /// to every axis of the model's local scale on each tracked frame while it is non-zero.
    /// </summary>
    private float initialFingersDistance, jssonScale;
    /// <summary>
    /// Local scale of the visible instance, taken together with initialFingersDistance. Pinch
    /// frames multiply this stored value, not the current scale, so the factor of one frame does
    /// not compound with the next.
    /// </summary>
    private Vector3 initialScale;
    /// <summary>
    /// When true, two-finger pinches resize the model and single taps no longer place one. Only
    /// ZoomObject changes it.
    /// </summary>
    private bool zoomEnabled = false;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    public void Update()
    {
        // Unity reports the Android back button as KeyCode.Escape, so pressing back quits the app
        // at once.
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }

        // Runs before the tracking check. ARCore error states are not Tracking, so this is the
        // only place they are seen before the early return below.
        _QuitOnConnectionErrors();

        // While ARCore is not tracking, nothing is placed, scaled or deleted. Values already
        // stored by the setters wait until tracking resumes.
        if (Session.Status != SessionStatus.Tracking)
        {
            // Lets the screen dim by the system setting while tracking is lost. The next tracked
            // frame sets NeverSleep again.
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            return;
        }

        // Stops the screen from dimming on every tracked frame, even when the user is only looking
        // at the model without touching it.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Plane path. It uses ARCore hit tests for placement and creates visualizers for new
        // planes, which the other path never does. The other path instead hides every plane-tagged
        // object on each of its frames.
        if(planeEnabled == "true")
        {
            // Growth is added on every tracked frame, not once. With jssonScale 0.01 and a
            // starting scale of 1, the model reaches 1.6 after 60 frames. A negative value shrinks
            // it the same way. Growth stops only when ChangeScale sets 0, or while no model
            // exists.
            if(jssonScale != 0 && arObjects != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                // The parts clone gets the same step, so both clones stay the same size from this
                // source when showParts switches.
                if (arObjectsParts != null) arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }
            // TrackableQueryFilter.New limits the result to planes first detected in the current
            // frame, so each plane is handed out once and gets one visualizer.
            Session.GetTrackables<TrackedPlane>(m_NewPlanes, TrackableQueryFilter.New);

            for (int i = 0; i < m_NewPlanes.Count; i++)
            {
                // Instantiate a plane visualization prefab and set it to track the new plane. The
                // transform is set to the origin with an identity rotation since the mesh for our
                // prefab is updated in Unity World coordinates.
                GameObject planeObject = Instantiate(m_trackedPlanePrefab, Vector3.zero, Quaternion.identity,
                    transform);
                // Clones are parented to this controller and are never destroyed in this class, so
                // one clone stays for each plane detected while this path runs.
                planeObject.GetComponent<ObjectPlaneVisualizer>().Initialize(m_NewPlanes[i]);
            }

            // Only touch 0 can place a model. A second finger matters only to the pinch block
            // further down.
            if (Input.touchCount > 0)
            {
                touch = Input.GetTouch(0);
                // Placement happens only on the frame a finger first touches down, and only with
                // zoom off. Dragging a finger, or lifting one, places nothing.
                if (touch.phase == TouchPhase.Began && zoomEnabled == false)
                {
                    // Raycast against the location the player touched to search for planes.
                    TrackableHitFlags raycastFilter = TrackableHitFlags.PlaneWithinPolygon | TrackableHitFlags.FeaturePointWithSurfaceNormal;
                    // The filter accepts hits inside a detected plane's polygon, or on feature
                    // points that have an estimated surface normal. A tap that meets neither skips
                    // all placement code, and the current pair stays where it was.
                    if (Frame.Raycast(touch.position.x, touch.position.y, raycastFilter, out TrackableHit hit))
                    {
                        // Create an anchor to allow ARCore to track the hitpoint as understanding of the physical
                        // world evolves.
                        var anchor = hit.Trackable.CreateAnchor(hit.Pose);

                        // Maps modelname to a prefab pair. Each case destroys the current pair,
                        // then clones the new main model, and its parts model if it has one, at
                        // the hit pose. A name with no case creates nothing, and the code after
                        // the switch still turns and re-parents whatever pair already exists.
                        switch (modelname)
                        {
                            // Adding a model means adding its prefab fields and a case here, and
                            // an identical case in the flat-plane switch. A model left out of one
                            // switch can be placed only in the other mode.
                            case "tmvvirus":
                                // The || test destroys both clones when either field is set.
                                // Destroying before cloning is what keeps at most one pair in the
                                // scene.
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                // Both clones take the same position and rotation, so the main and
                                // parts models start exactly aligned.
                                arObjects = Instantiate(tmvvirus, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(tmvvirus_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "bacteriophage":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(bacteriophage, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(bacteriophage_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            // Each _cross label is separate from its base label and picks its own
                            // pair of prefab fields.
                            case "bacteriophage_cross":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(bacteriophage_cross, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(bacteriophage_cross_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "influenzavirus":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(influenzavirus, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(influenzavirus_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            // The label is spelled "rodshapedbacterium", while the prefab fields
                            // are spelled rodshapedBaterium.
                            case "rodshapedbacterium":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(rodshapedBaterium, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(rodshapedBaterium_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "tomatoplant":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(tomatoplant, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(tomatoplant_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "tomatoroot":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(tomatoroot, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(tomatoroot_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            // The _mview label selects a pair of prefabs distinct from the
                            // "tomatoroot" pair.
                            case "tomatoroot_mview":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(tomatoroot_mview, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(tomatoroot_mview_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "tomatostem":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(tomatostem, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(tomatostem_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "tomatostem_mview":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(tomatostem_mview, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(tomatostem_mview_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            // No parts prefab. The old parts clone is destroyed, but
                            // arObjectsParts is not reassigned.
                            case "mangofruit":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(mangofruit, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "mangofruit_cross":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(mangofruit_cross, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(mangofruit_cross_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "tomatoleaf":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(tomatoleaf, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(tomatoleaf_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "tomatoleaf_mview":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(tomatoleaf_mview, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(tomatoleaf_mview_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "seed":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(seed, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(seed_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "seedcross":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(seedcross, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(seedcross_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            // The label "hibiscusflower" selects the hibiscus and hibiscus_parts
                            // fields.
                            case "hibiscusflower":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(hibiscus, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(hibiscus_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "hibiscus_cross":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(hibiscus_cross, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(hibiscus_cross_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "monocotplant":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(monocotplant, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(monocotplant_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            // No parts prefab, so only arObjects gets a new clone.
                            case "monocotroot":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(monocotroot, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "monocotroot_mview":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(monocotroot_mview, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(monocotroot_mview_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "monocotstem_mview":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(monocotstem_mview, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(monocotstem_mview_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            // No parts prefab, so only arObjects gets a new clone.
                            case "monocotleaf":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(monocotleaf, hit.Pose.position, hit.Pose.rotation);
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
                            // No parts prefab, so only arObjects gets a new clone.
                            case "monocotseed":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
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
                            case "tissue":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(tissue, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(tissue_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            // No parts prefab. The label keeps the field's spelling
                            // "skeletolmuscle".
                            case "skeletolmuscle":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(skeletolmuscle, hit.Pose.position, hit.Pose.rotation);
                                break;
                            // No parts prefab, so only arObjects gets a new clone.
                            case "cardiacmuscle":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(cardiacmuscle, hit.Pose.position, hit.Pose.rotation);
                                break;
                            // Has both clones, unlike the two muscle cases just above.
                            case "visceralmuscle":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(visceralmuscle, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(visceralmuscle_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "simplesquamous":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(simplesquamous, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(simplesquamous_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "simplecuboidal":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(simplecuboidal, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(simplecuboidal_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "simplecolumnar":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(simplecolumnar, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(simplecolumnar_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "stratifiedsquamous":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(stratifiedsquamous, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(stratifiedsquamous_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "stratifiedcuboidal":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(stratifiedcuboidal, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(stratifiedcuboidal_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "stratifiedcolumnar":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(stratifiedcolumnar, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(stratifiedcolumnar_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "pseudocolumnar":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(pseudocolumnar, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(pseudocolumnar_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "transitionaltissue":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(transitionaltissue, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(transitionaltissue_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "plantcell":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(plantcell, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(plantcell_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "animalcell":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(animalcell, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(animalcell_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "eukaryoticcell":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(eukaryoticcell, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(eukaryoticcell_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "mitosis":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(mitosis, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(mitosis_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "meiosis1":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(meiosis1, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(meiosis1_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "meiosis2":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(meiosis2, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(meiosis2_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "xylem":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(xylem, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(xylem_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "translocation":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(translocation, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(translocation_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "symplastic":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(symplastic, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(symplastic_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "stomach":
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
                            case "lungs":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(lungs, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(lungs_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "lungscross":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(lungscross, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(lungscross_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "lympatic":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(lympatic, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(lympatic_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "heart":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(heart, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(heart_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "heart_cross":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(heart_cross, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(heart_cross_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "kidney":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(kidney, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(kidney_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "kidney_cross":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(kidney_cross, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(kidney_cross_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "brain":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(brain, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(brain_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "brain_cross":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(brain_cross, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(brain_cross_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "ear":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(ear, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(ear_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "eye":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(eye, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(eye_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            case "skin":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(skin, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(skin_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                            // Last case in this switch; the flat-plane switch lists the same
                            // labels in the same order.
                            case "typicalneuron":
                                if (arObjects != null || arObjectsParts != null)
                                {
                                    Destroy(arObjects);
                                    Destroy(arObjectsParts);
                                }
                                arObjects = Instantiate(typicalneuron, hit.Pose.position, hit.Pose.rotation);
                                arObjectsParts = Instantiate(typicalneuron_parts, hit.Pose.position, hit.Pose.rotation);
                                break;
                        }
                        // Only hits inside a plane polygon turn the model; a feature-point hit
                        // keeps the rotation of the hit pose. The camera point's height is set to
                        // the hit's height, so LookAt turns the model without tilting it. For
                        // example, with the camera at (0, 1.5, 0) and a hit at (0.5, 0, 1), the
                        // target becomes (0, 0, 0), and the model faces along (-0.5, 0, -1).
                        if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                        {
                            var cameraPosition = m_firstPersonCamera.transform.position;
                            cameraPosition.y = hit.Pose.position.y;
                            // The parts clone is turned first, using the same flattened target as
                            // the main clone.
                            if (arObjectsParts != null) arObjectsParts.transform.LookAt(cameraPosition, arObjectsParts.transform.up);
                        }

                        // Make game object a child of the anchor.
                        if (arObjectsParts != null) arObjectsParts.transform.parent = anchor.transform;

                        // The camera point is recomputed, which gives the same target, because
                        // nothing moves between the two turns. Setting a transform's parent keeps
                        // its world pose, so parenting to the anchor afterwards does not move the
                        // model. From then on, the model moves with the anchor as ARCore refines
                        // it.
                        if ((hit.Flags & TrackableHitFlags.PlaneWithinPolygon) != TrackableHitFlags.None)
                        {
                            var cameraPosition = m_firstPersonCamera.transform.position;
                            cameraPosition.y = hit.Pose.position.y;
                            arObjects.transform.LookAt(cameraPosition, arObjects.transform.up);
                        }

                        // Make game object a child of the anchor.
                        arObjects.transform.parent = anchor.transform;

                        // Visibility is set right at placement, so the new pair shows correctly on
                        // the frame it is created. The sync block further down repeats the same
                        // choice on every frame.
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

            // Pinch scaling needs exactly two fingers; three or more fingers do nothing here. The
            // switch has only a true case, so pinching with zoom off has no effect.
            if (Input.touchCount == 2)
            {
                switch(zoomEnabled)
                {
                    case true:
                        // A Began phase on either finger starts a new pinch. The finger gap and
                        // the visible clone's scale are stored as the baseline that later frames
                        // scale from.
                        if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
                        {
                            initialFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                            if (showParts == "true")
                            {
                                // With parts shown but no parts clone set, initialScale keeps
                                // whatever value it held before.
                                if (arObjectsParts != null) initialScale = arObjectsParts.transform.localScale;
                            }
                            else
                            {
                                initialScale = arObjects.transform.localScale;
                            }
                        }
                        else
                        {
                            // The scale factor is the current gap divided by the baseline gap.
                            // Fingers 200 px apart at the start and 300 px apart now give 1.5, so
                            // a baseline scale of (1, 1, 1) becomes (1.5, 1.5, 1.5). Pinching in
                            // to 100 px gives 0.5.
                            float currentFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                            float scaleFactor = currentFingersDistance / initialFingersDistance;

                            // Only the visible clone is resized, so the main and parts clones can
                            // end up different sizes after a pinch. The jssonScale steps, by
                            // contrast, always apply to both.
                            if (showParts == "true")
                            {
                                if (arObjectsParts != null) arObjectsParts.transform.localScale = initialScale * scaleFactor;
                            }
                            else
                            {
                                arObjects.transform.localScale = initialScale * scaleFactor;
                            }
                        }
                        break;
                }

            }

            // Per-frame visibility sync: whatever showParts holds now decides which clone is
            // active. A ShowParts call therefore takes effect on the next tracked frame without a
            // new tap.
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

            // Deleting runs after placement and scaling, so a tap and a delete request on the same
            // frame leave nothing in the scene. Clearing the flag afterwards keeps the same
            // request from running again.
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

        else
        {
            // Flat-plane path. OnTogglePlanes is called with false on every frame this path runs.
            // It is never called with true in this class, so visuals hidden here are not switched
            // back on by this controller.
            OnTogglePlanes(false);
            // The same per-frame additive growth as in the plane path; for example, jssonScale of
            // -0.01 takes a scale of 1 down to 0.5 after 50 frames.
            if (jssonScale != 0 && arObjects != null)
            {
                arObjects.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
                if (arObjectsParts != null) arObjectsParts.transform.localScale += new Vector3(jssonScale, jssonScale, jssonScale);
            }

            // A mathematical plane, not a scene object. Its normal points straight up and it
            // passes through this controller's position, so taps land at this object's height
            // wherever the ray meets it.
            Plane plane = new Plane(Vector3.up, transform.position);
            if (Input.touchCount > 0)
            {
                touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began && zoomEnabled == false)
                {
                    // Plane.Raycast gives the ray's distance to the flat plane. It fails when the
                    // ray runs parallel to the plane or points away from it. On failure pos keeps
                    // its previous value, so the model goes back to the last good point.
                    var ray = m_firstPersonCamera.ScreenPointToRay(Input.GetTouch(0).position);
                    if (plane.Raycast(ray, out var distance))
                    {
                        pos = ray.GetPoint(distance);
                    }

                    // The pose takes its rotation from this controller rather than from a detected
                    // surface. Session.CreateAnchor anchors it in world space instead of to a
                    // trackable.
                    var pose = new Pose(pos, transform.rotation);
                    var anchor = Session.CreateAnchor(pose);

                    // The same name-to-prefab mapping as the plane-path switch, with pose in place
                    // of hit.Pose. Both switches must be edited together to keep the two modes in
                    // step.
                    switch (modelname)
                    {
                        // Like every case here, it differs from the plane path only in using the
                        // tap pose built just above.
                        case "tmvvirus":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(tmvvirus, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(tmvvirus_parts, pose.position, pose.rotation);
                            break;
                        case "bacteriophage":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(bacteriophage, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(bacteriophage_parts, pose.position, pose.rotation);
                            break;
                        case "bacteriophage_cross":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(bacteriophage_cross, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(bacteriophage_cross_parts, pose.position, pose.rotation);
                            break;
                        case "influenzavirus":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(influenzavirus, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(influenzavirus_parts, pose.position, pose.rotation);
                            break;
                        // The label is spelled "rodshapedbacterium", while the prefab fields are
                        // spelled rodshapedBaterium, as in the plane path.
                        case "rodshapedbacterium":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(rodshapedBaterium, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(rodshapedBaterium_parts, pose.position, pose.rotation);
                            break;
                        case "tomatoplant":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(tomatoplant, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(tomatoplant_parts, pose.position, pose.rotation);
                            break;
                        case "tomatoroot":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(tomatoroot, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(tomatoroot_parts, pose.position, pose.rotation);
                            break;
                        case "tomatoroot_mview":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(tomatoroot_mview, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(tomatoroot_mview_parts, pose.position, pose.rotation);
                            break;
                        case "tomatostem":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(tomatostem, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(tomatostem_parts, pose.position, pose.rotation);
                            break;
                        case "tomatostem_mview":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(tomatostem_mview, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(tomatostem_mview_parts, pose.position, pose.rotation);
                            break;
                        // No parts prefab. The old parts clone is destroyed, but arObjectsParts is
                        // not reassigned.
                        case "mangofruit":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(mangofruit, pose.position, pose.rotation);
                            break;
                        case "mangofruit_cross":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(mangofruit_cross, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(mangofruit_cross_parts, pose.position, pose.rotation);
                            break;
                        case "tomatoleaf":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(tomatoleaf, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(tomatoleaf_parts, pose.position, pose.rotation);
                            break;
                        case "tomatoleaf_mview":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(tomatoleaf_mview, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(tomatoleaf_mview_parts, pose.position, pose.rotation);
                            break;
                        case "seed":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(seed, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(seed_parts, pose.position, pose.rotation);
                            break;
                        case "seedcross":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(seedcross, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(seedcross_parts, pose.position, pose.rotation);
                            break;
                        // The label "hibiscusflower" selects the hibiscus and hibiscus_parts
                        // fields.
                        case "hibiscusflower":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(hibiscus, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(hibiscus_parts, pose.position, pose.rotation);
                            break;
                        case "hibiscus_cross":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(hibiscus_cross, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(hibiscus_cross_parts, pose.position, pose.rotation);
                            break;
                        case "monocotplant":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(monocotplant, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(monocotplant_parts, pose.position, pose.rotation);
                            break;
                        // No parts prefab, so only arObjects gets a new clone.
                        case "monocotroot":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(monocotroot, pose.position, pose.rotation);
                            break;
                        case "monocotroot_mview":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(monocotroot_mview, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(monocotroot_mview_parts, pose.position, pose.rotation);
                            break;
                        case "monocotstem_mview":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(monocotstem_mview, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(monocotstem_mview_parts, pose.position, pose.rotation);
                            break;
                        // No parts prefab, so only arObjects gets a new clone.
                        case "monocotleaf":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(monocotleaf, pose.position, pose.rotation);
                            break;
                        case "monocotleaf_mview":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(monocotleaf_mview, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(monocotleaf_mview_parts, pose.position, pose.rotation);
                            break;
                        // No parts prefab, so only arObjects gets a new clone.
                        case "monocotseed":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(monocotseed, pose.position, pose.rotation);
                            break;
                        case "monocotseed_cross":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(monocotseed_cross, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(monocotseed_cross_parts, pose.position, pose.rotation);
                            break;
                        case "tissue":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(tissue, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(tissue_parts, pose.position, pose.rotation);
                            break;
                        // No parts prefab. The label keeps the field's spelling "skeletolmuscle".
                        case "skeletolmuscle":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(skeletolmuscle, pose.position, pose.rotation);
                            break;
                        // No parts prefab, so only arObjects gets a new clone.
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
                        case "simplesquamous":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(simplesquamous, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(simplesquamous_parts, pose.position, pose.rotation);
                            break;
                        case "simplecuboidal":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(simplecuboidal, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(simplecuboidal_parts, pose.position, pose.rotation);
                            break;
                        case "simplecolumnar":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(simplecolumnar, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(simplecolumnar_parts, pose.position, pose.rotation);
                            break;
                        case "stratifiedsquamous":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(stratifiedsquamous, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(stratifiedsquamous_parts, pose.position, pose.rotation);
                            break;
                        case "stratifiedcuboidal":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(stratifiedcuboidal, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(stratifiedcuboidal_parts, pose.position, pose.rotation);
                            break;
                        case "stratifiedcolumnar":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(stratifiedcolumnar, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(stratifiedcolumnar_parts, pose.position, pose.rotation);
                            break;
                        case "pseudocolumnar":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(pseudocolumnar, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(pseudocolumnar_parts, pose.position, pose.rotation);
                            break;
                        case "transitionaltissue":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(transitionaltissue, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(transitionaltissue_parts, pose.position, pose.rotation);
                            break;
                        case "plantcell":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(plantcell, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(plantcell_parts, pose.position, pose.rotation);
                            break;
                        case "animalcell":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(animalcell, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(animalcell_parts, pose.position, pose.rotation);
                            break;
                        case "eukaryoticcell":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(eukaryoticcell, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(eukaryoticcell_parts, pose.position, pose.rotation);
                            break;
                        case "mitosis":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(mitosis, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(mitosis_parts, pose.position, pose.rotation);
                            break;
                        case "meiosis1":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(meiosis1, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(meiosis1_parts, pose.position, pose.rotation);
                            break;
                        case "meiosis2":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(meiosis2, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(meiosis2_parts, pose.position, pose.rotation);
                            break;
                        case "xylem":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(xylem, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(xylem_parts, pose.position, pose.rotation);
                            break;
                        case "translocation":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(translocation, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(translocation_parts, pose.position, pose.rotation);
                            break;
                        case "symplastic":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(symplastic, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(symplastic_parts, pose.position, pose.rotation);
                            break;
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
                        case "lungs":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(lungs, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(lungs_parts, pose.position, pose.rotation);
                            break;
                        case "lungscross":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(lungscross, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(lungscross_parts, pose.position, pose.rotation);
                            break;
                        case "lympatic":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(lympatic, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(lympatic_parts, pose.position, pose.rotation);
                            break;
                        case "heart":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(heart, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(heart_parts, pose.position, pose.rotation);
                            break;
                        case "heart_cross":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(heart_cross, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(heart_cross_parts, pose.position, pose.rotation);
                            break;
                        case "kidney":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(kidney, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(kidney_parts, pose.position, pose.rotation);
                            break;
                        case "kidney_cross":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(kidney_cross, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(kidney_cross_parts, pose.position, pose.rotation);
                            break;
                        case "brain":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(brain, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(brain_parts, pose.position, pose.rotation);
                            break;
                        case "brain_cross":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(brain_cross, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(brain_cross_parts, pose.position, pose.rotation);
                            break;
                        case "ear":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(ear, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(ear_parts, pose.position, pose.rotation);
                            break;
                        case "eye":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(eye, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(eye_parts, pose.position, pose.rotation);
                            break;
                        case "skin":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(skin, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(skin_parts, pose.position, pose.rotation);
                            break;
                        case "typicalneuron":
                            if (arObjects != null || arObjectsParts != null)
                            {
                                Destroy(arObjects);
                                Destroy(arObjectsParts);
                            }
                            arObjects = Instantiate(typicalneuron, pose.position, pose.rotation);
                            arObjectsParts = Instantiate(typicalneuron_parts, pose.position, pose.rotation);
                            break;
                    }

                    // Unlike the plane path, the model is always turned to face the camera here,
                    // with no hit-type check. Setting the camera point's height to the pose height
                    // keeps the turn level.
                    var cameraPosition = m_firstPersonCamera.transform.position;
                    cameraPosition.y = pose.position.y;
                    arObjects.transform.LookAt(cameraPosition, arObjects.transform.up);
                    // Make game object a child of the anchor.
                    arObjects.transform.parent = anchor.transform;

                    // The same flattened target, computed again for the parts clone, which is then
                    // parented to the same anchor.
                    var cameraPositionParts = m_firstPersonCamera.transform.position;
                    cameraPositionParts.y = pose.position.y;
                    if (arObjectsParts != null) arObjectsParts.transform.LookAt(cameraPositionParts, arObjectsParts.transform.up);
                    // Make game object a child of the anchor.
                    if (arObjectsParts != null) arObjectsParts.transform.parent = anchor.transform;

                    // Visibility at placement, as in the plane path; the sync block below keeps it
                    // in line with showParts on later frames.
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

            // Exactly two fingers and zoom on are needed, as in the plane path.
            if (Input.touchCount == 2)
            {
                switch(zoomEnabled)
                {
                    case true:
                        // touch is this frame's touch 0, stored above, because two touches mean
                        // touchCount is above zero. The test is therefore the same as reading
                        // GetTouch(0) directly.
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
                            // The same ratio as in the plane path: a gap growing from 150 px to
                            // 225 px gives a factor of 1.5 applied to the stored baseline scale.
                            float currentFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                            float scaleFactor = currentFingersDistance / initialFingersDistance;

                            if (showParts == "true")
                            {
                                if (arObjectsParts != null) arObjectsParts.transform.localScale = initialScale * scaleFactor;
                            }
                            else
                            {
                                arObjects.transform.localScale = initialScale * scaleFactor;
                            }
                        }
                        break;
                }
            }

            // Per-frame visibility sync for this path, so a ShowParts change shows up on the next
            // tracked frame.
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

            // Runs after placement and scaling, as in the plane path, and the flag is cleared so
            // the delete happens once.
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
    /// Called at the start of every Update. On an ARCore error status it shows a toast once and
    /// schedules _DoQuit, then leaves the rest of the frame to the tracking check, which returns
    /// early because the status is not Tracking.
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
            // The permission status is tested before the general error test, so it gets its own
            // message. Any other error status gets the generic one below.
            _ShowAndroidToastMessage("Camera permission is needed to run this application.");
            m_IsQuitting = true;
            // Invoke finds _DoQuit by its name string, so renaming that method without changing
            // this string stops the quit from running. The 0.5 second delay gives the toast time
            // to appear.
            Invoke("_DoQuit", 0.5f);
        }
        else if (Session.Status.IsError())
        {
            _ShowAndroidToastMessage(
                "ARCore encountered a problem connecting.  Please start the app again.");
            m_IsQuitting = true;
            // Same delayed quit as above; m_IsQuitting keeps either branch from running twice.
            Invoke("_DoQuit", 0.5f);
        }
    }

    /// <summary>
    /// Target of the delayed Invoke calls above; Application.Quit is ignored in the Unity Editor,
    /// so this only ends a built player.
    /// </summary>
    private void _DoQuit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Shows a short Android toast from C# through Unity's Java bridge. It reads the current
    /// activity from UnityPlayer and posts the toast to that activity's UI thread. These Java calls
    /// work only in an Android player.
    /// </summary>
    private static void _ShowAndroidToastMessage(string message)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        // With no current activity, the message is dropped with no error.
        if (unityActivity != null)
        {
            AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
            // Android toasts must be created on a thread with a message loop, and Unity scripts
            // run off the UI thread. The work is therefore posted through runOnUiThread, and the
            // lambda captures the activity, message and Toast class.
            unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                // The duration argument 0 is Android's Toast.LENGTH_SHORT.
                AndroidJavaObject toastObject = toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity,
                    message, 0);
                toastObject.Call("show");
            }));
        }
    }

    /// <summary>
    /// Stores the name the next placement tap uses. The current model stays until a tap places a
    /// new one, and an unknown name makes later taps place nothing new.
    /// </summary>
    private void ChangeModel(string getModelname)
    {
        modelname = getModelname;
    }

    /// <summary>
    /// Only the exact string "true" shows the parts clone. The change applies on the next tracked
    /// frame through the per-frame sync in Update.
    /// </summary>
    private void ShowParts(string show)
    {
        showParts = show;
    }

    /// <summary>
    /// Only the exact string "Yes" triggers a delete. Other values are stored and ignored, and are
    /// later overwritten only by another call.
    /// </summary>
    private void DeleteObject(string willDelete)
    {
        sureDelete = willDelete;
    }

    /// <summary>
    /// Only the exact, case-sensitive "Yes" turns zoom on. Any other non-null string turns it off,
    /// and a null argument throws NullReferenceException from Equals.
    /// </summary>
    private void ZoomObject(string zoomEnable)
    {
        if(zoomEnable.Equals("Yes"))
        {
            zoomEnabled = true;
        }
        else
        {
            zoomEnabled = false;
        }
    }

    /// <summary>
    /// Only the exact string "true" selects the plane path; any other value selects the flat-plane
    /// path on the next tracked frame.
    /// </summary>
    private void EnablePlane(string WillEnablePlane)
    {
        planeEnabled = WillEnablePlane;
    }

    /// <summary>
    /// float.Parse reads the text with the current culture's number format, and throws on text it
    /// cannot parse, leaving jssonScale unchanged. "0" stops the per-frame growth. "0.005" adds
    /// 0.005 to each scale axis on every tracked frame.
    /// </summary>
    private void ChangeScale(string scale)
    {
        jssonScale = float.Parse(scale);
    }

    /// <summary>
    /// Turns the plane visualization on/off.
    /// </summary>
    /// <param name="flag">Set to <c>true</c> to show the planes; set to <c>false</c> to hide them.</param>
    public void OnTogglePlanes(bool flag)
    {
        // FindGameObjectsWithTag returns active objects only, and throws if no "plane" tag is
        // defined in the project.
        var planes = GameObject.FindGameObjectsWithTag("plane");
        foreach (GameObject plane in planes)
        {
            Renderer renderer = plane.GetComponent<Renderer>();
            ObjectPlaneVisualizer planeVisualizer = plane.GetComponent<ObjectPlaneVisualizer>();

            // Only the Renderer and the visualizer component are switched, and the objects
            // themselves stay active. That keeps them findable by tag on later calls, which happen
            // every frame in the flat-plane path.
            renderer.enabled = flag;
            planeVisualizer.enabled = flag;
        }
    }
}
