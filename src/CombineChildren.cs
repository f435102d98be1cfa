// Combines all children meshes, thus reducing renderer batches! Attach this script to a parent object to
// merge all its children's meshes into a single mesh. Of course this only works, if the children have a meshfilter, and
// share the same material. Other meshes are ignored.
// Attach to a parent object to combine all separate child meshes into one (static batching)

using UnityEngine;
using System.Collections;

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {
    public bool generateTriangleStrips = true;

	void Start () {
		Component[] filters  = GetComponentsInChildren(typeof(MeshFilter));
		// Parent worldToLocal times each child's localToWorld puts all vertices into this object's
		// local space. That is why the output objects keep an identity local transform.
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		
		// Keyed by Material object: children merge only when they share the same Material
		// instance, not merely identical settings.
		Hashtable materialToMesh = new Hashtable();

        for (int i = 0; i < filters.Length; i++) {
			MeshFilter filter  = (MeshFilter) filters[i];
			Renderer curRenderer= filters[i].renderer;
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance();
			instance.mesh = filter.sharedMesh;
			
			// Disabled renderers and filters without a mesh are left untouched and keep rendering
			// as before.
			if (curRenderer != null && curRenderer.enabled && instance.mesh != null) {
				instance.transform = myTransform * filter.transform.localToWorldMatrix;
				
				Material[] materials = curRenderer.sharedMaterials;
                for (int m = 0; m < materials.Length; m++) {
					// Extra materials beyond the submesh count reuse the last submesh. For
					// example, 3 materials on 2 submeshes map to indices 0, 1, 1.
					instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);
					
					ArrayList objects = (ArrayList)materialToMesh[materials[m]];
					if (objects != null) {
						objects.Add(instance);
					} else {
						objects = new ArrayList ();
						objects.Add(instance);
						materialToMesh.Add (materials[m], objects);
					}					
				}
			
				// Hides the original so it is not drawn alongside the combined mesh.
				curRenderer.enabled = false;
			}
		}

        foreach (DictionaryEntry entry in materialToMesh)
		{
			ArrayList elements = (ArrayList)entry.Value;
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));
			
			// With one material, the result goes on this object itself. Otherwise, each material
			// gets its own "Combined mesh" child.
			if (materialToMesh.Count == 1) {
				if (GetComponent(typeof(MeshFilter)) == null)
					gameObject.AddComponent(typeof(MeshFilter));
				if (GetComponent("MeshRenderer") == null)
					gameObject.AddComponent("MeshRenderer");
					
				MeshFilter filter  = (MeshFilter) GetComponent(typeof(MeshFilter)) ;
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
				renderer.material = (Material)entry.Key;
				renderer.enabled = true;
			} else {				
				GameObject go = new GameObject("Combined mesh");
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;
				go.AddComponent(typeof(MeshFilter));
				go.AddComponent("MeshRenderer");
				go.renderer.material = (Material)entry.Key;
				MeshFilter filter  = (MeshFilter) go.GetComponent(typeof(MeshFilter)) ;
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
			}
		}
	}
}
