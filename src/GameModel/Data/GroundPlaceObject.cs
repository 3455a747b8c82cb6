/*
 * Places an object on the floor grid. It turns integer cell data (PosX, PosZ, Direction) into a
 * scene position with a cell size of 0.4, and into the grid cells it covers. A cell offset is
 * turned by one of four quarter-turn directions, and the object can sit at the root, on a collider
 * parent, or nested inside another GroundPlaceObject whose position and direction it then follows.
 * FillMap writes one GridData per footprint cell into the scene map and recurses into the
 * children, and ClearMap walks the same cells to remove them. TestMoving points Data and Parent at
 * whatever lies under the ground grid's selected cell. EndTryMove then either sends a request
 * built by GetMoveSceneObjectRequest or puts the object back, and DoMove applies confirmed data by
 * clearing the map, reparenting, repositioning and refilling.
 */
using System.Collections.Generic;

using UnityEngine;

using Proto.GameModel;

using GridMap;

using GameModel.Control;

namespace GameModel.Data {
    public class GroundPlaceObject : SceneObject {
        public GroundPlaceObject(SceneBase _scene, SceneObjectData sod) : base(_scene, sod) { }

        /// <summary>
        /// Debug text that reuses the LocalPosition offset formula but takes its position from
        /// LocalCoordinate. With LocalLength 2, LocalWidth 3, LocalPosY 1 and lc (4,0,5), the
        /// offset is (0.4,0.4,0.6)+(1.6,0,2.0)=(2.0,0.4,2.6).
        /// </summary>
        public override string Description {
            get {
                float g = 0.4f;
                float g2 = g / 2;
                GridMap.IntVector3 lc = LocalCoordinate;
                Vector3 pos_offset = new Vector3(LocalLength * g2, LocalPosY * g, LocalWidth * g2) + new Vector3(lc.x * g, 0, lc.z * g);
                return Data.PosX + "," + Data.PosZ + " ld:" + Data.Direction + "\n" + GlobalCoordinate + " gd:" + GlobalDirection + "\n" + Data.ParentID + "\n" + lc + " " + pos_offset;
            }
        }

        //统一由内部实时算，延迟
        public override Vector3 LocalPosition {
            // The footprint's center is half the local length and width in from its corner cell.
            // For a root object with no collider parent, PosX 3, PosZ 1, LocalLength 2, LocalWidth
            // 2 and LocalPosY 0, the offset is (0.4,0,0.4)+(1.2,0,0.4)=(1.6,0,0.8), which is added
            // to scene.StartPosition.
            get {
                Vector3 pos;
                float g = 0.4f;
                float g2 = g / 2.0f;

                if (Parent == null) {
                    if (ColiderDataParent == null) {
                        Vector3 pos_offset = (new Vector3(LocalLength * g2, LocalPosY * g, LocalWidth * g2)) + (new Vector3(Data.PosX * g, 0, Data.PosZ * g));
                        pos = scene.StartPosition + pos_offset;
                    } else {
                        Vector3 pos_offset = (new Vector3(LocalLength * g2, LocalPosY * g, LocalWidth * g2)) + (new Vector3(Data.PosX * g, 0, Data.PosZ * g));
                        // A collider parent lifts the object by SaveHeight+SaveStartPositionY
                        // cells. This is the same sum GlobalPosY returns.
                        pos = scene.StartPosition + pos_offset + new Vector3(0, (ColiderDataParent.SaveHeight + ColiderDataParent.SaveStartPositionY) * 0.4f, 0);
                    }
                } else {
                    //从Parent开始算起
                    Vector3 pos_offset1 = new Vector3(Parent.TypeData.Length * g2, 0, Parent.TypeData.Width * g2);
                    // When nested, the result is relative to the parent's transform, because
                    // DoMove makes Root a child of Parent.Root. The parent's half-length and
                    // half-width are therefore subtracted to move from the parent's center to its
                    // corner.
                    Vector3 pos_offset2 = (new Vector3(LocalLength * g2, LocalPosY * g, LocalWidth * g2)) + (new Vector3(Data.PosX * g, 0, Data.PosZ * g));
                    // Subtracting (0,-OffsetY,0) raises the object by the parent's OffsetY.
                    // StartPosition is not added here because the parent's transform already
                    // carries it.
                    pos = pos_offset2 - pos_offset1 - new Vector3(0, -Parent.TypeData.OffsetY, 0);
                }

                // A Height of exactly 0 gets the CarpetHeight lift; any positive height does not.
                if (TypeData.Height == 0)      //这是在地板上的平铺物体
                {
                    pos += new Vector3(0, CarpetHeight, 0);
                }

                return pos;
            }
        }

