// Stand-in for Unity's UnityEngine.Screen (engine not available here): the window size, set by the host (default 1280x720).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}
}
