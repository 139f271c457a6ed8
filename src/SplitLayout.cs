/*
 * Divides a RectTransform into child areas from a grid of group IDs. SplitLayoutSplit reads a
 * rows-by-columns int grid, stores each cell as a SplitLayoutCoordinate with its group ID, and
 * groups the cells by ID in splitLayoutAreas. Split then creates one child RectTransform per ID,
 * named after it, whose anchors cover the bounding box of that group's cells so it stretches with
 * the parent. IsSameGroupID and its helpers look up a neighbouring cell's group by direction.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public class SplitLayout : MonoBehaviour {


    /// <summary>
    /// Makes one child area a group, anchored to the bounding box of the group's cells.
    /// </summary>
    public void Split(SplitLayoutSplit splitLayoutSplit) {
        foreach (var area in splitLayoutSplit.splitLayoutAreas) {
            var rect = new GameObject(area.Key.ToString()).AddComponent<RectTransform>();
            rect.SetParent(transform, false);
            // The layout row index becomes y and anchor y 0 is the bottom, so layout row 0 is the
            // bottom edge. Example: 2 columns, 3 rows, cells x=1 and y in {0,1} give anchorMin
            // (0.5,0) and anchorMax (1,0.667). A group that is not rectangular still gets its
            // whole bounding box.
            rect.anchorMin = new Vector2((float)area.Value.Min(c => c.x) / splitLayoutSplit.columnsCount, (float)area.Value.Min(c => c.y) / splitLayoutSplit.rowsCount);
            rect.anchorMax = new Vector2((area.Value.Max(c => c.x) + 1f) / splitLayoutSplit.columnsCount, (area.Value.Max(c => c.y) + 1f) / splitLayoutSplit.rowsCount);
            // Zero size and offset make the rect fill exactly its anchor area.
            rect.sizeDelta = Vector2.zero;
            rect.anchoredPosition = Vector2.zero;
        }
    }


}

public class SplitLayoutSplit {
    public SplitLayoutCoordinate[] coordinates;
    public Dictionary<int, List<SplitLayoutCoordinate>> splitLayoutAreas;
    public SplitLayoutSplit(int rowsCount, int columnsCount, int[][] layout) {
        // A row that is too short leaves its slots null, which is why GetGroupAtCoordinate skips
        // nulls.
        coordinates = new SplitLayoutCoordinate[layout.Length * columnsCount];
        splitLayoutAreas = new Dictionary<int, List<SplitLayoutCoordinate>>();
        // A count mismatch is only logged; construction goes on using layout.Length.
        if (rowsCount != layout.Length) {
            Debug.LogError("rowsCount must be the length of layout array");
        }
        for (int i = 0; i < layout.Length; i++) {
            // A short row is logged and skipped entirely; entries beyond columnsCount in longer
            // rows are ignored.
            if (layout[i].Length < columnsCount) {
                Debug.LogError(" all columns must have lenght specified in columnsCount, problem with colum " + i);
            }
            else {
                for (int j = 0; j < columnsCount; j++) {
                    var coordinate = coordinates[i * columnsCount + j] = new SplitLayoutCoordinate(j, i);
                    coordinate.groupID = layout[i][j];
                    if (!splitLayoutAreas.ContainsKey(coordinate.groupID)) {
                        splitLayoutAreas[coordinate.groupID] = new List<SplitLayoutCoordinate>();
                    }
                    splitLayoutAreas[coordinate.groupID].Add(coordinate);
                }
            }
        }
        // IsCoordinateOverBounds depends on these.
        this.rowsCount = rowsCount;
        this.columnsCount = columnsCount;
    }

    public int rowsCount {get; private set;}
    public int columnsCount { get; private set; }

    private int GetGroupAtCoordinate(SplitLayoutCoordinate coord) {
        // This is a linear search, and First throws InvalidOperationException when no cell
        // matches, for example a cell in a skipped row.
        return coordinates.First(x => x != null && coord.x == x.x && coord.y == x.y).groupID;
    }


    /// <summary>
    /// Up is +1 y, Left -1 x, Right +1 x and Down -1 y. An out-of-bounds neighbour never counts as
    /// the same group.
    /// </summary>
    private bool IsSameGroupID(SplitLayoutCoordinate current, Direction dir) {
        SplitLayoutCoordinate neighbour = null;
        if (dir == Direction.Up) {
            neighbour = new SplitLayoutCoordinate(current, 0, 1);
        }
        else if (dir == Direction.Left) {
            neighbour = new SplitLayoutCoordinate(current, -1, 0);
        }
        else if (dir == Direction.Right) {
            neighbour = new SplitLayoutCoordinate(current, 1, 0);
        }
        else {
            // Any direction other than Up, Left or Right counts as Down.
            neighbour = new SplitLayoutCoordinate(current, 0, -1);
        }

        // The bounds check comes before the lookup, so the lookup never looks for a cell outside
        // the grid.
        if (IsCoordinateOverBounds(neighbour)) {
            return false;
        }

        if (GetGroupAtCoordinate(neighbour) == GetGroupAtCoordinate(current)) {
            return true;
        }

        return false;
    }

    private bool IsCoordinateOverBounds(SplitLayoutCoordinate current) {
        if (current.x >= columnsCount || current.x < 0) {
            return true;
        }
        if (current.y >= rowsCount || current.y < 0) {
            return true;
        }

        return false;
    }

    public class SplitLayoutCoordinate {
        public int groupID;
        public int x;
        public int y;

        public SplitLayoutCoordinate(int x, int y) {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// This offset constructor does not copy groupID, which stays 0; groups are read through
        /// GetGroupAtCoordinate.
        /// </summary>
        public SplitLayoutCoordinate(SplitLayoutCoordinate current, int x, int y) {
            this.x = current.x + x;
            this.y = current.y + y;
        }
    }

    public enum Direction {
        Up,Left,Down,Right
    }
}
