/*
 * Abstract base for character movement behaviours, holding the linked actor, its speeds, the
 * camera and a timed movement lock. FinalSpeed adds extraSpeed to the actor type's MoveSpeed, and
 * subclasses may override it. Update counts the lock down each frame. Subclasses must implement
 * MoveTo and IsJumping, while SetTransform applies position, rotation and scale from protocol
 * data.
 */
using GameModel.Data;
using Proto.GameModel;
using UnityEngine;
namespace GameModel.Control
{
    /// <summary>
    /// 角色的移动
    /// </summary>
    public abstract class MoveBase:BehaviourBase
    {
        /// <summary>
        /// 关联的角色
        /// </summary>
		public ActorBase actor;
        /// <summary>
        /// 角色自身速度,在行走和转弯,跳跃的时候用到
        /// </summary>
		protected float _moveSpeed;
		/// <summary>
		/// 额外速度,在RemoteMove以及 Slide的时候需要用到
		/// </summary>
		public float extraSpeed;

		public CameraBase Camera{ get; set; }

		public virtual float FinalSpeed{
			get{
				return MoveSpeed + extraSpeed;
			}
		}

		/// <summary>
		/// 角色身上的移动速度
		/// </summary>
		/// <value>The move speed.</value>
		public float MoveSpeed{
			get{
				// Needs actor to be assigned before it is read.
				return (float)actor.TypeData.MoveSpeed;
			}
		}

		protected abstract bool IsJumping{ get; }

		protected float JumpSpeed {
			get {
				return 1.5f;
			}
		}

		/// <summary>
		/// The z coordinate truncated toward zero, or 0 with no transform; z 12.7 gives 12 and z
		/// -0.5 gives 0.
		/// </summary>
		public int Distance {
			get {
				if (Transform == null) {
					return 0;
				}
				return (int)Transform.position.z;
			}
		}

		public override void Update ()
		{
			base.Update ();
			// The counter can end slightly below zero, which IsLocked treats as unlocked.
			if (lockMoveSeconds > 0) {
				lockMoveSeconds -= Time.deltaTime;
			}
		}

		public virtual void SetRotation(Quaternion v)
		{
			Transform.rotation = v;
		}

		public abstract void MoveTo (MoveToData data);

		public virtual void SetTransform(TransformData td)
		{
			Transform.position = (ProtoHelp.FromProtoData(td.Position));
			// Rotation and scale are set in local space, while position is set in world space.
			Transform.localRotation = (ProtoHelp.FromProtoData (td.Rotation));
			Transform.localScale = ProtoHelp.FromProtoData (td.Scale);
		}
		protected float lockMoveSeconds = 0;
		public bool IsLocked
		{
			get{ return lockMoveSeconds > 0; }
		}

		public virtual void Lock(float seconds)
		{
			lockMoveSeconds = seconds;
		}

		public virtual void BindingToSceneObject(SceneObject so)
		{		}
	}
}
