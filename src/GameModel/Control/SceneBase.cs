/*
 * Loads a scene and keeps its live contents: actors, placed objects and a walkable grid map.
 * TryInitialize stores the scene data and starts an asynchronous scene load. When the load
 * succeeds, LoadSuccess runs root creation, scene analysis, components, boundary colliders,
 * objects, actors and then Ready, in that order. Actors are kept in allActors and also in either
 * players (local) or actors (remote); objects are kept in objects, and carpets tracks carpet
 * stacking heights. The map is created lazily by a subclass, and RebuildMap resets it and fills it
 * again from objects and the entrance.
 */
using GridMap;
using Proto.GameModel;
using System;
using System.Collections.Generic;
using GameModel.Data;
using UnityEngine;
using Logger;

namespace GameModel.Control
{
    public abstract class SceneBase : DisposeObject
    {
        /// <summary>
        /// Grid cell size in world units; the grid origin below is measured in these cells.
        /// </summary>
        public const float cellSize = 0.4f;
        public Vector3 StartPosition;
        public System.Action<ActorBase> OnRemoveActor;
        public System.Action<int> OnSceneActorCountChange;
        public Transform Root { get; protected set; }
        public Transform ObjectRoot { get; protected set; }

        public SceneBase(SceneTypeData _typeData)
        {
            TypeData = _typeData;
            // Centers the grid on the world origin. With Length 20 and Width 10 the start is (-4,
            // 0, -2). TypeData is set first because this line reads it.
            StartPosition = new Vector3(-TypeData.Length * cellSize * 0.5f, 0, -TypeData.Width * cellSize * 0.5f);
        }

        #region 场景的初始化
        public bool isCanDo = true;
        protected Dictionary<long, GameObject> groundColiderDict = new Dictionary<long, GameObject>();
        /// <summary>
        /// Union of local players and remote actors, used for id lookups and for the count reported
        /// to OnSceneActorCountChange.
        /// </summary>
        protected Dictionary<long, ActorBase> allActors = new Dictionary<long, ActorBase>();
        /// <summary>
        /// Remote actors only, exposed through Actors and searched by FindActorInRange.
        /// </summary>
        private Dictionary<long, RemoteActor> actors = new Dictionary<long, RemoteActor>();

        public Dictionary<long, LocalActor> players = new Dictionary<long, LocalActor>();
        protected Dictionary<long, SceneObject> objects = new Dictionary<long, SceneObject>();
        protected Dictionary<long, WallObject> wallObjects = new Dictionary<long, WallObject>();

        public Proto.GameModel.SceneData Data { get; private set; }
        public Proto.GameModel.SceneTypeData TypeData { get; private set; }
        public virtual void TryInitialize(Proto.GameModel.EnterSceneData esd)
        {
            // Data is stored before the load starts because every step run from LoadSuccess reads
            // it.
            Data = esd.SceneData;
            //加载场景
            ResourceLoader.Instance.LoadSceneAsyn(TypeData.PrefabBundle,
            TypeData.Prefab,
            (go) =>
            {
                // The loaded object itself is ignored; CreateSceneRoot finds the scene's root by
                // name instead.
                LoadSuccess();
            }, 1, UnloadLevel.OnExitApplication, false);
        }

        protected void CreateSceneRoot()
        {
            // The loaded scene is found through an object named SceneRoot, whose children are
            // statically batched. Without one, an empty root is created and nothing is batched.
            GameObject find = GameObject.Find("SceneRoot");
            if (find != null)
            {
                Root = find.transform;
                UnityEngine.StaticBatchingUtility.Combine(Root.gameObject);
            }
            else
            {
                Root = new GameObject("SceneRoot").transform;
            }
        }
        /// <summary>
        /// 创建根节点
        /// </summary>
        protected void CreateObjectRoot()
        {
            // Needs Root to exist already, so CreateSceneRoot has to run before AnalysisScene.
            ObjectRoot = new GameObject("objectRoot").transform;
            ObjectRoot.SetParent(Root, false);
        }

