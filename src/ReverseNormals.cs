using UnityEngine;

// This script must be attached to an object with a mesh filter 
[RequireComponent(typeof(MeshFilter))]
// This script simply calculates the negative normal of each mesh 

public class ReverseNormals : MonoBehaviour
{

    /// <summary>
    /// Reading filter.mesh gives this object its own mesh instance, so the shared asset is not
    /// changed. Swapping the first two indices of each triangle reverses its winding, so faces
    /// render from the inside to match the negated normals.
    /// </summary>
    void Start()
    {
        // First get the attached mesh filter 
        MeshFilter filter = (GetComponent(typeof(MeshFilter)) as MeshFilter);
        // Check that it is not empty 
        if (filter != null)
        {
            // If it contains a mesh, get the mesh 
            Mesh mesh = filter.mesh;
            // Get all the normals from the current mesh
            Vector3[] normals = mesh.normals;
            // Store the length of the normal array 
            int normalsLength = normals.Length;
            // For the length of the normals array only 
            for (int i = 0; i < normalsLength; i++)
                // Calculate the negative value of each normal in the array 
                normals[i] = -normals[i];
            // Set the changed value of the meshes normals to the created array 
            mesh.normals = normals;

            // Reverse the triange property of the sub mesh 
            for (int m = 0; m < mesh.subMeshCount; m++)
            {
                // Get all indices of the triangles mapped to the current submesh 
                int[] triangles = mesh.GetTriangles(m);
                // Store the length of all the indicies 
                int trianglesLength = triangles.Length;
                // Loop through each index in the triangles array, stepping forward 3 positions with every loop 
                for (int i = 0; i < trianglesLength; i += 3)
                {
                    // Store the index that the triangle array holds at position i as a temp variable
                    int temp = triangles[i];
                    // Set the index of the triangles array at position i to the same index at the current array at position i + 1
                    triangles[i] = triangles[i + 1];
                    // Set the index of the triangles array at position i + 1 to the index held in the temp variable
                    triangles[i + 1] = temp;
                }
                // Reset the mapped triangles (the new inverted mesh) to the current submesh 
                mesh.SetTriangles(triangles, m);
            }

        }

        // 设置MeshCollider的网格
        MeshCollider meshCollider = gameObject.GetComponent<MeshCollider>();
        if (filter != null && meshCollider != null)
        {
            meshCollider.sharedMesh = filter.mesh;
        }
    }
}
