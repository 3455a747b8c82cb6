/*
 * An actor whose moves and actions come from server messages rather than local input. The
 * constructor puts its object on the player layer. CreateMoveControl and CreateActionControl
 * attach the remote behaviours. Moves and rotations go to the move control when it exists;
 * otherwise they are written into the actor's data. Status changes are wrapped in MoveToData so
 * RemoteMove runs them in order with the moves.
 */
using Proto.GameModel;
using GameModel.Data;
using UnityEngine;


namespace GameModel.Control
{
    /// <summary>
    /// 指的是需要等待服务器通知行为的角色
    /// 目前是: 怪物 自己的teammate
    /// </summary>
	public abstract class RemoteActor : ActorBase
	{
		public override CameraBase LookCamera {
			get {
				// Remote actors have no camera of their own and borrow the current player's.
				return currentScene.CurrentPlayer.LookCamera;
			}
		}

		public RemoteActor(GameObject go, SceneActorData sd, SceneBase _scene):base(go, sd, _scene)
		{
			go.layer = SceneManager.PlayerLayer;
		}


        public override void CreateMoveControl()
        {
            moveControl = (RemoteMove)BehaviourManager.AddGameCompoent(Transform.gameObject, new RemoteMove());
        }

        public override void CreateActionControl()
        {
            actionControl = (RemoteAction)BehaviourManager.AddGameCompoent(Transform.gameObject, new RemoteAction());
        }

        public override void MoveTo(MoveToData mtd)
		{
			if(moveControl != null)
			{
				moveControl.MoveTo(mtd);
			}
			else
			{
				// Without a move control, the position is only stored in the actor's data.
				Data.Transform.Position = mtd.Vector3;
			}
		}

		public override void SetRotation (Quaternion q)
		{
			if(moveControl != null)
			{
				moveControl.SetRotation(q);
			}
			else
			{
				Data.Transform.Rotation = q.ToProtoData();
			}
		}

		public override Color HUDNameColor {
			get {
				return Color.blue;
			}
		}

		public override void TryChangeActionStatus (ActionStatusData data)
		{
			MoveToData mtd = new MoveToData();
			mtd.ActionStatusData = data;

			((RemoteMove)MoveControl).MoveTo(mtd);
		}

		public override void TryChangeMoveStatus (MoveStatusData msd)
		{
			MoveToData mtd = new MoveToData();
			mtd.MoveStatusData = msd;

			((RemoteMove)MoveControl).MoveTo(mtd);
		}
	}
}
