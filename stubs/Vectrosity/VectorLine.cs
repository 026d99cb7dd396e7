// Stand-in for Vectrosity's VectorLine (3.x/4.x API; Vectrosity is not available here): keeps the points and the line settings; drawing is a no-op, but the line's vectorObject exists.
using UnityEngine;

namespace Vectrosity
{
	public enum LineType { Continuous, Discrete }
	public enum Joins { Fill, Weld, None }

	public class VectorLine
	{
		/// <summary>The caller's array itself: changing its entries changes the line, as in Vectrosity.</summary>
		public Vector3[] points3;
		public GameObject vectorObject;
		public Material material;
		public float lineWidth;
		LineType lineType;
		public Joins joins = Joins.None;
		public bool active = true;
		public float textureScale;
		public float textureOffset;
		public int sortingOrder;

		public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType)
		{
			points3 = points;
			this.material = material;
			lineWidth = width;
			this.lineType = lineType;
			vectorObject = new GameObject(name);
		}

		/// <summary>Vectrosity builds the line mesh in world space here; there is no renderer, so nothing is built.</summary>
		public void Draw3D() { }

		/// <summary>Vectrosity recomputes texture scaling from the drawn length here; nothing is drawn.</summary>
		public void ResetTextureScale() { }

		/// <summary>Puts the points on a circle in the XY plane around origin (a continuous line closes on its first point).</summary>
		public void MakeCircle(Vector3 origin, float radius)
		{
			int n = points3.Length;
			int segments = lineType == LineType.Continuous ? n - 1 : n / 2;
			if (segments < 1) return;
			for (int i = 0; i < segments; ++i)
			{
				float a = 2f * Mathf.PI * i / segments;
				Vector3 p = origin + new Vector3(Mathf.Cos(a) * radius, Mathf.Sin(a) * radius, 0f);
				if (lineType == LineType.Continuous) points3[i] = p;
				else
				{
					float b = 2f * Mathf.PI * (i + 1) / segments;
					points3[2 * i] = p;
					points3[2 * i + 1] = origin + new Vector3(Mathf.Cos(b) * radius, Mathf.Sin(b) * radius, 0f);
				}
			}
			if (lineType == LineType.Continuous) points3[segments] = points3[0];
		}
	}
}
