// Stand-in for Vectrosity (line drawing library): a VectorLine keeps its points, colour, width and GameObject; Draw3D records the drawn state instead of building a mesh.
using UnityEngine;

namespace Vectrosity
{
	public enum LineType { Continuous }

	public enum Joins { Weld }

	public class VectorLine
	{
		public static int vectorLayer3D;
		public static Camera camera3D;

		public string name;
		public Vector3[] points3D;
		public Color color;
		public Material material;
		public float lineWidth;
		public LineType lineType;
		public Joins joins;
		public float textureScale;
		public GameObject vectorObject;
		public int drawCount;

		public VectorLine(string name, Vector3[] points, Color color, Material material, float width, LineType lineType, Joins joins)
		{
			this.name = name;
			points3D = points;
			this.color = color;
			this.material = material;
			lineWidth = width;
			this.lineType = lineType;
			this.joins = joins;
			vectorObject = new GameObject("Vector " + name);
		}

		public static void SetCamera3D(Camera camera) { camera3D = camera; }

		public void SetColor(Color color) { this.color = color; }

		public void SetTextureScale(Transform transform, float scale) { textureScale = scale; }

		public void Draw3D()
		{
			vectorObject.layer = vectorLayer3D;
			drawCount++;
		}
	}
}
