/*
 * TPS-type monster. It takes its look camera from the current TPSScene, moves with a GridMoveTo
 * controller and shows a MonsterFightTopHUD.
 */
using UnityEngine;
using Proto;
using Proto.GameModel;

namespace GameModel.Control
{
    /// <summary>
    /// TPS类型怪物
    /// </summary>
    public class RemoteMonsterTPSActor : RemoteMonsterActor
    {
        public RemoteMonsterTPSActor(GameObject go, SceneActorData sd, SceneBase _scene)
			:base(go,sd,_scene)
        {}

        public override CameraBase LookCamera
        {
            get
            {
                // This cast throws if the current scene is not a TPSScene.
                return ((TPSScene)currentScene).camera;
            }
        }
        #region 行为控制器
        public override void CreateMoveControl()
        {
            // The mover is attached to the actor's own object.
            moveControl = BehaviourManager.AddGameCompoent<GridMoveTo>(Transform.gameObject, new GridMoveTo());
        }

        #endregion

        #region HUD
        protected override void CreateHUD(GameObject hudRoot)
        {
            this.hud = BehaviourManager.AddGameCompoent<GameModel.UI.MonsterFightTopHUD>(hudRoot, new GameModel.UI.MonsterFightTopHUD());
        }
        #endregion

    }
}
