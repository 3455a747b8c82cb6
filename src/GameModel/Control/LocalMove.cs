/*
 * Movement base for the locally controlled actor, built on raycasts against the collider's
 * capsule. Each frame, Update measures the ground distance with a downward ray, builds up vertical
 * speed under gravity and switches to a falling status when the fall runs long. Subclasses use
 * CheckCollision, CheckAngleMove and GetTargetYFromTop to decide where a step may go, and TrueMove
 * to apply and report it. Move statuses come from the actor, and a timed status returns to the
 * previous one when actionTime runs out.
 */
using System;
using GridMap;
using UnityEngine;
using Proto.GameModel;
using Object = UnityEngine.Object;

namespace GameModel.Control
{
    /// <summary>
    /// 可以控制的
    /// </summary>
    public abstract class LocalMove : MoveBase
    {
        protected CapsuleCollider collider;

        //地面层
        protected int groundMask;

        //基础碰撞层
        protected int baseCollisionMask;

        //障碍碰撞层
        protected int obstacleCollisionMask;

        //是否曾经计算过碰撞
        protected bool lastMove;

        public GameObject thisTerrainObject;
        /// <summary>
        /// Updated whenever the ground ray hits; used to recover after falling below the world.
        /// </summary>
        public Vector3 lastTerrainPosition;

        public bool CheckJoyStick = false;
        protected Vector3 thisTargetPosition;

        //角色距离地面高度
        protected float groundDis;
        private float dist;
        private Vector3 sp;
        private Vector3 ep;
        protected bool isLastHit;
        private Vector3 lastDir;
        private RaycastHit thisHit;
        private Vector3 rs;
        private Vector3 hitPoint;
        protected RaycastHit lastRaycastHit;
        protected RaycastHit groundHit;

        private LocalActor _localActor = null;
        protected int _jumpcount = 0;

        public float actionTime = 0;

        protected float ySpeed = 0;
        /// <summary>
        /// Added to ySpeed each second while airborne; wall runs use 30% of it.
        /// </summary>
        protected float gravitySpeed = -9.6f; //向下的重力

        protected float lasthitHeight = 0;

        public override void Awake()
        {
            base.Awake();
            collider = GameObject.GetComponent<CapsuleCollider>();
            // Ground rays see Default and Terrain. Collision casts add SceneObject, and the
            // obstacle mask adds Obstacle on top of that.
            groundMask = 1 << SceneManager.DefaultLayer;
            groundMask += 1 << SceneManager.TerrainLayer;
            baseCollisionMask = 1 << SceneManager.DefaultLayer;
            baseCollisionMask += 1 << SceneManager.SceneObjectLayer;
            baseCollisionMask += 1 << SceneManager.TerrainLayer;
            obstacleCollisionMask = baseCollisionMask;
            obstacleCollisionMask += 1 << SceneManager.ObstacleLayer;
        }

        public LocalActor LocalActor
        {
            get
            {
                // A cached cast of the actor, so the actor must be a LocalActor.
                if (_localActor == null)
                {
                    _localActor = (LocalActor) actor;
                }

                return _localActor;
            }
        }

        public virtual void SetTarget(Vector3 v)
        {
            thisTargetPosition = v;
        }

        /// <summary>
        /// 可以改变运行状态
        /// </summary>
        public virtual bool CanChangeRunStatus
        {
            // The run status may change only while grounded and not already running, jumping,
            // turning, down, sliding or sprinting.
            get { return IsOnGround && !IsRunning && !IsJumping && !IsTurning && !IsDown && !IsSliding && !IsSprint; }
        }

        public virtual bool CanRotateWithCamera
        {
            get
            {
                return !IsJumping && Status != MoveStatus.Slide;
            }
        }
     


        protected override bool IsJumping
        {
            get
            {
                return Status == MoveStatus.JumpUp || Status == MoveStatus.JumpDown || Status == MoveStatus.JumpLeft ||
                       Status == MoveStatus.JumpRight;
            }
        }

        protected bool IsSliding
        {
            get { return Status == MoveStatus.Slide; }
        }

