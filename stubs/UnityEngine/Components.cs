// Stand-in for the Unity engine's built-in components and assets (renderers, meshes, materials, lights,
// cameras, colliders, rigidbodies, audio). Not a renderer, physics or audio engine: they hold state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public bool useLightProbes;
		public Material[] sharedMaterials = new Material[0];
		public Material material
		{
			// The stub returns the shared material itself, so changes reach every user of it;
			// Unity's material getter hands each renderer its own copy.
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { sharedMaterials = new Material[] { value }; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// The stub returns the shared mesh; Unity's mesh getter gives the filter its own copy.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Mesh : Object
	{
		List<int[]> _triangles = new List<int[]> { new int[0] };
		public Vector3[] vertices = new Vector3[0];
		public int subMeshCount { get { return _triangles.Count; } set { while (_triangles.Count < value) _triangles.Add(new int[0]); } }
		public int[] GetTriangles(int submesh) { return _triangles[submesh]; }
		public void SetTriangles(int[] triangles, int submesh) { subMeshCount = submesh + 1; _triangles[submesh] = triangles; }
	}

	public class Shader : Object { }

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Material(Shader shader) { this.shader = shader; }
		public void CopyPropertiesFromMaterial(Material m) { color = m.color; }
	}

	public class Light : Behaviour { }

	public class Camera : Behaviour
	{
		public float farClipPlane = 1000f;
		// Screen points are world x and y, seen along the camera's forward axis.
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(new Vector3(position.x, position.y, transform.position.z), transform.forward);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class Rigidbody : Component
	{
		public bool freezeRotation;
		public Vector3 velocity;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			// The stub only logs the clip's name; nothing plays and volumeScale is ignored.
			Debug.Log("Sound: " + clip.name);
		}
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			return Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity, -1);
		}

		// Enabled box colliders of active objects, as world-aligned boxes; the nearest hit wins.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			hit.distance = float.PositiveInfinity;
			Vector3 d = direction.normalized;
			foreach (BoxCollider b in Object.FindObjectsOfType<BoxCollider>())
			{
				if (!b.enabled || (layerMask & (1 << b.gameObject.layer)) == 0) continue;
				Vector3 c = b.transform.localToWorldMatrix.MultiplyPoint(b.center), s = b.transform.lossyScale;
				float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z }, mid = { c.x, c.y, c.z };
				float[] half = { Math.Abs(b.size.x * s.x) / 2f, Math.Abs(b.size.y * s.y) / 2f, Math.Abs(b.size.z * s.z) / 2f };
				float near = 0f, far = maxDistance;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					float lo = mid[i] - half[i], hi = mid[i] + half[i];
					if (Math.Abs(dir[i]) < 1e-8f)
					{
						if (o[i] < lo || o[i] > hi) near = float.PositiveInfinity;
						continue;
					}
					float t1 = (lo - o[i]) / dir[i], t2 = (hi - o[i]) / dir[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near < hit.distance)
				{
					hit.distance = near;
					hit.point = origin + d * near;
					hit.collider = b;
				}
			}
			return hit.collider != null;
		}
	}
}
