/*
 * Moves an actor along its grid path by a fixed step each frame and snaps it to each box on
 * arrival. Its position is reported to the scene service at most once every 0.1 seconds. Stepping
 * onto a box owned by a different scene object runs that object's enter-grid functions.
 */
using GridMap;
using Proto.GameModel;
using UnityEngine;
using SceneObject = GameModel.Data.SceneObject;

namespace GameModel.Control
{
    /// <summary>
    /// 网格寻路运动
    /// </summary>
    public class GridFindWayMove : GridAIBase
    {
        private SceneObject lastGridObject;
        private float lastSendTime = 0;

        public override float FinalSpeed
        {
            // Flying doubles the speed.
            get { return base.FinalSpeed * (actor.ActionStatus == ActionStatus.Fly? 2 :1); }
        }

        public override void Update()
        {
            if (!targetReached)
            {
                CheckMove();
            }
        }

        private void CheckMove()
        {
            if (!targetReached)
            {
                var oldDirection = TargetPosition - Transform.position;
                var oldNormlize = oldDirection.normalized;
                Transform.Translate(oldNormlize * Time.deltaTime * FinalSpeed, Space.World);
                var newDirection = TargetPosition - Transform.position;
                OnMoveTo(Transform.position);
                // If the step overshoots, the remaining direction flips and the normalized vectors
                // differ. The actor then snaps to the target and goes on to the next box.
                if (oldNormlize != newDirection.normalized || TargetPosition == Transform.position)
                {
                    Transform.position = TargetPosition;
                    TryNextSegmentTarget();
                }
            }
        }

        public void OnMoveTo(Vector3 p)
        {
            // At 60 frames a second, this sends about once every six or seven frames.
            if (Time.time - lastSendTime > 0.1f)
            {
                lastSendTime = Time.time;
                MoveToData mtd = new MoveToData();
                mtd.Id = actor.Data.Id;
                mtd.Vector3 = p.ToProtoData();
                mtd.Immediately = false;
                CommandHandle.SendToSceneService(SceneServiceMethod.MoveTo, mtd);
            }
        }

        /// <summary>
        /// 进入格子
        /// </summary>
        /// <param name="gb"></param>
        public override void OnEnterGrid(GridBox gb)
        {
            base.OnEnterGrid(gb);
            TPSScene s = (TPSScene) actor.currentScene;
            if (gb.Data != null)
            {
                SceneObject so = gb.Data as SceneObject;
                if (so != null && so.Data != null)
                {
                    // Walking across several boxes of one object triggers its functions only on
                    // the first box. Binding to an object counts as already being inside it.
                    if (lastGridObject == null || lastGridObject.ID != so.ID)
                    {
                        OnEnterObject(so);
                    }
                }
            }
            else
            {
                // An empty box clears the remembered object, so re-entering it triggers again. A
                // box whose data is not a scene object leaves it unchanged.
                OnLeaveObject();
            }
        }

        public void OnEnterObject(SceneObject so)
        {
            lastGridObject = so;
            var funcs = so.TypeData.GetFunctions(SceneObjectFunctionTrigger.进入网格);
            if (funcs != null)
            {
                foreach (var f in funcs)
                {
                    f.OnEnterSceneObject(LocalActor, so, Transform.position);
                }
            }
        }

        public override void BindingToSceneObject(SceneObject so)
        {
            base.BindingToSceneObject(so);
            lastGridObject = so;
        }

        public void OnLeaveObject()
        {
            if (lastGridObject != null)
            {
                lastGridObject = null;
            }
        }
    }
}
