// Stand-in for Unity's UnityEngine.ParticleSystem (engine not available here): no particles are drawn; a played system emits for its duration (for ever if it loops, Unity's default) and stays alive for a particle lifetime after that.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool playing;
		float playedAt = float.NegativeInfinity;

		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public float startLifetime { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;

		/// <summary>The system's ParticleSystemRenderer, which Unity always adds along with the system.</summary>
		public Renderer renderer
		{
			get { Renderer r = GetComponent<Renderer>(); return r != null ? r : gameObject.AddComponent<ParticleSystemRenderer>(); }
		}

		// Emitting: from Play until duration has passed, unless it loops.
		bool Emitting { get { return playing && (loop || Time.time - playedAt < duration); } }

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Family(withChildren)) { ps.playing = true; ps.playedAt = Time.time; }
		}

		/// <summary>Emitting, or particles emitted earlier still live.</summary>
		public bool IsAlive(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Family(withChildren))
			{
				if (ps.Emitting) return true;
				if (ps.playing && Time.time - (ps.playedAt + ps.duration) < ps.startLifetime) return true;
			}
			return false;
		}

		ParticleSystem[] Family(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}
	}
}
