/*
 * Runs a player-editable scene built from square ground blocks on a grid. The player lights free
 * cells next to existing blocks, and after each change the scene rebuilds floor meshes, boundary
 * walls, wall grids and wall-mounted items. Block state lives in groundBlockDict keyed by (X, Z),
 * with neighbour links set by AddGroundBlockRelations. Walls are derived from those links by
 * GetCurrnetWallsData and stored under a packed numeric id in groundBlockWallDict, which
 * AnalysisWall, the material code and wall-placed objects all index. A tap on a selectable cube
 * goes through CheckWallObjects, AddNewGroundBlocks and the groundBlocksCache undo stack, while
 * the static CanLightNum tracks remaining lights and is reported through ChangeLightNum. Component
 * looks (floor, wall, sky, environment) are reapplied from sceneComponentDataCache after every
 * rebuild and are sent with the lit blocks by SendMessageToServer.
 */
using System;
using System.Collections.Generic;
using Proto.GameModel;
using GameModel.Data;
using UnityEngine;
using UnityEngine.UI;
using GridMap;

namespace GameModel.Control
{
    /// <summary>
    /// Overrides many TPSScene hooks; the static counters and sizes below are shared by every
    /// instance of this scene type.
    /// </summary>
    public class PlayerDefineScene : TPSScene
    {
        /// <summary>
        /// Walls in creation order. CreateGroundBlockWallColiderAndMesh builds meshes from this
        /// list, and DeleteCurrentWalls destroys each wall's GameObject through it.
        /// </summary>
        private List<GroundBlockWall> groundBlockWallList = new List<GroundBlockWall>();
        /// <summary>
        /// The same walls keyed by the id packed in GetWallData. AnalysisWall, ChangeWallMaterial
        /// and the wall-item code all index it, so it must be rebuilt before any of them run.
        /// </summary>
        private Dictionary<long, GroundBlockWall> groundBlockWallDict = new Dictionary<long, GroundBlockWall>();
        /// <summary>
        /// Wall-placed objects parked under "wallObjectsTemp" by DeleteCurrentWalls, keyed by
        /// object id, until AddWallObjectsToWall moves them back onto the rebuilt walls.
        /// </summary>
        private Dictionary<long, WallPlaceObject> wallObjectsTempDict = new Dictionary<long, WallPlaceObject>();

        /// <summary>
        /// Lazily found "GroundWalls" child. Unity's null check also reports a destroyed Transform
        /// as null, so the child is looked up again if it was destroyed.
        /// </summary>
        private Transform groundWallsRoot;
        protected Transform GroundWallsRoot
        {
            get
            {
                if (groundWallsRoot == null)
                {
                    groundWallsRoot = Root.FindChild("GroundWalls");
                }
                return groundWallsRoot;
            }
        }

        /// <summary>
        /// DeleteGameObject destroys and recreates "selectGrounds". Because a destroyed Transform
        /// compares equal to null, this getter then finds the new child instead of returning the
        /// dead one.
        /// </summary>
        private Transform selectGroundsRoot;
        protected Transform SelectGroundsRoot
        {
            get
            {
                if (selectGroundsRoot == null)
                {
                    selectGroundsRoot = Root.FindChild("selectGrounds");
                }
                return selectGroundsRoot;
            }
        }

        /// <summary>
        /// Undo stack of blocks lit in this session, in tap order. DeleteGroundBlock always pops
        /// the last entry, and SendMessageToServer sends exactly these X/Z pairs.
        /// </summary>
        public List<IntVector3Data> groundBlocksCache = new List<IntVector3Data>();

        /// <summary>
        /// Total cells in the block grid, recomputed by InitializeGroundBlocks as (Length / 10) *
        /// (Width / 10).
        /// </summary>
        public static int groundBlocksNum = 1;
        /// <summary>
        /// Cells along one side of a ground block. It divides the scene size into blocks and scales
        /// block offsets in GetCenterPosition.
        /// </summary>
        public static int groundBlockCellNum = 10;
        /// <summary>
        /// Light budget taken from the scene data in AnalysisScene; CanLightNum restarts from it.
        /// </summary>
        public static int AllCanLightNum { get; set; }
        /// <summary>
        /// Lights still available. AddNewGroundBlocks decrements it and DeleteGroundBlock
        /// increments it. OnTap refuses a tap unless it is above zero.
        /// </summary>
        public static int CanLightNum = 0;

        /// <summary>
        /// Optional listener that is given the new CanLightNum after every add or delete.
        /// </summary>
        public Action<int> ChangeLightNum = null;

        /// <summary>
        /// Blocks along one side of the grid, the truncated square root of groundBlocksNum. Cube
        /// and block coordinates run from 0 to groundBlockLength - 1.
        /// </summary>
        public static int groundBlockLength;
        /// <summary>
        /// Sinks the selectable cubes slightly below the block floor.
        /// </summary>
        private const float selectGroundBlockOffsetY = -0.3f;

        /// <summary>
        /// One selectable cube per grid cell, keyed by (X, Z). Its Status is None, Lighten (free
        /// and next to a block) or Used (holds a block).
        /// </summary>
        public Dictionary<IntVector2, SelectGroundBlockData> selectGroundBlockDict;

        /// <summary>
        /// After InitializeGroundBlocks this is the same list object as Data.Components, so entries
        /// added by ChangeComponent also land in the scene data.
        /// </summary>
        public List<SceneComponentData> sceneComponentDataCache;

        public PlayerDefineScene(SceneTypeData std) : base(std)
        {
        }

        /// <summary>
        /// Ignores taps over UI. The selected object's layer picks terrain, a scene object (only
        /// while the place panel is hidden) or a selectable cube.
        /// </summary>
        protected override void OnTap(TapGesture tg)
        {
            if (tg.Selection != null && !PanelManager.IsPointerOverUI())
            {
                if (tg.Selection.layer == SceneManager.TerrainLayer)
                {
                    TapTerrain(tg);

                }
                else if (tg.Selection.layer == SceneManager.SceneObjectLayer && PanelManager.isPlacePanelShow == false)
                {
                    TapSceneObject(tg);
                }
                else if (tg.Selection.layer == SceneManager.SelectGroundLayer) //灯亮砖块
                {
                    // The budget is checked here because AddNewGroundBlocks does not check it
                    // itself.
                    if (PlayerDefineScene.CanLightNum > 0)
                    {
                        SelectGroundBlockData sgbd = tg.Selection.gameObject.GetComponent<SelectGroundBlockData>();

                        // The cell is lit only when CheckWallObjects passes for it; otherwise
                        // nothing changes.
                        if (CheckWallObjects(sgbd.X, sgbd.Z))
                        {
                            AddNewGroundBlocks(sgbd.X, sgbd.Z);
                            IntVector3Data vector = new IntVector3Data();
                            vector.X = sgbd.X;
                            vector.Z = sgbd.Z;
                            // Pushing the cell after AddNewGroundBlocks makes it the top of the
                            // undo stack used by DeleteLastGroundBLock.
                            groundBlocksCache.Add(vector);
                        }
                        else
                        {
                            Debug.Log("Please delete wall objects first!!!");
                        }
                    }
                    else
                    {
                        Debug.Log("You have no chance to light another groundBlock!!");
                    }
                }
            }
        }

        protected List<IntVector2> groundBlockDictKeys;
        protected Dictionary<IntVector2, GroundBlock> groundBlockDict;

        /// <summary>
        /// Builds a fresh key list on every read, so callers get a snapshot that later dictionary
        /// changes do not alter. groundBlockDict must already exist or the loop throws.
        /// </summary>
        protected List<IntVector2> GroundBlockDictKeys
        {
            get
            {
                groundBlockDictKeys = new List<IntVector2>();
                foreach (IntVector2 tempKey in groundBlockDict.Keys)
                {
                    groundBlockDictKeys.Add(tempKey);
                }
                return groundBlockDictKeys;
            }
        }

        /// <summary>
        /// The path grid marks only the cells of existing blocks, so groundBlockDict has to be
        /// filled before this runs.
        /// </summary>
        protected override void InitializeBlock(PathGridMesh pgm)
        {
            pgm.Initialize(groundBlocksNum, GroundBlockDictKeys);
        }

        #region 发送消息到服务器！！！
        /// <summary>
        /// Builds one structure request holding the scene id, the X and Z of each block lit this
        /// session (Y is not copied) and every cached component.
        /// </summary>
        public void SendMessageToServer()
        {
            EditorSceneStructureRequest ess = new EditorSceneStructureRequest();

            ess.Id = Data.Id;

            foreach (IntVector3Data cache in groundBlocksCache)
            {
                IntVector3Data vector = new IntVector3Data();
                vector.X = cache.X;
                vector.Z = cache.Z;
                ess.Blocks.Add(vector);
            }

            //添加所有地板地皮等贴图信息，暂时放在PlayerDefineScene中
            foreach (SceneComponentData scd in ((PlayerDefineScene)SceneManager.CurrentScene).sceneComponentDataCache)
            {
                // The component list is read through SceneManager.CurrentScene, which must be a
                // PlayerDefineScene or the cast in the loop header throws.
                ess.Components.Add(scd);
            }
            CommandHandle.Send(ServiceMethod.EditorSceneStructure, ess);
        }
        #endregion

        /// <summary>
        /// Sets up the sky from every sky-targeted component in the loaded data before the base
        /// load finishes. Types that FindWallType cannot resolve are skipped.
        /// </summary>
        protected override void LoadSuccess()
        {
            foreach (SceneComponentData scd in Data.Components)
            {
                SceneComponentTypeData t = GameModel.Data.DataManager.FindWallType(scd.Type);
                if (t != null && t.PlaceTarget == PlaceTarget.Sky)
                {
                    InitializeSkyBox(t);
                }
            }
            base.LoadSuccess();
        }

