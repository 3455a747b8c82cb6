/*
 * Base for scenes with their own scene camera. During AnalysisScene, the subclass's CreateCamera
 * builds camera. InitializeCamera then makes it the only camera the gesture ScreenRaycaster casts
 * through, and InitializeCameraTransform places it. The later two steps read camera, so they must
 * run after CreateCamera.
 */
using Proto.GameModel;
using System.Collections.Generic;
using UnityEngine;

namespace GameModel.Control {
    public abstract class CameraFollowScene : SceneBase {
        public SceneCameraBase camera;
        public abstract void CreateCamera();
        public CameraFollowScene(SceneTypeData std)
            : base(std) {

        }

        protected override void AnalysisScene() {
            base.AnalysisScene();

            CreateCamera();
            InitializeCamera();
            InitializeCameraTransform();
        }

        public virtual void InitializeCamera() {
            List<Camera> cameras = new List<Camera>();  
            cameras.Add(camera.Camera);
            ScreenRaycaster sr = GameApplication.Instance.gestures.GetComponent<ScreenRaycaster>();
            sr.Cameras = cameras.ToArray();
        }

        public virtual void InitializeCameraTransform() {
            camera.Camera.fieldOfView = 13.5f;

            // With a Root, the camera is parented to it and placed 90 units in front of it.
            // Without one, it sits at a fixed point 8 units along world forward.
            if (Root != null) {
                camera.SetTargetParent(Root, true);
                camera.SetTransform(Root.transform.position + Root.transform.forward * 90f, Quaternion.Euler(22.5f, 50, 0));
            }
            else {
                camera.SetTransform(Vector3.forward * 8, Quaternion.Euler(45, 180, 0));
            }
        }

        public override void SwitchCamera(bool show)
        {
            base.SwitchCamera(show);
            if (camera != null)
            {
                // The camera object is only toggled when one has been assigned.
                camera.GameObject.SetActive(show);
            }
        }
    }
}
