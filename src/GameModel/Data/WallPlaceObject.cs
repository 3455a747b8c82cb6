/*
 * Places an object on a wall, using PosX as its cell along the wall and PosZ as its cell up the
 * wall. Its position comes from the parent WallObject. In scenes with DimensionType 0 and
 * DimensionLevel 0 it is based on the wall's GroundBlockWall side and block indices; in other
 * scenes it uses the wall grid's start position plus a ColiderData offset. DragMoving records the
 * wall under the selection and attaches the object to that wall's grid. EndTryMove requests a move
 * to the selected wall cell or restores the old position. DoMove clears the map, swaps Data,
 * reparents to the wall, repositions and refills.
 */
using UnityEngine;

using Proto.GameModel;

using GridMap;

using GameModel.Control;

namespace GameModel.Data {
    public class WallPlaceObject : SceneObject {
        /// <summary>
        /// Set on every DragMoving call. GetMoveSceneObjectRequest reads it without a null check,
        /// so it must be non-null when that runs.
        /// </summary>
        public WallObject thisSelectableWall = null;

        public long groundBlockWallKey {
            get;
            set;
        }

        public WallPlaceObject(SceneBase _scene, SceneObjectData sod) : base(_scene, sod) { }

        //统一由内部实时算，延迟
        public override Vector3 LocalPosition {
            get {
                Vector3 pos = Vector3.zero;

                if (SceneManager.CurrentScene.TypeData.DimensionType == 0 && SceneManager.CurrentScene.TypeData.DimensionLevel == 0) {
                    float g = 0.4f;
                    WallObject wallObject = (WallObject)Parent;
                    //相对坐标
                    Vector3 pos_offset = new Vector3(Data.PosX * g + TypeData.Length / 2.0f * g, Data.PosZ * g + TypeData.Height / 2.0f * g - 0.06f, 0);
                    // Each wall side builds x and z from the wall's start or end ground block
                    // times GroundBlock.Length, plus or minus GroundBlockWall.Offset. Every side
                    // adds 0.01 to z.
                    if (wallObject.groundBlockWall.Translate == WallTranslate.Left) {
                        //绝对坐标
                        pos = pos_offset + new Vector3(-GroundBlockWall.Offset - (wallObject.groundBlockWall.OverGroundBlock.X + 1) * GroundBlock.Length, 0, -GroundBlockWall.Offset - (wallObject.groundBlockWall.OverGroundBlock.Z + 1) * GroundBlock.Length + 0.01f);
                    } else if (wallObject.groundBlockWall.Translate == WallTranslate.Right) {
                        pos = pos_offset + new Vector3(GroundBlockWall.Offset + wallObject.groundBlockWall.StartGroundBlock.X * GroundBlock.Length, 0, GroundBlockWall.Offset + wallObject.groundBlockWall.StartGroundBlock.Z * GroundBlock.Length + 0.01f);
                    } else if (wallObject.groundBlockWall.Translate == WallTranslate.Forward) {
                        pos = pos_offset + new Vector3(-GroundBlockWall.Offset - (wallObject.groundBlockWall.OverGroundBlock.Z + 1) * GroundBlock.Length, 0, GroundBlockWall.Offset + wallObject.groundBlockWall.OverGroundBlock.X * GroundBlock.Length + 0.01f);
                    } else {
                        pos = pos_offset + new Vector3(GroundBlockWall.Offset + wallObject.groundBlockWall.StartGroundBlock.Z * GroundBlock.Length, 0, -GroundBlockWall.Offset - (wallObject.groundBlockWall.OverGroundBlock.X + 1) * GroundBlock.Length + 0.01f);
                    }
                    return pos;
                } else {
                    float g = 0.4f;
                    float g2 = g / 2.0f;

                    WallObject wallObject = (WallObject)Parent;

                    //相对坐标
                    Vector3 pos_offset = new Vector3(Data.PosX * g + TypeData.Length / 2.0f * g - g2, Data.PosZ * g + TypeData.Height / 2.0f * g - g2, 0);

                    //绝对坐标值
                    pos = wallObject.Grid.startPosition + pos_offset;

                    var coliderData = wallObject.RendererObject.gameObject.GetComponent<ColiderData>();
                    //位移
                    pos += new Vector3(0, 0, coliderData.wallObjectOffset);
                    return pos;
                }
            }
        }

        public override int Depth {
            get {
                // The thickness out of the wall. FillMap and ClearMap do nothing when it is 0 or
                // less.
                return LocalWidth;
            }
        }

        public override bool IsCarpet {
            get {
                return TypeData.Width <= 0;
            }
        }

        public override int EndZ {
            get {
                // The top edge on the wall's vertical axis, as PosZ counts height here.
                return (int)(Data.PosZ + TypeData.Height);
            }
        }

