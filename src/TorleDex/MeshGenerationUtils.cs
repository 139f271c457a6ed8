/*
 * Mesh-building helpers. MakeGameObjectWithReadyMeshFilter makes an empty GameObject with a
 * renderer and a filter. MeshGenerationData collects vertex, normal and UV lists that run in step,
 * plus a triangle index list, and turns them into a Unity Mesh on demand.
 */
using System.Collections.Generic;
using UnityEngine;
using VelriTo;

namespace TorleDex {
    public static class MeshGenerationUtils {
        /// <summary>
        /// Returns meshfilter that has belowing components: MeshRenderer, MeshFilter that are ready to use
        /// </summary>
        public static MeshFilter MakeGameObjectWithReadyMeshFilter() {
            var obj = new GameObject();
            obj.AddComponent<MeshRenderer>();
            return obj.AddComponent<MeshFilter>();
        }
    }

    public class MeshGenerationData {
        public List<Vector3> verts = new List<Vector3>();
        public List<int> tris = new List<int>();
        public List<Vector3> normals = new List<Vector3>();
        public List<Vector2> uvs = new List<Vector2>();

        public Mesh Mesh {
            get {
                // Each read builds a new Mesh. Vertices are set before triangles because Unity
                // checks triangle indices against the vertex count; normals and uvs need one entry
                // per vertex.
                return new Mesh() {
                    vertices = verts.ToArray(),
                    triangles = tris.ToArray(),
                    normals = normals.ToArray(),
                    uv = uvs.ToArray()
                };
            }
        }
        /// <summary>
        /// Only for making bigger meshes from smaller meshes
        /// </summary>
        public void AppendData(MeshGenerationData mgd) {
            int startingVerts = verts.Count;
            verts.AddRange(mgd.verts);
            normals.AddRange(mgd.normals);
            uvs.AddRange(mgd.uvs);
            // The lambda shifts each incoming index by the earlier vertex count: with 4 existing
            // vertices, triangle 0,1,3 becomes 4,5,7.
            tris.AddSubRange(mgd.tris, (x) => x + startingVerts);
        }
    }
}
