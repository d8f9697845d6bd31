// Stand-in for Vectrosity (line drawing library): a VectorLine has its width and GameObject; Draw3D puts that object on the 3D vector layer instead of building a mesh.
using UnityEngine;

namespace Vectrosity
{
	public enum LineType { Continuous }

	public enum Joins { Weld }

	public class VectorLine
	{
		public static int vectorLayer3D;

		public float lineWidth;
		public GameObject vectorObject;

		public VectorLine(string name, Vector3[] points, Color color, Material material, float width, LineType lineType, Joins joins)
		{
			lineWidth = width;
			vectorObject = new GameObject("Vector " + name);
		}

		public static void SetCamera3D(Camera camera) { }

		public void SetColor(Color color) { }

		public void SetTextureScale(Transform transform, float scale) { }

		public void Draw3D()
		{
			vectorObject.layer = vectorLayer3D;
		}
	}
}
