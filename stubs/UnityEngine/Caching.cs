// Stand-in for UnityEngine.Caching (Unity engine): nothing is downloaded into a cache here; the
// setting is kept.
namespace UnityEngine
{
    public static class Caching
    {
        public static bool compressionEnabled { get; set; } = true;
    }
}