        /// <summary>
        /// FillMap and ClearMap do nothing when this is 0 or less, so an object with no LocalHeight
        /// never occupies grid cells.
        /// </summary>
        public override int Depth {
            get {
                return LocalHeight;
            }
        }

        public GroundPlaceObject ParentGroundObject {

            get {
                // A plain cast: it is null when Parent is null, and it throws if Parent is a
                // SceneObject of another type.
                return (GroundPlaceObject)Parent;
            }
        }

        /// <summary>
        /// Counts nesting levels recursively: 0 at the root, and 2 for an object resting on an
        /// object that rests on the root.
        /// </summary>
        public int Generation {
            get {
                if (Parent == null) { return 0; } else { return ParentGroundObject.Generation + 1; }
            }
        }


        public override bool IsCarpet {
            get {
                return TypeData.Height <= 0;
            }
        }

        public override int EndZ {
            get {
                // The far Z edge of the unrotated footprint. PosZ 2 with Width 3 gives 5, one past
                // the last covered row.
                return (int)(Data.PosZ + TypeData.Width);
            }
        }


        /// <summary>
        /// First turns footprint cell (x,z) by this object's LocalDirection and adds PosX/PosZ. If
        /// nested, it hands that result to the parent, which turns it by its own direction and adds
        /// its own position, and so on up to the root. Y is always 0.
        /// </summary>
        public override IntVector3 GetGlobalCoordinate(int x, int z) {
            IntVector3 c = GetLocalCoordinate(x, z, LocalDirection);
            if (Parent == null) {
                return new IntVector3(Data.PosX + c.x, 0, Data.PosZ + c.z);
            } else {
                return Parent.GetGlobalCoordinate(Data.PosX + c.x, Data.PosZ + c.z);
            }
        }

        public override bool FillMap(ISceneMap map) {
            // ignoreOnGrid keeps an object out of the map. EndTryMove resets it for this object
            // and its direct children.
            if (Depth > 0 && ignoreOnGrid == false) {
                Color32 onColor = new Color32(88, 152, 88, 128);
                Color32 offColor = new Color32(123, 123, 123, 180);     //灰色
                bool canOverlay = this.CanOverlay;
                bool walkable = this.TypeData.Walkable;
                Color c = ((canOverlay) ? onColor : offColor);
                Vector3 offset = new Vector3(0, OffsetY, 0);

                List<GridData> gridDatas = new List<GridData>();

                // Only overlayable types with a non-empty PlacePoints list get per-cell
                // placeability. Otherwise every cell keeps placeable equal to canOverlay.
                bool hasPlacePoint = canOverlay && this.TypeData.PlacePoints != null && this.TypeData.PlacePoints.Count > 0;
                bool placeable = canOverlay;
                for (int z = 0; z < TypeData.Width; z++) {
                    for (int x = 0; x < TypeData.Length; x++) {
                        // With place points, the whitelist type starts every cell as not
                        // placeable. The other type starts every cell as placeable and turns the
                        // listed cells off. The toggle runs for both types, so listed whitelist
                        // cells become placeable here.
                        if (canOverlay && hasPlacePoint) {
                            placeable = this.TypeData.PlacePointType == PlacePointType.白名单 ? false : true;//根据类型确定初始状态
                            if (hasPlacePoint) {
                                foreach (IntVector3Data iv3d in this.TypeData.PlacePoints) {
                                    if (iv3d.X == x && iv3d.Z == z) {
                                        placeable = !placeable;
                                        break;
                                    }
                                }
                            }
                        }
                        // Each cell records GlobalPosY as its base and LocalHeight as its height,
                        // so a cell holds a vertical span rather than a single level.
                        var gloc = GetGlobalCoordinate(x, z);
                        gridDatas.Add(new GridData() {
                            Data = this
                            ,X = gloc.x
                            ,Y = GlobalPosY
                            ,Z = gloc.z
                            ,Height = LocalHeight, Color = c
                            ,Walkable = walkable
                            ,Placeable = placeable
                        });

                        ((DynamicGridMesh)(PathGridMesh)map).SetCanMeshCombine(true, gloc.x, gloc.z);
                    }
                }
                // All of this object's cells go to the map in one batch before any child is
                // filled.
                map.Fill(gridDatas);


                // Children fill after their parent and each applies its own Depth and ignoreOnGrid
                // check, so nested objects stack on top of the parent's cells.
                foreach (KeyValuePair<long, SceneObject> kv in children) {
                    kv.Value.FillMap(map);
                }
                return true;
            } else return false;
        }


