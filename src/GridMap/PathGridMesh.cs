using System.Collections.Generic;
using UnityEngine;

namespace GridMap
{
    /// <summary>
    /// The ground grid of a scene: length x width cells of size metres, split into blocks of
    /// blockSize x blockSize cells (one submesh each). Objects fill boxes in the cells, and paths
    /// are searched over the boxes one may stand on.
    /// </summary>
    public class PathGridMesh : DynamicGridMesh, ISceneMap
    {
        public int blockSize = 10;
        public int blockLengthSize;
        public int blockWidthSize;
        private MeshFilter[] submeshes = new MeshFilter[0];

        public int layerMaskNum
        {
            get { return layerMask; }
            set { layerMask = value; }
        }

        public float Size { get { return size; } }

        public bool SelectedAvailable { get { return selectedAvailable; } }

        public bool SpaceAvailable { get { return spaceAvailable; } }

        protected override Vector3 LocalPoint(float column, float row, int level)
        {
            return new Vector3((column - length * 0.5f) * size, (level + 1) * size, (row - width * 0.5f) * size);
        }

        protected override float RowOf(Vector3 localPoint) { return localPoint.z; }

        protected override int Row(IntVector3 c) { return c.z; }

        /// <summary>
        /// The selection stands on the highest box of its cell.
        /// </summary>
        protected override IntVector3 Coordinate(int column, int row)
        {
            GridCell cell = GetCell(column, row);
            return new IntVector3(column, cell != null ? cell.TopLevel : -1, row);
        }

        /// <summary>
        /// Each cell under the selection must have a placeable box at the selected level with
        /// nothing on it.
        /// </summary>
        protected override bool CanSelect(GridCell cell)
        {
            GridBox box = cell.GetBox(selectedCoordinate.y, true);
            return cell.available && cell.placeable && box != null && box.placeable && cell.GetBox(box.y + 1, true) == null;
        }

        /// <summary>
        /// Makes the cells and one submesh per block, named submesh0 upwards row by row.
        /// </summary>
        public void Initialize(int blockCount)
        {
            CreateCells(new Vector3(length * size, 0.01f, width * size));
            submeshes = new MeshFilter[blockCount];
            for (int i = 0; i < blockCount; i++)
            {
                GameObject go = new GameObject("submesh" + i);
                go.transform.SetParent(transform, false);
                go.layer = gameObject.layer;
                go.AddComponent<MeshRenderer>();
                submeshes[i] = go.AddComponent<MeshFilter>();
            }
        }

        /// <summary>
        /// Only the cells of the given blocks are open.
        /// </summary>
        public void Initialize(int blockCount, List<IntVector2> blocks)
        {
            Initialize(blockCount);
            SetGroundBlocksCellsAvailable(blocks);
        }

        public void SetGroundBlocksCellsAvailable(List<IntVector2> blocks)
        {
            for (int x = 0; x < length; x++)
            {
                for (int z = 0; z < width; z++)
                {
                    cells[x, z].available = blocks.Contains(new IntVector2(x / blockSize, z / blockSize));
                }
            }
            SetDirty();
        }

        public void SetGridCellVisable(bool visible, int blockX, int blockZ)
        {
            for (int x = blockX * blockSize; x < (blockX + 1) * blockSize; x++)
            {
                for (int z = blockZ * blockSize; z < (blockZ + 1) * blockSize; z++)
                {
                    GridCell cell = GetCell(x, z);
                    if (cell != null) cell.visible = visible;
                }
            }
            SetDirty();
        }

        public void SetAllGridCellVisable(bool visible)
        {
            for (int x = 0; x < length; x++)
            {
                for (int z = 0; z < width; z++)
                {
                    cells[x, z].visible = visible;
                }
            }
            SetDirty();
        }

        protected override void Rebuild()
        {
            for (int i = 0; i < submeshes.Length; i++)
            {
                int blocksInRow = Mathf.Max(blockLengthSize, 1);
                BuildMesh(submeshes[i], i % blocksInRow * blockSize, i / blocksInRow * blockSize, blockSize, blockSize);
            }
        }

