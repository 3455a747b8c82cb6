/*
 * Scene-side helpers: cached layer indices and masks, a detail camera that renders into the
 * ContextPanel texture, and scene entry. EnterScene disposes the current scene, picks a SceneBase
 * subtype from the scene type data, and initializes it. RequestEnterScene only sends the request
 * to the server and opens the passing mask. The detail camera is created on first use and copies
 * its pose from the current scene's TPS camera.
 */
using UnityEngine;
using GameModel.Control;
using Proto.GameModel;
using GameModel.UI;

namespace GameModel
{
    public static class SceneManager
    {
        public static System.Action RotateSceneObject;

        /// <summary>
        /// Each layer accessor uses -1 as the not-yet-looked-up mark. NameToLayer also returns -1
        /// for an unknown name, so a missing layer is looked up again on every read.
        /// </summary>
        static int uiLayer = -1;
        public static int UILayer
        {
            get
            {
                if (uiLayer == -1)
                {
                    uiLayer = UnityEngine.LayerMask.NameToLayer("UI");
                }
                return uiLayer;
            }
        }

        static int terrainMask = -1;
        public static int TerrainMask
        {
            get
            {
                if (terrainMask == -1)
                {
                    // Example: terrain on layer 8 gives 1 << 8 = 256. If the layer is missing, 1
                    // << -1 shifts by 31 and gives int.MinValue, which is not -1 and so stays
                    // cached.
                    terrainMask = 1 << TerrainLayer;
                }
                return terrainMask;
            }
        }
        static int terrainLayer = -1;
        public static int TerrainLayer
        {
            get
            {
                if (terrainLayer == -1)
                {
                    terrainLayer = UnityEngine.LayerMask.NameToLayer("terrain");
                }
                return terrainLayer;
            }
        }

        static int sceneobjectLayer = -1;
        public static int SceneObjectLayer
        {
            get
            {
                if (sceneobjectLayer == -1)
                {
                    sceneobjectLayer = UnityEngine.LayerMask.NameToLayer("sceneObject");
                }
                return sceneobjectLayer;
            }
        }

       static int selectGroundLayer = -1;
        public static int SelectGroundLayer
        {
            get
            {
                if (selectGroundLayer == -1)
                {
                    selectGroundLayer = UnityEngine.LayerMask.NameToLayer("selectGround");
                }
                return selectGroundLayer;
            }
        }
        static int defaultLayer = -1;
        public static int DefaultLayer
        {
            get
            {
                if (defaultLayer == -1)
                {
                    defaultLayer = UnityEngine.LayerMask.NameToLayer("Default");
                }
                return defaultLayer;
            }
        }
        
        static int obstacleLayer = -1;
        public static int ObstacleLayer
        {
            get
            {
                if (obstacleLayer == -1)
                {
                    obstacleLayer = UnityEngine.LayerMask.NameToLayer("obstacle");
                }
                return obstacleLayer;
            }
        }
        
        static int sceneItemLayer = -1;
        public static int SceneItemLayer
        {
            get
            {
                return sceneItemLayer;
            }
        }

        static int effectLayer = -1;
        public static int EffectLayer
        {
            get
            {
                if (effectLayer == -1)
                {
                    effectLayer = UnityEngine.LayerMask.NameToLayer("effect");
                }
                return effectLayer;
            }
        }

        static int wateLayer = -1;
        public static int WaterLayer
        {
            get
            {
                if (wateLayer == -1)
                {
                    wateLayer = UnityEngine.LayerMask.NameToLayer("Water");
                }
                return wateLayer;
            }
        }

        static int waterWallLayer = -1;
        public static int WaterWallLayer
        {
            get
            {
                if (waterWallLayer == -1)
                {
                    waterWallLayer = UnityEngine.LayerMask.NameToLayer("waterWall");
                }
                return waterWallLayer;
            }
        }

        static int waterBottomLayer = -1;
        public static int WaterBottomLayer
        {
            get
            {
                if (waterBottomLayer == -1)
                {
                    waterBottomLayer = UnityEngine.LayerMask.NameToLayer("waterBottom");
                }
                return waterBottomLayer;
            }
        }
        static int gridLayer = -1;
        public static int GridLayer
        {
            get
            {
                if (gridLayer == -1)
                {
                    gridLayer = UnityEngine.LayerMask.NameToLayer("grid");
                }
                return gridLayer;
            }
        }

        static int playerLayer = -1;
        public static int PlayerLayer
        {
            get
            {
                if (playerLayer == -1)
                {
                    playerLayer = UnityEngine.LayerMask.NameToLayer("player");
                }
                return playerLayer;
            }
        }

        static int groundLayer = -1;
        public static int GroundLayer
        {
            get
            {
                if (groundLayer == -1)
                {
                    groundLayer = UnityEngine.LayerMask.NameToLayer("ground");
                }
                return groundLayer;
            }
        }

        static int wallLayer = -1;
        public static int WallLayer
        {
            get
            {
                if (wallLayer == -1)
                {
                    wallLayer = UnityEngine.LayerMask.NameToLayer("wall");
                }
                return wallLayer;
            }
        }