        /// <summary>
        /// Walks the same cells as FillMap through GetGlobalCoordinate, so it must run while Data
        /// and Parent still match the filled state. Unlike FillMap, it does not check ignoreOnGrid.
        /// Cells the map does not return are skipped.
        /// </summary>
        public override bool ClearMap(ISceneMap map) {
            if (Depth > 0) {

                for (int z = 0; z < TypeData.Width; z++) {
                    for (int x = 0; x < TypeData.Length; x++) {
                        var gloc = GetGlobalCoordinate(x, z);
                        GridCell gc = map.GetCell(gloc.x, gloc.z);
                        if (gc != null) {
                            gc.ClearData(GlobalPosY, LocalHeight);
                        }
                    }
                }

                foreach (KeyValuePair<long, SceneObject> kv in children) {
                    kv.Value.ClearMap(map);
                }
                return true;
            } else return false;
        }


        /// <summary>
        /// Turns footprint cell (x,z) by a quarter-turn count, using this object's Length and
        /// Width. With Length 3 and Width 2, cell (0,1) becomes (1,2) for direction 1 and (2,0) for
        /// direction 2. Any value other than 1, 2 or 3 is treated as 0.
        /// </summary>
        protected IntVector3 GetLocalCoordinate(int x, int z, int localDirection) {
            int rx = 0;
            int rz = 0;
            //X与Z对换
            if (localDirection == 1) {

                rx = z;
                rz = TypeData.Length - x - 1;
            } else if (localDirection == 2) {

                rx = TypeData.Length - x - 1;
                rz = TypeData.Width - z - 1;

            } else if (localDirection == 3) {

                rx = TypeData.Width - z - 1;
                rz = x;
            } else {		//为0的时候不处理
                rx = x;
                rz = z;
            }
            return new IntVector3(rx, 0, rz);
        }



        /// <summary>
        /// In cell units. The result is 0 at the root, the collider's saved top when a collider
        /// parent is set, and the parent's GlobalHeight, its top, when nested.
        /// </summary>
        public override int GlobalPosY {		//直接是y值，node的机制是不能按块放的考虑下层的实际y轴位置
            get {
                if (Parent == null) {
                    if (ColiderDataParent == null) return 0;
                    else return ColiderDataParent.SaveHeight + ColiderDataParent.SaveStartPositionY;
                } else {
                    return Parent.GlobalHeight;
                }
            }
        }

        //传入局部坐标，返回局部坐标。用于嵌套的局部坐标的显示
        protected IntVector3 GetLocalCoordinate(IntVector3 c) {
            return GetLocalCoordinate(c.x, c.z, LocalDirection);
        }

        /// <summary>
        /// Position as seen in the parent's frame: PosX/PosZ are turned by the parent's
        /// LocalDirection and sized by the parent's footprint.
        /// </summary>
        protected IntVector3 LocalCoordinate {
            get {
                IntVector3 c = new IntVector3(Data.PosX, 0, Data.PosZ);
                if (Parent == null) {
                    return c;
                } else {
                    return ParentGroundObject.GetLocalCoordinate(c);
                }
            }
        }