        public virtual Vector3 GetCenterPosition() { return Vector3.zero; }

        /// <summary>
        /// 场景加载成功
        /// </summary>
        protected virtual void LoadSuccess()
        {
            // Order matters. Root must exist before the object root and the collider scan.
            // Colliders must be registered before objects, because EvalPosition looks up collider
            // parents in coliderDataDict. Map must be a PathGridMesh here, or the cast throws.
            CreateSceneRoot();
            //根场景解释
            AnalysisScene();
            //组件初始化
            InitializeComponents();

            //初始化场景四边碰撞
            InitializeSceneColider((PathGridMesh)Map);
            //物件初始化
            InitializeObjects();
            //角色初始化
            InitializeActors();

            Ready();
        }

        /// <summary>
        /// 梦幻家园：如果是创建场景，直接进入编辑模式
        /// </summary>
        private void ShowEditScene()
        {
            if (PanelManager.CreateSceneFlag)
            {
                // The flag is cleared before the editor opens, so entering another scene later
                // does not reopen edit mode.
                PanelManager.CreateSceneFlag = false;
                SceneManager.CurrentScene.ShowGroundBlock();
                PanelManager.EditScenePanel.Show();
            }
        }
        #region 场景组件
        /// <summary>
        /// 初始化组件
        /// </summary>
        protected virtual void InitializeComponents()
        {
            // Applies each stored component in list order, with checkSkyBox set to true.
            foreach (var sd in Data.Components)
            {
                ChangeComponent(sd, true);
            }
        }

        public virtual void ChangeSceneStructure(SceneStructureData ssd)
        {

        }

        /// <summary>
        /// 改变组件
        /// </summary>
        public virtual void ChangeComponent(SceneComponentData scd, bool checkSkyBox = true)
        {
        }

        protected virtual void ChangeWallMaterial(GameObject root, string bundle, string code, string group)
        {

        }

        protected virtual void ChangeFloorMaterial(GameObject root, string bundle, string code)
        {
        }
        /// <summary>
        /// 天空盒
        /// </summary>
        protected void InitializeSkyBox(SceneComponentTypeData data)
        {
            // Loads synchronously; a null material leaves the current skybox in place.
            var m = ResourceLoader.Instance.LoadAsset<Material>(data.Bundle, data.Code, UnloadLevel.OnExitApplication);
            if (m != null)
            {
                RenderSettings.skybox =  m;
            }
        }
        private GameObject oldEnvironment = null;
        /// <summary>
        /// Unity的场景环境
        /// </summary>
        protected void InitializeEnvironment(SceneComponentTypeData data)
        {
            if (oldEnvironment != null)
            {
                // Only one environment instance is kept; the previous one is destroyed before its
                // replacement is cloned.
                GameObject.Destroy(oldEnvironment);
            }
            GameObject go = ResourceLoader.Instance.LoadClone(data.Bundle, data.Code, UnloadLevel.OnExitApplication);
            oldEnvironment = go;
            go.transform.Reset();
        }
        #endregion

        /// <summary>
        /// 场景解释
        /// </summary>
        protected virtual void AnalysisScene()
        {
            CreateObjectRoot();
        }
        #region 场景的准备完成
        public virtual void ShowGroundBlock()
        {

        }
        public virtual void Ready()
        {

            // Paired with the unsubscribe in Dispose so that speech events stop reaching this
            // scene once it is gone.
            DataManager.OnSpeak += Speak;
            ShowEditScene();
            GameApplication.Instance.UnloadUnusedAssets();
            if (Root != null)
                GameHelp.ResetMaterialInEditor(Root.gameObject);

            //如果是新手村，则隐藏掉编辑按钮
            if (TypeData.Id != 10000L)
            {
                PanelManager.ReturnMainPanel();
            }

            // Reported last, after the scene and its UI are set up.
            DataManager.EnterScene(Data);
        }
        #endregion

