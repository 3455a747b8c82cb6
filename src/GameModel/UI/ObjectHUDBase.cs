/*
 * Name HUD for scene objects. Initialize writes the object type's name (empty when it is null),
 * sizes the label after layout, reparents the HUD to the shared 3D UI root and places it once at
 * the object's root position. From then on, Update only checks whether the HUD should be disposed.
 */
using GameModel.Data;
using System;
using UnityEngine;
using TMPro;

namespace GameModel.UI
{
    /// <summary>
    /// 挂接于场景物体身上的HUD组件
    /// </summary>
    public abstract class ObjectHUDBase : HUDBase
    {
        private SceneObject _object;
        public SceneObject Object
        {
            get
            {
                return _object;
            }

            set
            {
                _object = value;
            }
        }

        public TextMeshProUGUI name;

        public override void Initialize()
        {
            name = GameObject.FindChildByName("name", true).GetComponent<TextMeshProUGUI>();

            name.text = Object.TypeData.Name ?? "";
            GameApplication.Instance.StartCoroutine(this.SetPreWidth(name));
            Transform.SetParent(GameMain.UI3DRoot.transform, false);
            // Placed only here, so the HUD does not follow the object if it moves later.
            Transform.position = Object.Root.position;
        }

        public override void Update()
        {
            base.Update();
            // Disposes the HUD when its transform or the object's root is gone.
            if (Transform == null || (Object.Root == null))
            {
                Dispose();
                return;
            }

        }
        public override void Dispose()
        {
            GameObject.Destroy(GameObject);
            base.Dispose();
        }
    }
}
