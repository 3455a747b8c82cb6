/*
 * Drives a third-person scene: it builds the ground path grid and the per-wall placement grids,
 * owns the TPS camera and the drag, pinch and tap gestures, and turns player taps into pathfinding
 * moves or object actions. Scene setup runs through overrides of the base scene's hooks: the
 * analysis step registers ground pieces and walls, object loading fills the map, and
 * InitializeGrid adds colliders, object cells, entrances and path nodes. The placement, rotation
 * and pick-up methods read the grid's current selection and send requests to the server.
 * RegisterGestureEvent, called from CreateCamera, adds gesture handlers that Dispose removes, so
 * the two must stay in step.
 */
using System;
using System.Collections.Generic;
using Proto.GameModel;
using UnityEngine;
using GameModel.Data;
using GridMap;
using UnityEngine.UI;
using GameModel.UI;
namespace GameModel.Control
{
    public class TPSScene : CameraFollowScene
    {
        /// <summary>
        /// Cached by the WgRoot property; it is null until the first read.
        /// </summary>
        protected GameObject wgRoot;
        /// <summary>
        /// Time.time of the last handled tap on a scene object, used to tell a second tap within
        /// two seconds from a first tap.
        /// </summary>
        protected float lastTapTime;
        public PlaceSceneObjectControllType curPlaceSceneObjectControllType;
        public PlaceSceneObjectStatus curPlaceSceneObjectStatus;


        public enum PlaceSceneObjectControllType{None,FromUI,FromTempSceneObject,FromClickSceneObject }
        public enum PlaceSceneObjectStatus { Normal,Placing,WeiTiao}
        /// <summary>
        /// Target of SendRotateSceneObjectMessageToServer and SendPickUpSceneObjectMessageToServer;
        /// both do nothing while it is null.
        /// </summary>
        public SceneObject selectedSceneObject;
        /// <summary>
        /// Object from the previous scene-object tap, compared by Data.Id to tell whether a quick
        /// second tap hit the same object.
        /// </summary>
        private SceneObject oldSceneObject = null;
        public TPSScene(SceneTypeData std)
            : base(std)
        {
         
        }

        /// <summary>
        /// Lazily looks up the "wgRoot" child under Root on first use and caches it; every wall
        /// grid object made in AnalysisWall is parented under it.
        /// </summary>
        protected GameObject WgRoot
        {
            get
            {
                if (wgRoot == null)
                {
                    wgRoot = Root.FindChild("wgRoot").gameObject;
                }
                return wgRoot;
            }
        }

        /// <summary>
        /// A positive Id becomes a remote player actor; zero or a negative Id becomes a remote
        /// monster actor.
        /// </summary>
        protected override RemoteActor CreateActor(SceneActorData scd)
        {
            if (scd.Id > 0)
                return new RemotePlayerTPSActor(new GameObject(scd.Name), scd, this);
            else
                return new RemoteMonsterTPSActor(new GameObject(scd.Name), scd, this);
        }

        protected override LocalActor CreatePlayer(SceneActorData scd)
        {
            TPSActor actor = new TPSActor(new GameObject(scd.Name), scd, this);
            return actor;
        }

        //装修移动
        //摄影机控制
        //编码：
        //    测试模式下：
        //    关卡编辑脚本由PC版本扩充而来。
        //
        //    当要求摆放物件时候：
        //    启用摄影机拖动控制返回：
        //    启用格子点击摆放事件。
        //
        //    当不要求摆放物件时候（包括初始化和开始游戏时候）：
        //    摄影机控制跳向玩家控制角色
        //    禁用格子点击摆放事件。
        public override void Ready()
        {
            base.Ready();
            // Setting this flag to false marks that this scene is being played and not built in
            // the editor panel.
            EditScenePanel.IsCreateScene = false;
            // Lets the settings panel change the horizontal camera speed live; the callback casts
            // the camera to TPSCamera, which CreateCamera always installs.
            PanelManager.SettingPanel.OnCameraSpeedXChanged = ChangeCameraSpeedX;
        }

        private void ChangeCameraSpeedX(float f)
        {
            ((TPSCamera)camera).SpeedX = f;
        }

        /// <summary>
        /// Order matters: walls must be registered in wallObjects before CheckWallHide can walk
        /// them.
        /// </summary>
        protected override void AnalysisScene()
        {

            base.AnalysisScene();
            AnalysisGround();
            AnalysisWall();
            CheckWallHide();
        }

        /// <summary>
        /// Compares each wall's forward axis with the camera's view direction. Vector3.Angle
        /// returns 0 to 180 degrees, so a wall whose forward axis points back toward the camera
        /// (angle near 180) gets its box collider shown, and a wall facing away (angle at most 90)
        /// gets it hidden. It runs again after each camera drag so visibility follows the view.
        /// </summary>
        public virtual void CheckWallHide()
        {
            if (camera != null)
            {

                foreach (var kv in wallObjects)
                {
                    if (kv.Value.RendererObject != null)
                    {
                        float f = Vector3.Angle(kv.Value.Root.forward, camera.Transform.forward);
                        

                        if (f > 90)
                        {
                            kv.Value.BoxColiderShow();
                        }
                        else
                        {
                            kv.Value.BoxColiderHide();
                        }
                    }
                }
                // Empty hook that subclasses may override for extra wall-hide handling after the
                // angle test.
                TestWallHide();
            }
        }