        /// <summary>
        /// Resets the light budget, builds ground blocks and walls, lets the base analyse, then
        /// reapplies components and centres the camera on the blocks.
        /// </summary>
        protected override void AnalysisScene()
        {
            AllCanLightNum = Data.AvailableBlockCount;
            // The count restarts from the full budget, so lights used before a re-analysis are not
            // carried over.
            PlayerDefineScene.CanLightNum = PlayerDefineScene.AllCanLightNum;

            // This runs before base.AnalysisScene. The InitializeBlock override reads
            // groundBlockDict through GroundBlockDictKeys and would fail on a null dictionary.
            this.InitializeGroundBlocks(this.Data.Blocks);
            base.AnalysisScene();
            // checkSkyBox is false, so sky entries are not rebuilt here; LoadSuccess applies sky
            // components from the same data.
            InitializeComponents(sceneComponentDataCache, false);
            camera.SetTatgetLocalPostion(GetCenterPosition());
        }

        #region 绑定自定义场景组件

        /// <summary>
        /// Applies one component according to its target: walls get main and side materials, floors
        /// get a material, and sky and environment are set up. The data is then cached once. Index
        /// -1 means every matching target; any other index names one wall id or floor key.
        /// </summary>
        public override void ChangeComponent(SceneComponentData scd, bool checkSkyBox = true)
        {
            SceneComponentTypeData type = GameModel.Data.DataManager.FindWallType(scd.Type);
            // An unknown type returns before caching, so it is neither shown nor sent to the
            // server.
            if (type == null)
            {
                Debug.Log("找不到WallType " + scd.Type);
                return;
            }

            if (type.PlaceTarget == PlaceTarget.Wall)
            {
                if (scd.Index == -1)  //当前显示的所有的墙
                {
                    foreach (WallObject wallObject in wallObjects.Values)
                    {
                        bool change = false;
                        // Only wall objects whose root name matches a current GroundBlockWall
                        // GameObject are retextured.
                        foreach (GroundBlockWall wall in groundBlockWallDict.Values)
                        {
                            if (wall.go.name == wallObject.Root.name)
                            {
                                change = true;
                            }
                        }
                        if (change)
                        {
                            this.ChangeWallMaterial(wallObject.Root.gameObject, type.Bundle, type.Code, "Wall");
                            this.ChangeWallMaterial(wallObject.Root.gameObject, type.SideBundle, type.SideCode, "WallSide");
                        }
                    }
                }
                else //指定的某一面墙
                {
                    bool change = false;
                    // A single wall is found by its CustomLayer index, which AnalysisWall sets to
                    // the wall id. For example, scd.Index 103040301 matches only the wall with
                    // that id.
                    foreach (GroundBlockWall wall in groundBlockWallDict.Values)
                    {
                        if (wall.go.GetComponentInChildren<CustomLayer>().index == scd.Index)
                        {
                            change = true;
                        }
                    }
                    if (change)
                    {
                        if (wallObjects.ContainsKey(scd.Index))
                        {
                            ChangeWallMaterial(wallObjects[scd.Index].Root.gameObject, type.Bundle, type.Code, "Wall");
                            ChangeWallMaterial(wallObjects[scd.Index].Root.gameObject, type.SideBundle, type.SideCode, "WallSide");
                        }
                    }
                }
            }
            else if (type.PlaceTarget == PlaceTarget.Ground)
            {
                if (scd.Index == -1)
                {
                    // Floors come from groundColiderDict, whose entries DeleteGroundBlock removes
                    // under the key X * 100 + Z.
                    foreach (GameObject floor in groundColiderDict.Values)
                    {
                        ChangeFloorMaterial(floor, type.Bundle, type.Code);
                    }
                }
                else
                {
                    if (groundColiderDict.ContainsKey(scd.Index))
                    {
                        ChangeFloorMaterial(groundColiderDict[scd.Index], type.Bundle, type.Code);
                    }
                }
            }
            else if (type.PlaceTarget == PlaceTarget.Sky)
            {
                // AnalysisScene passes false so the sky set up in LoadSuccess is not rebuilt. The
                // other rebuild paths use the default true and reapply it.
                if (checkSkyBox)
                {
                    InitializeSkyBox(type);
                }
            }
            else if (type.PlaceTarget == PlaceTarget.Environment)
            {
                InitializeEnvironment(type);
            }

            // List.Contains uses Equals, so an entry is cached only once. This also keeps
            // InitializeComponents from growing the list it is looping over, because that list is
            // usually this cache.
            if (!sceneComponentDataCache.Contains(scd)) //添加场景组件数据
            {
                sceneComponentDataCache.Add(scd);
            }
        }

        /// <summary>
        /// Left empty. Components are applied through the list overload below, using the cache that
        /// InitializeGroundBlocks assigns.
        /// </summary>
        protected override void InitializeComponents()
        {

        }

        //在该类里面会用到sceneComponentDataCache
        protected void InitializeComponents(List<SceneComponentData> sceneComponentDataList, bool checkSkyBox = true)
        {
            // A null list applies nothing. Entries are applied in list order, so a later entry for
            // the same target wins.
            if (sceneComponentDataList != null)
            {
                for (int i = 0; i < sceneComponentDataList.Count; i++)
                {
                    ChangeComponent(sceneComponentDataList[i], checkSkyBox);
                }
            }
        }
        #endregion

        #region 初始化场景组件
        /// <summary>
        /// Builds all ground state from a block list. Example: a 40 by 40 scene gives
        /// (40/10)*(40/10) = 16 blocks and groundBlockLength 4. The grid is treated as square
        /// because only the root of the count is kept.
        /// </summary>
        public void InitializeGroundBlocks(List<IntVector3Data> blocks)
        {
            groundBlocksNum = ((TypeData.Length / groundBlockCellNum) * (TypeData.Width / groundBlockCellNum));

            groundBlockLength = (int)Mathf.Sqrt((float)groundBlocksNum);

            // Aliases the scene's component list rather than copying it.
            sceneComponentDataCache = Data.Components;

            this.InitializesceneComponentDataCache();

            // Order matters. The cubes read groundBlockDict, the walls need the neighbour links
            // from InitializeGroundBlockRelations, and the wall meshes need the data and flags set
            // by GetCurrnetWallsData.
            this.InitializeGroundBlocksData(blocks);
            this.InitializeSelectGroundBlocksData();
            this.InitializeGroundBlockRelations();
            this.InitializeGroundBlockColiderAndMesh();
            this.InitializeGroundBlockSideWalls();
            // With no blocks yet, every cube is shown, so the first block may go on any cell.
            if (groundBlockDict.Count == 0)
                InitializeLightGroundBlock();
        }

        //初始化地砖贴图
        public virtual void InitializesceneComponentDataCache()
        {

        }

        /// <summary>
        /// Creates a fresh dictionary each time. Duplicate coordinates keep the first entry, and a
        /// null list leaves the dictionary empty with a warning.
        /// </summary>
        private void InitializeGroundBlocksData(List<IntVector3Data> blocks)
        {
            groundBlockDict = new Dictionary<IntVector2, GroundBlock>();
            if (blocks != null)
            {
                foreach (IntVector3Data vector in blocks)
                {
                    IntVector2 tempKey = new IntVector2(vector.X, vector.Z);
                    if (!groundBlockDict.ContainsKey(tempKey))
                    {
                        groundBlockDict.Add(tempKey, new GroundBlock(vector.X, vector.Z));
                    }
                }
            }
            else
            {
                Debug.LogWarning("Null GroundBlocks Data!!!");
            }
        }

        /// <summary>
        /// Creates groundBlockLength squared hidden cubes named cube_i_j. Assigning
        /// transform.parent keeps the world position, so the vector set beforehand becomes the
        /// cube's world position.
        /// </summary>
        private void InitializeSelectGroundBlocksData()
        {
            selectGroundBlockDict = new Dictionary<IntVector2, SelectGroundBlockData>();
            GameObject prefab = Root.FindChild("selectCubePrefab").gameObject;
            for (int i = 0; i < groundBlockLength; i++)
            {
                for (int j = 0; j < groundBlockLength; j++)
                {
                    GameObject go = (GameObject)GameObject.Instantiate(prefab);
                    // Example: i = 2 places the cube at GroundBlock.Offset + 2 *
                    // GroundBlock.Length on X, at height -0.3.
                    go.transform.localPosition = new Vector3(GroundBlock.Offset + i * GroundBlock.Length, selectGroundBlockOffsetY, GroundBlock.Offset + j * GroundBlock.Length);
                    go.transform.parent = SelectGroundsRoot;
                    go.name = "cube_" + i + "_" + j;

                    SelectGroundBlockData sgbd = go.AddComponent<SelectGroundBlockData>();

                    sgbd.X = i;
                    sgbd.Z = j;

                    sgbd.Go = go;
                    sgbd.Go.SetActive(false);
                    sgbd.Status = SelectGroundBlockData.SelectGroundStatus.None;

                    selectGroundBlockDict.Add(new IntVector2(i, j), sgbd);
                }
            }
            // This runs before the neighbour links exist, so every in-range neighbour of each
            // block is marked Lighten. The second pass then turns occupied cells to Used, which
            // gives the same result as with the links in place.
            CheckSelectGroundBlockStatus();
        }

