// Stand-in for Unity's UnityEngine.AnimationCurve (engine not available here): scenes here are built without keys, so a curve has none and is 0 everywhere.
namespace UnityEngine
{
	[System.Serializable]
	public class AnimationCurve
	{
		/// <summary>The number of keys.</summary>
		public int length { get { return 0; } }

		public float Evaluate(float time) { return 0f; }
	}
}
