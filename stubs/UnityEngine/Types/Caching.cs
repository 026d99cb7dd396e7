// Stand-in for Unity's UnityEngine.Caching (engine not available here): the cache of downloaded asset bundles, which the stand-in never fills.
namespace UnityEngine
{
	public static class Caching
	{
		/// <summary>Deletes the cached bundles (there are none here); true when the cache is clean.</summary>
		public static bool CleanCache() { return true; }
	}
}
