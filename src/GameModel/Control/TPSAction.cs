/*
 * Third-person action that walks the local actor over the scene's ground grid to a scene object's
 * interaction point, and plays named motions with an end callback. It relies on the actor moving
 * through GridFindWayMove and being in a TPSScene, since both private properties cast without
 * checks.
 */
using System;
using Proto.GameModel;
using UnityEngine;
using GameModel.Data;

namespace GameModel.Control
{
    public class TPSAction : LocalAction
    {
        public TPSAction()
            : base()
        {
        }

        public override void Update()
        {
            base.Update();
            CheckAction();
        }

        void CheckAction()
        {
        }
        private GridFindWayMove CurrentPlayerMoveControl
        {
            get
            {
                return (GridFindWayMove)actor.MoveControl;
            }
        }
        private TPSScene CurrentScene
        {
            get
            {
                return (TPSScene)actor.currentScene;
            }
        }

        public override void DoAction(string actionName, Action onActionEnd = null)
        {
            base.DoAction(actionName, onActionEnd);
            var length = actor.Avatar.GetAnimaClipLength(actionName);
            Debug.Log(actionName + ">>>>" + length);
            this.LocalActor.ChangeActionStatus(ActionStatus.DoMotion, ActionTargetCategory.None, 0, 0, 0, actionName);
            TimerBehaviour.AddBehaviour(null, 0, length, () =>
            {
                if (onActionEnd != null)
                    onActionEnd();
            });
        }

        public override void MoveToSceneObject(SceneObject target,UnityEngine.Vector3 clickPoint ,Action<SceneObject, InteractionWrap> onReached)
        {
            base.MoveToSceneObject(target, clickPoint , onReached);
            // Takes the point nearest to where the player clicked, not to the actor; with no
            // point, nothing happens and onReached is never called.
            var nearestPoint = target.GetNearestInteractionWrap(actor, clickPoint);
            if (nearestPoint != null)
            {
                var gridbox = CurrentPlayerMoveControl.CurrentGridBox;
                var targetgridboxs = target.GetAroundGridBoxes(nearestPoint.transform.position);
                //判断服务端获取的位置是否就在身边
                foreach (var tg in targetgridboxs)
                {
                    if (gridbox == tg)
                    {
                        // The actor already stands next to the point, so no path is needed.
                        onReached(target, nearestPoint);
                        return;
                    }
                }
                // Otherwise the first surrounding box with a non-empty path wins and onReached
                // runs on arrival; boxes are tried in the order GetAroundGridBoxes returns them.
                foreach (var tg in targetgridboxs)
                {
                    var paths = CurrentScene.GroundGrid.FindWay(gridbox, tg);
                    if (paths.Count > 0)
                    {
                        CurrentPlayerMoveControl.SetPath(paths, () => onReached(target, nearestPoint));
                        return;
                    }
                }
                // Reached only when no surrounding box has a path, so the player gets a message
                // and onReached is not called.
                GameApplication.Instance.ShowMessageBox("不能行走到该物体!");
            }
        }


        void ReachSceneObject()
        {
        }
    }
}