        /// <summary>
        /// Marks every in-range neighbour that a block has no link to as Lighten, then every
        /// block's own cell as Used. It never sets a cell back to None: the delete paths call
        /// ResetAllSelectGroundBlocksStatus first, while an add only grows the lit set. Block
        /// coordinates must lie inside the grid or the lookups throw KeyNotFoundException.
        /// </summary>
        protected void CheckSelectGroundBlockStatus()
        {
            foreach (GroundBlock groundBlock in groundBlockDict.Values)
            {
                IntVector2 tempVector;
                // Example on a 4-wide grid: a lone block at (3, 0) lights (3, 1) and (2, 0). Z - 1
                // = -1 and X + 1 = 4 fall outside the grid and are skipped.
                if (groundBlock.FrontBlock == null && groundBlock.Z + 1 < groundBlockLength)
                {
                    tempVector = new IntVector2(groundBlock.X, groundBlock.Z + 1);
                    selectGroundBlockDict[tempVector].Status = SelectGroundBlockData.SelectGroundStatus.Lighten;
                }

                if (groundBlock.BackBlock == null && groundBlock.Z - 1 >= 0)
                {
                    tempVector = new IntVector2(groundBlock.X, groundBlock.Z - 1);
                    selectGroundBlockDict[tempVector].Status = SelectGroundBlockData.SelectGroundStatus.Lighten;
                }

                if (groundBlock.LeftBlock == null && groundBlock.X - 1 >= 0)
                {
                    tempVector = new IntVector2(groundBlock.X - 1, groundBlock.Z);
                    selectGroundBlockDict[tempVector].Status = SelectGroundBlockData.SelectGroundStatus.Lighten;
                }

                if (groundBlock.RightBlock == null && groundBlock.X + 1 < groundBlockLength)
                {
                    tempVector = new IntVector2(groundBlock.X + 1, groundBlock.Z);
                    selectGroundBlockDict[tempVector].Status = SelectGroundBlockData.SelectGroundStatus.Lighten;
                }
            }

            // A separate second pass so that Used overrides any Lighten set by a neighbouring
            // block.
            foreach (GroundBlock groundBlock in groundBlockDict.Values)
            {
                IntVector2 tempVector = new IntVector2(groundBlock.X, groundBlock.Z);
                selectGroundBlockDict[tempVector].Status = SelectGroundBlockData.SelectGroundStatus.Used;
            }
        }

        private void InitializeGroundBlockRelations()
        {
            foreach (GroundBlock temp in groundBlockDict.Values)
            {
                AddGroundBlockRelations(temp);
            }
        }

        /// <summary>
        /// Links the block with each of its four neighbours in both directions: Front is Z + 1,
        /// Back is Z - 1, Right is X + 1 and Left is X - 1. A missing neighbour sets the block's
        /// own link to null, which also refreshes a block that replaced an older one.
        /// </summary>
        protected void AddGroundBlockRelations(GroundBlock temp)
        {
            IntVector2 checkForRelations = new IntVector2(temp.X, temp.Z + 1);
            if (groundBlockDict.ContainsKey(checkForRelations))
            {
                temp.FrontBlock = groundBlockDict[checkForRelations];
                groundBlockDict[checkForRelations].BackBlock = temp;
            }
            else
            {
                temp.FrontBlock = null;
            }
            checkForRelations = new IntVector2(temp.X, temp.Z - 1);
            if (groundBlockDict.ContainsKey(checkForRelations))
            {
                temp.BackBlock = groundBlockDict[checkForRelations];
                groundBlockDict[checkForRelations].FrontBlock = temp;
            }
            else
            {
                temp.BackBlock = null;
            }
            checkForRelations = new IntVector2(temp.X + 1, temp.Z);
            if (groundBlockDict.ContainsKey(checkForRelations))
            {
                temp.RightBlock = groundBlockDict[checkForRelations];
                groundBlockDict[checkForRelations].LeftBlock = temp;
            }
            else
            {
                temp.RightBlock = null;
            }
            checkForRelations = new IntVector2(temp.X - 1, temp.Z);
            if (groundBlockDict.ContainsKey(checkForRelations))
            {
                temp.LeftBlock = groundBlockDict[checkForRelations];
                groundBlockDict[checkForRelations].RightBlock = temp;
            }
            else
            {
                temp.LeftBlock = null;
            }
        }

        /// <summary>
        /// Each block builds its own collider and floor mesh under Root.
        /// </summary>
        private void InitializeGroundBlockColiderAndMesh()
        {
            foreach (GroundBlock temp in groundBlockDict.Values)
            {
                temp.CreateColiderAndMesh(Root);
            }
        }

        /// <summary>
        /// Wall data is computed first; the meshes are built from it afterwards.
        /// </summary>
        private void InitializeGroundBlockSideWalls()
        {
            GetCurrnetWallsData();
            CreateGroundBlockWallColiderAndMesh();
        }

