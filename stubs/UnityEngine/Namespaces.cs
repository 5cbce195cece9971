// Stand-in for Unity, written for this project: the namespaces that the scripts name only in using lines.
namespace UnityEngine.UI
{
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.EventSystems
{
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.Networking
{
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.Rendering
{
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.SpatialTracking
{
    internal static class Placeholder
    {
    }
}
