using UnityEngine;

namespace GridMap
{
    /// <summary>
    /// The placing grid on a wall: length cells along the wall by width cells up it, in the
    /// grid's x-y plane. selectedCoordinate.x is along the wall and .y the height.
    /// </summary>
    public class SelectableWallGridMesh : DynamicGridMesh
    {
        /// <summary>
        /// Local middle of cell (0, 0).
        /// </summary>
        public Vector3 startPosition
        {
            get { return LocalPoint(0.5f, 0.5f, 0); }
        }

        protected override Vector3 LocalPoint(float column, float row, int level)
        {
            return new Vector3((column - length * 0.5f) * size, (row - width * 0.5f) * size, 0);
        }

        protected override float RowOf(Vector3 localPoint) { return localPoint.y; }

        protected override int Row(IntVector3 c) { return c.y; }

        protected override IntVector3 Coordinate(int column, int row)
        {
            return new IntVector3(column, row, 0);
        }

        public void Initialize(int blockCount = 1)
        {
            if (GetComponent<MeshRenderer>() == null) gameObject.AddComponent<MeshRenderer>();
            if (GetComponent<MeshFilter>() == null) gameObject.AddComponent<MeshFilter>();
            CreateCells(new Vector3(length * size, width * size, 0.01f));
        }

        /// <summary>
        /// Opens or closes cell (x, y) for placing, e.g. where a window is.
        /// </summary>
        public void SetForbidCell(bool available, int x, int y)
        {
            GridCell cell = GetCell(x, y);
            if (cell != null) cell.available = available;
            SetDirty();
        }

        protected override void Rebuild()
        {
            BuildMesh(GetComponent<MeshFilter>(), 0, 0, length, width);
        }
    }
}
