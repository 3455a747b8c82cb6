/*
 * Wraps an existing wall GameObject as a placeable scene object with empty data, takes its size
 * from the parent's box collider, and toggles its visibility, collider and selection grid.
 */
using GameModel.Control;
using UnityEngine;

namespace GameModel.Data
{
    public class WallObject : GroundPlaceObject
    {
        /// <summary>
        /// 墙梯的碰撞点
        /// </summary>
        public GridMap.SelectableWallGridMesh Grid { get; set; }

        public WallObject(SceneBase _scene, GameObject go)
            : base(_scene, new Proto.GameModel.SceneObjectData())
        {
            TypeData = new Proto.GameModel.SceneObjectTypeData();
            RendererObject = go;

            // Root is the renderer's parent; without a BoxCollider there, the sizes stay 0.
            Root = RendererObject.transform.parent;
            BoxCollider boxcollider = Root.GetComponent<BoxCollider>();
            if (boxcollider != null)
            {
                SizeX = boxcollider.size.x;
                SizeY = boxcollider.size.y;
                SizeZ = boxcollider.size.z;
            }
        }

        public GroundBlockWall groundBlockWall { get; set; }

        /// <summary>
        ///  大小x
        /// </summary>
        public float SizeX { get; set; }
        /// <summary>
        /// 大小y
        /// </summary>
        public float SizeY { get; set; }

        /// <summary>
        /// 大小z
        /// </summary>
        public float SizeZ { get; set; }

        /// <summary>
        /// 墙半X
        /// </summary>
        public float HalfSizeX { get { return SizeX * 0.5f; } }

        /// <summary>
        /// For example, a collider of size (2, 3, 0.2) gives HalfSizeX 1 and HalfSizeZ 0.1.
        /// </summary>
        public float HalfSizeZ { get { return SizeZ * 0.5f; } }

        public void Show()
        {
            Root.gameObject.SetActive(true);
        }

        public void BoxColiderShow()
        {
            // The search includes Root, so Root's own BoxCollider is found before any child's.
            Root.gameObject.GetComponentInChildren<BoxCollider>().enabled = true;
            // The mesh child is hidden only when the renderer object carries ColiderData and has a
            // MeshFilter.
            if (RendererObject.gameObject.GetComponent<ColiderData>()!=null&&RendererObject.gameObject.GetComponentInChildren<MeshFilter>() != null)
            {
                RendererObject.gameObject.GetComponentInChildren<MeshFilter>().gameObject.SetActive(false);
            }
        }

        public void Hide()
        {
            Root.gameObject.SetActive(false);
            HideGrid();
        }

        public void BoxColiderHide()
        {
            Root.gameObject.GetComponentInChildren<BoxCollider>().enabled = false;
            HideGrid();
        }

        public void ShowGrid()
        {
            // The grid is shown only while the wall itself is active.
            if (Root.gameObject.activeSelf)
            {
                Grid.gameObject.SetActive(true);
            }
        }

        public void HideGrid()
        {
            Grid.gameObject.SetActive(false);
            // Hiding the grid also marks its space as available.
            Grid.spaceAvailable = true;
        }
    }
}
