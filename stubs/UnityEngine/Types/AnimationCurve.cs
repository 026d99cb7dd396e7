// Stand-in for Unity's UnityEngine.AnimationCurve and Keyframe (engine not available here): evaluated linearly between keys, clamped outside them.
namespace UnityEngine
{
	public struct Keyframe
	{
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
		public float time { get; private set; }
		public float value { get; private set; }
	}

	[System.Serializable]
	public class AnimationCurve
	{
		Keyframe[] sorted = new Keyframe[0];

		public AnimationCurve() { }

		public AnimationCurve(params Keyframe[] keys)
		{
			sorted = (Keyframe[])(keys ?? new Keyframe[0]).Clone();
			System.Array.Sort(sorted, (a, b) => a.time.CompareTo(b.time));
		}

		/// <summary>The number of keys.</summary>
		public int length { get { return sorted.Length; } }

		public float Evaluate(float time)
		{
			if (sorted.Length == 0) return 0f;
			if (time <= sorted[0].time) return sorted[0].value;
			for (int i = 1; i < sorted.Length; i++)
				if (time <= sorted[i].time)
				{
					Keyframe a = sorted[i - 1], b = sorted[i];
					float span = b.time - a.time;
					return span > 0f ? Mathf.Lerp(a.value, b.value, (time - a.time) / span) : b.value;
				}
			return sorted[sorted.Length - 1].value;
		}
	}
}
