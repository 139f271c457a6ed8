/*
 * Checks scene loading, CSV cell reading and generated meshes. The scene test reads
 * SceneManager.loadedScenes, which a single-mode load clears after destroying every root object
 * not marked dontDestroy. The mesh tests compare vertex, triangle and normal lists against values
 * worked out by hand.
 */
using System.Collections.Generic;
using CSVParsing;
using TorleDex;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class JobTests : SceneTest
{
    [Fact]
    public void ScenesLoadAdditivelyAndXReplacesAllButTheKeptObjects()
    {
        DontDestroyOnLoad kept = Make<DontDestroyOnLoad>();
        FuckYouEveryOne loader = Make<FuckYouEveryOne>();
        // After one frame the loader has added scenes 3 and 4 additively.
        Host.Step();
        Assert.Equal(new[] { 3, 4 }, SceneManager.loadedScenes);

        // X loads scene 1 in single mode, and the loader, a root object, is destroyed. The kept
        // object is also a root, so it survives only because DontDestroyOnLoad marked its object
        // dontDestroy.
        Host.ReleaseKey(KeyCode.X);
        Host.Step();
        Assert.Equal(new[] { 1 }, SceneManager.loadedScenes);
        Assert.True(loader == null);
        Assert.False(kept == null);

        // ChangeScene loads levelInt on its own, and its object goes with the old scene. KillMe
        // destroys its own object, and ExitGame stops the host loop.
        ChangeScene change = Make<ChangeScene>();
        change.levelInt = 2;
        change.Change();
        Assert.Equal(new[] { 2 }, SceneManager.loadedScenes);
        Assert.True(change == null);
        KillMe victim = Make<KillMe>();
        victim.Kill();
        Assert.True(victim == null);
        Make<ExitGame>().Quit();
        Assert.False(Host.running);
    }

    [Fact]
    public void CsvCellsAreReadByColumnRowAndType()
    {
        // The sample mixes separators: commas and semicolons both split cells, and CRLF and LF
        // both end rows. Headers carry a type suffix that ParseObjectAtCell uses, and the blank
        // line gives no value in the column.
        string csv = "name_str,hp_int;speed_float\r\ncena,100;1.5\n\nbuff,x;2";

        Assert.Equal(new List<string> { "cena", "buff" }, csv.GetCSVColumn("name_str"));
        Assert.Equal("100", csv.GetCSVRow()["hp_int"]);
        // Row indices count from the first data row. An int cell that fails to parse, x, comes
        // back as -1.
        Assert.Equal(100, (int)csv.ParseObjectAtCell("hp_int", 0));
        Assert.Equal(-1, (int)csv.ParseObjectAtCell("hp_int", 1));
        Assert.Equal(1.5f, (float)csv.ParseObjectAtCell("speed_float", 0));
        Assert.Equal("buff", (string)csv.ParseObjectAtCell("name_str", 1));
        Assert.Equal(3, csv.GetTotalRowCount());
    }

    [Fact]
    public void QuadLinesJoinAndTheComponentShowsOne()
    {
        // The line runs from the origin to (0,0,2) with width 0.5 and an up normal. Each end gets
        // a vertex pair at x = 0.5 and x = -0.5, so the width is the offset on each side of the
        // line.
        MeshGenerationData line = QuadLine.GetQuadLine(Vector3.zero, new Vector3(0, 0, 2), 0.5f, Vector3.up);
        Assert.Equal(new[] { new Vector3(0.5f, 0, 0), new Vector3(-0.5f, 0, 0), new Vector3(0.5f, 0, 2), new Vector3(-0.5f, 0, 2) }, line.verts);
        Assert.All(line.normals, n => Assert.Equal(Vector3.up, n));
        // Continuing from the last end repeats that end's pair as vertices 4 and 5 instead of
        // sharing 2 and 3. It then adds triangles 4,5,7 and 6,4,7, which is the first quad's
        // pattern shifted by 4.
        QuadLine.ContinueQuadLine(line, new Vector3(0, 0, 2), new Vector3(0, 0, 4), 0.5f, Vector3.up);
        Assert.Equal(line.verts.GetRange(2, 2), line.verts.GetRange(4, 2));
        Assert.Equal(new[] { 0, 1, 3, 2, 0, 3, 4, 5, 7, 6, 4, 7 }, line.Mesh.triangles);

        // A QuadLine component alone produces, after one frame, an object with a mesh filter and
        // renderer holding one 4-vertex quad.
        Make<QuadLine>();
        Host.Step();
        GameObject shown = Host.objects.Find(go => go.GetComponent<MeshFilter>() != null);
        Assert.NotNull(shown.GetComponent<MeshRenderer>());
        Assert.Equal(4, shown.GetComponent<MeshFilter>().mesh.vertices.Length);
    }

    [Fact]
    public void EachLeafsGrowsALeafOnEachVertexOfItsOwnMesh()
    {
        // Each Leafs reads only its own mesh. The tree's 2 vertices become 8, four per leaf, with
        // each leaf's triangles 3,1,2 and 0,2,1 offset by 4. The bush's 1 vertex becomes 4.
        Leafs first = new GameObject("tree").AddComponent<Leafs>();
        first.GetComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { new Vector3(1, 0, 0), new Vector3(0, 1, 1) } };
        Leafs second = new GameObject("bush").AddComponent<Leafs>();
        second.GetComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { new Vector3(0, 0, -1) } };
        Host.Step();

        Mesh grown = first.GetComponent<MeshFilter>().mesh;
        Assert.Equal(8, grown.vertices.Length);
        Assert.Equal(new[] { 3, 1, 2, 0, 2, 1, 7, 5, 6, 4, 6, 5 }, grown.triangles);
        Assert.Equal(Vector3.forward, grown.normals[4]);
        Mesh bush = second.GetComponent<MeshFilter>().mesh;
        Assert.Equal(4, bush.vertices.Length);
        Assert.Equal(6, bush.triangles.Length);
        Assert.Equal(new Vector3(0, 0, -1), bush.normals[0]);
    }
}
