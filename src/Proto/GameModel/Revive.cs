/*
 * Skill function that sends a SkillHit request for this skill with the current player's ID as its
 * only target.
 */
using System.Json;
using Proto.GameModel;
using GameModel.Control;
using GameModel;

namespace Proto.GameModel
{
    public class Revive : SkillFunctionBase
    {
        public override void Start(LocalActor actor)
        {
            var ownerPlayer = SceneManager.CurrentScene.CurrentPlayer.ID;

            SkillHitData req = new SkillHitData();
            req.SkillType = Owner.Id;
            req.TargetIDs.Add(ownerPlayer);

            CommandHandle.SendToSceneService(SceneServiceMethod.SkillHit, req);
        }
    }
}