        protected virtual void TestWallHide()
        {
        }

        /// <summary>
        /// Builds groundColiderDict from every object tagged "terrain". The key comes from the
        /// second and third underscore parts of the object's name, e.g. a name like "g_3_7" gives 3
        /// * 100 + 7 = 307, and the same key is written into the child CustomLayer. A repeated key
        /// replaces the earlier object, and a name with fewer than three parts or non-numeric parts
        /// throws.
        /// </summary>
        protected void AnalysisGround()
        {
            GameObject[] grounds = GameObject.FindGameObjectsWithTag("terrain");
            for (int i = 0, count = grounds.Length; i < count; i++)
            {
                GameObject go = grounds[i];
                string[] strArr = go.gameObject.name.Split('_');
                CustomLayer cl = go.GetComponentInChildren<CustomLayer>();
                cl.index = int.Parse(strArr[1]) * 100 + int.Parse(strArr[2]);
                if (!groundColiderDict.ContainsKey(cl.index))
                    groundColiderDict.Add(cl.index, go);
                else
                    groundColiderDict[cl.index] = go;
            }
        }
        /// <summary>
        /// For each object tagged "wall" it makes a WallObject with Id i + 1 and a
        /// SelectableWallGridMesh placed against the wall's face. It then sizes that mesh from the
        /// BoxCollider and marks the forbidden cells listed in the wall's WallParamsData.
        /// </summary>
        protected virtual void AnalysisWall()
        {
            GameObject[] walls = GameObject.FindGameObjectsWithTag("wall");
            for (int i = 0, count = walls.Length; i < count; i++)
            {
                GameObject go = walls[i];
                BoxCollider box = go.GetComponent<BoxCollider>();

                GameObject wgObj = new GameObject("wg" + (i + 1));

                ColiderData wcd = go.GetComponent<ColiderData>();
                WallParamsData dynamicParamsData = go.GetComponentInChildren<WallParamsData>();
                WallObject wo = new WallObject(this, go);
                wo.Data.Id = i + 1;
                // The wall's CustomLayer index is set to the same Id used as the wallObjects key,
                // so the layer can be traced back to the WallObject.
                go.GetComponentInChildren<CustomLayer>().index = (int)wo.Data.Id;
                SelectableWallGridMesh wgn = wgObj.AddComponent<SelectableWallGridMesh>();
                if (camera != null)
                {
                    wgn.currentCamera = camera.Camera;
                }
                wo.Grid = wgn;
                wgObj.transform.SetParent(WgRoot.transform,false);
                // The translation decides the grid's rotation, its offset from the wall and which
                // box axis gives its length. The first two cases run along the box's x size and
                // the other two along its z size. For example, with a box x size of 3 and cellSize
                // 0.5, length = RoundToInt(6) = 6 cells.
                if (wcd.translation == ConstDefine.wallTranslation.左侧)
                {
                    wgObj.transform.rotation = Quaternion.Euler(0, 0, 0);
                    wgObj.transform.position = go.transform.position + new Vector3(0, 0, cellSize);
                    wgn.length = Mathf.RoundToInt(box.size.x / cellSize);
                }
                else if (wcd.translation == ConstDefine.wallTranslation.右侧)
                {
                    wgObj.transform.rotation = Quaternion.Euler(0, 180, 0);
                    wgObj.transform.position = go.transform.position + new Vector3(0, 0, -0.4f);
                    wgn.length = Mathf.RoundToInt(box.size.x / cellSize);
                }
                else if (wcd.translation == ConstDefine.wallTranslation.正视0)
                {
                    wgObj.transform.rotation = Quaternion.Euler(0, 270, 0);
                    wgObj.transform.position = go.transform.position + new Vector3(-0.4f,0,0);
                    wgn.length = Mathf.RoundToInt(box.size.z / cellSize);
                }
                else
                {
                    wgObj.transform.rotation = Quaternion.Euler(0, 90, 0);
                    wgObj.transform.position = go.transform.position + new Vector3(cellSize,0,0);
                    wgn.length = Mathf.RoundToInt(box.size.z / cellSize);
                }
                // Grid height in cells comes from the box's y size, rounded the same way.
                wgn.width = Mathf.RoundToInt(box.size.y / cellSize);
                int layerMask = 1 << SceneManager.GridLayer;//bitwise left shift layer index
                wgn.gameObject.layer = SceneManager.GridLayer;
                wgn.layerMask = layerMask;
                wgn.SetSelectSize(1, 1);
                wgn.size = cellSize;
                // The grid starts hidden and is shown only when wall placement begins, through
                // ShowWallGrid.
                wo.HideGrid();

                // Forbidden cells are set only after Initialize and SetDirty, so the cells they
                // refer to already exist.
                wgn.Initialize();
                wgn.SetDirty();
                foreach (Vector2 eachForbid in dynamicParamsData.forbidBoxs)
                {
                    wgn.SetForbidCell(false, (int)eachForbid.x, (int)eachForbid.y);
                }

                // Alpha 64 of 255 keeps the grid overlay about one quarter opaque.
                wgn.GetComponent<MeshRenderer>().material.color = new Color32(255, 255, 255, 64);
                // Only the first WallObject for a given ID is kept; a later wall with the same ID
                // is not added.
                if (!wallObjects.ContainsKey(wo.ID))
                {
                    wallObjects.Add(wo.ID, wo);
                }
            }

        }

