/*
 * Walks an actor along a queue of grid boxes. SetPath fills the queue and starts the first
 * segment. A subclass moves the actor toward TargetPosition and calls TryNextSegmentTarget on
 * arrival, which reports the reached box through OnEnterGrid and then either takes the next box or
 * finishes. Finishing stops the actor and runs the optional callback; Lock and Dispose clear the
 * queue without running it.
 */
using System;
using System.Collections.Generic;
using GameModel.Data;
using GridMap;
using Proto.GameModel;
using UnityEngine;
using GridBox = GridMap.GridBox;
using SceneObject = GameModel.Data.SceneObject;

namespace GameModel.Control
{
    public abstract class GridAIBase : MoveBase
    {
        private Action OnReachedTarget;

        //当前网格
        protected GridBox targetGrid;
        private GridBox _currentGridBox;
        protected Queue<GridBox> path = new Queue<GridBox>();
        /// <summary>
        /// True whenever no path is being followed; the grid movement subclass skips moving while
        /// it is set.
        /// </summary>
        protected bool targetReached = true;

        protected override bool IsJumping
        {
            get { return false; }
        }

        public override void MoveTo(MoveToData mtd)
        {
            
        }

        private TPSScene CurrentScene
        {
            get { return (TPSScene) actor.currentScene; }
        }

        public LocalActor LocalActor
        {
            get { return (LocalActor) actor; }
        }

        public override void Dispose()
        {
            base.Dispose();
            path.Clear();
        }

        public virtual void SetPath(List<GridBox> _path, Action _onReachedTarget = null)
        {
            path.Clear();
            foreach (var g in _path)
            {
                path.Enqueue(g);
            }

            // With an empty list, TryNextSegmentTarget finishes at once, before actor.StartMove
            // runs.
            targetReached = false;
            OnReachedTarget = _onReachedTarget;
            TryNextSegmentTarget(true);
            actor.StartMove();
        }

        //目标位置
        public Vector3 TargetPosition { get; protected set; }

        public GridBox CurrentGridBox
        {
            get
            {
                // Resolved lazily and cached until a new segment sets it. When the actor targets
                // an object, that object's walkable box nearest the actor is used; otherwise it is
                // the walkable box at the actor's own grid coordinate.
                if (_currentGridBox == null)
                {
                    if (actor.ActionStatusData.TargetCategory == ActionTargetCategory.Object)
                    {
                        SceneObject so = SceneManager.CurrentScene.FindObject(actor.ActionStatusData.TargetID);
                        if (so != null)
                        {
                            var coordinate = CurrentScene.GroundGrid.GetCoordinate(actor.Transform.position);
                            var gb = so.GetNearestWalkableGridBox(actor.Transform.position);
                            if (gb != null)
                            {
                                _currentGridBox = gb;
                            }
                        }
                    }

                    if (_currentGridBox == null)
                    {
                        var coordinate = CurrentScene.GroundGrid.GetCoordinate(actor.Transform.position);
                        _currentGridBox = CurrentScene.GetWalkableGridBox(coordinate.x, coordinate.y, coordinate.z);
                    }
                }

                return _currentGridBox;
            }
            set { _currentGridBox = value; }
        }
        

        public void CheckLeaveObject()
        {
        }

        /// <summary>
        /// 试图前往下一个格子
        /// </summary>
        /// <param name="start"></param>
        protected void TryNextSegmentTarget(bool start = false)
        {
           
            // On the first call no box has been reached yet, so OnEnterGrid is skipped.
            if (!start)
            {
                
                OnEnterGrid(targetGrid);
            }
            if (path.Count > 0)
            {
                targetGrid = path.Dequeue();
                // Box positions are relative to the ground grid, so the grid's world position is
                // added.
                TargetPosition = ((TPSScene) actor.currentScene).GroundGrid.transform.position +
                                 targetGrid.TopPosition;
                CurrentGridBox = targetGrid;
                SetRotate(TargetPosition);
            }
            else
            {
                ReachedTarget();
            }
        }

        /// <summary>
        /// 进入格子
        /// </summary>
        /// <param name="gb"></param>
        public virtual void OnEnterGrid(GridBox gb)
        {
            RaycastHit hitBuild;
            // Casts 2 units down from 1 unit above the feet against scene objects, so only a
            // surface within one unit of the feet counts.
            if (Physics.Raycast(actor.Transform.position + new Vector3(0, 1, 0), Vector3.down, out hitBuild, 2,
                1 << SceneManager.SceneObjectLayer))
            {
                // Standing on an object lifts the avatar to its surface; otherwise the avatar
                // returns to the actor's origin.
                actor.Avatar.Transform.position = new Vector3(actor.Transform.position.x, hitBuild.point.y,
                    actor.Transform.position.z);
            }
            else
            {
                actor.Avatar.Transform.localPosition = Vector3.zero;
            }
        }

        protected void StopMove()
        {
            if (actor != null)
            {
                actor.StopMove();
            }

            targetReached = true;
        }

        public void SetRotate(Vector3 target)
        {
            // The height is flattened so the actor only turns about the vertical axis. A zero
            // target is ignored.
            if (target != Vector3.zero)
            {
                var p = new Vector3(target.x, Transform.position.y, target.z);
                Transform.LookAt(p);
            }
        }

        protected virtual Vector3 GetFeetPosition()
        {
            return Transform.position;
        }

        protected virtual void ReachedTarget()
        {
            StopMove();
            // The callback is cleared before it is called, so it fires only once per SetPath.
            if (OnReachedTarget != null)
            {
                var callback = OnReachedTarget;
                OnReachedTarget = null;
                callback();
            }
        }

        public override void Lock(float seconds)
        {
            // Lock drops the path without running the reached callback.
            base.Lock(seconds);
            StopMove();
            path.Clear();
        }
    }
}
