/*
 * Skill function that fires one bullet from in front of the actor. Start builds a local collide
 * bullet and a matching BulletData with the same position, direction, type and range, then sends a
 * FireAttack request to the scene service. Bullet comes from the optional JSON key of that name,
 * and Range comes from SkillFunctionBase.
 */
using GameModel;
using GameModel.Control;
using Proto.GameModel;
using System;
using System.Json;
using UnityEngine;

namespace Proto.GameModel
{
    /// <summary>
    /// 发射子弹造成伤害
    /// </summary>
    public class FireAttack : SkillFunctionBase
    {
        /// <summary>
        /// 子弹
        /// </summary>
        public long Bullet { get; set; }

        public override void DeserializeObject(JsonObject jo)
        {
            base.DeserializeObject(jo);
            if (jo.ContainsKey("Bullet"))
            {
                Bullet = ((JsonPrimitive)jo["Bullet"]).ToInt64();
            }
        }

        public override void Start(LocalActor actor)
        {
            var targets = SceneManager.CurrentScene.FindActorInRange(RoleGroup.怪物, actor.Transform, Range);
            FireAttackRequest req = new FireAttackRequest();
            req.SkillType = Owner.Id;

            BulletData bullet = new BulletData();

            // The spawn point is 0.4 units along the actor's forward vector and 1 unit up. For
            // example, an actor at the origin facing +z fires from (0, 1, 0.4).
            Vector3 pos = actor.Transform.position + actor.Transform.forward * 0.4f + new Vector3(0, 1f, 0);

            LocalCollideBullet data = new LocalCollideBullet();

            data.Intialize(Bullet, pos, actor.Transform.forward,Range);
            data.SkillFunction = this;

            // The request repeats the values given to the local bullet, so both describe the same
            // shot.
            bullet.StartPosition = pos.ToProtoData();
            bullet.Direction = actor.Transform.forward.ToProtoData();
            bullet.Type = Bullet;
            bullet.Range = Range;

            req.Bullets.Add(bullet);
            CommandHandle.SendToSceneService(SceneServiceMethod.FireAttack, req);
        }
    }
}
