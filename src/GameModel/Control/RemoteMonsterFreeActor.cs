/*
 * Free-type monster, which differs from its base only by using a MonsterFightTopHUD as its
 * overhead HUD.
 */
using UnityEngine;
using Proto;
using Proto.GameModel;

namespace GameModel.Control
{
    /// <summary>
    /// Free类型怪物
    /// </summary>
    public class RemoteMonsterFreeActor : RemoteMonsterActor
    {
        public RemoteMonsterFreeActor(GameObject go, SceneActorData sd, SceneBase _scene)
			:base(go,sd,_scene)
        {
        }
        
        #region HUD
        /// <summary>
        /// The HUD component is added to the given hudRoot, not to the actor's own object.
        /// </summary>
        protected override void CreateHUD(GameObject hudRoot){
			this.hud = BehaviourManager.AddGameCompoent<GameModel.UI.MonsterFightTopHUD>(hudRoot, new GameModel.UI.MonsterFightTopHUD());
        }
        #endregion
    }
}