        #region Dispose
        public override void Dispose()
        {
            if (Root != null)
            {
                // Destroying the root also removes every child created under it, including
                // objectRoot.
                UnityEngine.Object.Destroy(Root.gameObject);
            }

            // Cleared without disposing: each entry this class adds to allActors is also in
            // players or actors, and those are disposed below.
            allActors.Clear();
            foreach (var item in players)
            {
                item.Value.Dispose();
            }
            players.Clear();

            foreach (var item in actors.Values)
            {
                item.Dispose();
            }
            actors.Clear();

            foreach (var item in objects)
            {
                item.Value.Dispose();
            }
            objects.Clear();
            carpets.Clear();

            DataManager.OnSpeak -= Speak;
        }

        #endregion
        #endregion

        #region 界面需要处理的界面
        private void Speak(SpeakData sd)
        {
            // The speaker is looked up among all actors, so both local and remote actors can
            // speak; unknown ids are ignored.
            ActorBase ab = FindInAllActor(sd.Character.Id);
            if (ab != null)
            {
                ab.Speak(sd);
            }
        }

        public Dictionary<long, RemoteActor> Actors { get { return actors; } }

        public ActorBase FindInAllActor(long id)
        {
            if (allActors.ContainsKey(id))
            {
                return allActors[id];
            }
            return null;

        }

