// Stand-in for Unity's UnityEngine.TextAnchor (engine not available here): where text or a banner is anchored.
namespace UnityEngine
{
	public enum TextAnchor { MiddleCenter = 4 }
}