        /// <summary>
        /// Cell and level of a point, the level being the box whose top the point is on.
        /// </summary>
        public IntVector3 GetCoordinate(Vector3 position, int selectLength = 1, int selectWidth = 1)
        {
            Vector3 p = position - transform.position;
            return new IntVector3(Mathf.FloorToInt(p.x / size + length * 0.5f - (selectLength - 1) * 0.5f),
                Mathf.RoundToInt(p.y / size) - 1,
                Mathf.FloorToInt(p.z / size + width * 0.5f - (selectWidth - 1) * 0.5f));
        }

        /// <summary>
        /// World position of the top of box c.
        /// </summary>
        public Vector3 GetPosition(IntVector3 c)
        {
            return transform.position + LocalPoint(c.x + 0.5f, c.z + 0.5f, c.y);
        }

        public void SortGridBoxList(Vector3 p, List<GridBox> boxes)
        {
            boxes.Sort((a, b) => Vector3.Distance(p, transform.position + a.TopPosition).CompareTo(Vector3.Distance(p, transform.position + b.TopPosition)));
        }

        public void Fill(List<GridData> datas)
        {
            foreach (GridData d in datas)
            {
                GridCell cell = GetCell(d.X, d.Z);
                if (cell != null) cell.Fill(d);
            }
            SetDirty();
        }

        public void Reset()
        {
            for (int x = 0; x < length; x++)
            {
                for (int z = 0; z < width; z++)
                {
                    cells[x, z].Reset();
                }
            }
        }

        public void SetWalkable(int x, int y, int z, bool walkable)
        {
            GridCell cell = GetCell(x, z);
            if (cell != null) cell.GetBox(y).walkable = walkable;
        }

        /// <summary>
        /// Works out which boxes can be stood on, after the map has been filled.
        /// </summary>
        public void InitializePathNodes()
        {
            for (int x = 0; x < length; x++)
            {
                for (int z = 0; z < width; z++)
                {
                    cells[x, z].UpdateWalkable();
                }
            }
        }

        /// <summary>
        /// A* over the standable boxes, stepping to the four neighbouring cells and at most one
        /// level up or down. Returns the boxes after start up to and with end, or an empty list.
        /// </summary>
        public List<GridBox> FindWay(GridBox start, GridBox end)
        {
            List<GridBox> way = new List<GridBox>();
            if (start == null || end == null || !end.Walkable) return way;
            Dictionary<GridBox, GridBox> from = new Dictionary<GridBox, GridBox>();
            Dictionary<GridBox, int> cost = new Dictionary<GridBox, int>();
            PriorityQueue<GridBox, int> open = new PriorityQueue<GridBox, int>();
            cost[start] = 0;
            open.Enqueue(start, 0);
            GridBox current;
            int priority;
            while (open.TryDequeue(out current, out priority))
            {
                if (current == end)
                {
                    for (GridBox b = end; b != start; b = from[b]) way.Add(b);
                    way.Reverse();
                    return way;
                }
                for (int d = 0; d < 4; d++)
                {
                    GridCell cell = GetCell(current.x + (d == 0 ? 1 : d == 1 ? -1 : 0), current.z + (d == 2 ? 1 : d == 3 ? -1 : 0));
                    if (cell == null) continue;
                    for (int y = current.y - 1; y <= current.y + 1; y++)
                    {
                        GridBox next = cell.GetBox(y, true);
                        int c = cost[current] + 1;
                        int old;
                        if (next == null || !next.Walkable || (cost.TryGetValue(next, out old) && old <= c)) continue;
                        cost[next] = c;
                        from[next] = current;
                        open.Enqueue(next, c + Mathf.Abs(end.x - next.x) + Mathf.Abs(end.y - next.y) + Mathf.Abs(end.z - next.z));
                    }
                }
            }
            return way;
        }
    }
}
