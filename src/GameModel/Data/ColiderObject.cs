/*
 * Models a scene collider whose position and extent come from coliderData rather than from the
 * object's own data. It reports its position as the centre of the footprint in X and Z, scaled by
 * 0.4 from the scene start, and takes no part in map filling, clearing or moving.
 */
using GridMap;
using UnityEngine;
using Proto.GameModel;
using GameModel.Control;

namespace GameModel.Data
{
    /// <summary>
    /// 辅助组件(场景地板)数据模型 
    /// </summary> 
    class ColiderObject : SceneObject
    {
        public ColiderObject(SceneBase _scene, SceneObjectData sod) : base(_scene, sod) { }

        /// <summary>
        /// The constructor does not set this. Every position getter below dereferences it, so it
        /// must be assigned before any of them is read.
        /// </summary>
        public ColiderData coliderData { get; set; }

        public override bool IsColiderObject()
        {
            return true;
        }

        // The collider's cells come from coliderData; the scene marks them on the map itself
        // (SceneBase.InitializeSceneColider), and colliders are never moved.
        public override Vector3 LocalPosition
        {
            get
            {
                float g = 0.4f;
                // X and Z are centred on the footprint, while Y uses the bottom. For example,
                // SaveStartPositionX 10 and SaveLength 4 give (10 + 2) * 0.4 = 4.8 added to
                // StartPosition.x.
                return scene.StartPosition + new Vector3((coliderData.SaveStartPositionX + coliderData.SaveLength * 0.5f) * g,
                    coliderData.SaveStartPositionY * g, (coliderData.SaveStartPositionZ + coliderData.SaveWidth * 0.5f) * g);
            }
        }

        public override int EndZ
        {
            // For example, SaveStartPositionZ 5 and SaveWidth 3 give 8.
            get { return coliderData.SaveStartPositionZ + coliderData.SaveWidth; }
        }

        public override IntVector3 GetGlobalCoordinate(int x, int z)
        {
            // Y is always 0 here; the vertical start is reported separately by GlobalPosY.
            return new IntVector3(coliderData.SaveStartPositionX + x, 0, coliderData.SaveStartPositionZ + z);
        }

        public override int GlobalPosY
        {
            get { return coliderData.SaveStartPositionY; }
        }

        public override int Depth
        {
            get { return coliderData.SaveHeight; }
        }

        protected override MoveSceneObjectRequest GetMoveSceneObjectRequest()
        {
            return null;
        }

        public override bool FillMap(ISceneMap map)
        {
            // Returns false without touching the map; ClearMap below does the same.
            return false;
        }

        public override bool ClearMap(ISceneMap map)
        {
            return false;
        }

        public override void DoMove(SceneObjectData _data)
        {
        }
    }
}
