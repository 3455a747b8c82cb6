/*
 * Skill function that hits every monster-group actor within Range of the actor. It puts their IDs
 * into a SkillHitData tagged with the skill type Id and sends it to the scene service, even when
 * no target is found.
 */
using GameModel.Control;
using System;
using System.Json;
using Proto.GameModel;
using GameModel;
using UnityEngine;
using GameModel.Data;

namespace Proto.GameModel
{
    /// <summary>
    /// 近战攻击
    /// </summary>
    public class MeleeAttack : SkillFunctionBase
    {
        public override void Start(LocalActor actor)
        {
            var targets = SceneManager.CurrentScene.FindActorInRange(RoleGroup.怪物, actor.Transform, Range);
            SkillHitData req = new SkillHitData();
            req.SkillType = Owner.Id;
            foreach (var t in targets)
            {
                req.TargetIDs.Add(t.ID);
            }
            CommandHandle.SendToSceneService(SceneServiceMethod.SkillHit, req);
        }
    }
}