        /// <summary>
        /// Deactivates any object named "camera" found in the scene and creates a fresh
        /// "MainCamera" holding a TPSCamera. If the map already exists, the ground grid is pointed
        /// at the new camera so its picking uses it.
        /// </summary>
        public override void CreateCamera()
        {
            //摄影机相关
            GameObject camObj = GameObject.Find("camera");//DestroyImmediate(cam)不能清理
            if (camObj != null)
            {
                camObj.SetActive(false);
            }
            GameObject camera_go = new GameObject("TPSCamera");
            camera_go.tag = "MainCamera";
            TPSCamera gcam = (TPSCamera)BehaviourManager.AddGameCompoent(camera_go, new TPSCamera());
            gcam.FocusOffsetY = 0.75f;
            camera = gcam;
            // Each call to CreateCamera subscribes the gesture handlers again; Dispose
            // unsubscribes them only once.
            RegisterGestureEvent();
            if (IsMapCreated)
            {
                GroundGrid.currentCamera = camera.Camera;
            }
        }



        public virtual void RegisterGestureEvent()
        {
            //注册手势识别
            DragRecognizer dragGestureRecognizer = GameApplication.Instance.gestures.GetComponent<DragRecognizer>();
            dragGestureRecognizer.OnGesture += this.OnTouchDrag;
            PinchRecognizer pinchGestureRecognizer = GameApplication.Instance.gestures.GetComponent<PinchRecognizer>();
            pinchGestureRecognizer.OnGesture += OnPinch;
            TapRecognizer tapGestureRecognizer = GameApplication.Instance.gestures.GetComponent<TapRecognizer>();
            tapGestureRecognizer.OnGesture += this.OnTap;
        }

