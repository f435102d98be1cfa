// Stand-in for the MeshCombineUtility standard asset used by CombineChildren: one mesh holding every
// instance's vertices through its matrix, with its submesh triangles re-indexed. Strips are not made.
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility
{
	public struct MeshInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
	{
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		foreach (MeshInstance c in combines)
		{
			int offset = vertices.Count;
			foreach (Vector3 v in c.mesh.vertices) vertices.Add(c.transform.MultiplyPoint(v));
			foreach (int t in c.mesh.GetTriangles(c.subMeshIndex)) triangles.Add(t + offset);
		}
		Mesh mesh = new Mesh();
		mesh.name = "Combined Mesh";
		mesh.vertices = vertices.ToArray();
		mesh.SetTriangles(triangles.ToArray(), 0);
		return mesh;
	}
}
