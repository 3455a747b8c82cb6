/*
 * Grid path movement with an on-screen joystick. Awake loads the joystick prefab asynchronously
 * and pins it to the main panel, and joystick values are stored as X and Z input. MoveTo places
 * the actor directly at the received position, and Dispose removes the joystick object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GameModel.Control
{
    /// <summary>
    /// 自由网格运动
    /// </summary>
    public class FreeGridMove : GridFindWayMove
    {
        private Joystick joy = null;
        private float inputX = 0;
        private float inputZ = 0;

        public override void Awake()
        {
            base.Awake();
            Debug.Log(">>>>>>>enter!!!!!");
            ResourceLoader.Instance.LoadCloneAsyn("ui/commonpanel", "Joystick", (jg) =>
            {
                joy = jg.AddComponent<Joystick>();
                jg.transform.SetParent(PanelManager.MainPanel.transform, false);
                joy.JoystickGraphic =
                    jg.FindChildByName("Graphic", true).GetComponent<Image>().rectTransform;
                // Both calls anchor a 100 by 100 rect 100 units in from the left and bottom edges.
                joy.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 100, 100);
                joy.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 100, 100);
            });
        }

        public void OnJoyValueChange(Vector2 v)
        {
            inputX = v.x;
            inputZ = v.y;
        }

        /// <summary>
        /// 是否能够接受输入
        /// </summary>
        public bool AcceptInput
        {
            get
            {
                // Input is refused while the open panel masks the scene.
                if (PanelManager.CurrentPanel != null && PanelManager.CurrentPanel.MaskScene)
                {
                    return false;
                }

                return true;
            }
        }


        public override void MoveTo(Proto.GameModel.MoveToData mtd)
        {
            // Grid stepping is skipped here: the position is set at once.
            Transform.position = mtd.Vector3.FromProtoData();
        }

        public override void DrawGUI()
        {
            base.DrawGUI();
            GUI.color = Color.red;
        }

        public override void Dispose()
        {
            base.Dispose();

            // Still null if the asynchronous load has not completed.
            if (joy != null)
            {
                UnityEngine.Object.Destroy(joy.gameObject);
            }
        }
    }
}