        protected bool IsSprint
        {
            get { return Status == MoveStatus.Sprint; }
        }


        protected bool IsTurning
        {
            get { return Status == MoveStatus.TurnLeft || Status == MoveStatus.TurnRight; }
        }

        protected bool IsRunning
        {
            get
            {
                return Status == MoveStatus.Run || Status == MoveStatus.LeftRun || Status == MoveStatus.RightRun ||
                       Status == MoveStatus.Sprint || Status == MoveStatus.FlyRun;
            }
        }

        protected bool IsWallRunning
        {
            get { return Status == MoveStatus.LeftRun || Status == MoveStatus.RightRun; }
        }

        protected bool IsDown
        {
            get { return Status == MoveStatus.Down; }
        }

        protected int JumpCount
        {
            get
            {
                // Reading the count while on the ground resets it to zero.
                if (groundDis < collider.height * 1.02f)
                {
                    _jumpcount = 0;
                }

                return _jumpcount;
            }
            set { _jumpcount = value; }
        }

        protected bool IsOnGround
        {
            // The ground ray starts one collider height above the feet, so a hit distance equal to
            // the height means standing, with 2% slack. With a height of 2, a distance of 2.03
            // counts as grounded and 2.1 does not.
            get { return groundDis < collider.height * 1.02f; }
        }

        public MoveStatus Status
        {
            get { return actor.MoveStatus; }
        }

        public virtual void StartMove()
        {
        }

        public virtual void StopMove()
        {
        }

        protected float ShowProperty(string k, float value)
        {
            // A value already entered in the inspector replaces the given one, and the result is
            // written back as text, so edits there act as live overrides.
            if (inspectorShow.messages.ContainsKey(k))
            {
                float r = float.Parse(inspectorShow.messages[k]);
                if (r != value)
                {
                    value = r;
                }
            }

            inspectorShow.messages[k] = value.ToString();
            return value;
        }


        protected virtual void CheckAllStatus()
        {
            CheckResetStatus();

            CheckOnGround();
        }


        public override void Update()
        {
            base.Update();
            CheckOnGround();
            // Gravity builds up while airborne or rising.
            if (!IsOnGround || ySpeed > 0)
            {
                if (IsWallRunning)
                {
                    ySpeed += (0.3f * gravitySpeed * Time.deltaTime);
                }
                else
                {
                    ySpeed += (gravitySpeed * Time.deltaTime);
                    if (!IsDown)
                    {
                        // A fall turns into JumpDown once ySpeed passes -10, which is about 1.04
                        // seconds from rest at -9.6. It also does so while running with no ground
                        // found, since the ground ray reaches only 1.2 heights and a miss records
                        // 10000.
                        if (ySpeed < -10 || (Status == MoveStatus.Run && groundDis > collider.height * 1.6f))
                        {
                            ChangeMoveStatus(MoveStatus.JumpDown, 0);
                        }
                    }
                }
            }

            // Below y = -50, the actor is put back at the last grounded position with its vertical
            // speed cleared.
            if (Transform.position.y < -50)
            {
                ySpeed = 0;
                Transform.position = lastTerrainPosition;
                actor.StartMove();
            }
        }

        /// <summary>
        /// 检查攀爬
        /// </summary>
        public virtual void CheckAngleMove(Vector3 tp, Vector3 velocity)
        {
            var h = GetTargetYFromTop(tp, CheckHeight);
            var hdis = h - Transform.position.y;
            // A rise of at least 30% of the collider height counts as a climb. It is allowed only
            // below tan 60° times the step length; for example, a step of 0.5 allows about 0.87.
            if (hdis >= collider.height * 0.3f)
            {
                var maxheight = UnityEngine.Mathf.Tan(60 * Mathf.Deg2Rad) * velocity.magnitude;
                var angle = UnityEngine.Mathf.Atan2(hdis, velocity.magnitude) * Mathf.Rad2Deg;
                if (hdis < maxheight)
                {
                    TrueMove(new Vector3(tp.x, h, tp.z), false);
                }
                else
                {
                    actor.StopMove();
                }
            }
            else
            {
                // A drop of more than 0.02 keeps the current height and rechecks the ground. A
                // smaller difference snaps to the surface.
                if (hdis < -0.02f)
                {
                    Debug.Log("h:" + h + "  hdis:" + hdis);
                    tp = new Vector3(tp.x, Transform.position.y, tp.z);
                    TrueMove(tp, false);
                    CheckOnGround();
                }
                else
                {
                    tp = new Vector3(tp.x, h, tp.z);
                    TrueMove(tp, false);
                }
            }
        }


