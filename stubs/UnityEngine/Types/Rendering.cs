// Stand-in for Unity's rendering components and assets (UnityEngine.Renderer, LineRenderer, TrailRenderer, ParticleSystemRenderer, Material, Texture, Texture2D, Font, GUITexture; engine not available here): state only, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material shared;

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }

		public Material sharedMaterial
		{
			get { return shared; }
			set { shared = value; }
		}

		/// <summary>As in Unity, the first read makes this renderer its own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if (shared == null || !ReferenceEquals(shared.owner, this))
				{
					shared = shared != null ? new Material(shared) { name = shared.name + " (Instance)" } : new Material();
					shared.owner = this;
				}
				return shared;
			}
			set { sharedMaterial = value; }
		}
	}

	public class TrailRenderer : Renderer { }

	public class ParticleSystemRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		internal Vector3[] positions = new Vector3[0];
		internal float startWidth = 1f, endWidth = 1f;
		internal Color startColor = Color.white, endColor = Color.white;

		public bool useWorldSpace { get; set; } = true;

		public void SetVertexCount(int count) { System.Array.Resize(ref positions, Mathf.Max(count, 0)); }

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Length) throw new System.IndexOutOfRangeException("LineRenderer.SetPosition index out of bounds!");
			positions[index] = position;
		}

		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }

		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		internal Renderer owner; // the renderer this copy was made for by Renderer.material

		internal Material() { }

		internal Material(Material source)
		{
			name = source.name;
			foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
			foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
		}

		/// <summary>The "_Color" property.</summary>
		public Color color { get { Color c; return colors.TryGetValue("_Color", out c) ? c : new Color(0f, 0f, 0f, 0f); } set { SetColor("_Color", value); } }

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
	}

	public class Texture : Object
	{
		protected Texture() { }
	}

	public class Texture2D : Texture
	{
		/// <summary>
		/// Unity's Texture2D has a public width-and-height constructor; this stub offers none, so
		/// scripts cannot create textures with new.
		/// </summary>
		protected Texture2D() { }
	}

	public class Font : Object
	{
		protected Font() { }
	}

	/// <summary>
	/// This stub's GUITexture is empty, while Unity's GUITexture has texture and color properties.
	/// </summary>
	public class GUITexture : Behaviour { }
}