        /// <summary>
        /// 找到某范围类的角色
        /// </summary>
        /// <param name="group"></param>
        /// <param name="p"></param>
        /// <param name="rang"></param>
        /// <returns></returns>
        public List<ActorBase> FindActorInRange(RoleGroup group, Transform p, float rang)
        {
            // Searches only remote actors. An actor is kept when it is alive, in the requested
            // group, within rang plus its collider radius, and under 45 degrees from p.forward,
            // which makes a 90 degree cone. For example, with rang 2 and radius 0.5, an actor 2.4
            // away at 30 degrees is kept; at 60 degrees it is not.
            List<ActorBase> result = new List<ActorBase>();
            foreach (var item in actors)
            {
                if (item.Value.Data.HP > 0 && item.Value.TypeData.Group == group && Vector3.Distance(p.position, item.Value.Transform.position) <= rang + item.Value.Collider.radius)
                {
                    var d = item.Value.Transform.position - p.position;
                    var f = p.forward;
                    var angle = Vector3.Angle(d, f);
                    if (angle < 45f)
                    {
                        result.Add(item.Value);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 删除通讯消息
        /// </summary>
        /// <param name="id"></param>
        public void RemoveActorMessage(long id)
        {
        }

        /// <summary>
        /// 移除角色
        /// </summary>
        /// <param name="id"></param>
        public void RemoveActor(long id)
        {
            if (actors.ContainsKey(id))
            {
                // The actor is disposed and removed before OnRemoveActor fires, so handlers
                // receive an actor that is already disposed.
                Logger.Debug.Write("RemoveActor " + id);
                RemoteActor ra = actors[id];
                ra.Dispose();
                actors.Remove(id);
                if (OnRemoveActor != null)
                    OnRemoveActor(ra);
            }
            // Runs for any id, even one not in actors, so the count event fires on every call.
            allActors.Remove(id);
            if (OnSceneActorCountChange != null)
                OnSceneActorCountChange(allActors.Count);
        }

        public void AddActor(Proto.GameModel.SceneActorData sd)
        {
            RemoteActor a = CreateActor(sd);
            a.Initialze();
            // Indexer assignment: a repeated ID replaces the stored entry instead of throwing,
            // unlike InitializePlayer, which uses Add.
            actors[a.ID] = a;
            allActors[a.ID] = a;
            if (OnSceneActorCountChange != null)
                OnSceneActorCountChange(allActors.Count);
        }

        /// <summary>
        /// 创建角色
        /// </summary>
        /// <returns></returns>
        protected abstract RemoteActor CreateActor(Proto.GameModel.SceneActorData scd);

        private void InitializeActors()
        {
            foreach (var sad in Data.Players)
            {
                // Players owned by the logged-in character become local actors and the rest
                // remote; every monster is remote.
                if (sad.OwnerID == GameMain.Character.ID)
                {
                    InitializePlayer(sad);
                }
                else
                {
                    AddActor(sad);
                }
            }
            foreach (var sad in Data.Monsters)
            {
                AddActor(sad);
            }
        }

        public LocalActor CurrentPlayer { get; set; }
        private void InitializePlayer(Proto.GameModel.SceneActorData sad)
        {
            LocalActor la = CreatePlayer(sad);
            la.Initialze();
            // Add throws on a repeated id. CurrentPlayer keeps the first local player created.
            players.Add(sad.Id, la);
            allActors.Add(sad.Id, la);
            if (CurrentPlayer == null)
            {
                CurrentPlayer = la;
            }
        }

        protected abstract LocalActor CreatePlayer(Proto.GameModel.SceneActorData scd);

        /// <summary>
        /// 查找物件
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public SceneObject FindObject(long id)
        {
            if (objects.ContainsKey(id))
            {
                return objects[id];
            }
            return null;
        }

        public Dictionary<long, GameModel.Data.WallObject> GetWallObjects()
        {
            return wallObjects;
        }

        public SceneObject FindWallObject(long id)
        {
            if (wallObjects.ContainsKey(id))
            {
                return wallObjects[id];
            }
            return null;
        }
        /// <summary>
        /// 物件的初始化
        /// </summary>
        protected virtual void InitializeObjects()
        {
            foreach (Proto.GameModel.SceneObjectData sod in Data.Objects)
            {
                SceneObject so = NewSceneObject(sod);
                // Objects whose type is unknown or has another placement target are left out.
                if (so != null)
                {
                    objects[sod.Id] = so;
                }
            }
            // The number of objects still expected to report through OnLoadObjectOver, counted
            // before EvalPosition starts any loads.
            total = objects.Count;
            EvalPosition();
        }

        /// <summary>
        /// 设置四边碰撞体
        /// </summary>
        protected void InitializeSceneColider(PathGridMesh pgm)
        {
            // Each ColiderData found under Root has its mesh hidden and emits one grid cell for
            // every (X, Z) in its rectangle, at height SaveStartPositionY. For example, start X 2,
            // length 3, start Z 5 and width 1 give the cells (2,5), (3,5) and (4,5).
            List<GridData> items = new List<GridData>();
            ColiderData[] cds = Root.GetComponentsInChildren<ColiderData>();

            foreach (ColiderData cd in cds)
            {
                if (cd.GetComponentInChildren<MeshFilter>() != null)
                    cd.GetComponentInChildren<MeshFilter>().gameObject.SetActive(false);

                for (int c = cd.SaveStartPositionZ; c < cd.SaveStartPositionZ + cd.SaveWidth; ++c)
                {
                    for (int r = cd.SaveStartPositionX; r < cd.SaveStartPositionX + cd.SaveLength; ++r)
                    {
                        // In each forbidBoxs entry, v.x is an offset along the wall's run (X for
                        // x-facing walls, Z for z-facing walls) and v.y is a vertical offset. For
                        // an x-facing wall starting at X 2 and Y 1, the entry (1,3) forbids level
                        // 4 in cell X 3.
                        List<int> forceBox = new List<int>();
                        foreach (Vector2 v in cd.forbidBoxs)
                        {
                            if (cd.translation == ConstDefine.wallTranslation.xPositive || cd.translation == ConstDefine.wallTranslation.xNegative)
                            {
                                if (r - cd.SaveStartPositionX == v.x)
                                {
                                    forceBox.Add((int)v.y + cd.SaveStartPositionY);
                                }
                            }
                            else if (cd.translation == ConstDefine.wallTranslation.zPositive || cd.translation == ConstDefine.wallTranslation.zNegative)
                            {
                                if (c - cd.SaveStartPositionZ == v.x)
                                {
                                    forceBox.Add((int)v.y + cd.SaveStartPositionY);
                                }
                            }
                        }

                        GridData item = new GridData();
                        // Each cell gets its own ColiderObject, but all of them point to the same
                        // ColiderData.
                        ColiderObject o = new ColiderObject(this, null);
                        o.coliderData = cd;
                        item.Data = o;
                        item.X = r;
                        item.Y = cd.SaveStartPositionY;
                        item.Z = c;
                        item.Height = cd.SaveHeight;
                        item.Color = new Color32(255, 255, 0, 255);
                        item.Walkable = cd.SaveWalkable;
                        item.Placeable = cd.Placeable;
                        item.ForbidBoxs = forceBox;
                        items.Add(item);
                        pgm.SetCanMeshCombine(true, r, c);
                    }
                }
                // Only the first ColiderData with a given ID is registered; EvalPosition resolves
                // collider parents through this dictionary.
                if(!coliderDataDict.ContainsKey(cd.ID))coliderDataDict.Add(cd.ID, cd);
            }

            // All boundary cells go to the map in a single Fill call.
            pgm.Fill(items);
        }

        protected SceneObject NewSceneObject(Proto.GameModel.SceneObjectData data)
        {
            //获取物件数据根类型
            var type = DataManager.FindSceneObjectType(data.Type);

            if (type != null)
            {
                // A found type whose placement target is neither Ground nor Wall also returns
                // null, without the warning.
                if (type.PlaceTarget == PlaceTarget.Ground)
                {
                    return new GroundPlaceObject(this, data);
                }
                else if (type.PlaceTarget == PlaceTarget.Wall)
                {
                    return new WallPlaceObject(this, data);
                }
            }
            else
            {
                UnityEngine.Debug.LogWarning("SceneObjectType " + data.Type + " 未找到!");
            }
            return null;
        }

        /// <summary>
        /// 计算所有物件的位置
        /// </summary>
        protected virtual void EvalPosition()
        {
            // Collects the objects this method loads itself. A ground object whose parent is
            // another object only gets Parent set here and is not loaded by this method.
            List<SceneObject> list = new List<SceneObject>();
            foreach (KeyValuePair<long, SceneObject> kv in objects)
            {
                Proto.GameModel.SceneObjectData sod = kv.Value.Data;
                if (sod.ParentID != 0)
                {
                    if (kv.Value.TypeData.PlaceTarget == PlaceTarget.Ground)
                    {
                        if (objects.ContainsKey(sod.ParentID))
                        {
                            SceneObject parent = objects[sod.ParentID];
                            kv.Value.Parent = parent;
                        }
                        else
                        {
                            list.Add(kv.Value);
                            if (sod.ParentGroup == 1)//放在障碍层上
                            {
                                // ParentGroup 1 means the parent is a collider rather than an
                                // object. The indexer throws KeyNotFoundException when no collider
                                // with that ID was registered.
                                kv.Value.ColiderDataParent = coliderDataDict[sod.ParentID];
                            }
                        }
                    }
                    else if (kv.Value.TypeData.PlaceTarget == PlaceTarget.Wall)
                    {
                        if (wallObjects.ContainsKey(sod.ParentID))
                        {
                            WallObject parent = wallObjects[sod.ParentID];
                            kv.Value.Parent = parent;
                        }
                        // Wall objects are always loaded, with Parent set only when their wall
                        // exists.
                        list.Add(kv.Value);
                    }
                }
                else
                {
                    list.Add(kv.Value);
                }
                if (kv.Value.IsCarpet)
                {
                    // Carpets are checked in dictionary order, so each one stacks only on carpets
                    // checked before it.
                    CheckCarpet(kv.Value);
                }
            }
            foreach (SceneObject so in list)
            {
                so.Load();
            }
        }

        protected long GetWallId(int startX, int startZ, int OverX, int OverZ, int translation)
        {
            // Packs five values, each plus 1, into decimal fields, with translation, OverZ, OverX
            // and startZ in two digits each. For example, (0, 0, 3, 0, 1) gives 101040102. Ids
            // stay distinct only while each of the lower four values is between -1 and 98.
            return (startX + 1) * 100000000 + (startZ + 1) * 1000000 + (OverX + 1) * 10000 + (OverZ + 1) * 100 + (translation + 1);
        }
        /// <summary>
        /// 检查地毯，如果原来是地毯，则当除去原来的地毯
        /// </summary>
        /// <param name="so"></param>
        protected bool CheckCarpet(SceneObject so, bool checkRemoveExist = false)
        {
            if (checkRemoveExist)
            {
                // Removing the carpet first stops it from intersecting itself and from being
                // listed twice when it is added back below.
                carpets.Remove(so);
            }
            float oldHeight = so.CarpetHeight;
            SceneObject top = null;
            float topHeight = -1;
            // Finds the intersecting carpet with the highest top (CarpetHeight plus OffsetY); on
            // ties the later one wins because of >=. For example, if A has top 0.02 and B has top
            // 0.04, the carpet sits at 0.04 with index B.CarpetIndex + 1.
            foreach (SceneObject c in carpets)
            {
                if (so.IsIntersection(c))
                {
                    if (top == null || c.CarpetHeight + c.OffsetY >= topHeight)
                    {
                        top = c;
                        topHeight = top.CarpetHeight + top.OffsetY;
                    }
                }
            }
            if (top != null)
            {
                so.CarpetIndex = top.CarpetIndex + 1;
                so.CarpetHeight = topHeight;
            }
            else
            {
                // With no carpet below, the height drops to 0 but CarpetIndex keeps its old value.
                so.CarpetHeight = 0;
            }
            carpets.Add(so);
            // The result tells callers whether the carpet's height changed, which MoveSceneObject
            // uses to decide whether to reposition it.
            return oldHeight != so.CarpetHeight;
        }
        int total = 0;
        public Dictionary<long, ColiderData> coliderDataDict = new Dictionary<long, ColiderData>();
        List<SceneObject> carpets = new List<SceneObject>();
        public virtual void OnLoadObjectOver(SceneObject so)
        {
            total--;
            if (total <= 0)
            {
                // Set to a large number so LoadAllObjects runs once when the count reaches zero,
                // not again on later reports. With no objects at all, it runs only if some report
                // still arrives.
                total = 10000000;
                LoadAllObjects();
            }
        }

        protected virtual void LoadAllObjects()
        {
            UnityEngine.Debug.LogWarning("LoadAllObjects " + objects.Count);
        }

        /// <summary>
        /// 添加一个物件
        /// </summary>
        /// <param name="sod"></param>
        public virtual SceneObject AddSceneObject(Proto.GameModel.SceneObjectData sod)
        {
            SceneObject ns = NewSceneObject(sod);
            // NewSceneObject can return null for an unknown type; nothing is added then.
            if (ns == null)
            {
                return null;
            }
            if (ns.IsCarpet)
            {
                // The carpet's height is worked out before Load so the object loads at the right
                // height.
                CheckCarpet(ns);
            }
            objects[sod.Id] = ns;
            if (ns.Data.ParentID == 0)
            {
                ns.Load();
            }
            else
            {
                if (ns.TypeData.PlaceTarget == PlaceTarget.Ground)
                {
                    if (objects.ContainsKey(sod.ParentID))
                    {
                        SceneObject parent = objects[sod.ParentID];
                        ns.Parent = parent;
                        ns.Load();
                    }
                    else
                    {
                        ns.Load();
                    }
                }
                else if (ns.TypeData.PlaceTarget == PlaceTarget.Wall)
                {
                    // A wall object whose wall is missing is stored but not loaded.
                    if (wallObjects.ContainsKey(sod.ParentID))
                    {
                        WallObject parent = wallObjects[sod.ParentID];
                        ns.Parent = parent;
                        ns.Load();
                    }
                }
            }

            // The map is only rebuilt when it already exists and the object actually changed it.
            if (Map != null && ns.FillMap(Map))
            {
                RebuildMap();
            }
            return ns;
        }

        /// <summary>
        /// 移除一个物件
        /// </summary>
        /// <param name="id"></param>
        public virtual void RemoveSceneObject(long id)
        {
            if (objects.ContainsKey(id))
            {
                SceneObject so = objects[id];
                so.Dispose();
                objects.Remove(id);
                // Called after Dispose, so the object's map data has to stay usable after
                // disposal.
                ClearMap(so);
            }
        }

        /// <summary>
        /// 填充场景地图
        /// </summary>
        public void FillMap(SceneObject so)
        {
            if (so.FillMap(Map))
            {
                RebuildMap();
            }
        }

        /// <summary>
        /// 清除场景地图
        /// </summary>
        public void ClearMap(SceneObject so, bool rebuildMap = true)
        {
            if (so.ClearMap(Map))
            {
                if (rebuildMap) RebuildMap();
            }
        }
        /// <summary>
        /// 移动物件--目前只做地板的和地毯
        /// </summary>
        public virtual SceneObject MoveSceneObject(Proto.GameModel.SceneObjectData sod)
        {
            if (objects.ContainsKey(sod.Id))
            {
                SceneObject so = objects[sod.Id];

                // The carpet is moved first and then rechecked; the root is repositioned only when
                // its stacking height changed.
                so.DoMove(sod);

                if (so.IsCarpet)
                {
                    bool ok = CheckCarpet(so, true);
                    if (ok)
                    {
                        so.Root.localPosition = so.LocalPosition;
                    }
                }
                return so;
            }
            return null;
        }

        /// <summary>
        /// 转向物件
        /// </summary>
        public virtual SceneObject RotateSceneObject(Proto.GameModel.SceneObjectData sod)
        {
            if (objects.ContainsKey(sod.Id))
            {
                SceneObject so = objects[sod.Id];
                if (so.IsCarpet)
                {
                    // Unlike a move, the carpet is rechecked before the rotation is applied.
                    CheckCarpet(so, true);
                }
                so.DoRatate(sod);
                return so;
            }
            return null;
        }

        public virtual SceneObject ChangeSceneObjectStatus(IDSceneObjectStatusData isosd)
        {
            if (objects.ContainsKey(isosd.Id))
            {
                SceneObject so = objects[isosd.Id];
                so.ChangeStatus(isosd.StatusData, 0f);
                return so;
            }
            return null;
        }

        #region 场景行走的接口
        public bool IsMapCreated { get { return _map != null; } }
        private ISceneMap _map;

        /// <summary>
        /// 场景绑定的地图对象
        /// </summary>
        public virtual ISceneMap Map
        {
            get
            {
                if (_map == null)
                {
                    // Created on first access; IsMapCreated checks for a map without creating one.
                    _map = CreateMap();
                }
                return _map;
            }
        }

        protected abstract ISceneMap CreateMap();
        /// <summary>
        /// 重新创建地图
        /// </summary>
        public virtual void RebuildMap()
        {
            // Clears the map, then refills it from objects, the entrance and path nodes through
            // InitializeGrid.
            Map.Reset();
            InitializeGrid();
        }

        public void InitializeObjectMap()
        {
            foreach (var item in objects)
            {
                // Objects placed on the collider layer (ParentGroup 1) are not filled into the
                // map.
                if (item.Value.Data.ParentGroup != 1)
                {
                    item.Value.FillMap(Map);
                }
            }
        }

        /// <summary>
        /// 初始化网格
        /// </summary>
        public virtual void InitializeGrid()
        {
            InitializeObjectMap();
            InitializeEntrance();
            Map.InitializePathNodes();
        }
        /// <summary>
        /// 初始化场景的入口
        /// </summary>
        public virtual void InitializeEntrance()
        {
            if (Data.EntranceSettings != null)
            {
                var point = Data.EntranceSettings.Position;
                var cell = Map.GetCell(point.X, point.Z);
                // The entrance cell is made unplaceable but walkable, so no object can block the
                // way in.
                cell.placeable = false;
                cell.GroundBox.placeable = false;
                Map.SetWalkable(point.X, point.Y, point.Z, true);
            }
            else
            {
                UnityEngine.Debug.Log("Data.EntranceSetting is Null!");
            }
        }

        #endregion
        /// <summary>
        /// 切换摄像头
        /// </summary>
        /// <param name="show"></param>
        public virtual void SwitchCamera(bool show)
        {

        }
        #endregion
    }
}
