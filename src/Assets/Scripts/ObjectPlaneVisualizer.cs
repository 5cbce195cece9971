using System.Collections.Generic;
using GoogleARCore;
using UnityEngine;

// Shows a plane that ARCore found: its outline in the mesh, in world coordinates, while it is tracked.
public class ObjectPlaneVisualizer : MonoBehaviour
{
    private TrackedPlane m_trackedPlane;

    public void Initialize(TrackedPlane plane)
    {
        m_trackedPlane = plane;
    }

    void Update()
    {
        // Hide the plane once ARCore no longer tracks it.
        if (m_trackedPlane.TrackingState != TrackingState.Tracking)
        {
            GetComponent<Renderer>().enabled = false;
            return;
        }

        GetComponent<Renderer>().enabled = true;
        List<Vector3> boundary = new List<Vector3>();
        m_trackedPlane.GetBoundaryPolygon(boundary);
        GetComponent<MeshFilter>().mesh.vertices = boundary.ToArray();
    }
}
