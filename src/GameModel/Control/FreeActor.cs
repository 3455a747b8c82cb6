/*
 * Sets up a free-camera player actor by giving it a FreeCamera, FreeMove and FreeAction controller
 * and a PlayerFightTopHUD. CreateCamera clones the scene's active object named "camera" if one
 * exists, otherwise it makes an empty object. InitializeCameraTransform reads the camera field, so
 * CreateCamera must run first.
 */
using UnityEngine;
using Proto;
using Proto.GameModel;

namespace GameModel.Control
{
    /// <summary>
    /// Free类型角色
    /// </summary>
    public class FreeActor : CameraFollowActor
    {
        public FreeActor(GameObject go, SceneActorData sd, SceneBase _scene)
			:base(go,sd,_scene)
        {
        }

        public override void CreateCamera()
        {
            // GameObject.Find returns only active objects. Because the template is deactivated at
            // the end of this method, a second call would find nothing and would fall back to an
            // empty "FreeCamera" object.
            GameObject g = GameObject.Find(@"camera");
            GameObject cameraG = null;
            if (g != null)
            {
                cameraG = GameObject.Instantiate(g) as GameObject;
                cameraG.name = "FreeCamera-Scene";
            }
            else
            {
                cameraG = new GameObject("FreeCamera");
            }


            camera = BehaviourManager.AddGameCompoent<FreeCamera>(cameraG, new FreeCamera());
            ((FreeCamera)camera).FocusOffsetY = 0.75f;
            // The template is hidden only after it has been cloned. This leaves the clone as the
            // only live scene camera.
            if (g != null)
                g.SetActive(false);
        }

        public override void InitializeCameraTransform()
        {
            // Sets a 45-degree vertical field of view. The position is 8 units along the actor's
            // forward vector, and the rotation is a fixed world rotation, not one relative to the
            // actor.
            camera.Camera.fieldOfView = 45;
            //初始化到角色人物后8米方式
            camera.SetTransform(Transform.position + Transform.forward * 8, Quaternion.Euler(45, 180, 0));
        }

        #region 行为控制器
        public override void CreateMoveControl()
        {
            // This local shadows the moveControl field. The next line stores it in the field.
            FreeMove moveControl = BehaviourManager.AddGameCompoent<FreeMove>(Transform.gameObject, new FreeMove());
            this.moveControl = moveControl;
        }

        public override void InitializeMoveControl()
        {
            base.InitializeMoveControl();
        }



        public override void CreateActionControl()
        {
            actionControl = BehaviourManager.AddGameCompoent<FreeAction>(Transform.gameObject, new FreeAction());
        }
        #endregion

        #region HUD
        protected override void CreateHUD(GameObject hudRoot)
        {
            this.hud = BehaviourManager.AddGameCompoent<GameModel.UI.PlayerFightTopHUD>(hudRoot, new GameModel.UI.PlayerFightTopHUD());
        }
        #endregion
    }
}
