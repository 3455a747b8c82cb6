/*
 * Base for local-player actions that runs scene object interactions and turns their items into
 * status changes and server requests. DoInteraction picks or receives an interaction point, locks
 * the action, wires the point's length and execute callbacks back to this class, and starts it;
 * the point's end callback unlocks it. DoInteractionItem runs each executed group item by item.
 * IsLocked keeps a second interaction from starting while one is running, and StopExcute cancels
 * the last point.
 */
using System;
using System.Json;
using GameModel.Data;
using UnityEngine;
using Proto.GameModel;
using GameModel.UI;
using GameModel.Json;
using Proto;

namespace GameModel.Control
{
    public abstract class LocalAction : ActionBase
    {
        private LocalActor _localActor = null;


        public LocalAction()
            : base()
        {
        }

        public LocalActor LocalActor
        {
            get
            {
                // Cast once and cached, so the actor must already be a LocalActor on first access,
                // and a later reassignment of actor is not picked up.
                if (_localActor == null)
                {
                    _localActor = (LocalActor)actor;
                }
                return _localActor;
            }
        }

        public virtual void MoveToSceneObject(SceneObject target,Vector3 clickPoint, Action<SceneObject, InteractionWrap> onReached)
        {
        }

        public virtual void DoAction(string actionName, Action onActionEnd = null)
        {
        }

        /// <summary>
        /// Remembers the last interaction point so that StopExcute can cancel it.
        /// </summary>
        InteractionWrap oldnearestPoint = null;

        public void StopExcute()
        {
            if (oldnearestPoint != null)
            {
                oldnearestPoint.StopExcute();
                // Unlocks only when a point was stored; with none, the lock is left as it is.
                IsLocked = false;
            }
        }

        public virtual void DoInteraction(SceneObject so)
        {
            if (IsLocked)
            {
                return;
            }

            // Chooses the point nearest the actor's current position; a null result leaves the
            // action unlocked and does nothing.
            var nearestPoint = so.GetNearestInteractionWrap(actor, actor.Transform.position);
            oldnearestPoint = nearestPoint;
            if (nearestPoint != null)
            {
                IsLocked = true;
                //调整物体朝向
                actor.LookAtAndReport(nearestPoint.transform);
                nearestPoint.GetLength = GetInteractionGroupLength;
                nearestPoint.Excute = (w, g) =>
                {
                    DoInteractionGroup(so, w, g);
                };
                nearestPoint.StartExcute();

                nearestPoint.OnInteractionEnd = () =>
                {
                    IsLocked = false;
                };
            }
        }

        public virtual void DoInteraction(SceneObject so, InteractionWrap nearestPoint, Action OnInteractionEnd = null)
        {
            if (IsLocked)
            {
                return;
            }

            IsLocked = true;
            oldnearestPoint = nearestPoint;
            //调整物体朝向
            actor.MoveAndReport(nearestPoint.transform.position, true);
            actor.RotateAndReport(nearestPoint.transform.rotation);
            nearestPoint.GetLength = GetInteractionGroupLength;
            nearestPoint.Excute = (w, g) =>
            {
                DoInteractionGroup(so, w, g);
            };
            nearestPoint.StartExcute();

            nearestPoint.OnInteractionEnd = () =>
            {
                IsLocked = false;
                if (OnInteractionEnd != null)
                {
                    OnInteractionEnd();
                }
            };
        }

        public float GetInteractionGroupLength(InteractionWrap wrap, InteractionWrap.InteractionGroup group)
        {

            // The length comes from the first item only. Motion items use the length of the
            // animation clip named by param, and all others use their seconds value; an empty
            // group gives 0. For example, a group whose first item is ChangeStatus with seconds 2
            // gives 2.
            if (group.items.Length > 0)
            {
                var item = group.items[0];
                if (item.type == InteractionWrap.InteractionType.ChangeActionWithReturn || item.type == InteractionWrap.InteractionType.ReturnToSelf)
                {
                    return actor.Avatar.GetAnimaClipLength(item.param);
                }
                else if (item.type == InteractionWrap.InteractionType.ChangeStatus)
                {
                    return item.seconds;
                }
                else
                {
                    return item.seconds;
                }
            }
            else
            {
                return 0;
            }
        }


        public virtual void DoInteraction(ActorBase target, Action onActionEnd = null)
        {
        }

        protected void DoInteractionGroup(SceneObject so, InteractionWrap wrap, InteractionWrap.InteractionGroup group)
        {
            // A group with null items does nothing; otherwise every item runs in array order.
            if (group.items != null)
            {
                for (int i = 0; i < group.items.Length; i++)
                {
                    DoInteractionItem(so, wrap, group.items[i]);
                }
            }
        }

        public bool InteractionChangeEquip { get; set; }

        protected void DoInteractionItem(SceneObject so, InteractionWrap wrap, InteractionWrap.InteractionItem item)
        {
            if (item.type == InteractionWrap.InteractionType.ChangeActionWithReturn)
            {
                // Plays the motion aimed at the object, passing its ID and the point's index so
                // the status carries the target.
                LocalActor.ChangeActionStatus(ActionStatus.DoMotion, ActionTargetCategory.Object, so.ID, wrap.index, 0, item.param);
            }
            else if (item.type == InteractionWrap.InteractionType.ReturnToSelf)
            {
                LocalActor.ChangeActionStatus(ActionStatus.DoMotion, ActionTargetCategory.None, 0, 0, 0, item.param);
            }
            else if (item.type == InteractionWrap.InteractionType.SpeakToAll)
            {
                var data = new SpeakRequest();
                data.Type = SpeakType.当前;
                data.Message = item.param;
                CommandHandle.SendToSceneService(SceneServiceMethod.Speak, data);
            }
            else if (item.type == InteractionWrap.InteractionType.ChangeRole)
            {
                // param holds a JSON object with a numeric Type and an optional KeepPart array of
                // ints cast to EquipPart; for example, {"Type":3,"KeepPart":[1,2]} sends type 3
                // and keeps parts 1 and 2.
                var jv = JsonSerializer.Deserialize(item.param);
                ChangeInteractionRoleRequestData rdata = new ChangeInteractionRoleRequestData();
                var jo = jv as JsonObject;
                Int64 type = (jo["Type"] as JsonPrimitive).ToInt64();
                rdata.Type = type;
                if (jo.ContainsKey("KeepPart"))
                {
                    var ja = jo["KeepPart"] as JsonArray;
                    foreach (var item1 in ja)
                    {
                        rdata.KeepEquipParts.Add((EquipPart)(int)item1);
                    }
                }
                CommandHandle.Send(ServiceMethod.ChangeInteractionRole, rdata);
                // Set after sending so that other code can tell an interaction changed equipment;
                // nothing here clears it.
                this.InteractionChangeEquip = true;
            }
            else if (item.type == InteractionWrap.InteractionType.ChangeStatus)
            {
                // Asks the scene object itself to switch to the status animation named by param.
                so.RequetChangeStatusAnimation(item.param);
            }
        }
    }
}