        /// <summary>
        /// 设置角度
        /// </summary>
        public virtual void RotateWithCameraAndInput(float x, float z)
        {
            // Vector2.Angle is unsigned, so input to the left is made negative. Input (1,0) gives
            // 90 and (-1,0) gives -90, turning the flattened camera forward to the right or left.
            float angle = Vector2.Angle(new Vector2(0, 1), new Vector2(x, z));
            if (x < 0 && angle > 0)
            {
                angle = -angle;
            }

            var quaternion = Quaternion.AngleAxis(angle, Vector3.up);
            Vector3 F = new Vector3(Camera.Transform.forward.x, 0, Camera.Transform.forward.z);
            quaternion = Quaternion.LookRotation(quaternion * F);
            Transform.localRotation = quaternion;
        }


        public override void DrawGizmos()
        {
            base.DrawGizmos();
            Gizmos.color = Color.white;
            // Red marks the last cast as a hit. The spheres show the capsule ends before and after
            // the sweep, and a magenta line shows the last top-down height ray.
            if (isLastHit)
                Gizmos.color = Color.red;
            var color = Color.white;
            if (isLastHit)
            {
                color = Color.red;
                Debug.DrawLine(sp, sp + lastDir * dist, color);
                Debug.DrawLine(ep, ep + lastDir * dist, color);
            }

            Gizmos.DrawSphere(sp, CheckRadius);
            Gizmos.DrawSphere(ep, CheckRadius);
            Gizmos.DrawCube((sp + ep) * 0.5f, new Vector3(CheckRadius, CheckRadius, CheckRadius));
            Gizmos.DrawWireSphere(sp + lastDir * dist, CheckRadius);
            Gizmos.DrawWireSphere(ep + lastDir * dist, CheckRadius);
            if (lastHitFromTop)
            {
                Debug.DrawLine(rs, hitPoint, Color.magenta);
            }
        }

        public bool CheckCollision(Vector3 velocity)
        {
            // The capsule spans from CheckRadius above the feet to CheckHeight and is swept twice
            // the velocity length. Ignoring obstacles drops the Obstacle layer from the mask.
            dist = velocity.magnitude * 2;
            var p = Transform.position;
            lastDir = velocity.normalized;
            sp = p + new Vector3(0, CheckRadius, 0);
            ep = p + new Vector3(0, CheckHeight, 0);
            isLastHit = Physics.CapsuleCast(sp, ep, CheckRadius, lastDir, out lastRaycastHit, dist
                , IsIgnoreObstacle ? baseCollisionMask : obstacleCollisionMask);
            if (isLastHit)
            {
                // The height of the hit point above the feet.
                lasthitHeight = (lastRaycastHit.point - Transform.position).y;
                return true;
            }

            return false;
        }

        public void SetToGround()
        {
            Vector3 ptop = Transform.position + Vector3.up * collider.height;
            Ray ray = new Ray(ptop, Vector3.down);
            groundHit = new RaycastHit();
            if (Physics.Raycast(ray, out groundHit, 1000, groundMask))
            {
                // The actor is placed 0.01 above the hit, and setting groundDis to the height
                // afterwards reads as grounded.
                var nposition = groundHit.point + new Vector3(0, 0.01f, 0);
                TrueMove(nposition, true);
            }

            ySpeed = 0;
            groundDis = collider.height;
            // A turning actor keeps its status; otherwise movement stops.
            if (!IsTurning)
            {
                actor.StopMove();
            }
        }