        protected IntVector3 GlobalCoordinate {
            get {
                if (Parent == null) {
                    return LocalCoordinate;
                } else {
                    // Adds only the direct parent's LocalCoordinate; grandparents are not
                    // included.
                    return ParentGroundObject.LocalCoordinate + LocalCoordinate;
                }
            }
        }

        public override void DoMove(SceneObjectData _data) {
            // Clearing has to happen before Data is replaced, because ClearMap finds the old cells
            // from the current Data and Parent.
            scene.ClearMap(this, false);
            Data = _data;
            // ParentID 0 means the root. ParentGroup 1 means a collider from
            // TPSScene.coliderDataDict. Any other case is a scene object; if that lookup returns
            // null, ColiderDataParent and the transform parent keep their previous values.
            if (Data.ParentID == 0) {
                Parent = null;
                ColiderDataParent = null;
                Root.SetParent(scene.ObjectRoot, true);
            } else {
                if (Data.ParentGroup == 1) {
                    ColiderDataParent = (SceneManager.CurrentScene as TPSScene).coliderDataDict[Data.ParentID];
                    Parent = null;
                    Root.SetParent(scene.ObjectRoot, true);
                } else {
                    Parent = scene.FindObject(Data.ParentID);
                    if (Parent != null) {
                        ColiderDataParent = null;
                        Root.SetParent(Parent.Root, true);
                    }
                }
            }
            // LocalPosition reads the new Parent and ColiderDataParent, so this must come after
            // the reparenting. It overwrites the position kept by SetParent.
            Root.localPosition = LocalPosition;
            Root.localRotation = LocalRotation;
            scene.FillMap(this);
        }


        public override void StartTryMove() {
            base.StartTryMove();
            (scene as TPSScene).ShowGroundGrid((int)GlobalLength, (int)GlobalWidth);
            (scene as TPSScene).GroundGrid.AddLocationChild((Root).gameObject, new Vector3(0, scene.Map.Size * 0.5f, 0), true);
            // When the place panel rejects the move, the grid is still shown but marked
            // unmoveable.
            if (!PanelManager.PlacePanel.CheckMoveAble(this))        //如果选中对象有子对象不能移动，则不显示摆放格子
            {
                (scene as TPSScene).GroundGrid.moveable = false;
            }
        }

        /// <summary>
        /// Sets Direction, Parent and PosX/PosZ for the cell under the grid's selected coordinate.
        /// It nests into the topmost object there, using that object's local coordinate, or else
        /// uses the global cell at the root. It does not touch ColiderDataParent or the map.
        /// </summary>
        public void TestMoving(TPSScene scene) {
            IntVector3 p = scene.GroundGrid.selectedCoordinate;


            SceneObject so = null;

            so = scene.GetTopSceneObject(p);

            string inf = "";
            bool canParentPlace;
            if (so != null) {

                IntVector3 c = so.GlobalCoordinateToLocalCoordinate(p);

                Data.Direction = (byte)LocalDirection;
                Debug.Log(LocalDirection + "@");
                inf = so.ID + " " + p + " " + c;

                Parent = so;
                Data.ParentID = so.ID;
                Data.PosX = c.x;
                Data.PosZ = c.z;

            } else {
                inf = p + " ";
                Data.Direction = (byte)LocalDirection;
                Parent = null;

                Data.ParentID = 0;
                Data.PosX = p.x;
                Data.PosZ = p.z;
            }

            Root.localRotation = LocalRotation;
            // The CanPlace result becomes the grid's spaceAvailable flag.
            canParentPlace = CanPlace(scene.GroundGrid, null);
            scene.GroundGrid.spaceAvailable = canParentPlace;
        }

