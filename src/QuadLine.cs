/*
 * Builds flat ribbon quads between two points. GetQuadLine returns one quad whose sides spread
 * perpendicular to both the segment and normalDirection. ContinueQuadLine builds the next quad,
 * moves its first edge onto the last two vertices of an existing mesh, and appends it. Start draws
 * a sample quad on a new GameObject.
 */
using TorleDex;
using VelriTo;
using UnityEngine;

public class QuadLine : MonoBehaviour {

    // Use this for initialization
    void Start () {
        Vector3 pointA = Vector3.zero;
        Vector3 pointB = Vector3.forward * 3 + Vector3.up +Vector3.left;

        var quadLine = GetQuadLine(pointA, pointB, 0.3f, Vector3.up);
        var meshFilter = MeshGenerationUtils.MakeGameObjectWithReadyMeshFilter();
        meshFilter.mesh = quadLine.Mesh;
	}

    public static MeshGenerationData GetQuadLine(Vector3 pointA, Vector3 pointB, float width, Vector3 normalDirection) {
        // If the segment is parallel to normalDirection, the cross product is zero and all four
        // vertices fall onto the segment.
        var parallel = Vector3.Cross((pointA - pointB), normalDirection);

        parallel = Vector3.Normalize(parallel);

        MeshGenerationData meshGenerationData = new MeshGenerationData();
        // width is a half-width: 0.3 gives a quad 0.6 wide. Vertex layout is 0 = A plus side, 1 =
        // A minus side, 2 = B plus side, 3 = B minus side.
        meshGenerationData.verts.AddMultiple(pointA + parallel * width, pointA - parallel * width);
        meshGenerationData.verts.AddMultiple(pointB + parallel * width, pointB - parallel * width);
        meshGenerationData.tris.AddMultiple(0, 1, 3);
        meshGenerationData.tris.AddMultiple(2,0, 3);

        for (int i = 0; i < meshGenerationData.verts.Count; i++) {
            meshGenerationData.normals.Add(normalDirection);
        }
        meshGenerationData.uvs.AddMultiple(new Vector2(1,1), new Vector2(0, 1), new Vector2(1,0), new Vector2(0,0));
                                        
        return meshGenerationData;
    }

    public static MeshGenerationData ContinueQuadLine(MeshGenerationData meshData, Vector3 pointA, Vector3 pointB, float width, Vector3 normalDirection, bool getWeird = false) {
        var newQuad = GetQuadLine(pointA, pointB, width, normalDirection);
        if (getWeird) {
            // The normal branch copies the previous end's minus-side vertex (the last one) onto
            // the new A minus side and its plus side onto A plus, matching the 2/3 layout;
            // getWeird swaps the two. The copied positions are duplicated, not shared by index.
            newQuad.verts[0] = meshData.verts[meshData.verts.Count - 1];
            newQuad.verts[1] = meshData.verts[meshData.verts.Count - 2];
        }
        else {
            newQuad.verts[1] = meshData.verts[meshData.verts.Count - 1];
            newQuad.verts[0] = meshData.verts[meshData.verts.Count - 2];
        }

        meshData.AppendData(newQuad);
        return meshData;
    }
}
