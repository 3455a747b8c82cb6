/*
 * Base class for the locally controlled player. It changes its own move and action status and
 * sends each change to the scene service through CommandHandle. Position reports go out at most
 * once per 0.1 s unless forced. The _fly flag picks the Fly, FlyIdle and FlyRun variants over
 * Move, Idle and Run. ChangeActionStatus sets lastActionStatusChanged, and this lets the next
 * ChangeMoveStatus go through even when the move status has not changed. Initialze creates and
 * then initializes the action control after base initialization.
 */
using Proto;
using Proto.GameModel;
using UnityEngine;
using GameModel;
using GameModel.Data;
using System;

namespace GameModel.Control
{
    /// <summary>
    /// 本地角色需要实现与外界交互的方法
    /// </summary>
    public abstract class LocalActor : ActorBase
    {
        /// <summary>
        /// 时间上一次发送
        /// </summary>
        private float lastSend = Time.realtimeSinceStartup;
        /// <summary>
        /// 上一次发送移动的信息
        /// </summary>	
        private MoveToData md = new MoveToData() { Vector3 = new Vector3Data() };

        /// <summary>
        /// 上一次移动状态
        /// 给自己的Buff使用过后会进入特殊的移动状态，例如被眩晕。当眩晕状态改变可以让角色回到之前的移动状态而不是回到idle状态
        /// 额，但是也会出现一些问题 有可能当上一次覆盖idle状态过了一点时候，又把上一次移动状态改成了idle
        /// </summary>
        /// <value>The last move status.</value>
        protected MoveStatus lastMoveStatus = MoveStatus.Idle;

        /// <summary>
        /// 是否改变了行为状态
        /// </summary>
        private bool lastActionStatusChanged = false;

        public System.Action OnAvatarInitialized;

        /// <summary>
        /// Fly mode flag. It starts false and is changed only by SwichFly, which returns early when
        /// the value is unchanged.
        /// </summary>
        private bool _fly;

        /// <summary>
        /// Puts the object and all its children on the "player" layer. If fly mode is already on in
        /// DataManager, SwichFly(true) switches the actor into it, because _fly is still false at
        /// this point.
        /// </summary>
        public LocalActor(GameObject go, SceneActorData sd, SceneBase _scene)
			: base(go, sd, _scene)
        {
            GameHelp.ChangeLayersRecursively(go.transform, LayerMask.NameToLayer("player"));
            if (GameModel.Data.DataManager.Fly)
            {
                SwichFly(GameModel.Data.DataManager.Fly);
            }
        }
        /// <summary>
        /// This is a direct cast, so it throws if actionControl is not a LocalAction.
        /// </summary>
        public LocalAction LocalAction{ get {
				return (LocalAction)actionControl;
		}
		}
		
		/// <summary>
		/// The action control is created only after base initialization and must exist before it is
		/// initialized.
		/// </summary>
		public override void Initialze ()
		{
			base.Initialze ();
			// 1. 创建前端控制器
			CreateActionControl ();

			// 2. 角色初始化行为控制器
			InitializeActionControl ();
		}
		

		
		public override void CreateAvatar(GameObject g){
            avatar = new PlayerAvatar(g);
			GameHelp.ChangeLayersRecursively(g.transform,LayerMask.NameToLayer("player"));
        }
		

		public LocalMove LocalMove{ get {
				return (LocalMove)MoveControl;
		}
		}

		/// <summary>
		/// For example, turning fly on while in Run gives Fly plus FlyRun, and any other move
		/// status, such as Down, becomes FlyIdle. Turning fly off from FlyRun gives Move plus Run,
		/// and anything else becomes Idle.
		/// </summary>
		public void SwichFly(bool fly)
		{
			if(_fly == fly)
				return;
			_fly = fly;
			if(fly)
			{
				ChangeActionStatus(ActionStatus.Fly,ActionTargetCategory.None,0,0,0,"");
				if(MoveStatus == MoveStatus.Run)
				{
					ChangeMoveStatus(MoveStatus.FlyRun,0);
				}
				else{
					ChangeMoveStatus(MoveStatus.FlyIdle,0);
				}
			}
			else{
				ChangeActionStatus(ActionStatus.Move,ActionTargetCategory.None,0,0,0,"");
				if(MoveStatus == MoveStatus.FlyRun)
				{
					ChangeMoveStatus(MoveStatus.Run,0);
				}
				else{
					ChangeMoveStatus(MoveStatus.Idle,0);
				}
			}
		}

        /// <summary>
        /// Unlike SwichFly, this always drops to the idle variant, whatever the current move status
        /// is.
        /// </summary>
        public void ResetAction()
        {
            if (_fly)
            {
                ChangeActionStatus(ActionStatus.Fly, ActionTargetCategory.None, 0, 0, 0, "");
                ChangeMoveStatus(MoveStatus.FlyIdle, 0);
            }
            else
            {
                ChangeActionStatus(ActionStatus.Move, ActionTargetCategory.None, 0, 0, 0, "");
                ChangeMoveStatus(MoveStatus.Idle, 0);
            }
        }

