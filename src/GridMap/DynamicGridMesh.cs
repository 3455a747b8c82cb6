using System.Collections.Generic;
using UnityEngine;

namespace GridMap
{
    /// <summary>
    /// A grid of cells drawn as a mesh, with a selection box that follows the pointer (or, while
    /// WeiTiaoFlag is set, the Up/Down/Left/Right moves) and carries the object being placed.
    /// Cells are numbered by column along local x and row along the second axis; the grid is
    /// centred on its transform.
    /// </summary>
    public abstract class DynamicGridMesh : MonoBehaviour
    {
        public Camera currentCamera;
        public int layerMask;
        public float size = 1;
        public int length;
        public int width;
        public bool WeiTiaoFlag;
        public bool moveable = true;
        public bool spaceAvailable = true;
        public bool lastHit;
        public IntVector3 selectedCoordinate;

        protected Array2<GridCell> cells;
        protected int selectLength = 1;
        protected int selectWidth = 1;
        private GameObject locationChild;
        private Vector3 locationOffset;
        private Collider selectCollider;
        private bool dirty;

        /// <summary>
        /// Local point of (column, row), level being the box whose top it stands on.
        /// </summary>
        protected abstract Vector3 LocalPoint(float column, float row, int level);

        protected abstract float RowOf(Vector3 localPoint);

        protected abstract int Row(IntVector3 c);

        protected abstract IntVector3 Coordinate(int column, int row);

        protected abstract void Rebuild();

        public void SetSelectSize(int _length, int _width)
        {
            selectLength = _length;
            selectWidth = _width;
        }

        public GridCell GetCell(int x, int z)
        {
            if (cells == null || x < 0 || z < 0 || x >= length || z >= width) return null;
            return cells[x, z];
        }

        /// <summary>
        /// Makes the cells and the collider the pointer ray picks the selection with.
        /// </summary>
        protected void CreateCells(Vector3 colliderSize)
        {
            cells = new Array2<GridCell>(length, width);
            for (int c = 0; c < length; c++)
            {
                for (int r = 0; r < width; r++)
                {
                    cells[c, r] = new GridCell(c, r, LocalPoint(c + 0.5f, r + 0.5f, -1), size);
                }
            }
            GameObject go = new GameObject("selectCollider");
            go.transform.SetParent(transform, false);
            // The collider sits on the layer the selection ray is cast against.
            int layer = 0;
            while (layer < 31 && (layerMask & (1 << layer)) == 0) layer++;
            go.layer = layer;
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = colliderSize;
            selectCollider = box;
            SetDirty();
        }

        public void SetCanMeshCombine(bool canCombine, int x, int z)
        {
            GridCell cell = GetCell(x, z);
            if (cell != null) cell.canMeshCombine = canCombine;
        }

        /// <summary>
        /// The mesh is rebuilt on the next frame the grid is shown.
        /// </summary>
        public void SetDirty()
        {
            dirty = true;
        }

        protected void BuildMesh(MeshFilter filter, int column, int row, int columns, int rows)
        {
            List<Vector3> vertices = new List<Vector3>();
            List<int> triangles = new List<int>();
            for (int c = column; c < column + columns; c++)
            {
                for (int r = row; r < row + rows; r++)
                {
                    GridCell cell = GetCell(c, r);
                    if (cell == null || !cell.visible || !cell.available) continue;
                    int i = vertices.Count;
                    vertices.Add(LocalPoint(c, r, -1));
                    vertices.Add(LocalPoint(c, r + 1, -1));
                    vertices.Add(LocalPoint(c + 1, r + 1, -1));
                    vertices.Add(LocalPoint(c + 1, r, -1));
                    triangles.AddRange(new int[] { i, i + 1, i + 2, i + 2, i + 3, i });
                }
            }
            Mesh mesh = new Mesh();
            mesh.vertices = vertices.ToArray();
            mesh.triangles = triangles.ToArray();
            filter.sharedMesh = mesh;
        }

        void Update()
        {
            // While nudging, the grid last pointed at stays the selected one.
            if (WeiTiaoFlag || currentCamera == null || selectCollider == null) return;
            lastHit = false;
            RaycastHit hit;
            if (Physics.Raycast(currentCamera.ScreenPointToRay(Input.mousePosition), out hit, 1000f, layerMask) && hit.collider == selectCollider)
            {
                lastHit = true;
                // The pointer is kept in the middle of the selection box.
                Vector3 p = transform.InverseTransformPoint(hit.point);
                int column = Mathf.FloorToInt((p.x + length * size * 0.5f) / size - (selectLength - 1) * 0.5f);
                int row = Mathf.FloorToInt((RowOf(p) + width * size * 0.5f) / size - (selectWidth - 1) * 0.5f);
                SetSelectedCoordinate(Coordinate(column, row));
            }
        }

        void OnDisable()
        {
            lastHit = false;
        }

        void LateUpdate()
        {
            if (dirty)
            {
                dirty = false;
                Rebuild();
            }
        }

        public void SetSelectedCoordinate(IntVector3 c)
        {
            selectedCoordinate = c;
            if (locationChild != null)
            {
                Vector3 center = LocalPoint(c.x + selectLength * 0.5f, Row(c) + selectWidth * 0.5f, c.y);
                locationChild.transform.position = transform.TransformPoint(center + locationOffset);
            }
        }

        /// <summary>
        /// Whether the selection box lies on cells that can take an object now.
        /// </summary>
        public bool selectedAvailable
        {
            get { return CheckSelected(); }
        }

        protected virtual bool CheckSelected()
        {
            if (!moveable) return false;
            for (int i = 0; i < selectLength; i++)
            {
                for (int j = 0; j < selectWidth; j++)
                {
                    GridCell cell = GetCell(selectedCoordinate.x + i, Row(selectedCoordinate) + j);
                    if (cell == null || !CanSelect(cell)) return false;
                }
            }
            return true;
        }

        protected virtual bool CanSelect(GridCell cell)
        {
            return cell.available;
        }

        public void UpMove() { Move(0, 1); }

        public void DownMove() { Move(0, -1); }

        public void LeftMove() { Move(-1, 0); }

        public void RightMove() { Move(1, 0); }

        private void Move(int columns, int rows)
        {
            SetSelectedCoordinate(Coordinate(selectedCoordinate.x + columns, Row(selectedCoordinate) + rows));
        }

        /// <summary>
        /// The object is carried at the selection, offset from it. Without keepRotation it is turned
        /// to the grid's facing.
        /// </summary>
        public void AddLocationChild(GameObject go, Vector3 offset, bool keepRotation = false)
        {
            locationChild = go;
            locationOffset = offset;
            if (!keepRotation) go.transform.rotation = transform.rotation;
            SetSelectedCoordinate(selectedCoordinate);
        }

        /// <summary>
        /// Turns the carried object by count quarter turns.
        /// </summary>
        public void RotateLocationObject(int count)
        {
            if (locationChild != null)
            {
                locationChild.transform.rotation = transform.rotation * Quaternion.Euler(0, count * 90, 0);
            }
        }

        public void ResetLocationObjectRotate()
        {
            RotateLocationObject(0);
        }

        /// <summary>
        /// Destroys the carried preview object.
        /// </summary>
        public void DeleteTempObject()
        {
            if (locationChild != null)
            {
                Destroy(locationChild);
                locationChild = null;
            }
        }
    }
}