        /// <summary>
        /// Created again when the field is null or its GameObject is gone. Creation reads
        /// PanelManager.ContextPanel, which may construct that panel, and copies the TPS camera
        /// pose, so the current scene must be a TPSScene or derive from it.
        /// </summary>
        static GameModel.Control.TPSCamera _detailCamera;
        public static GameModel.Control.TPSCamera DetailCamera
        {
            get
            {
                if (_detailCamera == null || _detailCamera.GameObject == null)
                {
                    GameObject go = new GameObject("TPSMiniCamera");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    _detailCamera = BehaviourManager.AddGameCompoent(go, new GameModel.Control.TPSCamera());
                    _detailCamera.FocusOffsetY = 0;
                    _detailCamera.Camera.targetTexture = PanelManager.ContextPanel.detailCameraTexture.texture as RenderTexture;
                    SetDetailCameraPostionWithTPScamera();
                }
                return _detailCamera;
            }
        }

        /// <summary>
        /// The DetailCamera read makes sure the camera exists before the backing field is used
        /// directly.
        /// </summary>
        public static void SetDetailCameraCameraTarget(GameObject go)
        {
            DetailCamera.GameObject.SetActive(true);
            _detailCamera.SetTargetParent(go.transform, true);
        }
        public static void CheckDetailCameraPosition(Vector2 pos, float dealtaX)
        {          
        }


        public static void SetDetailCameraPostionWithTPScamera()
        {
            // The cast fails unless the current scene is a TPSScene.
            var tps = ((TPSScene)_currentScene).camera;
            Vector3 pos = tps.Transform.position;
            Quaternion angle = tps.Transform.rotation;
            _detailCamera.SetTransform(pos, angle);
            _detailCamera.Camera.fieldOfView = 3;

        }

        public static void HideDetailCamera()
        {
            // The target is released before the camera object is deactivated.
            DetailCamera.SetTargetParent(null, true);
            DetailCamera.GameObject.SetActive(false);
        }

        static float screenWidth = Screen.width;

        static SceneBase _currentScene;
        public static SceneBase CurrentScene
        {
            get
            {
                return _currentScene;
            }
        }

        public static RoomData CurrentRoom { get;set;}

        public static void EnterScene(EnterSceneData esd)
        {
            // The character id is saved before anything is torn down.
            PlayerPrefs.SetString("uid", GameMain.Character.Data.Id.ToString());
            Extentions.DeleteAllChildren(EffectManager.effctRoot.gameObject);
            GameApplication.Instance.UnloadUnusedAssets();
            // The old scene is disposed before the new one is built. If the type lookup below
            // fails, _currentScene still points at the disposed scene.
            Dispose();

            if (PanelManager.IsSceneListPanelShowing)
            {
                PanelManager.SceneListPanel.Hide();
            }

            SceneTypeData ct = GameModel.Data.DataManager.FindSceneType(esd.SceneData.Type);
                if (ct == null)
                {
                    UnityEngine.Debug.LogError("未找到场景类"+esd.SceneData.Type);
                }
                else
                {
                    // Location is checked first, so a Fight type that is also MainWorld at level 0
                    // still becomes a FreeScene. Among the other types, MainWorld at level 0
                    // becomes a PlayerDefineEditScene for id 10000 and a PlayerDefineScene
                    // otherwise, and everything else becomes a TPSScene.
                    if (ct.Location == SceneLocation.Fight)
                    {
                        _currentScene = new FreeScene(ct);
                    }
                    else
                    {
                        if(ct.DimensionType == DimensionType.MainWorld && ct.DimensionLevel == 0)
                        {
                            if(ct.Id == 10000)
                            {
                                UnityEngine.Debug.Log("new PlayerDefineEditScene!");
                                _currentScene = new PlayerDefineEditScene(ct);
                            }
                            else
                            {
                                UnityEngine.Debug.Log("new PlayerDefineScene!");
                                _currentScene = new PlayerDefineScene(ct);
                            }

                        }
                        else
                        {
                            _currentScene = new TPSScene(ct);
                        }
                    }
                    _currentScene.TryInitialize(esd);
                }
        }

        /// <summary>
        /// The field is not cleared, so CurrentScene keeps returning the disposed scene.
        /// </summary>
        public static void Dispose()
        {
            if (_currentScene != null)
            {
                _currentScene.Dispose();
            }
        }

        public static void SwitchCamera(bool show)
        {
            if (CurrentScene != null)
            {
                CurrentScene.SwitchCamera(show);
            }
        }

        /// <summary>
        /// No scene changes here. EnterScene does the switch, and the mask stays open until
        /// something closes it.
        /// </summary>
        public static void RequestEnterScene(EnterSceneRequestData ESRD)
        {
            CommandHandle.Send(ServiceMethod.TryEnterScene, ESRD);

            GameModel.UI.PassingMask.Open("准备转换场景……");
        }
    }
}