        public override void StartMove()
        {
            base.StartMove();
            // When the current status does not allow movement, the base action status (Fly or
            // Move) is restored first. The ChangeActionStatus call also sets
            // lastActionStatusChanged, so the run status below is applied even if it equals the
            // current one.
            if (!IsCanMoveStatus)
            {
                if (_fly)
                {
                    ChangeActionStatus(ActionStatus.Fly, ActionTargetCategory.None, 0, 0, 0, "");
                }
                else
                {
                    ChangeActionStatus(ActionStatus.Move, ActionTargetCategory.None, 0, 0, 0, "");
                }
            }

            if (_fly)
            {
                ChangeMoveStatus(MoveStatus.FlyRun, 0);
            }
            else
            {
                ChangeMoveStatus(MoveStatus.Run, 0);
            }
        }

        public override void StopMove()
        {
 	        base.StopMove();
            if (_fly)
            {
                ChangeMoveStatus(MoveStatus.FlyIdle, 0);
            }
            else
            {
                ChangeMoveStatus(MoveStatus.Idle, 0);
            }
            // Stopping marks the current scene as able to act again.
            SceneManager.CurrentScene.isCanDo = true;
        }

        public override void SetRotation(Quaternion q)
        {
            if (moveControl != null)
            {
                // With no move control yet, the rotation is written straight into the actor's
                // data.
                moveControl.SetRotation(q);
            }
            else
                Data.Transform.Rotation = q.ToProtoData();
        }

        /// <summary>
        /// For example, if lastSend is 10.00, a call at 10.05 is dropped and a call at 10.12 is
        /// sent. md is reused across sends rather than reallocated. Immediately mirrors
        /// ignoreInterval.
        /// </summary>
        protected override void ReportPosition(Vector3 v, bool ignoreInterval)
        {
            base.ReportPosition(v, ignoreInterval);
            //判断如果0.1秒没有发送位置就发送 没有做插值运算
            float interval = Time.realtimeSinceStartup - lastSend;
            if (ignoreInterval || interval > 0.1f)
            {
                md.Id = Data.Id;
                md.Vector3.X = v.x;
                md.Vector3.Y = v.y;
                md.Vector3.Z = v.z;
                md.Immediately = ignoreInterval;

                CommandHandle.SendToSceneService(SceneServiceMethod.MoveTo, md);

                // Updated only when a message is actually sent, so dropped calls do not push the
                // next send later.
                lastSend = Time.realtimeSinceStartup;
            }
        }

        private Quaternion _lastRotate;
        /// <summary>
        /// Unlike position, rotation is sent on every call with no time limit.
        /// </summary>
        protected override void ReportRotate(Quaternion q)
        {
            base.ReportRotate(q);
            CommandHandle.SendToSceneService(SceneServiceMethod.RotateTo, new IDQuaternionData() { Id = Data.Id, Quaternion = q.ToProtoData() });
            _lastRotate = q;
        }

        /// <summary>
        /// 改变移动状态
        /// </summary>
        /// <param name="_status">Status.</param>
        public void ChangeMoveStatus(MoveStatus _status, float time)
        {
            //发送改变移动状态 防止第1帧和给自己加Buff不停覆盖
            if (!lastActionStatusChanged)
            {
               // For example, Idle to Idle is ignored normally. Right after a ChangeActionStatus,
               // the same Idle to Idle change is applied and reported again.
               if(_status == MoveStatusData.Status)
                    return;
            }

            // The old status is kept so that ReturnToLastMoveStatus can restore it.
            lastMoveStatus = MoveStatusData.Status;
            MoveStatusData.Status = _status;
            MoveStatusData.Time = time;

            //动作的改变
            ChangeMoveStatus(MoveStatusData);

            // 发送修改行为状态
            ReportMoveStatusChange(MoveStatusData);

            // Clearing the flag means only the first move change after an action change skips the
            // duplicate check.
            lastActionStatusChanged = false;
        }

        public void Down(float seconds)
        {
            // lastMoveStatus is overwritten after the change. ReturnToLastMoveStatus therefore
            // goes to Run or FlyRun, not to the status that was active before Down.
            ChangeMoveStatus(MoveStatus.Down, seconds);
            if (ActionStatus == ActionStatus.Fly)
                lastMoveStatus = MoveStatus.FlyRun;
            else
                lastMoveStatus = MoveStatus.Run;
        }

        public void ReturnToLastMoveStatus()
        {
            ChangeMoveStatus(lastMoveStatus, 0);
        }