        public override void EndTryMove() {
            // The immediate request-or-restore path runs only on Windows editor or player builds
            // with the debug flag off. Otherwise the object goes back on the grid in WeiTiao
            // status and no request is sent here.
            if ((Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) && PanelManager.PlacePanelDebugFlag == false) {
                base.EndTryMove();
                if ((scene as TPSScene).GroundGrid.SelectedAvailable && (scene as TPSScene).GroundGrid.SpaceAvailable) {
                    RequestMoveObject();
                } else {
                    PutBackOldPosition();
                }
            } else {
                ignoreOnGrid = false;
                foreach (SceneObject son in Children.Values) {
                    son.ignoreOnGrid = false;
                }
                (scene as TPSScene).GroundGrid.WeiTiaoFlag = true;
                ((TPSScene)scene).curPlaceSceneObjectStatus = TPSScene.PlaceSceneObjectStatus.WeiTiao;
                PanelManager.PlacePanel.ShowSceneObjectButtonsPanel();
            }
        }

        protected override MoveSceneObjectRequest GetMoveSceneObjectRequest() {
            //选择一个坐标(全局坐标)
            IntVector3 p = (scene as TPSScene).GroundGrid.selectedCoordinate;

            MoveSceneObjectRequest moveRequest = new MoveSceneObjectRequest();
            moveRequest.Id = ID;

            GroundPlaceObject so = null;

            so = (GroundPlaceObject)(scene as TPSScene).GetSceneObject(p);
            ColiderData cd = (scene as TPSScene).GetColiderData(p);
            if (so != null) {
                //被人嵌套了【上方的物体选择方向，下方的物体是跟随方向】

                moveRequest.ParentID = so.ID;
                moveRequest.ParentGroup = 0;
                byte direction;
                if ((Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) && PanelManager.PlacePanelDebugFlag == false) {
                    // The direction relative to the parent is the chosen global direction minus
                    // the parent's, wrapped into 0..3. A chosen 1 under a parent at 3 gives
                    // (4+1-3)%4=2. The +4 keeps the value non-negative.
                    direction = (byte)((4 + (selectedOldGlobalDirection) - so.GlobalDirection) % 4);
                } else {
                    direction = (byte)((4 + PanelManager.PlacePanel.count - so.GlobalDirection) % 4);
                }
                IntVector3 c = so.GlobalCoordinateToLocalCoordinate(p);
                // Moves the hit cell to the footprint corner the object is stored by, using its
                // length and width for the new direction.
                c = RotateLocalCoordinate(c.x, c.z, GetLocalLength(direction), GetLocalWidth(direction), so.GlobalDirection);
                moveRequest.PosX = c.x;
                moveRequest.PosZ = c.z;

                moveRequest.Direction = direction;

            } else {
                moveRequest.PosX = p.x;
                moveRequest.PosZ = p.z;

                // The collider parent is used only when no scene object was hit. ParentGroup 1
                // selects the collider branch in DoMove.
                if (cd != null) {
                    moveRequest.ParentID = cd.ID;
                    moveRequest.ParentGroup = 1;
                } else {
                    moveRequest.ParentID = 0;
                    moveRequest.ParentGroup = 0;
                }

                if ((Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) && PanelManager.PlacePanelDebugFlag == false) {
                    moveRequest.Direction = (byte)(selectedOldGlobalDirection);
                } else {
                    moveRequest.Direction = (byte)PanelManager.PlacePanel.count;
                }
            }
            return moveRequest;
        }

        /// <summary>
        /// Turns a hit cell into the footprint's corner cell. With direction 2, length 2 and width
        /// 3, cell (5,4) becomes (4,2). Direction 0 and any other value leave it unchanged.
        /// </summary>
        private IntVector3 RotateLocalCoordinate(int x, int z, int length, int width, int localDirection) {
            int rx = 0;
            int rz = 0;
            if (localDirection == 1) {

                rx = x - length + 1;
                rz = z;
            } else if (localDirection == 2) {

                rx = x - length + 1;
                rz = z - width + 1;

            } else if (localDirection == 3) {

                rx = x;
                rz = z - width + 1;

            } else {        //为0的时候不处理
                rx = x;
                rz = z;
            }
            return new IntVector3(rx, 0, rz);
        }
    }
}