        /// <summary>
        /// On Windows player or editor builds without the debug flag, a drag turns the camera
        /// unless it started on UI. On other platforms a drag turns the camera unless an object is
        /// being placed. Either way the walls are rechecked after the camera moves.
        /// </summary>
        void OnTouchDrag(DragGesture gesture)
        {
            if ((Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
                && !PanelManager.PlacePanelDebugFlag)
            {
                if (!PanelManager.DragFromUI)
                {
                    camera.OnTouchDrag(gesture);
                    CheckWallHide();
                }
            }
            else
            {
                if (curPlaceSceneObjectStatus != PlaceSceneObjectStatus.Placing)
                {
                    camera.OnTouchDrag(gesture);
                    CheckWallHide();
                }
            }
        }

        void OnPinch(PinchGesture gesture)
        {
            camera.OnPinch(gesture);
        }

        /// <summary>
        /// Ignores taps that hit nothing or land over UI, then dispatches by the hit object's
        /// layer. A tap on any other layer does nothing.
        /// </summary>
        protected virtual void OnTap(TapGesture tg)
        {
            if (tg.Selection != null && !PanelManager.IsPointerOverUI())
            {
                if (tg.Selection.layer == SceneManager.TerrainLayer)
                {
                    TapTerrain(tg);
                }
                else if (tg.Selection.layer == SceneManager.SceneObjectLayer)
                {
                    TapSceneObject(tg);
                }
            }
        }

        /// <summary>
        /// Restarts the arrow marker animation at the hit point by toggling the object off and on,
        /// then tries to walk there.
        /// </summary>
        protected void TapTerrain(TapGesture tg)
        {
            RaycastHit hit = tg.Raycast.Hit3D;
            Vector3 tp = hit.point;

            if (GameMain.ArrowMarkAni != null)
            {
                GameMain.ArrowMarkAni.gameObject.SetActive(false);
                GameMain.ArrowMarkAni.gameObject.SetActive(true);
                GameMain.ArrowMarkAni.transform.localPosition = tp;
            }

            TryMove(tp);
        }

        /// <summary>
        /// A tap within two seconds of the previous one runs the object's first click function. A
        /// quicker tap on a different object first stops the current action and re-enables isCanDo.
        /// A quick tap on the same object runs only while isCanDo is still true. Example: tapping a
        /// chair at t = 10 and again at t = 11 gives 1 &lt; 2, so the function runs. A slower tap
        /// on a walkable object moves the player onto it instead.
        /// </summary>
        protected void TapSceneObject(TapGesture tg)
        {
            DataWrap dw = tg.Selection.GetComponent<DataWrap>();
            SceneObject so = (SceneObject)dw.Data;
            RaycastHit hit = tg.Raycast.Hit3D;
            Vector3 tp = hit.point;
            if (Time.time - lastTapTime < 2)
            {
                if (oldSceneObject.Data.Id != so.Data.Id)
                {
                    isCanDo = true;
                    CurrentPlayer.LocalAction.StopExcute();
                }
                else if (oldSceneObject.Data.Id == so.Data.Id && !isCanDo)
                {
                    // The early returns here and below skip updating lastTapTime and
                    // oldSceneObject.
                    return;
                }
                isCanDo = false;
                ActionStatusData asd = CurrentPlayer.ActionStatusData;
                // Skips the call when the player's current action already targets this object.
                if (asd != null && asd.TargetCategory == ActionTargetCategory.Object
                    && asd.TargetID == so.ID) {
                    return;
                }
                List<SceneObjectFunction> ll = so.TypeData.GetFunctions(SceneObjectFunctionTrigger.点击按钮);
                if (ll != null &&  ll.Count > 0)
                    ll[0].Do(CurrentPlayer, so, tp);
            }
            else if (so.TypeData.Walkable)
            {
                // Lowers the target point by the object's OffsetY before the grid lookup in
                // TryMove.
                tp.y -= so.OffsetY;
                TryMove(tp);
            }
            lastTapTime = Time.time;
            oldSceneObject = so;
        }

        /// <summary>
        /// Returns the box at height y in cell (x, z) only when the cell is available and that box
        /// is walkable; otherwise null.
        /// </summary>
        public GridBox GetWalkableGridBox(int x, int y,int z)
        {
            GridCell gridCell = GroundGrid.GetCell(x, z);
            if(gridCell != null && gridCell.available)
            {
                GridBox gridBox = gridCell.GetBox(y,true);
                if (gridBox != null && gridBox.Walkable)
                {
                    return gridBox;
                }
            }
            return null;
        }

        /// <summary>
        /// 移动终点tp:Terrain tag
        /// </summary>
        /// <param name="tp"></param>
        public void TryMove(Vector3 tp)
        {
            // Movement is refused when there is no player or when either the action or move
            // control is locked.
            if (CurrentPlayer == null || this.CurrentPlayer.actionControl.IsLocked || CurrentPlayer.MoveControl.IsLocked)
            {
                return;
            }

            if (CurrentPlayer.Data.ActionStatusData.Status == ActionStatus.DoMotion)
            {
                // A player busy with a motion on an object is detached first so the move can
                // proceed.
                CurrentPlayer.DetachFromObject();
            }
            // The tap point is converted to grid coordinates using a 1x1 footprint. A point with
            // no walkable box there is ignored.
            IntVector3 ic = GroundGrid.GetCoordinate(tp, 1, 1);
            GridBox toBox = GetWalkableGridBox(ic.x, ic.y, ic.z);

            if (toBox != null)
            {
                GridFindWayMove findWayMove = (GridFindWayMove)CurrentPlayer.MoveControl;
                if (findWayMove.CurrentGridBox == null)
                {
                    // A player standing on no grid box cannot path anywhere, so a message is shown
                    // instead.
                    GameApplication.Instance.ShowMessageBox("被困住了,不能移动!", null, null);
                }
                else
                {
                    List<GridBox> lgb = GroundGrid.FindWay(findWayMove.CurrentGridBox, toBox);
                    if (lgb.Count > 0)
                    {
                        findWayMove.SetPath(lgb);
                    }
                    else //朝向点击的地方
                    {
                        Vector3 lookAt = new Vector3(tp.x, CurrentPlayer.Transform.position.y, tp.z);
                        CurrentPlayer.Transform.LookAt(lookAt);
                        IDVector3Data IVD = new IDVector3Data()
                        {
                            Id = Data.Id,
                            Vector3 = CurrentPlayer.Transform.rotation.eulerAngles.ToProtoData()
                        };
                        CommandHandle.SendToSceneService(SceneServiceMethod.RotateTo, IVD);
                    }
                }
            }
        }

        /// <summary>
        /// 用于测试服务端寻路
        /// </summary>
        /// <param name="startNode"></param>
        /// <param name="endNode"></param>
        void TestServiceFindWay(GridBox startNode,GridBox endNode)
        {
            // Sends the start and end box coordinates so the server runs its own pathfinding on
            // them.
            Proto.GameModel.FindWayRequest FWR = new FindWayRequest();
            IntVector3Data st = new IntVector3Data()
            {
                X = startNode.x,
                Y = startNode.y,
                Z = startNode.z
            };
            IntVector3Data et = new IntVector3Data()
            {
                X = endNode.x,
                Y = endNode.y,
                Z = endNode.z
            };
            FWR.BeginVector = st;
            FWR.EndVector = et;
            CommandHandle.SendToSceneService(SceneServiceMethod.TestServiceFindWay, FWR);
        }

        /// <summary>
        /// 初始化摄影机位置，每次切换场景或重新启动
        /// </summary>
        public override void InitializeCameraTransform()
        {
            base.InitializeCameraTransform();
            // Every player's move control is given the current camera after the base positions it.
            foreach(var kv in players)
            {
                kv.Value.MoveControl.Camera = camera;
            }
        }

        /// <summary>
        /// Removes the same three handlers that RegisterGestureEvent adds, so a disposed scene no
        /// longer receives gestures.
        /// </summary>
        public override void Dispose()
        {
            wallObjects.Clear();
            DragRecognizer dragGestureRecognizer = GameApplication.Instance.gestures.GetComponent<DragRecognizer>();
            dragGestureRecognizer.OnGesture -= OnTouchDrag;
            PinchRecognizer pinchGestureRecognizer = GameApplication.Instance.gestures.GetComponent<PinchRecognizer>();
            pinchGestureRecognizer.OnGesture -= OnPinch;
            TapRecognizer tapGestureRecognizer = GameApplication.Instance.gestures.GetComponent<TapRecognizer>();
            tapGestureRecognizer.OnGesture -= OnTap;
            base.Dispose();
        }

        #region Grid
        /// <summary>
        /// The ground grid.
        /// </summary>
        public PathGridMesh GroundGrid
        {
            // Valid only when Map is a PathGridMesh, which CreateMap returns.
            get { return (PathGridMesh)Map; }
        }

        /// <summary>
        /// 初始化格子地表,在地表和物件装载完后
        /// </summary>
        public override void InitializeGrid()
        {
            // Colliders, object cells and entrances are written into the grid before path nodes
            // are built from it.
            InitializeSceneColider(GroundGrid);
            InitializeObjectMap();
            InitializeEntrance();
            Map.InitializePathNodes();
        }


        /// <summary>
        /// Reuses a "ground" child or makes a new one just above the root. It stays inactive until
        /// placement shows it. Block counts use integer division, e.g. a length of 40 with
        /// blockSize 16 gives 2 and drops the remainder.
        /// </summary>
        protected override ISceneMap CreateMap()
        {

            GameObject ground = this.Root.gameObject.FindChildByName("ground", true);
            if (ground == null)
            {
                ground = new GameObject("groundGridMesh");
                ground.transform.SetParent(Root, false);
                ground.transform.localPosition = new Vector3(0.0f, 0.05f, 0);
            }
            ground.SetActive(false);
            PathGridMesh gridMap = ground.AddComponent<PathGridMesh>();
            if(camera != null)
            {
                gridMap.currentCamera = camera.Camera;
            }
            gridMap.layerMaskNum = 1 << SceneManager.GridLayer;
            gridMap.size = cellSize;
            gridMap.SetSelectSize(1, 1);
            gridMap.length = TypeData.Length;
            gridMap.width = TypeData.Width;
            gridMap.blockLengthSize = TypeData.Length / gridMap.blockSize;
            gridMap.blockWidthSize = TypeData.Width / gridMap.blockSize;

            InitializeBlock(gridMap);
            {

                var renders = ground.gameObject.GetComponentsInChildren<MeshRenderer>();
                
                foreach (MeshRenderer r in renders)
                {
                    r.material.color = new Color32(255, 255, 255, 64);
                }
            }
            return gridMap;
        }


        protected virtual void InitializeBlock(PathGridMesh pgm)
        {
            // The block count is the product of whole blocks along each side; for example, a
            // length of 40 and a width of 30 with 10 cells per block give 4 * 3 = 12.
            pgm.Initialize((TypeData.Length / PlayerDefineScene.groundBlockCellNum)
                * (TypeData.Width / PlayerDefineScene.groundBlockCellNum));
        }

        /// <summary>
        /// The object is stored under its Id, replacing any earlier entry, and then attached to its
        /// parent. A zero ParentID loads it on the ground. A ground-placed child uses an existing
        /// object as parent, or a collider when ParentGroup is 1. A wall-placed child loads only
        /// when its wall exists. If filling the map changes it, the map is rebuilt.
        /// </summary>
        public override SceneObject AddSceneObject(SceneObjectData sod)
        {
            SceneObject so = NewSceneObject(sod);
            if (so == null)
            {
                return null;
            }

            //布置地毯
            if (so.IsCarpet)
            {
                CheckCarpet(so);
            }
            objects[sod.Id] = so;
            if (so.Data.ParentID == 0)
            {
                so.Parent = null;
                so.ColiderDataParent = null;
                so.Load();
            }
            else
            {
                if (so.TypeData.PlaceTarget == PlaceTarget.Ground)
                {
                    if (objects.ContainsKey(sod.ParentID))
                    {
                        SceneObject parent = objects[sod.ParentID];
                        so.Parent = parent;
                        so.ColiderDataParent = null;
                        so.Load();
                    }
                    else
                    {
                        if (sod.ParentGroup == 1)
                        {
                            so.ColiderDataParent = coliderDataDict[sod.ParentID];
                            so.Parent = null;
                        }
                        so.Load();
                    }
                }
                else if (so.TypeData.PlaceTarget == PlaceTarget.Wall)
                {
                    if (wallObjects.ContainsKey(sod.ParentID))
                    {
                        WallObject doParent = wallObjects[sod.ParentID];
                        so.Parent = doParent;
                        so.Load();
                    }
                }

            }
            if (so.FillMap(Map))
            {
                RebuildMap();
            }
            return so;
        }
        /// <summary>
        /// 开始拖动UI物件
        /// </summary>
        public void ShowGroundGrid(int cellLength = 1,int cellWidth = 1)
        {


            GroundGrid.gameObject.SetActive(true);
            ShowGroundGrids();
            GroundGrid.SetSelectSize(cellLength, cellWidth);
        }



        public virtual void ShowGroundGrids()
        {
            // Turns on submesh0 through submesh48; a missing submesh makes FindChildByName return
            // null and the call throws.
            for (int i = 0; i < 49; i++)
            {
                this.GroundGrid.gameObject.FindChildByName("submesh" + i, true).gameObject.SetActive(true);
                this.GroundGrid.SetAllGridCellVisable(true);
            }
        }

        /// <summary>
        /// If several wall grids report lastHit, the last one met in the dictionary wins; null when
        /// none do.
        /// </summary>
        public WallObject GetSelectedWallObject()
        {
            WallObject wo = null;

            foreach (var kv in wallObjects)
            {
                if (kv.Value.Grid.lastHit)
                {
                    wo = kv.Value;
                }
            }
            return wo;
        }

        public void ShowWallGrid()
        {
            foreach (var kv in wallObjects)
            {
                kv.Value.ShowGrid();
            }
        }

        public void HideWallGrid()
        {
            foreach (var kv in wallObjects)
            {
                kv.Value.HideGrid();
            }
        }

        /// <summary>
        /// Shows the ground grid with a selection the size of the object's global footprint.
        /// </summary>
        public void ShowGroundGrid(SceneObject so)
        {
            GroundGrid.gameObject.SetActive(true);
            GroundGrid.SetSelectSize(so.GlobalLength, so.GlobalWidth);
        }
        /// <summary>
        /// 结束拖动UI物件
        /// </summary>
        public void HideGroundGrid()
        {
            // Guarded so it does nothing before the map exists; it also resets spaceAvailable to
            // true.
            if (IsMapCreated)
            {
                GroundGrid.gameObject.SetActive(false);
                GroundGrid.spaceAvailable = true;
            }
        }

        /// <summary>
        /// 装载场景物件
        /// </summary>
        /// <returns>The scene objects.</returns>
        protected override void InitializeObjects()
        {
            base.InitializeObjects();
            InitializeGrid();
        }

        /// <summary>
        /// Every CustomLayer in the given group gets a new material instance made from the loaded
        /// material's shader and main texture and named after the root.
        /// </summary>
        protected override void ChangeWallMaterial(GameObject root, string bundle, string code, string group)
        {
            Material newMaterial = ResourceLoader.Instance.LoadAsset<Material>(bundle, code, UnloadLevel.Scene);
            CustomLayer[] cls = root.GetComponentsInChildren<CustomLayer>();
            Material oldMaterial = newMaterial;
            foreach (CustomLayer wc in cls)
            {
                if (wc.group == group)
                {
                    Material m = new Material(oldMaterial.shader);
                    m.name = root.name;
                    m.SetTexture("_MainTex", oldMaterial.GetTexture("_MainTex"));
                    wc.gameObject.GetComponent<Renderer>().material = m;
                }
            }
        }

        /// <summary>
        /// All renderers under the root share the one loaded material.
        /// </summary>
        protected override void ChangeFloorMaterial(GameObject root, string bundle, string code) {
            Material newMaterial = ResourceLoader.Instance.LoadAsset<Material>(bundle, code, UnloadLevel.Scene);
            Renderer[] fs = root.gameObject.GetComponentsInChildren<Renderer>();
            if (fs != null)
            {
                foreach (Renderer f in fs)
                {
                    f.sharedMaterial = newMaterial;
                }
            }
        }

        protected override void LoadAllObjects()
        {
            base.LoadAllObjects();
            ScanMap();
        }

        /// <summary>
        /// 扫描地图，找出地图数据
        /// </summary>
        public void ScanMap()
        {
        }

        /// <summary>
        /// 是否在最上面的物件，比如架子顶部
        /// </summary>
        /// <param name="so"></param>
        public bool IsOnTop(SceneObject so)
        {
            return so.IsOnTop();
        }
        public override void InitializeEntrance()
        {
            base.InitializeEntrance();
            GroundGrid.SetDirty();
        }
        /// <summary>
        /// Checks only x against the scene length and z against its width; y is not checked.
        /// </summary>
        public bool IsInRange(IntVector3 c)
        {
            if (c.x < 0 || c.x >= TypeData.Length)
                return false;
            else if (c.z < 0 || c.z >= TypeData.Width)
                return false;
            return true;
        }

        /// <summary>
        /// x and z are clamped into the grid, e.g. x = -2 becomes 0, so edge taps read edge cells.
        /// The object in the box at height y is returned unless it is a collider object.
        /// </summary>
        public SceneObject GetSceneObject(IntVector3 c)
        {
            int cx = Mathf.Clamp(c.x, 0, TypeData.Length - 1);
            int cz = Mathf.Clamp(c.z, 0, TypeData.Width - 1);
            var box = GroundGrid.GetCell(cx, cz).GetBox(c.y);

            if (box != null && box.Data != null)
            {
                if (((SceneObject)box.Data).IsColiderObject())
                {
                }
                else
                {
                    return (SceneObject)box.Data;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns collider data only for a collider object in the box. At y = -1, meaning on the
        /// ground, it returns null.
        /// </summary>
        public ColiderData GetColiderData(IntVector3 c)
        {
            int cx = Mathf.Clamp(c.x, 0, TypeData.Length - 1);
            int cz = Mathf.Clamp(c.z, 0, TypeData.Width - 1);
            var box = GroundGrid.GetCell(cx, cz).GetBox(c.y);

            if(box != null && box.Data != null)
            {
                if (((SceneObject)box.Data).IsColiderObject())
                {
                    if (c.y == -1)  //在地上
                    {
                        return null;
                    }
                    return ((ColiderObject)box.Data).coliderData;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the highest object recorded in the clamped cell, or null.
        /// </summary>
        public SceneObject GetTopSceneObject(IntVector3 c)
        {
            int cx = Mathf.Clamp(c.x, 0, TypeData.Length - 1);
            int cz = Mathf.Clamp(c.z, 0, TypeData.Width - 1);
            GridCell gridCell = GroundGrid.GetCell(cx, cz);
            if (gridCell != null && gridCell.TopData != null)
            {
                return (SceneObject)gridCell.TopData;
            }
            return null;
        }
        /// <summary>
        /// Tries the three other directions in clockwise order, e.g. from 3 it tries 0, then 1,
        /// then 2. It temporarily writes each into Data.Direction to test CanPlace and always
        /// restores the original before returning. Returns -1 when no rotation fits.
        /// </summary>
        public int GetRotateDirection(SceneObject so)
        {
            int dir = so.LocalDirection;
            for (int i = 1; i < 4; i++)
            {
                int newDir = (dir + i) % 4;
                so.Data.Direction = (byte)newDir;
                if (so.CanPlace(GroundGrid))
                {
                    so.Data.Direction = (byte)dir;
                    return newDir;
                }
            }
            so.Data.Direction = (byte)dir;
            return -1;
        }

        /// <summary>
        /// Moves a corner coordinate to the origin corner for the given direction. For example,
        /// direction 1 with x = 5, z = 2 and length 3 gives (3, 0, 2). Direction 0 and any value
        /// outside 1 to 3 keep the coordinate as it is.
        /// </summary>
        private IntVector3 RotateLocalCoordinate(int x, int z, int length, int width, int localDirection)
        {
            int sx = 0, sz = 0;
            if (localDirection == 1)
            {
                sx = x - length + 1;
                sz = z;
            }
            else if (localDirection == 2)
            {
                sx = x - length + 1;
                sz = z - width + 1;
            }
            else if (localDirection == 3)
            {
                sx = x;
                sz = z - width + 1;
            }
            else
            {
                sx = x;
                sz = z;
            }
            return new IntVector3(sx, 0, sz);
        }

        /// <summary>
        /// For non-square items an odd direction swaps length and width, and GetLocalWidth mirrors
        /// this; square items keep their sizes.
        /// </summary>
        private byte GetLocalLength(PlaceItem startItem, int dir)
        {
            if (startItem.TypeData.Length != startItem.TypeData.Width)
            {
                if (dir % 2 == 0)
                {
                    return startItem.TypeData.Length;
                }
                else
                {
                    return startItem.TypeData.Width;
                }
            }
            else
                return startItem.TypeData.Length;
        }
        private byte GetLocalWidth(PlaceItem startItem, int dir)
        {
            if (startItem.TypeData.Length != startItem.TypeData.Width)
            {
                if (dir % 2 == 0)
                {
                    return startItem.TypeData.Width;
                }
                else
                {
                    return startItem.TypeData.Length;
                }
            }
            else
                return startItem.TypeData.Width;
        }

        /// <summary>
        /// Builds a placement request from the grid's current selection. If the selection sits on
        /// an object, that object becomes the parent and the position is in its local frame. If it
        /// sits on collider data, that becomes the parent with ParentGroup 1. Otherwise the item
        /// goes on the ground at the selected cell. Nothing is sent unless the selection is
        /// available.
        /// </summary>
        public void SendPlaceGroundSceneObjectMessageToServer(PlaceItem startItem)
        {
            if (startItem != null && GroundGrid.SelectedAvailable)
            {

				Proto.GameModel.PlaceSceneObjectRequest pGroundPara = new Proto.GameModel.PlaceSceneObjectRequest();
				pGroundPara.Id = startItem.Data.Id;
				SceneObject so = GetSceneObject(GroundGrid.selectedCoordinate);
                ColiderData cd = GetColiderData(GroundGrid.selectedCoordinate);
				if (so != null)
				{
					pGroundPara.ParentID = so.Data.Id;
                    pGroundPara.ParentGroup = 0;
					IntVector3 gc = so.GlobalCoordinateToLocalCoordinate(GroundGrid.selectedCoordinate);
                    if((Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
                        && !PanelManager.PlacePanelDebugFlag)
                    {
                        pGroundPara.PosX = gc.x;
                        pGroundPara.PosZ = gc.z;
                        // The direction cancels the parent's global rotation, e.g. a global
                        // direction of 1 gives (4 - 1) % 4 = 3.
                        pGroundPara.Direction = (byte)((4 - so.GlobalDirection) % 4);
                    }
                    else
                    {
                        // The panel's rotation count is added first, e.g. count 2 on a parent at 3
                        // gives (4 + 2 - 3) % 4 = 3. The local coordinate is then shifted to the
                        // origin corner using the rotated item size.
                        pGroundPara.Direction = (byte)((4 + PanelManager.PlacePanel.count - so.GlobalDirection) % 4);
                        Debug.Log("!!!gc: " + gc);
                        Debug.Log("p.LocalDirection: " + so.LocalDirection);
                        gc = RotateLocalCoordinate(gc.x, gc.z, GetLocalLength(startItem, pGroundPara.Direction), GetLocalWidth(startItem, pGroundPara.Direction), so.GlobalDirection);
                        Debug.Log("@@@gc: " + gc);
                        pGroundPara.PosX = gc.x;
                        pGroundPara.PosZ = gc.z;
                    }
                 }
				else
				{
					if (cd != null)
                    {
						pGroundPara.ParentID = cd.ID;
                        pGroundPara.ParentGroup = 1;
					}
					else
					{
						pGroundPara.ParentID = 0;
                        pGroundPara.ParentGroup = 0;
					}
					pGroundPara.PosX = GroundGrid.selectedCoordinate.x;
					pGroundPara.PosZ = GroundGrid.selectedCoordinate.z;
                    //如果是在PC端测试则数值不靠调节
                    if((Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) 
                        && !PanelManager.PlacePanelDebugFlag)
                    {
                        pGroundPara.Direction = 0;
                    }
                    else
                    {
                        pGroundPara.Direction = (byte)PanelManager.PlacePanel.count;
                    }

				}
				CommandHandle.Send(ServiceMethod.PlaceSceneObject, pGroundPara);
                if ((Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
                    && !PanelManager.PlacePanelDebugFlag)
                {
                    PanelManager.PlacePanelPc.OverEndDragItem();
                }
                else
                {
                    PanelManager.PlacePanel.OverEndDragItem();
                }
            }
            else
            {
                Debug.Log("Can't Place~~~~~~~~~~~~~~");
            }
        }

        /// <summary>
        /// Uses the wall whose grid was last hit. The grid's two-dimensional selection is sent as
        /// PosX and PosZ, with its y going into PosZ, and the direction is always 0.
        /// </summary>
        public void SendPlaceWallSceneObjectMessageToServer(PlaceItem startItem)
        {
            WallObject wo = GetSelectedWallObject();
            if (startItem != null && wo != null && wo.Grid.selectedAvailable)
            {
                Proto.GameModel.PlaceSceneObjectRequest pWallPara = new Proto.GameModel.PlaceSceneObjectRequest();
                pWallPara.Id = startItem.Data.Id;
                pWallPara.ParentGroup = 0;
                pWallPara.ParentID = wo.ID;
                pWallPara.PosX = wo.Grid.selectedCoordinate.x;
                pWallPara.PosZ = wo.Grid.selectedCoordinate.y;
                pWallPara.Direction = (byte)0;
                CommandHandle.Send(ServiceMethod.PlaceSceneObject, pWallPara);
                if ((Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) 
                    && !PanelManager.PlacePanelDebugFlag)
                {
                    PanelManager.PlacePanelPc.OverEndDragItem();
                }
                else
                {
                    PanelManager.PlacePanel.OverEndDragItem();
                }
            }
            else
            {
                Debug.Log("Can't Place~~~~~~~~~~~~~~");
            }

        }

        /// <summary>
        /// Sends a rotation only when GetRotateDirection finds a placeable direction different from
        /// the current one; otherwise it shows a message.
        /// </summary>
        public void SendRotateSceneObjectMessageToServer()
        {
            if (selectedSceneObject != null)
            {
                int localDirection = selectedSceneObject.LocalDirection;

                int newDirection = GetRotateDirection(selectedSceneObject);
                if (newDirection >= 0 && newDirection != localDirection)
                {
                    CommandHandle.Send(ServiceMethod.RotateSceneObject, new RotateSceneObjectRequest()
                    {
                        Id = selectedSceneObject.Data.Id,
                        Direction = (byte)newDirection
                    });
                }
                else
                {
                    GameApplication.Instance.ShowMessageBox("不能旋转", null, null);
                }
            }
        }

        public void SendPickUpSceneObjectMessageToServer()
        {
            if (selectedSceneObject != null)
            {
                // Pick-up is allowed for objects of zero or negative height, or for those that
                // IsOnTop reports as on top; others show a message.
                if (selectedSceneObject.TypeData.Height <= 0 || IsOnTop(selectedSceneObject))
                {
                    CommandHandle.Send(ServiceMethod.PickUpSceneObject, new IDMessage() { Id = selectedSceneObject.Data.Id });
                }
                else
                {
                    GameApplication.Instance.ShowMessageBox("不在最上层!", null, null);
                }
            }
        }
        #endregion
    }
}
