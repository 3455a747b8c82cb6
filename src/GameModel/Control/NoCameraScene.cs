/*
 * Base for scenes without a scene camera of their own. Every player actor is cast to
 * CameraFollowActor, and once the scene is Ready, each player's camera is handed to the gesture
 * ScreenRaycaster. With more than one player the screen is split: the DOWN player takes the left
 * half and the UP player the right half.
 */
using Proto.GameModel;
using System.Collections.Generic;
using UnityEngine;

namespace GameModel.Control {
    public abstract class NoCameraScene : SceneBase {
        public NoCameraScene(SceneTypeData std)
            : base(std) {

        }

        public override void Ready() {
            base.Ready();
            InitializeCamera();
        }

        public virtual void InitializeCamera() {
            List<Camera> cameras = new List<Camera>();

            foreach (var vk in players) {
                // The cast throws InvalidCastException if a player actor is not a
                // CameraFollowActor.
                CameraFollowActor cameraActor = (CameraFollowActor)vk.Value;
                cameras.Add(cameraActor.camera.Camera);
            }

            // With a single player, its camera keeps its existing viewport rect. Players at other
            // positions also keep theirs.
            if (players.Count > 1)
            {
                foreach (var vk in players)
                {
                    CameraFollowActor cameraActor = (CameraFollowActor)vk.Value;

                    if (vk.Value.Data.Position == (int)PlayerPositionType.DOWN)
                    {
                        // The rect is in normalized viewport units: x 0, width 0.5 covers the left
                        // half of the screen.
                        cameraActor.camera.Camera.rect = new Rect(0, 0, 0.5f, 1);
                    }
                    else if (vk.Value.Data.Position == (int)PlayerPositionType.UP)
                    {
                        cameraActor.camera.Camera.rect = new Rect(0.5f, 0, 0.5f, 1);
                    }
                }
            }

            ScreenRaycaster sr = GameApplication.Instance.gestures.GetComponent<ScreenRaycaster>();
            sr.Cameras = cameras.ToArray();
        }

        public override void SwitchCamera(bool show)
        {
            base.SwitchCamera(show);
            
            foreach (var vk in players)
            {
                // Players without a LookCamera are skipped.
                if (vk.Value.LookCamera != null)
                {
                    vk.Value.LookCamera.GameObject.SetActive(show);
                }
            }
        }
    }
}
