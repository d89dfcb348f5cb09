// Stand-in for namespaces that the game names only in `using` lines (UnityEngine.Assertions,
// UnityEngine.Rendering, Unity.Collections.LowLevel.Unsafe): not the real engine.
// A namespace is seen from another assembly only through a type in it, so each holds an
// internal marker.
namespace UnityEngine.Assertions
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Rendering
{
    internal static class NamespaceMarker
    {
    }
}

namespace Unity.Collections.LowLevel.Unsafe
{
    internal static class NamespaceMarker
    {
    }
}
