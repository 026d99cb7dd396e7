// Stand-in for Unity's UnityEngine.Camera (engine not available here): orthographic or perspective projection from the camera's transform, viewport rect and the Screen size.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); }
		}

		public bool orthographic { get; set; }
		/// <summary>Unity 4's name for orthographic.</summary>
		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		/// <summary>Normalized viewport rect on the screen.</summary>
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		Rect PixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }

		// Half size of the view in camera space at the given distance along the view axis.
		Vector2 HalfView(float distance)
		{
			Rect p = PixelRect;
			float aspect = p.height > 0f ? p.width / p.height : 1f;
			float halfH = orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(halfH * aspect, halfH);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = PixelRect;
			return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
		}

		/// <summary>Screen pixel (z = distance in front of the camera) to world.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 v = ScreenToViewportPoint(position);
			Vector2 half = HalfView(v.z);
			Vector3 local = new Vector3((v.x * 2f - 1f) * half.x, (v.y * 2f - 1f) * half.y, v.z);
			return transform.position + transform.rotation * local;
		}

		/// <summary>World to screen pixels; z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfView(local.z);
			Rect p = PixelRect;
			float vx = half.x != 0f ? local.x / half.x * 0.5f + 0.5f : 0.5f, vy = half.y != 0f ? local.y / half.y * 0.5f + 0.5f : 0.5f;
			return new Vector3(p.x + vx * p.width, p.y + vy * p.height, local.z);
		}
	}
}