        /// <summary>
        /// Scans rows in ascending Z and, within each row, ascending X, and starts a wall on each
        /// open side that is not yet flagged. The flags, which CheckNearBlock also sets on blocks a
        /// wall already covers, stop a run from being started again from its middle. Because the
        /// scan reaches a run's lowest X or lowest Z first, Front/Back walls extend to the right
        /// and Left/Right walls extend forwards.
        /// </summary>
        private void GetCurrnetWallsData()
        {
            int mapLength = groundBlockLength;
            for (int k = 0; k < mapLength; k++)
            {
                for (int l = 0; l < mapLength; l++)
                {
                    IntVector2 tempVector = new IntVector2(l, k);
                    if (groundBlockDict.ContainsKey(tempVector))
                    {
                        if (groundBlockDict[tempVector].FrontBlock == null && !groundBlockDict[tempVector].FrontFlag)
                        {
                            groundBlockDict[tempVector].FrontFlag = true;
                            GetWallData(tempVector, WallTranslate.Front, WallTranslate.Right, "_Front");
                        }
                        if (groundBlockDict[tempVector].BackBlock == null && !groundBlockDict[tempVector].BackFlag)
                        {
                            groundBlockDict[tempVector].BackFlag = true;
                            GetWallData(tempVector, WallTranslate.Back, WallTranslate.Right, "_Back");
                        }
                        if (groundBlockDict[tempVector].LeftBlock == null && !groundBlockDict[tempVector].LeftFlag)
                        {
                            groundBlockDict[tempVector].LeftFlag = true;
                            GetWallData(tempVector, WallTranslate.Left, WallTranslate.Front, "_Left");
                        }
                        if (groundBlockDict[tempVector].RightBlock == null && !groundBlockDict[tempVector].RightFlag)
                        {
                            groundBlockDict[tempVector].RightFlag = true;
                            GetWallData(tempVector, WallTranslate.Right, WallTranslate.Front, "_Right");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates one wall for an open side. CheckNearBlock walks along wallExtendTranslate over
        /// neighbouring blocks that share the same open side and returns the last of them as
        /// OverGroundBlock. Between CheckNearBlock and the switch below, every block on the run
        /// ends up pointing to this wall on that side.
        /// </summary>
        private void GetWallData(IntVector2 tempVector, WallTranslate wallTranslate, WallTranslate wallExtendTranslate, string translate)
        {
            GroundBlockWall tempGroundBlockWall = new GroundBlockWall();
            tempGroundBlockWall.Translate = wallTranslate;
            tempGroundBlockWall.StartGroundBlock = groundBlockDict[tempVector];
            tempGroundBlockWall.OverGroundBlock = CheckNearBlock(groundBlockDict[tempVector], wallExtendTranslate, wallTranslate, tempGroundBlockWall);
            switch (wallTranslate)
            {
                case WallTranslate.Front:
                    tempGroundBlockWall.OverGroundBlock.FrontWall = tempGroundBlockWall;
                    tempGroundBlockWall.StartGroundBlock.FrontWall = tempGroundBlockWall;
                    break;
                case WallTranslate.Back:
                    tempGroundBlockWall.OverGroundBlock.BackWall = tempGroundBlockWall;
                    tempGroundBlockWall.StartGroundBlock.BackWall = tempGroundBlockWall;
                    break;
                case WallTranslate.Left:
                    tempGroundBlockWall.OverGroundBlock.LeftWall = tempGroundBlockWall;
                    break;
                case WallTranslate.Right:
                    tempGroundBlockWall.OverGroundBlock.RightWall = tempGroundBlockWall;
                    break;
                default:
                    break;
            }
            groundBlockWallList.Add(tempGroundBlockWall);

            // AnalysisWall rebuilds the same id with (int)Translate + 1 as the side value, so
            // these flags must equal that value for each direction or its dictionary lookup fails.
            int flag;  // 用于判断墙的方向，防止重复
            if (translate == "_Front")
                flag = 1;
            else if (translate == "_Back")
                flag = 2;
            else if (translate == "_Left")
                flag = 3;
            else
                flag = 4;
            // Packs both ends and the side into one number, with each coordinate plus 1 in its own
            // two-digit field. Example: start (0, 2), end (3, 2), Front (flag 1) gives 100000000 +
            // 3000000 + 40000 + 300 + 1 = 103040301.
            long wallId = (tempGroundBlockWall.StartGroundBlock.X + 1) * 100000000 + (tempGroundBlockWall.StartGroundBlock.Z + 1) * 1000000 +
                (tempGroundBlockWall.OverGroundBlock.X + 1) * 10000 + (tempGroundBlockWall.OverGroundBlock.Z + 1) * 100 + flag;
            // Dictionary.Add throws if the id is already present. DeleteCurrentWalls clears the
            // dictionary before each rebuild pass.
            groundBlockWallDict.Add(wallId, tempGroundBlockWall);
        }

        /// <summary>
        /// Recursively extends a wall. translate is the walk direction (Front or Right) and
        /// translateFlag is the open side being followed. While the next block also lacks a
        /// neighbour on that side, it is flagged, the current block gets the wall, and the walk
        /// continues; the block where the walk stops is returned. Example: a row (0,2), (1,2),
        /// (2,2) with nothing at Z = 3 gives one Front wall ending at (2,2).
        /// </summary>
        private GroundBlock CheckNearBlock(GroundBlock groundBlock, WallTranslate translate, WallTranslate translateFlag, GroundBlockWall groundBlockWall)
        {
            if (translate == WallTranslate.Front)
            {
                if (groundBlock.FrontBlock != null)
                {
                    if (translateFlag == WallTranslate.Left)
                    {
                        IntVector2 temp = new IntVector2(groundBlock.FrontBlock.X, groundBlock.FrontBlock.Z);
                        if (groundBlockDict[temp].LeftBlock == null)
                        {
                            groundBlockDict[temp].LeftFlag = true;
                            groundBlock.LeftWall = groundBlockWall;
                            return CheckNearBlock(groundBlock.FrontBlock, WallTranslate.Front, translateFlag, groundBlockWall);
                        }
                        else
                        {
                            return groundBlock;
                        }
                    }
                    else
                    {
                        IntVector2 temp = new IntVector2(groundBlock.FrontBlock.X, groundBlock.FrontBlock.Z);
                        if (groundBlockDict[temp].RightBlock == null)
                        {
                            groundBlockDict[temp].RightFlag = true;
                            groundBlock.RightWall = groundBlockWall;
                            return CheckNearBlock(groundBlock.FrontBlock, WallTranslate.Front, translateFlag, groundBlockWall);
                        }
                        else
                        {
                            return groundBlock;
                        }
                    }
                }
                else
                {
                    return groundBlock;
                }
            }
            else if (translate == WallTranslate.Right)
            {
                if (groundBlock.RightBlock != null)
                {
                    if (translateFlag == WallTranslate.Front)
                    {
                        IntVector2 temp = new IntVector2(groundBlock.RightBlock.X, groundBlock.RightBlock.Z);
                        if (groundBlockDict[temp].FrontBlock == null)
                        {
                            groundBlockDict[temp].FrontFlag = true;
                            groundBlock.FrontWall = groundBlockWall;
                            return CheckNearBlock(groundBlock.RightBlock, WallTranslate.Right, translateFlag, groundBlockWall);
                        }
                        else
                        {
                            return groundBlock;
                        }
                    }
                    else
                    {
                        IntVector2 temp = new IntVector2(groundBlock.RightBlock.X, groundBlock.RightBlock.Z);
                        if (groundBlockDict[temp].BackBlock == null)
                        {
                            groundBlockDict[temp].BackFlag = true;
                            groundBlock.BackWall = groundBlockWall;
                            return CheckNearBlock(groundBlock.RightBlock, WallTranslate.Right, translateFlag, groundBlockWall);
                        }
                        else
                        {
                            return groundBlock;
                        }
                    }
                }
                else
                {
                    return groundBlock;
                }
            }
            else
            {
                // Only Front and Right walks are handled; any other direction logs an error and
                // returns null.
                Debug.LogError("No other translate!!!");
                return null;
            }
        }

        /// <summary>
        /// Builds each wall's collider and mesh under GroundWallsRoot, sized from cellSize and the
        /// cells per block.
        /// </summary>
        private void CreateGroundBlockWallColiderAndMesh()
        {
            foreach (GroundBlockWall wall in groundBlockWallList)
            {
                wall.CreateColiderAndMesh(GroundWallsRoot, cellSize, groundBlockCellNum);
            }
        }
        #endregion

        #region 点亮砖块互动
        /// <summary>
        /// Shows every cube whatever its status. InitializeGroundBlocks uses this when there are no
        /// blocks yet.
        /// </summary>
        public void InitializeLightGroundBlock()
        {
            foreach (SelectGroundBlockData sgbd in selectGroundBlockDict.Values)
            {
                sgbd.Go.SetActive(true);
            }
        }

        /// <summary>
        /// Sends a one-block structure request for (x, 0, z) behind the same CheckWallObjects gate
        /// that a tap uses. It does not change local blocks or the light count.
        /// </summary>
        public void StartLightGroundBlock(int x, int z)
        {
            if (CheckWallObjects(x, z))
            {
                EditorSceneStructureRequest request = new EditorSceneStructureRequest();
                IntVector3Data vector = new IntVector3Data();
                request.Id = SceneManager.CurrentScene.Data.Id;
                vector.X = x;
                vector.Y = 0;
                vector.Z = z;
                request.Blocks.Add(vector);

                CommandHandle.Send(ServiceMethod.EditorSceneStructure, request);
            }
            else
            {
                Debug.Log("Please delete wall objects first!!!");
            }
        }

        /// <summary>
        /// Checks the four blocks around (x, z) and the walls each has on its sides. It returns
        /// false at the first such wall that has a GameObject and whose IsObjectsOnWall() returns
        /// false, and true otherwise; empty neighbours are skipped. The first line indexes
        /// selectGroundBlockDict, so (x, z) must be a grid cell.
        /// </summary>
        private bool CheckWallObjects(int x, int z)
        {
            SelectGroundBlockData tempSgbd = selectGroundBlockDict[new IntVector2(x, z)];

            GroundBlock blockTemp;
            if (groundBlockDict.ContainsKey(new IntVector2(x, z + 1)))
            {
                blockTemp = groundBlockDict[new IntVector2(x, z + 1)];
                if (blockTemp.BackWall != null && blockTemp.BackWall.go != null && !blockTemp.BackWall.IsObjectsOnWall())
                {
                    return false;
                }
                if (blockTemp.LeftWall != null && blockTemp.LeftWall.go != null && !blockTemp.LeftWall.IsObjectsOnWall())
                {
                    return false;
                }
                if (blockTemp.RightWall != null && blockTemp.RightWall.go != null && !blockTemp.RightWall.IsObjectsOnWall())
                {
                    return false;
                }
            }
            if (groundBlockDict.ContainsKey(new IntVector2(x, z - 1)))
            {
                blockTemp = groundBlockDict[new IntVector2(x, z - 1)];
                if (blockTemp.FrontWall != null && blockTemp.FrontWall.go != null && !blockTemp.FrontWall.IsObjectsOnWall())
                {
                    return false;
                }
                if (blockTemp.LeftWall != null && blockTemp.LeftWall.go != null && !blockTemp.LeftWall.IsObjectsOnWall())
                {
                    return false;
                }
                if (blockTemp.RightWall != null && blockTemp.RightWall.go != null && !blockTemp.RightWall.IsObjectsOnWall())
                {
                    return false;
                }
            }
            if (groundBlockDict.ContainsKey(new IntVector2(x - 1, z)))
            {
                blockTemp = groundBlockDict[new IntVector2(x - 1, z)];
                if (blockTemp.RightWall != null && blockTemp.RightWall.go != null && !blockTemp.RightWall.IsObjectsOnWall())
                {
                    return false;
                }
                if (blockTemp.FrontWall != null && blockTemp.FrontWall.go != null && !blockTemp.FrontWall.IsObjectsOnWall())
                {
                    return false;
                }
                if (blockTemp.BackWall != null && blockTemp.BackWall.go != null && !blockTemp.BackWall.IsObjectsOnWall())
                {
                    return false;
                }
            }
            if (groundBlockDict.ContainsKey(new IntVector2(x + 1, z)))
            {
                blockTemp = groundBlockDict[new IntVector2(x + 1, z)];
                if (blockTemp.LeftWall != null && blockTemp.LeftWall.go != null && !blockTemp.LeftWall.IsObjectsOnWall())
                {
                    return false;
                }
                if (blockTemp.FrontWall != null && blockTemp.FrontWall.go != null && !blockTemp.FrontWall.IsObjectsOnWall())
                {
                    return false;
                }
                if (blockTemp.BackWall != null && blockTemp.BackWall.go != null && !blockTemp.BackWall.IsObjectsOnWall())
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region 刷新场景方法集合
        /// <summary>
        /// Pops the most recently lit block, then leaves the walls in edit mode.
        /// </summary>
        public void DeleteLastGroundBLock()
        {
            if (groundBlocksCache.Count > 0)
            {
                DeleteGroundBlock(groundBlocksCache[groundBlocksCache.Count - 1]);
                SetWallTranspencyAndBoxColiderAvaiable(true);
            }
            else
            {
                Debug.Log("Have no selectGroundBlock to delete!!!");
            }

        }

        /// <summary>
        /// Removes the last entry of groundBlocksCache whatever vector is passed, so callers must
        /// pass that last entry. It then unlinks the neighbours, drops the block and its
        /// GameObject, frees its path cells and floor entry, rebuilds the walls and cube states,
        /// and returns one light.
        /// </summary>
        protected virtual void DeleteGroundBlock(IntVector3Data vector)
        {
            DeleteGroundBlockRelations(vector);
            groundBlocksCache.RemoveAt(groundBlocksCache.Count - 1);
            groundBlockDict.Remove(new IntVector2(vector.X, vector.Z));
            UnityEngine.Object.DestroyImmediate(Root.FindChild("GroundBlock_" + vector.X + "_" + vector.Z).gameObject);
            // The path grid is found by searching Root's children for "ground".
            PathGridMesh tempGrid = (PathGridMesh)Extentions.FindChildByName(Root.gameObject, "ground", true).GetComponent<PathGridMesh>();
            tempGrid.SetGroundBlocksCellsAvailable(GroundBlockDictKeys);
            // Floor key is X * 100 + Z; for example, block (3, 7) uses 307.
            groundColiderDict.Remove(vector.X * 100 + vector.Z);
            this.ChangeGroundBlockSideWalls();
            // Statuses are cleared before the recount because CheckSelectGroundBlockStatus never
            // turns a cell back to None.
            this.ResetAllSelectGroundBlocksStatus();
            this.CheckSelectGroundBlockStatus();
            PlayerDefineScene.CanLightNum++;

            if (ChangeLightNum != null)
                ChangeLightNum(PlayerDefineScene.CanLightNum);
            ShowGroundBlock();
        }

        /// <summary>
        /// Destroys every block's GameObject and rebuilds the walls and cube states after each one.
        /// The dictionary entries stay; ChangeSceneStructure clears them afterwards.
        /// </summary>
        protected void DeleteAllGroundBlockForEdit()
        {
            foreach (GroundBlock gridBlock in groundBlockDict.Values)
            {
                UnityEngine.Object.DestroyImmediate(Root.FindChild("GroundBlock_" + gridBlock.X + "_" + gridBlock.Z).gameObject);
                this.ChangeGroundBlockSideWalls();
                this.ResetAllSelectGroundBlocksStatus();
                this.CheckSelectGroundBlockStatus();
            }
        }

        protected void ResetAllSelectGroundBlocksStatus()
        {
            foreach (SelectGroundBlockData sgbd in selectGroundBlockDict.Values)
            {
                sgbd.Status = SelectGroundBlockData.SelectGroundStatus.None;
            }
        }

        /// <summary>
        /// Clears only the neighbours' links that point to the removed cell; the removed block
        /// keeps its own links.
        /// </summary>
        protected void DeleteGroundBlockRelations(IntVector3Data vector)
        {
            IntVector2 checkForRelations = new IntVector2(vector.X, vector.Z + 1);
            if (groundBlockDict.ContainsKey(checkForRelations))
            {
                groundBlockDict[checkForRelations].BackBlock = null;
            }
            checkForRelations = new IntVector2(vector.X, vector.Z - 1);
            if (groundBlockDict.ContainsKey(checkForRelations))
            {
                groundBlockDict[checkForRelations].FrontBlock = null;
            }
            checkForRelations = new IntVector2(vector.X + 1, vector.Z);
            if (groundBlockDict.ContainsKey(checkForRelations))
            {
                groundBlockDict[checkForRelations].LeftBlock = null;
            }
            checkForRelations = new IntVector2(vector.X - 1, vector.Z);
            if (groundBlockDict.ContainsKey(checkForRelations))
            {
                groundBlockDict[checkForRelations].RightBlock = null;
            }
        }

        /// <summary>
        /// Pops every lit block from the top down. Each DeleteGroundBlock removes the last cache
        /// entry, which is index i, so the loop stays in step with the list.
        /// </summary>
        public void ResetAllSelectGroundBlocks()
        {
            if (groundBlocksCache.Count > 0)
            {
                for (int i = groundBlocksCache.Count - 1; i >= 0; i--)
                {
                    DeleteGroundBlock(groundBlocksCache[i]);
                }
                SetWallTranspencyAndBoxColiderAvaiable(true);
            }
            else
            {
                Debug.Log("Have no selectGroundBlock to delete!!!");
            }
        }

        /// <summary>
        /// Clears the collections only; CanLightNum and the static sizes keep their values.
        /// </summary>
        public void ResetGroundBlocksCache()
        {
            //清空场景资源
            wallObjects.Clear();

            groundBlockDict.Clear();
            groundBlocksCache.Clear();
            groundBlockWallList.Clear();
            groundBlockWallDict.Clear();
            selectGroundBlockDict.Clear();
            groundColiderDict.Clear();
        }

        /// <summary>
        /// Replaces the block layout with the incoming one. The old block, wall and cube objects
        /// are destroyed, Data.Blocks is refilled, the caches are cleared, and everything is
        /// rebuilt. Wall items parked by DeleteCurrentWalls are put back by AddWallObjectsToWall at
        /// the end.
        /// </summary>
        public override void ChangeSceneStructure(SceneStructureData ssd)
        {
            base.ChangeSceneStructure(ssd);
            this.DeleteAllGroundBlockForEdit();
            this.DeleteGameObject();
            // The new blocks are copied entry by entry into the existing list.
            Data.Blocks.Clear();
            foreach (IntVector3Data temp in ssd.Blocks)
            {
                Data.Blocks.Add(temp);
            }

            ResetGroundBlocksCache();

            // InitializeGroundBlocks builds walls but does not analyse them, so the ground, wall
            // and visibility passes follow here.
            InitializeGroundBlocks(Data.Blocks);
            AnalysisGround();

            AnalysisWall();

            CheckWallHide();
            // This runs after AnalysisWall because the wall materials rely on the CustomLayer
            // indexes and wall ids it sets.
            InitializeComponents(sceneComponentDataCache);  //地板贴图后加载

            AddWallObjectsToWall();
        }

        /// <summary>
        /// Destroys and recreates empty "wgRoot" and "selectGrounds" objects under Root, then tears
        /// down the walls. DestroyImmediate removes the old objects at once, so later lookups find
        /// only the new ones.
        /// </summary>
        protected void DeleteGameObject()
        {
            GameObject.DestroyImmediate(WgRoot);
            GameObject tempWgRoot = new GameObject("wgRoot");
            tempWgRoot.transform.parent = Root;

            GameObject.DestroyImmediate(SelectGroundsRoot.gameObject);
            GameObject tempSelectRoot = new GameObject("selectGrounds");
            tempSelectRoot.transform.parent = Root;

            DeleteCurrentWalls();
        }

        /// <summary>
        /// Adds or replaces the block at (x, z), links it, updates the path cells, entrance and
        /// path nodes, builds its mesh, rebuilds the walls and cube states, spends one light, and
        /// recentres the camera. Callers check the budget and CheckWallObjects first.
        /// </summary>
        public virtual void AddNewGroundBlocks(int x, int z)
        {
            IntVector2 temp = new IntVector2(x, z);
            GroundBlock tempBlock = new GroundBlock(x, z);
            if (!groundBlockDict.ContainsKey(temp))
                groundBlockDict.Add(temp, tempBlock);
            else
                groundBlockDict[temp] = tempBlock;
            this.AddGroundBlockRelations(tempBlock);

            ((PathGridMesh)Map).SetGroundBlocksCellsAvailable(GroundBlockDictKeys);

            // Path nodes are rebuilt after the cells become available, so they include the new
            // block.
            this.InitializeEntrance();
            Map.InitializePathNodes();
            groundBlockDict[temp].CreateColiderAndMesh(Root);
            this.ChangeGroundBlockSideWalls();
            this.CheckSelectGroundBlockStatus();

            PlayerDefineScene.CanLightNum--;
            if (ChangeLightNum != null)
                ChangeLightNum(PlayerDefineScene.CanLightNum);
            ShowGroundBlock();

            // Leaves the walls in edit mode: colliders off and transparency at 0.8.
            SetWallTranspencyAndBoxColiderAvaiable(true);
            camera.SetTatgetLocalPostion(GetCenterPosition());
        }

        /// <summary>
        /// Returns the centre of the blocks' bounding box, with the grid centred on the origin.
        /// Example: groundBlockLength 4 and blocks at X 1 and 2 give (1 + 2 - 4) / 2 + 0.5 = 0. A
        /// single block at X 0 gives -1.5 blocks, which is -15 cells. With no blocks every bound is
        /// 0, which also gives -1.5 blocks on both axes.
        /// </summary>
        public override Vector3 GetCenterPosition()
        {
            int xMin = GetMinXFromGroundBlockDict();
            int xMax = GetMaxXFromGroundBlockDict();
            int zMin = GetMinZFromGroundBlockDict();
            int zMax = GetMaxZFromGroundBlockDict();
            float offsetX = cellSize * groundBlockCellNum * ((float)(xMin + xMax - groundBlockLength) / 2 + 0.5f);
            float offsetZ = cellSize * groundBlockCellNum * ((float)(zMin + zMax - groundBlockLength) / 2 + 0.5f);
            return new Vector3(offsetX, 0f, offsetZ);
        }

        /// <summary>
        /// Seeds the minimum from the first key so that 0 is not kept as the minimum when no block
        /// has X 0. An empty dictionary returns 0.
        /// </summary>
        private int GetMinXFromGroundBlockDict()
        {
            int minX = 0;
            foreach (IntVector2 temp in groundBlockDict.Keys)
            {
                minX = temp.x;
                break;
            }

            foreach (IntVector2 temp in groundBlockDict.Keys)
            {
                if (temp.x < minX)
                    minX = temp.x;
            }
            return minX;
        }

        /// <summary>
        /// Starts at 0, so the result is never below 0.
        /// </summary>
        private int GetMaxXFromGroundBlockDict()
        {
            int maxX = 0;
            foreach (IntVector2 temp in groundBlockDict.Keys)
            {
                if (temp.x > maxX)
                    maxX = temp.x;
            }
            return maxX;
        }

        /// <summary>
        /// IntVector2 keeps the block's Z in its y field.
        /// </summary>
        private int GetMinZFromGroundBlockDict()
        {
            int minZ = 0;
            foreach (IntVector2 temp in groundBlockDict.Keys)
            {
                minZ = temp.y;
                break;
            }

            foreach (IntVector2 temp in groundBlockDict.Keys)
            {
                if (temp.y < minZ)
                    minZ = temp.y;
            }
            return minZ;
        }

        private int GetMaxZFromGroundBlockDict()
        {
            int maxZ = 0;
            foreach (IntVector2 temp in groundBlockDict.Keys)
            {
                if (temp.y > maxZ)
                    maxZ = temp.y;
            }
            return maxZ;
        }

        /// <summary>
        /// Shows only Lighten cubes while the count is zero or more. At zero the cubes still show,
        /// but OnTap refuses the tap.
        /// </summary>
        public override void ShowGroundBlock()
        {
            if (CanLightNum >= 0)
            {
                foreach (SelectGroundBlockData sgbd in selectGroundBlockDict.Values)
                {
                    if (sgbd.Status == SelectGroundBlockData.SelectGroundStatus.Lighten)
                    {
                        sgbd.Go.SetActive(true);
                    }
                    else
                    {
                        sgbd.Go.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Hides every cube regardless of status.
        /// </summary>
        public void UnLightAllGroundBlock()
        {
            foreach (SelectGroundBlockData sgbd in selectGroundBlockDict.Values)
            {
                sgbd.Go.SetActive(false);
            }
        }

        /// <summary>
        /// Full wall rebuild after the block set changes: destroy the walls (parking wall items),
        /// recompute wall data and meshes, analyse the walls into WallObjects, reapply components,
        /// reattach the parked items, then update visibility. Each step uses what the previous one
        /// made: components need the wall ids from AnalysisWall, and CheckWallHide needs the filled
        /// wallObjects.
        /// </summary>
        protected void ChangeGroundBlockSideWalls()
        {
            this.DeleteCurrentWalls();
            GetCurrnetWallsData();
            CreateGroundBlockWallColiderAndMesh();

            AnalysisWall();

            AnalysisGround();

            InitializeComponents(sceneComponentDataCache);

            AddWallObjectsToWall();

            CheckWallHide();
        }

        /// <summary>
        /// Moves every wall-placed scene object under "wallObjectsTemp" first, so destroying the
        /// wall GameObjects does not take those objects with them. Each one is cast to
        /// WallPlaceObject, so every wall-placed object must be of that type.
        /// </summary>
        private void DeleteCurrentWalls()
        {
            Transform wallTemp = Root.FindChild("wallObjectsTemp");
            wallObjectsTempDict.Clear();
            foreach (SceneObject so in objects.Values) //ClearMap()会修改objects的值！！！
            {
                if (so.TypeData.PlaceTarget == PlaceTarget.Wall)
                {
                    so.Root.SetParent(wallTemp);
                    wallObjectsTempDict.Add(so.Data.Id, (WallPlaceObject)so);
                }
            }

            foreach (GroundBlockWall wall in groundBlockWallList)
            {
                GameObject.DestroyImmediate(wall.go);
            }
            groundBlockWallList.Clear();
            groundBlockWallDict.Clear();

            // Clearing the flags lets GetCurrnetWallsData start walls again on every open side.
            ResetGroundBlocksFlags();

            // Destroy takes effect at the end of the frame, unlike the DestroyImmediate used for
            // the walls above.
            for (int i = 0; i < WgRoot.transform.childCount; i++)
            {
                GameObject.Destroy(WgRoot.transform.GetChild(i).gameObject);
            }
            wallObjects.Clear();
        }

        private void ResetGroundBlocksFlags()
        {
            foreach (GroundBlock gb in groundBlockDict.Values)
            {
                gb.ResetGroundBlocksFlags();
            }
        }

        //检查墙是否面对摄像机，隐藏场景内的墙
        public override void CheckWallHide()
        {
            // A wall is shown with its collider on when its forward points more than 90 degrees
            // away from the camera's forward, and hidden otherwise. TestWallHide then runs and may
            // force more walls to show.
            if (camera != null)
            {
                foreach (KeyValuePair<long, WallObject> temp in wallObjects)
                {
                    if (temp.Value.Root != null)
                    {
                        float angle = Vector3.Angle(temp.Value.Root.forward, camera.Transform.forward);
                        if (angle > 90)
                        {
                            temp.Value.Show();
                            temp.Value.groundBlockWall.go.GetComponent<BoxCollider>().enabled = true;
                        }
                        else
                        {
                            temp.Value.Hide();
                        }
                    }
                }
                TestWallHide();
            }
        }

        //隐藏多余的墙
        protected override void TestWallHide()
        {
            // For each wall, looks for active perpendicular walls at both ends in two mirrored
            // patterns. When one matches, the wall is shown but its collider is disabled,
            // overriding the result from CheckWallHide. Activity is read from each wall
            // GameObject's activeSelf.
            foreach (WallObject wallObject in wallObjects.Values)
            {
                GroundBlockWallData data = wallObject.Root.GetComponent<GroundBlockWallData>();

                // Front example: the start block's Left wall is active, and the block one step
                // right of and then in front of the end block has an active Left wall. The second
                // test mirrors this from the other end.
                if (data.Translate == WallTranslate.Front)
                {
                    if (wallObject.groundBlockWall.StartGroundBlock.LeftWall != null && wallObject.groundBlockWall.StartGroundBlock.LeftWall.go != null && wallObject.groundBlockWall.StartGroundBlock.LeftWall.go.activeSelf)
                    {
                        if (wallObject.groundBlockWall.OverGroundBlock.RightBlock != null)
                        {
                            if (wallObject.groundBlockWall.OverGroundBlock.RightBlock.FrontBlock != null)
                            {
                                if (wallObject.groundBlockWall.OverGroundBlock.RightBlock.FrontBlock.LeftWall != null && wallObject.groundBlockWall.OverGroundBlock.RightBlock.FrontBlock.LeftWall.go != null && wallObject.groundBlockWall.OverGroundBlock.RightBlock.FrontBlock.LeftWall.go.activeSelf)
                                {
                                    wallObject.Show();
                                    wallObject.groundBlockWall.go.GetComponent<BoxCollider>().enabled = false;
                                }
                            }
                        }
                    }
                    if (wallObject.groundBlockWall.OverGroundBlock.RightWall != null && wallObject.groundBlockWall.OverGroundBlock.RightWall.go != null && wallObject.groundBlockWall.OverGroundBlock.RightWall.go.activeSelf)
                    {
                        if (wallObject.groundBlockWall.StartGroundBlock.LeftBlock != null)
                        {
                            if (wallObject.groundBlockWall.StartGroundBlock.LeftBlock.FrontBlock != null)
                            {
                                if (wallObject.groundBlockWall.StartGroundBlock.LeftBlock.FrontBlock.RightWall != null && wallObject.groundBlockWall.StartGroundBlock.LeftBlock.FrontBlock.RightWall.go != null && wallObject.groundBlockWall.StartGroundBlock.LeftBlock.FrontBlock.RightWall.go.activeSelf)
                                {
                                    wallObject.Show();
                                    wallObject.groundBlockWall.go.GetComponent<BoxCollider>().enabled = false;
                                }
                            }
                        }
                    }
                }
                else if (data.Translate == WallTranslate.Back)
                {
                    // Back uses the same two patterns, with the diagonal block taken behind
                    // instead of in front.
                    if (wallObject.groundBlockWall.OverGroundBlock.RightWall != null && wallObject.groundBlockWall.OverGroundBlock.RightWall.go != null && wallObject.groundBlockWall.OverGroundBlock.RightWall.go.activeSelf)
                    {
                        if (wallObject.groundBlockWall.StartGroundBlock.LeftBlock != null)
                        {
                            if (wallObject.groundBlockWall.StartGroundBlock.LeftBlock.BackBlock != null)
                            {
                                if (wallObject.groundBlockWall.StartGroundBlock.LeftBlock.BackBlock.RightWall != null && wallObject.groundBlockWall.StartGroundBlock.LeftBlock.BackBlock.RightWall.go != null && wallObject.groundBlockWall.StartGroundBlock.LeftBlock.BackBlock.RightWall.go.activeSelf)
                                {
                                    wallObject.Show();
                                    wallObject.groundBlockWall.go.GetComponent<BoxCollider>().enabled = false;
                                }
                            }
                        }
                    }
                    if (wallObject.groundBlockWall.StartGroundBlock.LeftWall != null && wallObject.groundBlockWall.StartGroundBlock.LeftWall.go != null && wallObject.groundBlockWall.StartGroundBlock.LeftWall.go.activeSelf)
                    {
                        if (wallObject.groundBlockWall.OverGroundBlock.RightBlock != null)
                        {
                            if (wallObject.groundBlockWall.OverGroundBlock.RightBlock.BackBlock != null)
                            {
                                if (wallObject.groundBlockWall.OverGroundBlock.RightBlock.BackBlock.LeftWall != null && wallObject.groundBlockWall.OverGroundBlock.RightBlock.BackBlock.LeftWall.go != null && wallObject.groundBlockWall.OverGroundBlock.RightBlock.BackBlock.LeftWall.go.activeSelf)
                                {
                                    wallObject.Show();
                                    wallObject.groundBlockWall.go.GetComponent<BoxCollider>().enabled = false;
                                }
                            }
                        }
                    }
                }
                else if (data.Translate == WallTranslate.Left)
                {
                    // Left checks the Front and Back walls at the ends, with the diagonal block
                    // taken behind and to the left of the start or in front of and to the left of
                    // the end.
                    if (wallObject.groundBlockWall.OverGroundBlock.FrontWall != null && wallObject.groundBlockWall.OverGroundBlock.FrontWall.go != null && wallObject.groundBlockWall.OverGroundBlock.FrontWall.go.activeSelf)
                    {
                        if (wallObject.groundBlockWall.StartGroundBlock.BackBlock != null)
                        {
                            if (wallObject.groundBlockWall.StartGroundBlock.BackBlock.LeftBlock != null)
                            {
                                if (wallObject.groundBlockWall.StartGroundBlock.BackBlock.LeftBlock.FrontWall != null && wallObject.groundBlockWall.StartGroundBlock.BackBlock.LeftBlock.FrontWall.go != null && wallObject.groundBlockWall.StartGroundBlock.BackBlock.LeftBlock.FrontWall.go.activeSelf)
                                {
                                    wallObject.Show();
                                    wallObject.groundBlockWall.go.GetComponent<BoxCollider>().enabled = false;
                                }
                            }
                        }
                    }
                    if (wallObject.groundBlockWall.StartGroundBlock.BackWall != null && wallObject.groundBlockWall.StartGroundBlock.BackWall.go != null && wallObject.groundBlockWall.StartGroundBlock.BackWall.go.activeSelf)
                    {
                        if (wallObject.groundBlockWall.OverGroundBlock.FrontBlock != null)
                        {
                            if (wallObject.groundBlockWall.OverGroundBlock.FrontBlock.LeftBlock != null)
                            {
                                if (wallObject.groundBlockWall.OverGroundBlock.FrontBlock.LeftBlock.BackWall != null && wallObject.groundBlockWall.OverGroundBlock.FrontBlock.LeftBlock.BackWall.go != null && wallObject.groundBlockWall.OverGroundBlock.FrontBlock.LeftBlock.BackWall.go.activeSelf)
                                {
                                    wallObject.Show();
                                    wallObject.groundBlockWall.go.GetComponent<BoxCollider>().enabled = false;
                                }
                            }
                        }
                    }
                }
                else if (data.Translate == WallTranslate.Right)
                {
                    // Right mirrors Left, with the diagonal block taken to the right.
                    if (wallObject.groundBlockWall.StartGroundBlock.BackWall != null && wallObject.groundBlockWall.StartGroundBlock.BackWall.go != null && wallObject.groundBlockWall.StartGroundBlock.BackWall.go.activeSelf)
                    {
                        if (wallObject.groundBlockWall.OverGroundBlock.FrontBlock != null)
                        {
                            if (wallObject.groundBlockWall.OverGroundBlock.FrontBlock.RightBlock != null)
                            {
                                if (wallObject.groundBlockWall.OverGroundBlock.FrontBlock.RightBlock.BackWall != null && wallObject.groundBlockWall.OverGroundBlock.FrontBlock.RightBlock.BackWall.go != null && wallObject.groundBlockWall.OverGroundBlock.FrontBlock.RightBlock.BackWall.go.activeSelf)
                                {
                                    wallObject.Show();
                                    wallObject.groundBlockWall.go.GetComponent<BoxCollider>().enabled = false;
                                }
                            }
                        }
                    }
                    if (wallObject.groundBlockWall.OverGroundBlock.FrontWall != null && wallObject.groundBlockWall.OverGroundBlock.FrontWall.go != null && wallObject.groundBlockWall.OverGroundBlock.FrontWall.go.activeSelf)
                    {
                        if (wallObject.groundBlockWall.StartGroundBlock.BackBlock != null)
                        {
                            if (wallObject.groundBlockWall.StartGroundBlock.BackBlock.RightBlock != null)
                            {
                                if (wallObject.groundBlockWall.StartGroundBlock.BackBlock.RightBlock.FrontWall != null && wallObject.groundBlockWall.StartGroundBlock.BackBlock.RightBlock.FrontWall.go != null && wallObject.groundBlockWall.StartGroundBlock.BackBlock.RightBlock.FrontWall.go.activeSelf)
                                {
                                    wallObject.Show();
                                    wallObject.groundBlockWall.go.GetComponent<BoxCollider>().enabled = false;
                                }
                            }
                        }
                    }
                }
            }
        }

        // 该部分影响性能，减少查询次数
        protected override void AnalysisWall()
        {
            // Turns every GameObject tagged "wall" into a WallObject with its own selectable grid.
            // The id is rebuilt from GroundBlockWallData with (int)Translate + 1 as the side
            // value, and the same id is written to the CustomLayer index that ChangeComponent
            // matches.
            GameObject[] walls = GameObject.FindGameObjectsWithTag("wall");
            for (int i = 0; i < walls.Length; i++)
            {
                GameObject wall = walls[i];
                BoxCollider col = wall.GetComponent<BoxCollider>();

                // Groups are named wg1, wg2 and so on, in the order the tag search returns the
                // walls.
                GameObject wgroup = new GameObject("wg" + (i + 1));

                WallObject wallObject = new WallObject(this, Extentions.FindChildByName(wall, "Mesh", true));

                GroundBlockWallData wallData = wall.GetComponent<GroundBlockWallData>();
                wallObject.Data.Id = (wallData.StartGroundBlockX + 1) * 100000000 + (wallData.StartGroundBlockZ + 1) * 1000000 +
                    (wallData.OverGroundBlockX + 1) * 10000 + (wallData.OverGroundBlockZ + 1) * 100 + (int)wallData.Translate + 1;
                // The indexer throws KeyNotFoundException unless GetWallData created this id in
                // the current pass.
                wallObject.groundBlockWall = groundBlockWallDict[wallObject.Data.Id];

                wall.GetComponentInChildren<CustomLayer>().index = (int)wallObject.Data.Id;

                SelectableWallGridMesh wgm = wgroup.AddComponent<SelectableWallGridMesh>();
                if (camera != null)
                {
                    wgm.currentCamera = camera.Camera;
                }
                wallObject.Grid = wgm;

                wgroup.transform.SetParent(WgRoot.transform, false);
                wgroup.transform.rotation = wall.transform.rotation;
                // The grid sits 0.1 in front of the wall collider's centre at height 1.94. The
                // centre's X and Z are swapped or negated to suit each wall's rotation.
                if (wallData.Translate == WallTranslate.Left)
                {
                    wgroup.transform.localPosition = new Vector3(col.center.z + 0.1f, 1.94f, -col.center.x);
                }
                else if (wallData.Translate == WallTranslate.Right)
                {
                    wgroup.transform.localPosition = new Vector3(-col.center.z - 0.1f, 1.94f, col.center.x);
                }
                else if (wallData.Translate == WallTranslate.Front)
                {
                    wgroup.transform.localPosition = new Vector3(-col.center.x, 1.94f, -col.center.z - 0.1f);
                }
                else if (wallData.Translate == WallTranslate.Back)
                {
                    wgroup.transform.localPosition = new Vector3(col.center.x, 1.94f, col.center.z + 0.1f);
                }

                // The grid only raycasts against, and lives on, the grid layer.
                int mask = 1 << SceneManager.GridLayer;
                wgm.gameObject.layer = SceneManager.GridLayer;
                wgm.layerMask = mask;
                wgm.SetSelectSize(1, 1);

                // 分割网格

                wgm.length = Mathf.RoundToInt(wallObject.SizeX * wall.transform.localScale.x / cellSize);
                // Grid size in cells is the wall size times its scale, divided by cellSize and
                // rounded. Example: SizeX 2, scale 5 and cellSize 0.5 give a length of 20.
                wgm.width = Mathf.RoundToInt(wallObject.SizeY * wall.transform.localScale.y / cellSize);

                wgm.size = cellSize;
                wallObject.HideGrid();
                wgm.Initialize(1);
                wgm.SetDirty();

                // Every cell is excluded from mesh combining.
                for (int x1 = 0; x1 < wgm.length; x1++)
                {
                    for (int x2 = 0; x2 < wgm.width; x2++)
                    {
                        wgm.SetCanMeshCombine(false, x1, x2);
                    }
                }
                // Alpha 64 of 255 gives roughly 25% opacity.
                wgm.GetComponent<MeshRenderer>().material.color = new Color32(255, 255, 255, 64);
                // If an ID repeats, the first WallObject is kept.
                if (!wallObjects.ContainsKey(wallObject.ID))
                {
                    wallObjects.Add(wallObject.ID, wallObject);
                }
            }
        }

        /// <summary>
        /// 墙上物品移墙前
        /// </summary>
        private void AddWallObjectsToWall()
        {
            // Puts each parked item back on the rebuilt wall named by its groundBlockWallKey and
            // repaints that wall's flag texture. Items whose key no longer matches a wall, because
            // that wall's ends changed, stay under wallObjectsTemp.
            Transform wallTemp = Root.FindChild("wallObjectsTemp");
            foreach (WallPlaceObject so in wallObjectsTempDict.Values)
            {
                if (groundBlockWallDict.ContainsKey(so.groundBlockWallKey))
                {
                    so.Root.SetParent(groundBlockWallDict[so.groundBlockWallKey].go.transform);
                    ChangeGroundBlockWallMaterial(so);
                }
            }
        }

        /// <summary>
        /// Once an object has loaded, hollow wall items are painted into their wall's flag texture.
        /// </summary>
        public override void OnLoadObjectOver(SceneObject so)
        {
            base.OnLoadObjectOver(so);
            ChangeGroundBlockWallMaterial(so);
        }

        // 前提是字典里没有这个id的值，不添加热替换时的挂件
        public override SceneObject AddSceneObject(SceneObjectData sod)
        {
            // If NewSceneObject returns null, the method returns null without adding anything.
            SceneObject so = NewSceneObject(sod);
            if (so == null)
            {
                return null;
            }
            if (so.IsCarpet)
            {
                CheckCarpet(so, false);
            }
            //字典里已经加过值了
            objects[sod.Id] = so;

            // Top-level objects load at once. Ground children load whether or not their parent
            // exists. A wall item loads only when its parent wall is in wallObjects, which is also
            // where its groundBlockWallKey is set.
            if (so.Data.ParentID == 0)
            {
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
                        so.Load();
                    }
                    else
                    {
                        so.Load();
                    }
                }//移到动态添加景物
                else if (so.TypeData.PlaceTarget == PlaceTarget.Wall)
                {
                    if (wallObjects.ContainsKey(sod.ParentID))
                    {
                        WallObject parent = wallObjects[sod.ParentID];
                        so.Parent = parent;
                        ((WallPlaceObject)so).groundBlockWallKey = parent.Data.Id;
                        so.Load();
                    }
                }
            }

            // RebuildMap runs only when FillMap reports that the map changed.
            if (so.FillMap(Map))
            {
                RebuildMap();
            }
            return so;
        }

        /// <summary>
        /// For hollow wall items, paints the rectangle the item covers red in its wall's flag
        /// texture and hands that texture to the wall's Mesh material as _ParamsTex. Example: PosX
        /// 2, Length 3, PosZ 0 and Height 2 colour pixels x 2 to 4 and y 0 to 1.
        /// </summary>
        public void ChangeGroundBlockWallMaterial(SceneObject so)
        {
            if (so.TypeData.PlaceTarget == PlaceTarget.Wall && so.TypeData.Hollow)
            {
                Texture2D flagTexture = groundBlockWallDict[((WallPlaceObject)so).groundBlockWallKey].flagTexture;
                for (int i = so.Data.PosX; i < so.Data.PosX + so.TypeData.Length; i++)
                {
                    for (int j = so.Data.PosZ; j < so.Data.PosZ + so.TypeData.Height; j++)
                    {//此处注意TypeData.Hollow的长宽和哪边是墙是长框有关系，此处暂时不考虑
                        flagTexture.SetPixel(i, j, new Color32(255, 0, 0, 255));
                    }
                }
                // Apply uploads the SetPixel changes to the texture; until then they are not
                // visible.
                flagTexture.Apply();
                Extentions.FindChildByName(so.Root.transform.parent.gameObject, "Mesh", true).GetComponent<MeshRenderer>().materials[0].SetTexture("_ParamsTex", flagTexture);
            }
        }

        /// <summary>
        /// Paints the item's rectangle back to black on its wall. It does this for any wall item,
        /// with no Hollow check, except while the item is parked under wallObjectsTemp. The Mesh
        /// child is searched under so.Parent.
        /// </summary>
        public void ResetGroundBlockWallMaterial(SceneObject so)
        {
            if (so.TypeData.PlaceTarget == PlaceTarget.Wall && so.Root.transform.parent.gameObject.name != "wallObjectsTemp")
            {
                Texture2D flagTexture = groundBlockWallDict[((WallPlaceObject)so).groundBlockWallKey].flagTexture;
                for (int i = so.Data.PosX; i < so.Data.PosX + so.TypeData.Length; i++)
                {
                    for (int j = so.Data.PosZ; j < so.Data.PosZ + so.TypeData.Height; j++)
                    {//此处注意TypeData.Hollow的长宽和哪边是墙是长框有关系，此处暂时不考虑
                        flagTexture.SetPixel(i, j, new Color32(0, 0, 0, 255));
                    }
                }
                flagTexture.Apply();
                Extentions.FindChildByName(so.Parent.Root.gameObject, "Mesh", true).GetComponent<MeshRenderer>().materials[0].SetTexture("_ParamsTex", flagTexture);
            }
        }

        /// <summary>
        /// Moves a known object and rebuilds the map. For a wall item it takes the new wall key
        /// from the GroundBlockWallData on its new parent before repainting. Unknown ids return
        /// null.
        /// </summary>
        public override SceneObject MoveSceneObject(SceneObjectData sod)
        {
            if (objects.ContainsKey(sod.Id))
            {
                SceneObject so = objects[sod.Id];
                so.DoMove(sod);

                RebuildMap();

                //移动至墙壁时挂件的贴图
                if (so.TypeData.PlaceTarget == PlaceTarget.Wall)
                {
                    // Requires DoMove to have reparented the item onto a wall GameObject that
                    // carries GroundBlockWallData.
                    GroundBlockWallData tempData = so.Root.transform.parent.gameObject.GetComponent<GroundBlockWallData>();
                    ((WallPlaceObject)so).groundBlockWallKey = GetWallId(tempData.StartGroundBlockX, tempData.StartGroundBlockZ, tempData.OverGroundBlockX, tempData.OverGroundBlockZ, (int)tempData.Translate);
                    this.ChangeGroundBlockWallMaterial(so);
                }

                if (so.IsCarpet)
                {
                    // When CheckCarpet returns true, the root is snapped back to the object's
                    // LocalPosition.
                    bool b = CheckCarpet(so, true);

                    if (b)
                    {
                        so.Root.localPosition = so.LocalPosition;
                    }
                }

                return so;
            }
            return null;
        }

        /// <summary>
        /// The wall texture is reset before Dispose because the reset reads the item's parent.
        /// ClearMap runs after the object has left the dictionary.
        /// </summary>
        public override void RemoveSceneObject(long id)
        {
            if (objects.ContainsKey(id))
            {
                SceneObject so = objects[id];
                this.ResetGroundBlockWallMaterial(so);
                so.Dispose();
                objects.Remove(id);
                ClearMap(so);
            }
        }
        #endregion

        #region 替换环境类型
        /// <summary>
        /// Applies only when the first CustomLayer under root has the requested group ("Wall" or
        /// "WallSide"). A fresh material with the loaded shader takes only _MainTex from the asset
        /// plus the wall's own flag texture as _ParamsTex, so hollow marks survive the swap.
        /// </summary>
        protected override void ChangeWallMaterial(GameObject root, string bundle, string code, string group)
        {
            Material m = ResourceLoader.Instance.LoadAsset<Material>(bundle, code);
            if (m == null)
            {
                Debug.LogError(" LoadAsset WallMaterial return null " + bundle + " " + code);
            }
            if (root != null)
            {
                CustomLayer wallSide = root.transform.GetComponentInChildren<CustomLayer>();
                if (wallSide.group == group)
                {
                    Texture wallMainTexture = m.GetTexture("_MainTex");
                    Material newMaterial = new Material(m.shader);
                    newMaterial.SetTexture("_MainTex", wallMainTexture);
                    GroundBlockWallData data = root.transform.GetComponent<GroundBlockWallData>();
                    long key = GetWallId(data.StartGroundBlockX, data.StartGroundBlockZ, data.OverGroundBlockX, data.OverGroundBlockZ, (int)data.Translate);
                    newMaterial.SetTexture("_ParamsTex", groundBlockWallDict[key].flagTexture);
                    wallSide.gameObject.GetComponent<Renderer>().material = newMaterial;
                }
            }
        }

        /// <summary>
        /// Sets the loaded material as the shared material on every renderer under the floor.
        /// </summary>
        protected override void ChangeFloorMaterial(GameObject root, string bundle, string code)
        {
            if (root != null && root.gameObject != null)
            {
                Material floorMat = ResourceLoader.Instance.LoadAsset<Material>(bundle, code);
                Renderer[] renderers = root.gameObject.GetComponentsInChildren<Renderer>();
                if (renderers != null)
                {
                    foreach (Renderer render in renderers)
                    {
                        //修改新定义地砖无法点击的问题
                        render.sharedMaterial = floorMat;
                    }
                }
            }
        }
        #endregion

        #region 显示格子设置
        /// <summary>
        /// Hides all groundBlocksNum submeshes, then shows the ones belonging to existing blocks.
        /// The submesh index is Z * groundBlockLength + X; for example, on a 4-wide grid block (1,
        /// 2) uses submesh9.
        /// </summary>
        public override void ShowGroundGrids()
        {
            for (int j = 0; j < groundBlocksNum; j++)
            {
                Extentions.FindChildByName(GroundGrid.gameObject, "submesh" + j, true).gameObject.SetActive(false);
            }
            foreach (GroundBlock block in this.groundBlockDict.Values)
            {
                int tempIndex = block.Z * groundBlockLength + block.X;
                Extentions.FindChildByName(GroundGrid.gameObject, "submesh" + tempIndex, true).gameObject.SetActive(true);
                GroundGrid.SetGridCellVisable(true, block.X, block.Z);
            }
        }
        #endregion

        /// <summary>
        /// true (edit mode) turns wall colliders off and sets transparency to 0.8; false turns them
        /// on with 1. Reading .material gives each renderer its own material instance.
        /// </summary>
        public void SetWallTranspencyAndBoxColiderAvaiable(bool isEditMode)
        {
            foreach (GroundBlockWall gbw in groundBlockWallDict.Values)
            {
                gbw.go.GetComponent<BoxCollider>().enabled = !isEditMode;
                if (isEditMode)
                    gbw.go.GetComponentInChildren<MeshRenderer>().material.SetFloat("_Transparency", 0.8f);
                else
                    gbw.go.GetComponentInChildren<MeshRenderer>().material.SetFloat("_Transparency", 1f);
            }
        }

        /// <summary>
        /// Links every object to its parent, then loads the collected ones. Ground children whose
        /// parent exists are linked but not loaded here. A ground child whose parent is missing is
        /// logged and loads alone, taking a collider-data parent when ParentGroup is 1. Wall items
        /// always load, with the parent and wall key set only when the wall exists.
        /// </summary>
        protected override void EvalPosition()
        {
            List<SceneObject> noParents = new List<SceneObject>();
            foreach (KeyValuePair<long, SceneObject> kvp in objects)
            {
                SceneObjectData data = kvp.Value.Data;
                if (data.ParentID != 0)
                {
                    if (kvp.Value.TypeData.PlaceTarget == PlaceTarget.Ground)
                    {
                        if (objects.ContainsKey(data.ParentID))
                        {
                            SceneObject parent = objects[data.ParentID];
                            kvp.Value.Parent = parent;
                        }
                        else
                        {
                            Debug.LogWarning(data.Id + " parent " + data.ParentID + " not found!");
                            noParents.Add(kvp.Value);
                            if (data.ParentGroup == 1)
                            {
                                // coliderDataDict must contain the ParentID, or the indexer
                                // throws.
                                kvp.Value.ColiderDataParent = this.coliderDataDict[data.ParentID];
                            }
                        }
                    }
                    else if (kvp.Value.TypeData.PlaceTarget == PlaceTarget.Wall)
                    {
                        if (wallObjects.ContainsKey(data.ParentID))
                        {
                            WallObject parent = wallObjects[data.ParentID];
                            kvp.Value.Parent = parent;
                            GroundBlockWallData tempData = parent.groundBlockWall.go.GetComponent<GroundBlockWallData>();
                            ((WallPlaceObject)kvp.Value).groundBlockWallKey = GetWallId(tempData.StartGroundBlockX, tempData.StartGroundBlockZ, tempData.OverGroundBlockX, tempData.OverGroundBlockZ, (int)tempData.Translate);
                        }
                        noParents.Add(kvp.Value);
                    }
                }
                else
                {
                    noParents.Add(kvp.Value);
                }

                if (kvp.Value.IsCarpet)
                {
                    CheckCarpet(kvp.Value, false);
                }
            }

            // Loading waits until every parent link has been set.
            foreach (SceneObject so in noParents)
            {
                so.Load();
            }
        }
    }
}
