/*
 * Merges every enabled child MeshFilter, including the object's own, into one mesh per shared
 * material, then hides the source renderers. Meshes are grouped in a Hashtable keyed by material,
 * with an ArrayList of instances per key. If there is only one material, the merged mesh goes on
 * this object itself; otherwise each material gets its own child object. Start runs the merge once
 * when the component starts.
 */
using System.Collections;
using UnityEngine;
using System;

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour 
{
	public bool generateTriangleStrips = true;

	void Start()
	{
		MeshCombine();
	}

	public void MeshCombine()
	{
        Component[] filters = GetComponentsInChildren(typeof(MeshFilter));
		
        Matrix4x4 myTransform = transform.worldToLocalMatrix;
	 
		Hashtable materialToMesh = new Hashtable();
		
        for (int i=0;i<filters.Length;i++) 
		{
			MeshFilter filter = (MeshFilter)filters[i];
			Renderer curRenderer = filters[i].renderer;
            MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance ();
            instance.mesh = filter.sharedMesh;
			// Disabled renderers and filters with no mesh are skipped, so a renderer that this
			// method has already turned off is not merged again.
			if (curRenderer != null && curRenderer.enabled && instance.mesh != null) 
			{
                // Multiplying by the root's worldToLocalMatrix puts every vertex into this
                // object's local space.
                instance.transform = myTransform * filter.transform.localToWorldMatrix;
				
                Material[] materials = curRenderer.sharedMaterials;
                for (int m=0;m<materials.Length;m++) 
				{
                    // Material indexes beyond the submesh count reuse the last submesh; with three
                    // materials on a two-submesh mesh, material 2 uses submesh 1.
                    instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);
				
                    ArrayList objects = (ArrayList)materialToMesh[materials[m]];
					if (objects != null) 
					{
                        objects.Add(instance);
                    }
					else 
					{
                        objects = new ArrayList ();
                        objects.Add(instance);
                        materialToMesh.Add(materials[m], objects);
                    }
                }

                curRenderer.enabled = false;
            }
        }

        foreach (DictionaryEntry de in materialToMesh) 
		{
            ArrayList elements = (ArrayList)de.Value;
            MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));

			if (materialToMesh.Count == 1) 
			{
				// Any missing MeshFilter or MeshRenderer is added before use.
				if(GetComponent(typeof(MeshFilter))==null){gameObject.AddComponent(typeof(MeshFilter));}
				if (!GetComponent("MeshRenderer")) { gameObject.AddComponent("MeshRenderer"); }

				MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));
                filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
                renderer.material = (Material)de.Key;
				renderer.enabled=true;
				
            } 
			else 
			{
                GameObject go = new GameObject ("Combined mesh");
                go.transform.parent = transform;
                // The identity local transform keeps the merged vertices, already in root space,
                // where they were.
                go.transform.localScale = Vector3.one;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localPosition = Vector3.zero;
                go.AddComponent(typeof(MeshFilter));
                go.AddComponent("MeshRenderer");
                go.renderer.material = (Material)de.Key;
                MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
                filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
            }
        }
    }
}
