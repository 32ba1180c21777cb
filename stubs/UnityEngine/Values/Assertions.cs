// Stand-in for the Unity engine (UnityEngine.Assertions): the namespace only, which one script imports; a stand-in.
namespace UnityEngine.Assertions
{
    internal static class NamespacePlaceholder { }
}
