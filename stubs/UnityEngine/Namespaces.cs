// Stand-in for Unity (Unity is the host and is not rebuilt): namespaces the game names in using lines without using anything from them.
namespace UnityEngine.Sprites
{
    // Keeps the namespace in the assembly; nothing of Unity's from here is called.
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    // Keeps the namespace in the assembly; nothing of Unity's from here is called.
    internal static class NamespaceMarker
    {
    }
}
