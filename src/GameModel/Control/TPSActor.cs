/*
 * Local TPS player that moves by grid pathfinding, with GridFindWayMove tied to the scene's follow
 * camera, and acts through TPSAction. When it binds to a scene object, it picks a walkable grid
 * box near the interaction point. When it detaches, it puts the player back on that box, sends the
 * position at once, and requests a role change if the interaction changed equipment.
 */
using UnityEngine;
using Proto;
using Proto.GameModel;

namespace GameModel.Control
{
    /// <summary>
    /// TPS类型角色
    /// </summary>
    public class TPSActor : LocalActor
    {
        public TPSActor(GameObject go, SceneActorData sd, SceneBase _scene)
			:base(go,sd,_scene)
        {
        }

        public override CameraBase LookCamera
        {
            get
            {
                // This cast throws if the current scene is not a CameraFollowScene, and
                // CreateMoveControl depends on it.
                return ((CameraFollowScene)currentScene).camera;
            }
        }

        #region 行为控制器
        public override void CreateMoveControl()
        {
            GridFindWayMove moveControl =  BehaviourManager.AddGameCompoent<GridFindWayMove>(Transform.gameObject, new GridFindWayMove());
            // The camera is given to the mover before the mover is stored.
            moveControl.Camera = LookCamera;
            this.moveControl = moveControl;
        }
        
        public override void CreateActionControl()
        {
            actionControl = BehaviourManager.AddGameCompoent<TPSAction>(Transform.gameObject, new TPSAction());
        }
        #endregion

        #region HUD
        protected override void CreateHUD(GameObject hudRoot)
        {
            this.hud = BehaviourManager.AddGameCompoent<GameModel.UI.PlayerCommonTopHUD>(hudRoot, new GameModel.UI.PlayerCommonTopHUD());
        }
        #endregion

        public override void OnDoubleClick()
        {
            base.OnDoubleClick();
            // Only while idle and not performing a motion, each double click turns the player 90
            // degrees about Y and reports the new rotation at once.
            if ((MoveStatus == MoveStatus.Idle) && (ActionStatus.DoMotion != ActionStatus))
            {
                Transform.Rotate(new Vector3(0, 90, 0));
                ReportRotate(Transform.rotation);
            }
        }

        public override void BindingToSceneObject(Data.SceneObject so, bool resetPosition = true)
        {
            // The base call always gets true. resetPosition here only decides whether to replace
            // an existing grid box, and with false a box is set only when there is none yet.
            base.BindingToSceneObject(so, true);
            GridFindWayMove gridMoveControl = (GridFindWayMove)MoveControl;
            if (resetPosition || gridMoveControl.CurrentGridBox == null)
            {
                // Picks the walkable box nearest the interaction point at the current TargetIndex.
                // If there is no such box, the old box is kept.
                GridMap.GridBox box = so.GetNearestWalkableGridBox(so.InteractionWraps[ActionStatusData.TargetIndex].transform.position);
                if(box != null)
                    gridMoveControl.CurrentGridBox = box;
            }
            
        }

        public override void DetachFromObject()
        {
            base.DetachFromObject();
            
            if (MoveControl != null)
            {
                GridFindWayMove gridMoveControl = (GridFindWayMove)MoveControl;

                // When CurrentGridBox is set, the player is moved onto its top and the position
                // is sent with no rate limit.
                if (gridMoveControl.CurrentGridBox != null)
                    MoveAndReport(gridMoveControl.CurrentGridBox.TopPosition,true);
                // The flag is cleared before sending, so the role change request is sent once per
                // interaction.
                if(LocalAction.InteractionChangeEquip){
                    LocalAction.InteractionChangeEquip=false;
                    Proto.GameModel.ChangeInteractionRoleRequestData data=new Proto.GameModel.ChangeInteractionRoleRequestData();
                    data.Type=0;
                    CommandHandle.Send(ServiceMethod.ChangeInteractionRole, data);
                }
            }
        }

        
    }
}
