using System.Collections.Generic;
using UnityEngine;

namespace GridMap
{
    /// <summary>
    /// One level of a cell column. Level -1 is the floor; an object fills the levels it stands in.
    /// </summary>
    public class GridBox
    {
        public readonly int x;
        public readonly int y;
        public readonly int z;
        public object Data;
        /// <summary>
        /// Whether one may stand on top of this box; Walkable adds that the cell is open and the
        /// level above is free, and is worked out by InitializePathNodes.
        /// </summary>
        public bool walkable = true;
        public bool placeable = true;

        public GridBox(int _x, int _y, int _z, Vector3 topPosition)
        {
            x = _x;
            y = _y;
            z = _z;
            TopPosition = topPosition;
        }

        public bool Walkable { get; internal set; }

        /// <summary>
        /// Middle of the box's top face, relative to the grid.
        /// </summary>
        public Vector3 TopPosition { get; private set; }
    }

    /// <summary>
    /// A column of the grid: the floor box and the boxes objects fill above it.
    /// </summary>
    public class GridCell
    {
        public readonly int x;
        public readonly int z;
        public bool available = true;
        public bool placeable = true;
        public bool visible = true;
        public bool canMeshCombine;
        private readonly SortedList<int, GridBox> boxes = new SortedList<int, GridBox>();
        private readonly Vector3 floorPosition;
        private readonly float size;

        public GridCell(int _x, int _z, Vector3 _floorPosition, float _size)
        {
            x = _x;
            z = _z;
            floorPosition = _floorPosition;
            size = _size;
            GroundBox = NewBox(-1);
        }

        public GridBox GroundBox { get; private set; }

        public int DataCount { get { return boxes.Count; } }

        public object TopData { get { return boxes.Count > 0 ? boxes.Values[boxes.Count - 1].Data : null; } }

        /// <summary>
        /// Level of the highest box, -1 for the bare floor.
        /// </summary>
        public int TopLevel { get { return boxes.Count > 0 ? boxes.Keys[boxes.Count - 1] : -1; } }

        IEnumerable<GridBox> Boxes
        {
            get
            {
                yield return GroundBox;
                foreach (var b in boxes.Values) yield return b;
            }
        }

        private GridBox NewBox(int y)
        {
            return new GridBox(x, y, z, floorPosition + new Vector3(0, (y + 1) * size, 0));
        }

        /// <summary>
        /// The box at level y; unless exact, the highest box below y when level y is empty.
        /// </summary>
        public GridBox GetBox(int y, bool exact = false)
        {
            GridBox box;
            if (y == -1) return GroundBox;
            if (boxes.TryGetValue(y, out box)) return box;
            if (exact || y < -1) return null;
            for (int i = boxes.Count - 1; i >= 0; i--)
            {
                if (boxes.Keys[i] < y) return boxes.Values[i];
            }
            return GroundBox;
        }

        public void Fill(GridData data)
        {
            for (int y = data.Y; y < data.Y + data.Height; y++)
            {
                GridBox box;
                if (!boxes.TryGetValue(y, out box))
                {
                    box = NewBox(y);
                    boxes.Add(y, box);
                }
                box.Data = data.Data;
                box.walkable = data.Walkable && y == data.Y + data.Height - 1;
                box.placeable = data.Placeable && (data.ForbidBoxs == null || !data.ForbidBoxs.Contains(y));
            }
        }

        /// <summary>
        /// Frees the levels y to y + height - 1.
        /// </summary>
        public void ClearData(int y, int height)
        {
            for (int i = y; i < y + height; i++)
            {
                boxes.Remove(i);
            }
        }

        public void Reset()
        {
            boxes.Clear();
            GroundBox = NewBox(-1);
            placeable = true;
        }

        internal void UpdateWalkable()
        {
            foreach (var b in Boxes)
            {
                b.Walkable = available && b.walkable && !boxes.ContainsKey(b.y + 1);
            }
        }
    }
}