        bool lastHitFromTop = false;

        public float GetTargetYFromTop(Vector3 p, float hight = 0)
        {
            // Zero means the default start height of 50 above the point. If the ray misses, the
            // start height itself is returned.
            if (hight == 0)
            {
                hight = 50;
            }

            rs = p + Vector3.up * hight;
            var r = new Ray(rs, Vector3.down);
            RaycastHit rh;
            rh = new RaycastHit();
            lastHitFromTop = Physics.Raycast(r, out rh, 1000, groundMask);
            if (lastHitFromTop)
            {
                hitPoint = rh.point;
                return rh.point.y;
            }

            return rs.y;
        }

        /// <summary>
        /// 倒地
        /// </summary>
        public virtual void Down(string reason = "")
        {
            Debug.Log("down " + reason);
            LocalActor.Down(1);
            ySpeed = 0;
        }


        /// <summary>
        /// 碰撞检查高度
        /// </summary>
        public float CheckHeight
        {
            get
            {
                // This is the height minus the radius. Sliding cuts it to 20% and halves the
                // radius, which lowers the cast capsule.
                var h = collider.height - collider.radius;
                if (IsSliding)
                {
                    return h * 0.2f;
                }

                return h;
            }
        }

        protected float CheckRadius
        {
            get
            {
                if (collider == null)
                {
                    // Zero when no CapsuleCollider was found.
                    return 0;
                }

                if (IsSliding)
                {
                    return collider.radius * 0.5f;
                }

                return collider.radius;
            }
        }

        /// <summary>
        /// 检查是否在地面上
        /// </summary>
        public void CheckOnGround()
        {
            Vector3 ptop = Transform.position + Vector3.up * collider.height;
            Ray ray = new Ray(ptop, Vector3.down);
            groundHit = new RaycastHit();
            thisTerrainObject = null;
            // The ray is 1.2 heights long, and a miss records 10000, which fails the grounded
            // test. A hit also remembers the ground object and stores this position as the respawn
            // point.
            if (Physics.Raycast(ray, out groundHit, collider.height * 1.2f, groundMask))
            {
                thisTerrainObject = groundHit.collider.gameObject;
                lastTerrainPosition = Transform.position;
                groundDis = groundHit.distance;
            }
            else
            {
                groundDis = 10000;
            }
        }


        private void CheckResetStatus()
        {
            // Counts down a timed status; a time of zero never starts the countdown.
            if (actionTime > 0)
            {
                actionTime -= Time.deltaTime;
                if (actionTime <= 0)
                {
                    // ReturnToLastMoveStatus runs on the frame the time drops to zero or below.
                    LocalActor.ReturnToLastMoveStatus();
                }
            }
        }


        public virtual void ChangeMoveStatus(MoveStatus _status, float _time)
        {
            LocalActor.ChangeMoveStatus(_status, _time);
            if (actionTime != _time)
            {
                actionTime = _time;
            }
        }


        public void JumpUp(float rate = 1)
        {
            // Allows a double jump. The count resets on the ground, the first jump makes it 1 and
            // a second jump in the air makes it 2, so a third is refused.
            if (IsOnGround || JumpCount < 2)
            {
                JumpCount++;
                ySpeed = JumpSpeed * rate;
                ChangeMoveStatus(MoveStatus.JumpUp, 0);
            }
        }

        public virtual void TrueMove(Vector3 p, bool ignoreInterval)
        {
            // All position changes go through the actor, which moves and reports them;
            // ignoreInterval is passed on unchanged.
            actor.MoveAndReport(p, ignoreInterval);
            lastMove = true;
        }


        public virtual void CheckMoveStatus()
        {
            if (CanChangeRunStatus)
            {
                actor.StartMove();
            }
        }

        public virtual void OnRotate()
        {
            actor.RotateAndReport(Transform.rotation);
        }


        /// <summary>
        /// 忽略障碍物移动
        /// </summary>
        public bool IsIgnoreObstacle { get; set; }

        public bool IsLostControl { get; set; }
    }
}
