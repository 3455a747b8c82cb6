/*
 * A scene with free movement that builds its own actors, a hidden walkable-grid mesh and a
 * double-tap handler for scene objects. After loading, the skybox is swapped if the type data
 * names one. Map creation finds or creates a ground object carrying the grid mesh. Scene analysis
 * subscribes OnTap to the shared tap recognizer, and Dispose unsubscribes it.
 */
using GameModel.Data;
using GridMap;
using Proto.GameModel;
using UnityEngine;

namespace GameModel.Control
{
    /// <summary>
    /// 自由移动场景
    /// </summary>
    public class FreeScene : NoCameraScene
    {
        public FreeScene(SceneTypeData std) : base(std)
        {
            
        }

        protected override RemoteActor CreateActor(SceneActorData scd)
        {
            // Positive ids become players; zero or negative ids become monsters.
            if (scd.Id > 0)
            {
                return new RemotePlayerFreeActor(new GameObject(scd.Name), scd, this);
            }
            return new RemoteMonsterFreeActor(new GameObject(scd.Name), scd, this);
        }

        protected override LocalActor CreatePlayer(SceneActorData scd)
        {
            FreeActor a = new FreeActor(new GameObject(scd.Name), scd, this);
            return a;
        }

        public override void Ready()
        {
            base.Ready();
        }

        protected override void LoadSuccess()
        {
            if (!string.IsNullOrEmpty(TypeData.SkyBox))
            {
                // The bundle path is the skybox name, lowercased, under scene/. The material is
                // applied only when the load returns one.
                Material mat = ResourceLoader.Instance.LoadAsset<Material>("scene/" + TypeData.SkyBox.ToLower(),
                    TypeData.SkyBox);
                if (mat != null)
                {
                    RenderSettings.skybox = mat;
                }
            }

            base.LoadSuccess();
       
        }

        protected override void InitializeObjects()
        {
            base.InitializeObjects();
            InitializeAStar();
        }

        private void InitializeAStar()
        {
        }

        protected override ISceneMap CreateMap()
        {
            GameObject go = Root.gameObject.FindChildByName("ground");
            // Without a ground child, a new object is placed 0.05 above the root, just over the
            // floor.
            if (go == null)
            {
                go = new GameObject("groundGridMesh");
                go.transform.SetParent(Root, false);
                go.transform.localPosition = new Vector3(0, 0.05f, 0);
            }

            // The object is deactivated before the mesh is configured.
            go.SetActive(false);
            var mesh = go.AddComponent<PathGridMesh>();
            mesh.layerMaskNum = (1 << SceneManager.GridLayer);
            mesh.size = cellSize;
            mesh.SetSelectSize(1, 1);
            // A size of 130 by 120 split into 13 by 12 blocks gives blocks of 10 by 10; 156 is 13
            // times 12.
            mesh.length = 130;
            mesh.width = 120;
            mesh.blockLengthSize = 13; //网格划分规则块数
            mesh.blockWidthSize = 12;
            mesh.Initialize(156);
            mesh.SetDirty();
            foreach (var child in mesh.GetComponentsInChildren<MeshRenderer>())
            {
                // An alpha of 64 out of 255 leaves the grid cells about one quarter opaque.
                child.material.color = new Color32(255, 255, 255, 64);
            }

            return mesh;
        }

        protected override void AnalysisScene()
        {
            base.AnalysisScene();
            RegisterGestureEvent();
        }

        public virtual void RegisterGestureEvent()
        {
            TapRecognizer tap = GameApplication.Instance.gestures.GetComponent<TapRecognizer>();
            tap.OnGesture += OnTap;
        }

        private float lastTapTime;

        protected virtual void OnTap(TapGesture tg)
        {
            if (tg.Selection != null)
            {
                // Taps that land on UI are ignored.
                if (PanelManager.IsPointerOverUI())
                {
                    return;
                }

                if (tg.Selection.layer == SceneManager.SceneObjectLayer)
                {
                    DataWrap wrap = tg.Selection.GetComponent<DataWrap>();
                    SceneObject so = wrap.Data as SceneObject;
                    RaycastHit hit = tg.Raycast.Hit3D;
                    Vector3 pos = hit.point;
                    // This is a double tap. lastTapTime is updated on every scene-object tap, so a
                    // second tap within 2 seconds runs the first click-button function; for
                    // example, taps at 10.0 and 11.5 trigger it.
                    if (Time.time - lastTapTime < 2)
                    {
                        var funcs = so.TypeData.GetFunctions(SceneObjectFunctionTrigger.点击按钮);
                        if (funcs != null && funcs.Count > 0)
                        {
                            funcs[0].Do(CurrentPlayer, so, pos);
                        }
                    }

                    lastTapTime = Time.time;
                }
            }
        }

        public override void Dispose()
        {
            TapRecognizer tap = GameApplication.Instance.gestures.GetComponent<TapRecognizer>();
            tap.OnGesture -= OnTap;
            base.Dispose();
        }
    }
}
