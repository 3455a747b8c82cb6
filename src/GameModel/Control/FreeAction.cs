/*
 * Free-mode action that turns key 1 into an Attack status change and plays named motions, firing a
 * callback after the clip's length.
 */
using System;
using Proto.GameModel;
using UnityEngine;

namespace GameModel.Control
{
    public class FreeAction : LocalAction
    {
        public FreeAction()
            : base()
        {
        }

        public float currentLength;
        public override void Update()
        {
            base.Update();
            CheckAction();
        }

        void CheckAction()
        {
            if(Input.GetKeyDown(KeyCode.Alpha1))
            {
                LocalActor.ChangeActionStatus(ActionStatus.Attack,ActionTargetCategory.None,0,0,1.0f, "");
            }
        }

        public override void DoAction(string actionName, Action onActionEnd = null)
        {
            base.DoAction(actionName, onActionEnd);
            // Stored so the length of the latest motion stays readable after the call.
            currentLength = actor.Avatar.GetAnimaClipLength(actionName);
            this.LocalActor.ChangeActionStatus(ActionStatus.DoMotion, ActionTargetCategory.None, 0, 0, 0,actionName);
            // The timer is given the clip length, so onActionEnd runs once the motion would have
            // finished.
            TimerBehaviour.AddBehaviour(null, 0, currentLength, () =>
            {
                if (onActionEnd != null)
                    onActionEnd();
            });
        }
    }
}