		/// <summary>
		/// A targetID of 0 always applies. Otherwise the change applies only when FindObject
		/// returns the object and the target slot's userID is the current player or 0. If the
		/// object is not found, nothing changes and nothing is sent.
		/// </summary>
		public void ChangeActionStatus (ActionStatus _status, ActionTargetCategory targetCategory, long targetID = 0, int targetIndex = 0, float time = 0.0f, string animationName = "")
		{
            //如果有目标并且是场景对象就如果以前有交互的就得先是这交互的或者没有交互的才可以 把状态改回去
            //目标为0的是T对话等的，直接改
            SceneObject interactionSceneObject = null;
            if(targetID!=0)
            {
                interactionSceneObject = currentScene.FindObject(targetID);
            }

            if (targetID == 0 || (interactionSceneObject != null && (interactionSceneObject.InteractionWraps[targetIndex].userID == currentScene.CurrentPlayer.ID || //相同
			    interactionSceneObject.InteractionWraps[targetIndex].userID == 0 ))) // 没有玩家
            {

                //发送让别人,甚至是自己知道，只改变本地状态影响不到Data状态啊。
                ActionStatusData asd = new ActionStatusData();
                asd.Status = _status;
                asd.Time = time;
                asd.TargetCategory = targetCategory;
			    asd.TargetID = targetID;
                asd.TargetIndex = targetIndex;
			    asd.AnimationName = animationName;

                // The previous status is captured before the local change, so CheckActionTarget
                // sees the status being left.
                ActionStatusData lastActionStatusData = Data.ActionStatusData;
                //改本地状态
                ChangeActionStatus(asd);
                //发送状态请求改变场景模型之间的关系 仅有坐下等状态
                CheckActionTarget(lastActionStatusData, false);

                // 发送修改行为状态
                ReportActionStatusChange(asd);
                // Lets the next ChangeMoveStatus bypass its duplicate check.
                lastActionStatusChanged = true;
            }
		}
		#region 往SceneService发送
		// 往SceneService上传移动状态
		protected void ReportMoveStatusChange(MoveStatusData msd){
			// Wraps the status with this actor's Id before sending it to the scene service.
			IDMoveStatusData data = new IDMoveStatusData ();
			data.Id = Data.Id;
			data.StatusData = msd;
			
			CommandHandle.SendToSceneService (SceneServiceMethod.ChangeMoveStatus, data);
		}
		
		// 往SceneService上传行为状态
		protected void ReportActionStatusChange(ActionStatusData asd){
			// Same wrapping as ReportMoveStatusChange, but sent to the ChangeActionStatus method.
			IDActionStatusData data = new IDActionStatusData ();
			data.Id = Data.Id;
			data.StatusData = asd;
			
			CommandHandle.SendToSceneService (SceneServiceMethod.ChangeActionStatus, data);
		}

        public override void BeenDamage(int damage, int finalValue)
        {
            base.BeenDamage(damage,finalValue);
            // Any HP at or below zero after base processing shows the death message and plays the
            // avatar's death.
            if (Data.HP <= 0)
            {
                PanelManager.FightMainPanel.ShowDeadMessage();
                Avatar.Dead();
            }
        }


        #endregion

        /// <summary>
        /// Adds a timed effect using the "IgnoreObstacle" prefab. The first callback turns
        /// IsIgnoreObstacle on. The second turns it off only if LocalMove is not null.
        /// </summary>
        protected void IgnoreObstacle(float time){
            AddEffect(new GameModel.Control.Effects.TimeEffect(), new Proto.GameModel.EffectStatusData() { Seconds = time, PrefabBundle = "effects/baseeffects", Prefab = "IgnoreObstacle" }, () =>
            {
                //如果为空异步显示出问题！！！
                LocalMove.IsIgnoreObstacle = true;
            }, () =>
            {
                //感觉这样还不能防止异步问题 如果继续添加Buff还是会发生上面类似的情况
                if (this != null && LocalMove != null)
                    LocalMove.IsIgnoreObstacle = false;
            });
            //忽略障碍的特效
        }

        protected void ReportEffectChange(EffectStatusData esd)
        {
            // Sent through CommandHandle.Send to ServiceMethod, not to the scene service like the
            // other reports.
            CommandHandle.Send(ServiceMethod.BeginEffect, esd);
        }

        #region Avatar模型属性
        public override void AnimEnd(string name)
        {
            base.AnimEnd(name);
            // When any animation finishes, the action status returns to Move, or to Fly while flying.
            ChangeActionStatus(_fly ? ActionStatus.Fly : ActionStatus.Move, ActionTargetCategory.None, 0, 0, 0, "");
        }
        #endregion

        public override void ResetSceneObjectInteraction(GameModel.Data.SceneObject so)
        {
 	        base.ResetSceneObjectInteraction(so);
            // After the base reset, the object is asked to play its "Default" status animation.
            so.RequetChangeStatusAnimation("Default");
        }
    }
}