        public override IntVector3 GetGlobalCoordinate(int x, int z) {
            // x and z are ignored. FillMap and ClearMap read this result's x and z, which are PosX
            // and 0 for every cell.
            return new IntVector3(Data.PosX, Data.PosZ, 0);
        }

        public override bool FillMap(ISceneMap map) {
            // Uses the same per-cell placeability as the ground version. It has no ignoreOnGrid
            // check and no mesh-combine step.
            if (Depth > 0) {
                Color32 onColor = new Color32(255, 255, 0, 255);    //黄色
                Color32 offColor = new Color32(64, 64, 64, 255);    //黑色
                bool canOverlay = this.CanOverlay;
                bool walkable = this.TypeData.Walkable;
                Color c = ((canOverlay) ? onColor : offColor);
                Vector3 offset = new Vector3(0, OffsetY, 0);

                System.Collections.Generic.List<GridData> gridDatas = new System.Collections.Generic.List<GridData>();

                bool hasPlacePoint = canOverlay && this.TypeData.PlacePoints != null && this.TypeData.PlacePoints.Count > 0;
                bool placeable = canOverlay;
                for (int z = 0; z < TypeData.Width; z++) {
                    for (int x = 0; x < TypeData.Length; x++) {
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
                        var gloc = GetGlobalCoordinate(x, z);
                        gridDatas.Add(new GridData() {
                            Data = this,
                            X = gloc.x,
                            Y = GlobalPosY,
                            Z = gloc.z,
                            Height = LocalHeight,
                            Color = c,
                            Walkable = walkable,
                            Placeable = placeable
                        });
                    }
                }
                map.Fill(gridDatas);

                foreach (System.Collections.Generic.KeyValuePair<long, SceneObject> kv in children) {
                    kv.Value.FillMap(map);
                }
                return true;
            } else return false;
        }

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

                foreach (System.Collections.Generic.KeyValuePair<long, SceneObject> kv in children) {
                    kv.Value.ClearMap(map);
                }
                return true;
            } else return false;
        }

        public override int GlobalPosY {        //直接是y值，node的机制是不能按块放的考虑下层的实际y轴位置
            get {
                // PosZ is the height up the wall in cells, so it also serves as the map base
                // level.
                return Data.PosZ;
            }
        }

        public override void DoMove(SceneObjectData _data) {
            TPSScene ts = (TPSScene)SceneManager.CurrentScene;
            // Clears with the old Data before replacing it. When FindWallObject returns null, Root
            // is not reparented.
            ts.ClearMap(this, true);
            Data = _data;
            Parent = ts.FindWallObject(Data.ParentID);
            if (Parent != null) { Root.SetParent(Parent.Root, true); }
            Root.localPosition = LocalPosition;
            ts.FillMap(this);
        }

        public override void StartTryMove() {
            base.StartTryMove();
            ((TPSScene)scene).ShowWallGrid();
            ((TPSScene)scene).GroundGrid.spaceAvailable = false;
        }

        public override void DragMoving() {
            base.DragMoving();

            thisSelectableWall = ((TPSScene)scene).GetSelectedWallObject();

            if (thisSelectableWall != null) {
                // The selection is sized Length by Height, the footprint on the wall plane.
                thisSelectableWall.Grid.SetSelectSize((int)TypeData.Length, (int)TypeData.Height);
                thisSelectableWall.Grid.AddLocationChild(Root.gameObject, new Vector3(0, 0, 0));
            }
        }
        public override void EndTryMove() {
            base.EndTryMove();
            ((TPSScene)scene).HideWallGrid();
            // A move is requested only when a wall was picked and its grid reports both space and
            // selection available. Otherwise the old position and the wall material are restored.
            if (thisSelectableWall != null && thisSelectableWall.Grid.spaceAvailable && thisSelectableWall.Grid.selectedAvailable) {
                RequestMoveObject();
            } else {
                PutBackOldPosition();
                //交换颜色
                ((PlayerDefineScene)scene).ChangeGroundBlockWallMaterial(this);
            }
        }

        protected override MoveSceneObjectRequest GetMoveSceneObjectRequest() {
            MoveSceneObjectRequest request = new MoveSceneObjectRequest();
            request.Id = ID;
            request.ParentID = thisSelectableWall.ID;
            request.PosX = thisSelectableWall.Grid.selectedCoordinate.x;
            // The wall grid's second axis is vertical, so it is stored in PosZ, matching
            // GlobalPosY. The direction is always 0.
            request.PosZ = thisSelectableWall.Grid.selectedCoordinate.y;
            request.Direction = 0;
            return request;
        }
    }
}
