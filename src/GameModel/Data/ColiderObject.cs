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
        /// <summary>
        /// Flags scene floor objects as collider helpers through the IsColiderObject override.
        /// </summary>
        public ColiderObject(SceneBase _scene, SceneObjectData sod) : base(_scene, sod) { }

        public ColiderData coliderData { get; set; }

        public override bool IsColiderObject()
        {
            return true;
        }
    }
}
