// Stand-in for the Google ARCore SDK for Unity, written for this project from the calls its scripts make.
// It plays the device's tracking: the host adds the horizontal planes that the camera finds and sets the
// session's status.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GoogleARCore
{
    public enum SessionStatus
    {
        Tracking,
        ErrorPermissionNotGranted,
        FatalError
    }

    public static class SessionStatusExtensions
    {
        public static bool IsError(this SessionStatus status)
        {
            return status == SessionStatus.ErrorPermissionNotGranted || status == SessionStatus.FatalError;
        }
    }

    public enum TrackingState
    {
        Tracking,
        Stopped
    }

    public enum TrackableQueryFilter
    {
        New
    }

    [Flags]
    public enum TrackableHitFlags
    {
        None = 0,
        PlaneWithinPolygon = 1,
        FeaturePointWithSurfaceNormal = 2
    }

    public abstract class Trackable
    {
        // The host sets Stopped once the device no longer tracks it.
        public TrackingState TrackingState { get; set; }

        public Anchor CreateAnchor(Pose pose)
        {
            return Session.CreateAnchor(pose, this);
        }
    }

    // A horizontal plane, a rectangle along the world axes around its centre.
    public class TrackedPlane : Trackable
    {
        internal readonly Vector3 m_center;
        internal readonly float m_extentX;
        internal readonly float m_extentZ;

        internal TrackedPlane(Vector3 center, float extentX, float extentZ)
        {
            m_center = center;
            m_extentX = extentX;
            m_extentZ = extentZ;
        }

        // The corners of the plane in world coordinates.
        public void GetBoundaryPolygon(List<Vector3> boundaryPolygonPoints)
        {
            boundaryPolygonPoints.Clear();
            foreach (var corner in new[] { (-1f, -1f), (1f, -1f), (1f, 1f), (-1f, 1f) })
            {
                boundaryPolygonPoints.Add(m_center + new Vector3(corner.Item1 * m_extentX / 2f, 0f, corner.Item2 * m_extentZ / 2f));
            }
        }

        internal bool Contains(Vector3 point)
        {
            return Math.Abs(point.x - m_center.x) <= m_extentX / 2f && Math.Abs(point.z - m_center.z) <= m_extentZ / 2f;
        }
    }

    public class Anchor : MonoBehaviour
    {
    }

    public struct TrackableHit
    {
        internal TrackableHit(Pose pose, Trackable trackable, TrackableHitFlags flags)
        {
            Pose = pose;
            Trackable = trackable;
            Flags = flags;
        }

        public Pose Pose { get; }

        public Trackable Trackable { get; }

        public TrackableHitFlags Flags { get; }
    }

    public static class Session
    {
        internal static readonly List<TrackedPlane> s_planes = new List<TrackedPlane>();
        private static readonly List<TrackedPlane> s_newPlanes = new List<TrackedPlane>();

        // Set by the host.
        public static SessionStatus Status { get; set; }

        // The planes found since the last call.
        public static void GetTrackables<T>(List<T> trackables, TrackableQueryFilter filter) where T : Trackable
        {
            trackables.Clear();
            trackables.AddRange(s_newPlanes.OfType<T>());
            s_newPlanes.Clear();
        }

        // An anchor on a new scene object at the pose.
        public static Anchor CreateAnchor(Pose pose, Trackable trackable = null)
        {
            var anchorObject = new GameObject("Anchor");
            anchorObject.transform.position = pose.position;
            anchorObject.transform.rotation = pose.rotation;
            return anchorObject.AddComponent<Anchor>();
        }

        // Host side: the camera has found a horizontal plane of that size around the centre.
        public static TrackedPlane AddPlane(Vector3 center, float extentX, float extentZ)
        {
            var plane = new TrackedPlane(center, extentX, extentZ);
            s_planes.Add(plane);
            s_newPlanes.Add(plane);
            return plane;
        }

        // Host side: a new AR session, tracking, with no planes found yet.
        public static void Reset()
        {
            s_planes.Clear();
            s_newPlanes.Clear();
            Status = SessionStatus.Tracking;
        }
    }

    public static class Frame
    {
        // Casts the main camera's ray through the screen point onto the tracked planes; the nearest hit wins.
        public static bool Raycast(float x, float y, TrackableHitFlags filter, out TrackableHit hitResult)
        {
            hitResult = default;
            if ((filter & TrackableHitFlags.PlaneWithinPolygon) == TrackableHitFlags.None)
            {
                return false;
            }
            Ray ray = Camera.main.ScreenPointToRay(new Vector2(x, y));
            float nearest = float.MaxValue;
            foreach (TrackedPlane plane in Session.s_planes.Where(p => p.TrackingState == TrackingState.Tracking))
            {
                if (new Plane(Vector3.up, plane.m_center).Raycast(ray, out float distance) && distance < nearest && plane.Contains(ray.GetPoint(distance)))
                {
                    nearest = distance;
                    hitResult = new TrackableHit(new Pose(ray.GetPoint(distance), Quaternion.identity), plane, TrackableHitFlags.PlaneWithinPolygon);
                }
            }
            return nearest < float.MaxValue;
        }
    }
}

// Named by the scripts only in using lines.
namespace GoogleARCoreInternal
{
    internal static class Placeholder
    {
    }
}
