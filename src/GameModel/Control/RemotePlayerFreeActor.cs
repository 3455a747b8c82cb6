/*
 * Free-type remote player, which differs from its base only by using a PlayerFightTopHUD.
 */
using UnityEngine;
using Proto;
using Proto.GameModel;

namespace GameModel.Control
{
    /// <summary>
    /// Free类型角色
    /// </summary>
    public class RemotePlayerFreeActor : RemotePlayerActor
    {
        public RemotePlayerFreeActor(GameObject go, SceneActorData sd, SceneBase _scene)
			:base(go,sd,_scene)
        {
        }
        
        #region HUD
        protected override void CreateHUD(GameObject hudRoot){
			// The HUD component is added to the given hudRoot, not to the actor's own object.
			this.hud = BehaviourManager.AddGameCompoent<GameModel.UI.PlayerFightTopHUD>(hudRoot, new GameModel.UI.PlayerFightTopHUD());
        }
        #endregion
    }
}
