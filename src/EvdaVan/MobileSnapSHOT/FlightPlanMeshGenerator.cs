using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
	/// <summary>
	/// Builds the meshes of the flight plan's markers.
	/// </summary>
	public static class FlightPlanMeshGenerator
	{
		/// <summary>
		/// A strip start or end marker: a flat triangle in its local XY plane pointing along +Y,
		/// with the bottom material, and one child, a smaller triangle just above it (+Z), with the
		/// top material. It has no collider.
		/// </summary>
		public static GameObject GenerateEndPoint(Material bottom, Material top)
		{
			GameObject endPoint = CreateTriangle("End Point", 1f, 0f, bottom);
			GameObject topPart = CreateTriangle("End Point Top", 0.6f, 0.01f, top);
			topPart.transform.parent = endPoint.transform;
			return endPoint;
		}

		static GameObject CreateTriangle(string name, float size, float height, Material material)
		{
			Mesh mesh = new Mesh();
			mesh.vertices = new Vector3[] {
				new Vector3(-0.5f * size, 0f, height),
				new Vector3(0f, size, height),
				new Vector3(0.5f * size, 0f, height)
			};
			mesh.uv = new Vector2[] { new Vector2(0f, 0f), new Vector2(0.5f, 1f), new Vector2(1f, 0f) };
			mesh.triangles = new int[] { 0, 2, 1 };
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();

			GameObject go = new GameObject(name);
			go.AddComponent<MeshFilter>().mesh = mesh;
			go.AddComponent<MeshRenderer>().sharedMaterial = material;
			return go;
		}
	}
}
