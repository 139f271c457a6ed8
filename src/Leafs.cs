/*
 * Replaces the object's mesh with a cloud of leaf quads, one per vertex of the mesh it first had.
 * ReDraw runs on Start or from the context menu. It caches the first mesh it finds in oldMesh,
 * pushes each vertex outward a little, and calls the static Leaf to add a hanging quad that faces
 * away from the vertical axis. The combined MeshGenerationData then becomes the filter's mesh.
 */
using VelriTo;
using TorleDex;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class Leafs : MonoBehaviour {
    float leafHalfSize = 0.08f;
    float bottomOffSetting = 0.06f;
    /// <summary>
    /// Random.value lies between 0 and 1, so each vertex moves outward along its own direction from
    /// the origin by 0 to 0.08; for example, (1,0,0) with a roll of 0.5 becomes (1.04,0,0).
    /// </summary>
    float randomness = 0.08f;
    /// <summary>
    /// This Leafs' original mesh, the source for each of its redraws.
    /// Caching it keeps a redraw from growing leaves on already generated leaves.
    /// </summary>
    public Mesh oldMesh;

    // Use this for initialization
    void Start () {
        ReDraw();
	}

    [ContextMenu("Redraw")]
    void ReDraw() {
        var meshFilter = GetComponent<MeshFilter>();
        // Only the first call stores the mesh, so later redraws start from the same source and not
        // from the leaf mesh assigned below.
        if (oldMesh == null) {
            oldMesh = meshFilter.mesh;
        }
        MeshGenerationData meshGenerationData = new MeshGenerationData();
        for (int i = 0; i < oldMesh.vertices.Length; i++) {
           var vertexPosition =  oldMesh.vertices[i] + oldMesh.vertices[i].normalized * Random.value * randomness;
           // The y component is dropped, so the leaf faces straight outward in the horizontal
           // plane whatever the vertex's height.
           var outerDimension = new Vector3(oldMesh.vertices[i].x, 0, oldMesh.vertices[i].z);
           Leaf(meshGenerationData, outerDimension.normalized,vertexPosition , bottomOffSetting, leafHalfSize);
        }
        meshFilter.mesh = meshGenerationData.Mesh;
    }

    public static void Leaf(MeshGenerationData meshData, Vector3 direction, Vector3 position, float bottomOffSetting, float halfQuadSize = 0.5f) {
        // Crossing the outward direction with up gives a horizontal side vector, so the quad spans
        // sideways and hangs down.
        var parallel = Vector3.Cross(direction, Vector3.up).normalized;
        int startingIndex = meshData.verts.Count;
        // The top edge sits at the position and the bottom edge drops by a full quad height,
        // pushed outward by bottomOffSetting, so the leaf tilts away from the centre.
        meshData.verts.AddMultiple(
            position + parallel * halfQuadSize,
            position - parallel * halfQuadSize,
            position + parallel * halfQuadSize - new Vector3(0, halfQuadSize * 2, 0) + direction * bottomOffSetting,
            position - parallel * halfQuadSize - new Vector3(0, halfQuadSize * 2, 0) + direction * bottomOffSetting
            );

        // Indices are offset by the vertex count from before this leaf, so many leaves can share
        // one MeshGenerationData.
        meshData.tris.AddMultiple(
            startingIndex + 3,startingIndex + 1, startingIndex + 2,
            startingIndex    , startingIndex + 2, startingIndex + 1
            );
        meshData.normals.AddMultiple(direction, direction,direction, direction);
        meshData.uvs.AddMultiple(new Vector2(1, 1), new Vector2(0,1), new Vector2(1, 0), new Vector2(0,0));
    }
}
