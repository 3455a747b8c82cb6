/*
 * Replays server-sent MoveToData items on a remote actor. MoveTo either teleports and drops the
 * queue, runs the item at once when idle, or queues it. DoMove either starts a walk toward a
 * position or, for items without one, fires bullets, changes statuses and may wait before taking
 * the next item. LateUpdate steps toward the target and, on arrival, chains to the next queued
 * item or stops and applies the item's statuses.
 */
using UnityEngine;
using System.Collections;
using Proto.GameModel;
using GameModel.Data;
using System.Collections.Generic;

namespace GameModel.Control
{
	public class RemoteMove : MoveBase
	{
		/// <summary>
		/// Items that arrived while a walk or a wait was still in progress.
		/// </summary>
		public Queue<MoveToData> targetDatas = new Queue<MoveToData>();


		/// <summary>
		/// 最后的坐标变化
		/// </summary>
		private Vector3 targetPosition;
		/// <summary>
		/// 到达目标的数据 用于调整方向, 角色等待
		/// </summary>
		private MoveToData targetData;

		public bool arriveTarget = true;

		private bool waiting = false;

		private Vector3 relativeVector;
		private Vector3 delta;

			

		public override float FinalSpeed {
			get {
				float baseSpeed = MoveSpeed + extraSpeed;
				if(targetDatas.Count > 1)
				{
					// The speed grows with the backlog; for example, base 4, 0.5 s between the
					// last two position starts and 3 queued items give 4*(1+1.5)=10, doubled when
					// flying. With at most one queued item, the speed is 0.9 of the base.
					return baseSpeed * (1 + deltaTime * targetDatas.Count) * (actor.ActionStatus==ActionStatus.Fly?2:1);					
				}
				else
				{
					return baseSpeed * 0.9f * (actor.ActionStatus==ActionStatus.Fly?2:1);
				}
			}
		}

		protected override bool IsJumping{
			get{
				return 
					(actor.MoveStatus == MoveStatus.JumpUp) || 
						(actor.MoveStatus == MoveStatus.JumpDown) || 
						(actor.MoveStatus == MoveStatus.JumpLeft) || 
						(actor.MoveStatus == MoveStatus.JumpRight) ;
			}
		}
		float last = 0;
		float deltaTime = 0;

		public override void Awake ()
		{
			base.Awake ();
			last = Time.timeSinceLevelLoad;
		}

		public override void LateUpdate ()
		{
			if(!arriveTarget && !waiting)  
			{
				relativeVector = targetPosition - Transform.position;
				delta = relativeVector.normalized * FinalSpeed * Time.deltaTime;
				// A step is taken only if it is nonzero and shorter than the remaining distance;
				// anything else counts as arrival.
				if(delta.sqrMagnitude < relativeVector.sqrMagnitude && delta != Vector3.zero )
				{
					Transform.position += delta;
				}
				else
				{
					if(targetDatas.Count > 0)
					{
						// The next walk starts without snapping to the old target, so motion stays
						// continuous.
						DoMove(targetDatas.Dequeue());
						Transform.position += delta;
					}
					else
					{		
						//到达后,就停在那里等下一段移动
						Transform.position = targetPosition;
						arriveTarget = true;
						// The item's statuses are applied only when a walk ends with the queue
						// empty.
						if(targetData!=null)
						{
							if(targetData.ActionStatusData != null)
							{
								actor.ChangeActionStatus(targetData.ActionStatusData);
							}
							if(targetData.MoveStatusData!=null)
							{
								actor.ChangeMoveStatus(targetData.MoveStatusData);
							}
						}
					}
				}
			}
		}

		public override void MoveTo(MoveToData mtd)
		{
            // A teleport discards every queued item, and this item's status fields are not
            // applied.
            if (mtd.Vector3 != null && mtd.Immediately)
            {
                arriveTarget = true;
                this.Transform.position = mtd.Vector3.FromProtoData();
                targetDatas.Clear();
            }
            else
			{
				if(arriveTarget && !waiting)
				{
					DoMove(mtd);
				}
				else
				{
					targetDatas.Enqueue(mtd);
				}
			}
		}

		/// <summary>
		/// 移动到制定位置
		/// </summary>
		/// <param name="mtd">Mtd.</param>
		void DoMove(MoveToData mtd)
		{
			if(mtd.Vector3 != null)
			{

				var dest = mtd.Vector3.FromProtoData();
				if(!IsJumping)
				{				
                    Vector3 lookat = new Vector3(dest.x, Transform.position.y, dest.z);
					Transform.LookAt(lookat);
				}
				targetPosition = dest;
				targetData = mtd;
				arriveTarget = false;
				// Seconds between consecutive position starts, used by FinalSpeed.
				deltaTime = Time.timeSinceLevelLoad - last;
				last = Time.timeSinceLevelLoad;
			}
			else
			{
				if(mtd.FireAttackData != null)
				{
					foreach(var bd in mtd.FireAttackData.Bullets)
					{
						// Only bullets with TargetID 0 create a CollideBullet.
						if(bd.TargetID == 0)
						{
							new CollideBullet().Intialize((uint) bd.Type, bd.StartPosition.FromProtoData(), bd.Direction.FromProtoData(), (int)bd.Range);
						}
					}
				}
				if (mtd.ActionStatusData != null) {
					// The status before the change is captured so CheckActionTarget receives the
					// old data.
					ActionStatusData data = actor.Data.ActionStatusData;
					actor.ChangeActionStatus(mtd.ActionStatusData);
					//特殊情况, 吹枪的时候,数据不为空,但状态确实变了
					if(data != null)
					{
						actor.CheckActionTarget(data, true);
					}
				}
				if(mtd.MoveStatusData!=null)
				{
					actor.ChangeMoveStatus(mtd.MoveStatusData);
				}
				if(mtd.WaitSeconds>0)
				{
					waiting = true;
					// While waiting, LateUpdate and MoveTo hold off; EndWait clears the flag and
					// continues the queue.
					TimerBehaviour.AddBehaviour(null, 0, mtd.WaitSeconds, EndWait);
				}
				else
				{
					CheckNext();
				}
			}
		}

		private void EndWait()
		{
			waiting = false;
			CheckNext();
		}

		void CheckNext()
		{
			// Consecutive items without a position run in one call chain until a position item or
			// a wait is reached.
			if(targetDatas.Count > 0)
			{
				DoMove(targetDatas.Dequeue());
			}
		}
	}


}
