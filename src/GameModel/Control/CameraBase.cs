/*
 * Camera behaviours built on BehaviourBase: CameraBase keeps a target transform for the camera,
 * finds or adds a Camera component on Awake, and leaves input handling, initialization and
 * placement to subclasses. SceneCameraBase adds a status shared by every scene camera and a stored
 * rotation to restore.
 */
using UnityEngine;

namespace GameModel.Control
{    
    /// <summary>
    /// 用于基础设置场景的Camera视图。提供了在FreeMove跟Follow两种模式下操作方式。
    /// </summary>
    public abstract class CameraBase : BehaviourBase
    {
        private Camera camera;
       
        public Camera Camera { get { return camera; } }

        public virtual Transform Target { get;protected set; }

        public void SetTargetParent(Transform targetParent,bool initialize=true)
        {
            // Creates the target again if it is missing, then snaps it to the new parent's origin;
            // Initialize runs unless initialize is false.
            if (Target == null) Target = new GameObject("cameraTarget").transform;
            Target.SetParent(targetParent,false);
            Target.localPosition = Vector3.zero;
            if (initialize) { Initialize(); }
        }
        /// <summary>
        /// 相机位置  设置子对象的话会比较好控制
        /// </summary>
        /// <returns></returns>
        public void SetTatgetLocalPostion(Vector3 localPosition)
        {  
            // Target must already exist; the constructor creates one.
            Target.localPosition=localPosition;
        }
        /// <summary>
        /// 用于设置是否接受用户的输入
        /// </summary>
        public bool Locked
        {
            get { return locked; }
            set { locked=value; }
        }

        protected bool locked = false;
        public CameraBase()
            : base()
        {
            Target = new GameObject("cameraTarget").transform;
        }

        public override void Update()
        {
            base.Update();  
            
        }
        
        public override void Awake()
        {

            // GameObject must be set before Awake runs; an existing Camera is reused, otherwise
            // one is added.
            camera = GameObject.GetComponent<Camera>();
            if (camera == null)
            {
                camera = GameObject.AddComponent<Camera>();
            }
            camera.enabled = true;

        }

        public virtual void OnTouchDrag(DragGesture gesture)
        {

        }

        public virtual void OnPinch(PinchGesture gesture)
        {

        }

        protected float ClampAngle(float angle, float min, float max)
        {
            // Wraps by at most one turn before clamping; example: -370 with limits -80 and 80
            // becomes -10, while 500 becomes 140 and is then clamped to 80.
            if (angle < -360)
                angle += 360;
            if (angle > 360)
                angle -= 360;
            return Mathf.Clamp(angle, min, max);
        }

        public override void Dispose()
        {
            // The base runs first and clears GameObject, so the destroy goes through the camera
            // component's own gameObject.
            base.Dispose();

            if (camera != null)
            {
                GameObject.Destroy(camera.gameObject);
            }
        }

        protected virtual void Initialize()
        {
           
        }

        public abstract void SetTransform(Vector3 position, Quaternion rotation);
    }
    /// <summary>
    /// 主相机有两种模式，在Open场景跟随，其他的非跟随
    /// </summary>
    public abstract class SceneCameraBase:CameraBase
    {

        public enum SceneCameraStatus
        {
            NoFollow,
            Follow,
            DreamCity
        }
        /// <summary>
        /// Static, so one status is shared by every scene camera.
        /// </summary>
        public static SceneCameraStatus CurrentCameraStatus { get; set; }
        public Quaternion lastQuarernion;
        /// <summary>
        /// 设置相机初始位置 FeeMoveCamera和SceneCamera以离开场景时的位置为准  ActorCamera以玩家位置为准
        /// </summary>
        public void ResetQuaterion()
        {
            Transform.rotation = lastQuarernion;
        }
    }
}
