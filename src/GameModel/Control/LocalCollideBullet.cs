/*
 * A straight-line bullet that reports hits. Start gives it a trigger sphere sized by the bullet
 * radius. Touching another living player sends a SkillHit for the owning skill to the scene
 * service.
 */
using System;
using Proto.GameModel;
using UnityEngine;

namespace GameModel.Control
{
    public class LocalCollideBullet : CollideBullet
    {
        public SkillFunctionBase SkillFunction { get; set; }

        public override void Start()
        {
            base.Start();
            ColliderHandle handle = GameObject.GetOrAddComponent<ColliderHandle>();
            SphereCollider collider = GameObject.GetOrAddComponent<SphereCollider>();
            collider.radius = Radius;
            collider.isTrigger = true;
            // Reassigned on each Start, so a reused pooled object reports for this bullet's skill.
            handle.OnColliderStart = ColliderTarget;
        }

        public override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// 碰到目标
        /// </summary>
        /// <param name="co"></param>
        private void ColliderTarget(Collider co)
        {
            //如果碰到目标，发送碰撞指令
            if (co.gameObject.layer == SceneManager.PlayerLayer)
            {
                // Objects without a DataWrap, or with no data in it, are ignored.
                DataWrap wrap = co.gameObject.GetComponent<DataWrap>();
                if (wrap != null && wrap.Data != null)
                {
                    ActorBase ab = wrap.Data as ActorBase;
                    if (ab.Data.HP > 0)
                    {
                        // The local player is never reported as its own target.
                        if (ab.ID != SceneManager.CurrentScene.CurrentPlayer.ID)
                        {
                            SkillHitData shd = new SkillHitData();
                            shd.SkillType = SkillFunction.Owner.Id;
                            shd.TargetIDs.Add(ab.ID);
                            CommandHandle.SendToSceneService(SceneServiceMethod.SkillHit, shd);
                        }
                    }
                }
            }
        }

        public override void Dispose()
        {
            // The handle is removed before pooling. The sphere collider stays and is resized on
            // reuse.
            ColliderHandle handle = GameObject.GetOrAddComponent<ColliderHandle>();
            UnityEngine.Object.Destroy(handle);
            base.Dispose();
        }
    }
}
