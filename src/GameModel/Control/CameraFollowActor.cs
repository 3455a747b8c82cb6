/*
 * Gives a local actor its own follow camera and routes touch drag and pinch gestures to it.
 * Initialze runs the base setup, lets the subclass build the camera, then parents it to the actor,
 * subscribes the gestures, places it and hands it to MoveControl. That order matters because each
 * later step dereferences camera. Dispose tears the camera down and removes the same two gesture
 * handlers. RotateCameraAround plays a timed orbit that keeps the camera locked until it finishes.
 */
using System;
using GameModel.Data;
using UnityEngine;
using Proto.GameModel;
using DG.Tweening;

namespace GameModel.Control
{
    public abstract class CameraFollowActor : LocalActor
    {
        public ActorCameraBase camera;

		public abstract void CreateCamera();

		public override CameraBase LookCamera
		{
            get
            {
                return camera;
            }
		}

        public CameraFollowActor(GameObject go, SceneActorData sd, SceneBase _scene)
            : base(go, sd, _scene)
        {
        }

        public override void Initialze()
        {
            base.Initialze();
            CreateCamera();
            InitializeCamera();
        }

        public void InitializeCamera()
        {
            camera.SetTargetParent(Transform,true);
            RegisterGestureEvent();
            InitializeCameraTransform();
            MoveControl.Camera = camera;
        }

        public virtual void RegisterGestureEvent()
        {
            DragRecognizer drag = GameApplication.Instance.gestures.GetComponent<DragRecognizer>();
            drag.OnGesture += OnTouchDrag;

            PinchRecognizer pinch = GameApplication.Instance.gestures.GetComponent<PinchRecognizer>();
            pinch.OnGesture += OnPinch;
        }

		/// <summary>
		/// Latched at the start of each drag, so a drag that began over UI stays ignored for its
		/// whole length, even after the pointer leaves the UI.
		/// </summary>
		bool startFromUI = false;

		private void OnTouchDrag(DragGesture gesture)
		{
			if (gesture.State == GestureRecognitionState.Started)
			{
                //判断是否有点在ui上
                if (PanelManager.IsPointerOverUI())
                {
                    startFromUI = true;
                }
                else
                {
                    startFromUI = false;
                }
			}
			if(!startFromUI && !PanelManager.DragFromUI)
				camera.OnTouchDrag(gesture);
		}

		private void OnPinch(PinchGesture gesture)
		{
			camera.OnPinch(gesture);
		}

        public virtual void InitializeCameraTransform()
        {
            //任务开始时的动画表现，定义镜头转动方式
			camera.SetTransform(Transform.position + Transform.forward * -5f,Quaternion.Euler(15f, 0, 0));
        }

        //摄像机朝向转动到物体朝向
        public void RotateCameraAround(ActorCameraBase camera, Vector3 axis, float time = 5, float angle = 360, Action onComplete = null)
        {
            camera.Locked = true;
            // Degrees per second; for example, the defaults of 360 over 5 seconds give 72.
            var speed = angle / time;

            // The scale tween only serves as a clock: its OnUpdate runs each frame for time
            // seconds, orbiting a point 6 units up at the actor's x and z, lifting the camera to y
            // 1 if it dips below 0, and re-aiming it at the target.
            camera.Transform.DOScale(1, time).OnUpdate(() =>
            {
                camera.Transform.RotateAround(new Vector3(Transform.position.x, 6, Transform.position.z), axis, Time.deltaTime * speed);
                if (camera.Transform.position.y < 0)
                {
                    camera.Transform.position = new Vector3(camera.Transform.position.x, 1, camera.Transform.position.z);
                }
                camera.Transform.LookAt(camera.Target.position);
            }).OnComplete(() =>
            {
                if (onComplete != null)
                    onComplete();
                camera.Locked = false;
            });
        }

		public override void Dispose()
		{
			base.Dispose();
			if (camera != null)
			{
				camera.Dispose();
				GameObject.Destroy(camera.GameObject);
				camera = null;
			}

            DragRecognizer drag = GameApplication.Instance.gestures.GetComponent<DragRecognizer>();
            drag.OnGesture -= OnTouchDrag;

            PinchRecognizer pinch = GameApplication.Instance.gestures.GetComponent<PinchRecognizer>();
            pinch.OnGesture -= OnPinch;
		}
    }
}
