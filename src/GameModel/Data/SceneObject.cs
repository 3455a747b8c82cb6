/*
 * Abstract base for an object placed on a grid scene. It wraps a SceneObjectData record and its
 * looked-up type data, builds a Unity transform for it, and loads its prefab asynchronously.
 * Parent and child links are kept on both sides by the Parent setter and the children dictionary,
 * and height, direction, offset and overlay values are computed recursively up that chain.
 * Placement tests and neighbour grid-box queries map local footprint cells to grid cells through
 * the abstract GetGlobalCoordinate. A drag runs StartTryMove, which snapshots state and clears the
 * map, and then ends through PutBackOldPosition or RequestMoveObject, with EndTryMove clearing the
 * drag flags.
 */
using System;
using System.Collections.Generic;
using GameModel.Control;
using GameModel.Json;
using GridMap;
using Proto.GameModel;
using UnityEngine;

namespace GameModel.Data
{
    /// <summary>
    /// Subclasses supply the footprint geometry (LocalPosition, EndZ, GlobalPosY, Depth,
    /// GetGlobalCoordinate), writing to and clearing the scene map, applying a move, and building
    /// the move request.
    /// </summary>
    public abstract class SceneObject : IDisposable
    {
        /// <summary>
        /// Cached BoxCollider on the prefab clone. It is only meaningful after SetRendererObject,
        /// because the getter dereferences RendererObject.
        /// </summary>
        BoxCollider collider;
        public BoxCollider Collider
        {
            get
            {
                // A missing component leaves the field null, so each later read queries the
                // component again.
                if (collider == null)
                {
                    collider = RendererObject.GetComponent<BoxCollider>();
                }
                return collider;
            }
        }

        /// <summary>
        /// Reads through Data, so an object built with null data cannot answer this.
        /// </summary>
        public long ID
        {
            get
            {
                return Data.Id;
            }
        }

        public virtual bool IsColiderObject()
        {
            return false;
        }



        public SceneObjectData Data { get; protected set; }

        public SceneObjectTypeData TypeData { get; protected set; }

        /// <summary>
        /// Starts at 1, not 0. Nothing in this class changes it apart from the public setter.
        /// </summary>
        private int carpetIndex = 1;

        private SceneObject _parent;

        /// <summary>
        /// The owning scene supplies the map, the roots and the bounds. Several grid queries cast
        /// it to TPSScene and need that concrete type.
        /// </summary>
        protected SceneBase scene;

        #region RollBack
        /// <summary>
        /// Rollback snapshot. StartTryMove writes these fields and PutBackOldPosition reads them,
        /// so they hold zeros or defaults until a drag has started.
        /// </summary>
        protected int selectedOldPosX;

        protected int selectedOldPosZ;

        protected byte selectedOldDirection;

        protected byte selectedOldGlobalDirection;

        protected Vector3 selectedOldPosition;

        protected Vector3 selectedOldEulerAngles;

        protected SceneObject selectedOldParent;
        #endregion
        public virtual Transform Root { get; set; }

        public GameObject RendererObject { get; set; }

        public virtual string Description
        {
            get
            {
                return "";
            }
        }
        public virtual bool IsCarpet
        {
            get { return false; }
        }

        /// <summary>
        /// The setter keeps both sides in step: it leaves the old parent's children and joins the
        /// new one's under Data.Id. Dictionary.Add throws if that id is already a key in the new
        /// parent, and Data.ParentID is not touched here.
        /// </summary>
        public SceneObject Parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null)
                {
                    _parent.children.Remove(Data.Id);
                }

                _parent = value;

                if (_parent != null)
                {
                    _parent.children.Add(Data.Id, this);
                }
            }
        }

        public ColiderData ColiderDataParent { get; set; }

        /// <summary>
        /// True while some ancestor chain still leaves stacking room, as computed by
        /// LeftOverlayHeight starting at depth 0.
        /// </summary>
        public bool CanOverlay
        {
            get
            {
                return LeftOverlayHeight(0) > 0;
            }
        }

        /// <summary>
        /// Each level subtracts its distance from the starting object from its own OverlayHeight
        /// and stops at the first level with no room left or with no parent. Example: this
        /// OverlayHeight 2, root parent OverlayHeight 1. This gives 2-0=2 and recurses, the parent
        /// gives 1-1=0 and returns 0, so CanOverlay is false.
        /// </summary>
        protected int LeftOverlayHeight(int depth)
        {
            int restHeight = TypeData.OverlayHeight - depth;
            if (Parent == null || restHeight <= 0)
            {
                return restHeight;
            }
            else
            {
                return Parent.LeftOverlayHeight(depth + 1);
            }
        }

        /// <summary>
        /// Sums TypeData.OffsetY over this object and every ancestor. Example: parent 0.5 plus
        /// child 0.25 gives 0.75.
        /// </summary>
        public float OffsetY
        {
            get
            {
                if (Parent == null)
                {
                    return TypeData.OffsetY;
                }
                else
                {
                    return Parent.OffsetY + TypeData.OffsetY;
                }
            }
        }

        public int CarpetIndex
        {
            get
            {
                return carpetIndex;
            }
            set
            {
                carpetIndex = value;
            }
        }

        public float CarpetHeight { get; set; }

        /// <summary>
        /// Direction is taken as quarter turns about Y: 1 gives 90°, 3 gives 270°.
        /// </summary>
        public Quaternion LocalRotation
        {
            get
            {
                return Quaternion.Euler(new UnityEngine.Vector3(0, LocalDirection * 90, 0));
            }
        }

        /// <summary>
        /// Keyed by each child's Data.Id. Only the Parent setter, Dispose and subclasses change it.
        /// </summary>
        protected Dictionary<long, SceneObject> children = new Dictionary<long, SceneObject>();

        public Dictionary<long, SceneObject> Children
        {
            get
            {
                return children;
            }
        }

        /**
         * 给定对象是否是当前对象本身或其子物体
         * 
         * */
        public bool IsChildOrMe(SceneObject so)
        {
            // Matches by ID, not by reference, then searches the subtree depth first.
            if (so.ID == this.ID)
            {
                return true;
            }

            foreach (var i in children)
            {
                bool ischildorme = i.Value.IsChildOrMe(so);
                if (ischildorme)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Walks this object's ancestors, itself included, and for each one walks so's ancestors,
        /// returning true on the first shared ID. Each walk stops after comparing parentRoot, so
        /// parentRoot must be non-null. Example: this and so are both children of R with parentRoot
        /// R. The pass with a=this fails, then a=R meets b=R and returns true.
        /// </summary>
        public bool IsBrotherOrMe(SceneObject so, SceneObject parentRoot)
        {
            for (SceneObject a = this; a != null; a = a.Parent)
            {
                for (SceneObject b = so; b != null; b = b.Parent)
                {
                    if (a.ID == b.ID) return true;
                    if (b.ID == parentRoot.ID) break;
                }
                if (a.ID == parentRoot.ID) break;
            }
            return false;
        }


        /// <summary>
        /// Only siblings (same ParentID) can intersect. The X and Z spans are half-open, so
        /// touching edges do not count. Example: 2..4 against 4..6 fails because EndX 4 &lt;= 4.
        /// EndX uses the unrotated Length, while EndZ comes from the subclass.
        /// </summary>
        public bool IsIntersection(SceneObject target)
        {
            if (this.Data.ParentID != target.Data.ParentID) return false;
            if (StartX >= target.EndX || EndX <= target.StartX) return false;
            if (StartZ >= target.EndZ || EndZ <= target.StartZ) return false;
            return true;
        }

        /// <summary>
        /// Requires target to be this object's direct parent. Each local axis must lie within ±0.4
        /// of the size difference. Example: target GlobalLength 4 and own 2 accept x in [-0.8,
        /// 0.8]. If this object is larger than target, the lower bound exceeds the upper one and
        /// the result is always false.
        /// </summary>
        public bool IsEmbody(SceneObject target)
        {
            if (this.Data.ParentID != target.Data.Id) return false;
            if (LocalPosition.x < ((GlobalLength - target.GlobalLength) * 0.4)) return false;
            if (LocalPosition.x > ((target.GlobalLength - GlobalLength) * 0.4)) return false;
            if (LocalPosition.z < ((GlobalWidth - target.GlobalWidth) * 0.4)) return false;
            if (LocalPosition.z > ((target.GlobalWidth - GlobalWidth) * 0.4)) return false;
            return true;
        }

        public int StartX
        {
            get
            {
                return Data.PosX;
            }
        }

        /// <summary>
        /// End is exclusive: PosX 3 with Length 2 covers cells 3 and 4.
        /// </summary>
        public int EndX
        {
            get
            {
                return Data.PosX + TypeData.Length;
            }
        }

        public int StartZ
        {
            get
            {
                return Data.PosZ;
            }
        }

        public abstract Vector3 LocalPosition { get; }

        public abstract int EndZ { get; }

        /// <summary>
        /// Maps a local footprint cell to a grid cell. Callers also pass -1, Length or Width to
        /// reach the cells just outside the footprint.
        /// </summary>
        public abstract IntVector3 GetGlobalCoordinate(int x, int z);

        /// <summary>
        /// TypeData is looked up only for non-null data. With null data both stay null, and most
        /// members would then throw.
        /// </summary>
        public SceneObject(SceneBase _scene, SceneObjectData sod)
        {
            scene = _scene;
            Data = sod;
            if (sod != null) TypeData = DataManager.FindSceneObjectType(sod.Type);
        }

        /// <summary>
        /// Needs Parent.Root to exist already when a parent is set. LoadOver meets this by loading
        /// children only after the parent's Root and prefab exist.
        /// </summary>
        public void Load()
        {
            Root = new GameObject("so-" + Data.Id).transform;
            if (Parent == null)
            {
                Root.transform.SetParent(scene.ObjectRoot, false);
            }
            else
            {
                Root.transform.SetParent(Parent.Root.transform, false);
            }
            // A saved Transform overrides the placement derived from the grid direction and
            // LocalPosition.
            if (Data.Transform == null)
            {
                Root.transform.localRotation = LocalRotation;
                Root.transform.localPosition = LocalPosition;
            }
            else
            {
                Root.transform.localRotation = ProtoHelp.FromProtoData(Data.Transform.Rotation);
                Root.transform.localPosition = ProtoHelp.FromProtoData(Data.Transform.Position);
            }

            ResourceLoader resLoader = ResourceLoader.Instance;
            resLoader.LoadCloneAsyn(TypeData.PrefabBundle, TypeData.Prefab,
                (GameObject go) =>
                {
                    // By the time the async clone arrives the scene root may be gone. In that case
                    // the clone is destroyed and LoadOver is not run.
                    if (scene.Root == null)
                    {
                        GameObject.Destroy(go);
                    }
                    else
                    {
                        LoadOver(go);
                        scene.OnLoadObjectOver(this);
                    }
                });
        }

        /// <summary>
        /// The renderer must be set first, because ChangeStatus finds the Animator through
        /// RendererObject. A normalizedTime of 1 starts the saved animation at its end.
        /// </summary>
        protected virtual void LoadOver(GameObject go)
        {
            SetRendererObject(go);
            foreach (var i in children)
            {
                i.Value.Load();
            }

            ChangeStatus(Data.StatusData, 1);

            InitializeFunctions();
        }

        /// <summary>
        /// Any previous clone is destroyed. A DataWrap holding the ID and this object is attached
        /// to the new one. The clone is then parented under Root without keeping world position.
        /// </summary>
        public void SetRendererObject(GameObject go)
        {
            if (RendererObject != null)
            {
                GameObject.Destroy(RendererObject);
            }
            DataWrap dw = go.AddComponent<DataWrap>();
            dw.ID = Data.Id;
            dw.Data = this;
            RendererObject = go;
            RendererObject.transform.SetParent(Root, false);
            RendererObject.transform.Reset();
        }


        /// <summary>
        /// Size along the grid X axis after the full chain of rotations. Odd global directions swap
        /// length and width. Example: Length 3, Width 1 gives 1 at direction 1 and 3 at direction
        /// 2. Square types skip the check.
        /// </summary>
        public byte GlobalLength
        {
            get
            {
                if (TypeData.Length == TypeData.Width)
                {
                    return TypeData.Length;
                }
                else
                {
                    if (GlobalDirection % 2 == 0)
                    {
                        return TypeData.Length;
                    }
                    else
                    {
                        return TypeData.Width;
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart of GlobalLength along Z. Length 3, Width 1 at direction 1 gives 3.
        /// </summary>
        public byte GlobalWidth
        {
            get
            {
                if (TypeData.Length == TypeData.Width)
                {
                    return TypeData.Length;
                }
                else
                {
                    if (GlobalDirection % 2 == 0)
                    {
                        return TypeData.Width;
                    }
                    else
                    {
                        return TypeData.Length;
                    }
                }
            }
        }

        /// <summary>
        /// Like GlobalLength, but it uses only this object's own direction relative to its parent.
        /// </summary>
        public byte LocalLength
        {
            get
            {
                if (TypeData.Length == TypeData.Width)
                {
                    return TypeData.Length;
                }
                else
                {
                    if (LocalDirection % 2 == 0)
                    {
                        return TypeData.Length;
                    }
                    else
                    {
                        return TypeData.Width;
                    }
                }
            }
        }

        /// <summary>
        /// Same swap for any given direction. In C#, -1 % 2 is -1, so odd negative directions also
        /// count as odd.
        /// </summary>
        public byte GetLocalLength(int dir)
        {
            if (TypeData.Length == TypeData.Width)
            {
                return TypeData.Length;
            }
            else
            {
                if (dir % 2 == 0)
                {
                    return TypeData.Length;
                }
                else
                {
                    return TypeData.Width;
                }
            }
        }

        public byte LocalWidth
        {
            get
            {
                if (TypeData.Length == TypeData.Width)
                {
                    return TypeData.Width;
                }
                else
                {
                    if (LocalDirection % 2 == 0)
                    {
                        return TypeData.Width;
                    }
                    else
                    {
                        return TypeData.Length;
                    }
                }
            }
        }

        public byte GetLocalWidth(int dir)
        {
            if (TypeData.Length == TypeData.Width)
            {
                return TypeData.Width;
            }
            else
            {
                if (dir % 2 == 0)
                {
                    return TypeData.Width;
                }
                else
                {
                    return TypeData.Length;
                }
            }
        }

        /// <summary>
        /// Brute-force search of every footprint cell, comparing only x and z. A miss returns
        /// IntVector3.Zero, which cannot be told apart from a hit on local cell (0,0).
        /// </summary>
        public IntVector3 GlobalCoordinateToLocalCoordinate(IntVector3 gc)
        {
            for (int z = 0; z < TypeData.Width; z++)
            {
                for (int x = 0; x < TypeData.Length; x++)
                {
                    IntVector3 p = GetGlobalCoordinate(x, z);
                    if (p.x == gc.x && p.z == gc.z)
                    {
                        return new IntVector3(x, 0, z);
                    }
                }
            }
            return IntVector3.Zero;
        }

        /// <summary>
        /// A child sits on its parent's height, which is Parent.TypeData.Height and not a sum up
        /// the chain. Top-level objects give 0.
        /// </summary>
        public int LocalPosY
        {
            get
            {
                if (Parent == null)
                {
                    return 0;
                }
                else
                {
                    return Parent.TypeData.Height;
                }
            }
        }

        /// <summary>
        /// Height of this object's top above the ground. A top-level object resting on a collider
        /// starts at the collider's saved start plus its saved height. Example: a root of Height 2
        /// with a child of Height 1 gives 3 for the child.
        /// </summary>
        public int GlobalHeight
        {
            get
            {
                if (Parent == null)
                {
                    if (ColiderDataParent == null) return TypeData.Height;
                    else return ColiderDataParent.SaveHeight + ColiderDataParent.SaveStartPositionY + TypeData.Height;
                }
                else
                {
                    return Parent.GlobalHeight + TypeData.Height;
                }
            }
        }

        public int LocalHeight
        {
            get
            {
                return TypeData.Height;
            }
        }

        /// <summary>
        /// Adds local directions up the chain modulo 4. Example: parent 3 and child 2 give (3+2)%4
        /// = 1.
        /// </summary>
        public int GlobalDirection
        {
            get
            {
                if (Parent == null)
                {
                    return LocalDirection;
                }
                else
                {
                    return (Parent.GlobalDirection + LocalDirection) % 4;
                }
            }
        }

        public int LocalDirection
        {
            get { return Data.Direction; }
        }

        /// <summary>
        /// Set for this object and its direct children only during a drag (StartTryMove), and
        /// cleared by EndTryMove. Grandchildren are not touched.
        /// </summary>
        public bool ignoreOnGrid = false;

        public abstract int GlobalPosY { get; }

        public abstract int Depth { get; }

        /// <summary>
        /// Interaction points keyed by wrap.index. It stays empty until the InteractionWraps getter
        /// has scanned the renderer.
        /// </summary>
        private Dictionary<int, InteractionWrap> _interactionWraps = new Dictionary<int, InteractionWrap>();

        private bool checkedWrap = false;
        public Dictionary<int, InteractionWrap> InteractionWraps
        {
            get
            {
                // The scan runs once and only after RendererObject exists. Reads made earlier
                // return the empty map and leave checkedWrap false, so a later read scans again.
                // If two wraps share an index, the one found later wins.
                if (!checkedWrap && RendererObject != null)
                {
                    InteractionWrap[] wraps = RendererObject.GetComponentsInChildren<InteractionWrap>();
                    checkedWrap = true;
                    if (wraps != null && wraps.Length > 0)
                    {
                        foreach (var wrap in wraps)
                        {
                            _interactionWraps[wrap.index] = wrap;
                        }
                    }
                }
                return _interactionWraps;
            }
        }

        public bool IsInteractioning
        {
            get
            {
                // Reads the backing field, not the property, so it gives false until
                // InteractionWraps has been read at least once.
                if (_interactionWraps == null || _interactionWraps.Count <= 0)
                {
                    return false;
                }
                foreach (var item in _interactionWraps)
                {
                    if (item.Value.userID != 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Only free points (userID 0) or points already held by this actor qualify, and the
        /// closest one to point wins. The result is null when none qualify.
        /// </summary>
        public InteractionWrap GetNearestInteractionWrap(ActorBase actor, Vector3 point)
        {
            InteractionWrap result = null;
            float minDistance = 10000000;
            foreach (KeyValuePair<int, InteractionWrap> item in InteractionWraps)
            {
                if ((item.Value.userID == 0) || (item.Value.userID == actor.ID))
                {
                    float distance = Vector3.Distance(item.Value.transform.position, point);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        result = item.Value;
                    }

                }
            }
            return result;
        }

        /// <summary>
        /// An unknown index or a null actor changes nothing.
        /// </summary>
        public void SetInteractionWrapUser(int index, ActorBase actor)
        {
            if (InteractionWraps.ContainsKey(index))
            {
                InteractionWrap wrap = InteractionWraps[index];
                if (actor != null)
                {
                    wrap.userID = actor.ID;
                    wrap.currentUser = actor.Transform;
                }
            }
        }

        /// <summary>
        /// Returns true only when this release left every point free and the Animator has a Default
        /// state on layer 0 that was played. Releasing an already free point returns false.
        /// </summary>
        public bool ClearInteractionWrapUser(int index)
        {
            bool changedStatus = false;
            if (InteractionWraps.ContainsKey(index))
            {
                InteractionWrap wrap = InteractionWraps[index];
                if (wrap.userID != 0 || wrap.currentUser != null)
                {
                    wrap.userID = 0;
                    wrap.currentUser = null;
                    bool clearAnimation = true;
                    foreach (KeyValuePair<int, InteractionWrap> item in InteractionWraps)
                    {
                        if (item.Value.userID > 0)
                        {
                            clearAnimation = false;
                        }
                    }
                    if (clearAnimation && Animator != null && Animator.HasState(0, Animator.StringToHash("Default")))
                    {
                        Animator.Play("Default");
                        changedStatus = true;
                    }
                }
            }
            return changedStatus;
        }

        /// <summary>
        /// Scans the row just past the footprint on the local z = Width side, one layer below
        /// GlobalPosY. It keeps walkable boxes and sorts them by distance from p to each box's grid
        /// position.
        /// </summary>
        public List<GridBox> GetFrontGridBoxes(Vector3 p)
        {

            TPSScene CurrentScene = scene as TPSScene;
            List<GridBox> samePosGridBox = new List<GridBox>();
            for (int x = 0; x < TypeData.Length; x++)
            {
                IntVector3 gbc = GetGlobalCoordinate(x, TypeData.Width);
                GridBox a = CurrentScene.GetWalkableGridBox(gbc.x, GlobalPosY - 1, gbc.z);
                if (a != null)
                {
                    samePosGridBox.Add(a);
                }
            }
            samePosGridBox.Sort((a, b) =>
            {
                float r1 = Vector3.Distance(p, CurrentScene.GroundGrid.GetPosition(new IntVector3(a.x, a.y, a.z)));
                float r2 = Vector3.Distance(p, CurrentScene.GroundGrid.GetPosition(new IntVector3(b.x, b.y, b.z)));
                return r1.CompareTo(r2);
            });
            return samePosGridBox;
        }

        /// <summary>
        /// Collects the walkable boxes on the four edges just outside the footprint: z = Width, z =
        /// -1, x = Length, x = -1. Diagonal corner cells are not included. The result is ordered by
        /// GroundGrid.SortGridBoxList.
        /// </summary>
        public List<GridBox> GetAroundGridBoxes(Vector3 p)
        {
            TPSScene CurrentScene = scene as TPSScene;
            List<GridBox> samePosGridBox = new List<GridBox>();
            for (int x = 0; x < TypeData.Length; x++)
            {
                IntVector3 gbc = GetGlobalCoordinate(x, TypeData.Width);
                GridBox a = CurrentScene.GetWalkableGridBox(gbc.x, GlobalPosY - 1, gbc.z);
                if (a != null)
                {
                    samePosGridBox.Add(a);
                }
            }
            for (int x = 0; x < TypeData.Length; x++)
            {
                IntVector3 gbc = GetGlobalCoordinate(x, -1);
                GridBox a = CurrentScene.GetWalkableGridBox(gbc.x, GlobalPosY - 1, gbc.z);
                if (a != null)
                {
                    samePosGridBox.Add(a);
                }
            }

            for (int z = 0; z < TypeData.Width; z++)
            {
                IntVector3 gbc = GetGlobalCoordinate(TypeData.Length, z);
                GridBox a = CurrentScene.GetWalkableGridBox(gbc.x, GlobalPosY - 1, gbc.z);
                if (a != null)
                {
                    samePosGridBox.Add(a);
                }
            }

            for (int z = 0; z < TypeData.Width; z++)
            {
                IntVector3 gbc = GetGlobalCoordinate(-1, z);
                GridBox a = CurrentScene.GetWalkableGridBox(gbc.x, GlobalPosY - 1, gbc.z);
                if (a != null)
                {
                    samePosGridBox.Add(a);
                }
            }
            CurrentScene.GroundGrid.SortGridBoxList(p, samePosGridBox);
            return samePosGridBox;
        }

        /// <summary>
        /// A walkable object is searched over its own footprint on its top layer (GlobalHeight -
        /// 1), comparing TopPosition. Any other object falls back to the nearest box around it. The
        /// result is null when nothing walkable is found.
        /// </summary>
        public GridBox GetNearestWalkableGridBox(Vector3 p)
        {
            GridBox target = null;
            if (TypeData.Walkable)
            {

                float dis = 10000000;
                TPSScene CurrentScene = scene as TPSScene;
                for (int x = 0; x < TypeData.Length; x++)
                {
                    for (int z = 0; z < TypeData.Width; z++)
                    {
                        IntVector3 gbc = GetGlobalCoordinate(x, z);
                        GridBox a = CurrentScene.GetWalkableGridBox(gbc.x, GlobalHeight - 1, gbc.z);
                        if (a != null)
                        {
                            float distance = Vector3.Distance(a.TopPosition, p);
                            if (distance < dis)
                            {
                                dis = distance;
                                target = a;
                            }
                        }
                    }
                }
            }
            else
            {
                List<GridBox> gbs = GetAroundGridBoxes(p);
                if (gbs.Count > 0)
                {
                    target = gbs[0];
                }
            }
            return target;
        }

        /// <summary>
        /// Unlike GetAroundGridBoxes, this covers the footprint cells themselves, one layer below
        /// GlobalPosY, sorted nearest first from p.
        /// </summary>
        public List<GridBox> GetAroundNearestGridBoxes(Vector3 p)
        {
            TPSScene CurrentScene = scene as TPSScene;
            List<GridBox> gridBoxes = new List<GridBox>();
            IntVector3 gbc = GetGlobalCoordinate(0, 0);
            for (int x = 0; x < TypeData.Length; x++)
            {
                for (int z = 0; z < TypeData.Width; z++)
                {
                    gbc = GetGlobalCoordinate(x, z);
                    GridBox a = CurrentScene.GetWalkableGridBox(gbc.x, GlobalPosY - 1, gbc.z);
                    if (a != null)
                    {
                        gridBoxes.Add(a);
                    }
                }
            }
            gridBoxes.Sort((a, b) =>
            {
                float r1 = Vector3.Distance(p, CurrentScene.GroundGrid.GetPosition(new IntVector3(a.x, a.y, a.z)));
                float r2 = Vector3.Distance(p, CurrentScene.GroundGrid.GetPosition(new IntVector3(b.x, b.y, b.z)));
                return r1.CompareTo(r2);
            });
            return gridBoxes;
        }

        /// <summary>
        /// An object with children is never on top. Otherwise every footprint cell is checked in
        /// the layer just above its top (GlobalPosY + LocalHeight), and any box found there means
        /// something rests on it.
        /// </summary>
        public bool IsOnTop()
        {
            if (children.Count > 0)
            {
                return false;
            }
            else
            {
                for (int z = 0; z < TypeData.Width; z++)
                {
                    for (int x = 0; x < TypeData.Length; x++)
                    {
                        IntVector3 gbc = GetGlobalCoordinate(x, z);
                        GridCell gc = scene.Map.GetCell(gbc.x, gbc.z);
                        if (gc != null)
                        {
                            GridBox gb = gc.GetBox(GlobalPosY + this.LocalHeight, true);
                            if (gb != null)
                            {
                                return false;
                            }
                        }
                    }
                }
                return true;
            }
        }


        /// <summary>
        /// Actors are told only for interaction points that were scanned and hold a current user.
        /// The object leaves its parent's children, but _parent keeps its value. Destroying Root
        /// also destroys the Unity objects under it.
        /// </summary>
        public void Dispose()
        {
            if (_interactionWraps != null)
            {
                foreach (var item in _interactionWraps)
                {
                    if (item.Value.currentUser != null)
                    {
                        ActorBase currentUser = SceneManager.CurrentScene.FindInAllActor(item.Value.userID);
                        if (currentUser != null)
                        {
                            currentUser.OnInteractionObjectRemove();
                        }
                    }
                }
            }
            if (this.Parent != null)
            {
                this.Parent.children.Remove(this.Data.Id);
            }
            if (Root != null)
            {
                GameObject.Destroy(Root.gameObject);
            }
        }

        /// <summary>
        /// root defaults to this, so the recursive child checks all treat the same top object as
        /// the shared ancestor limit.
        /// </summary>
        public bool CanPlace(PathGridMesh map, SceneObject root = null)
        {
            if (root == null)
            {
                root = this;
            }


            // Placement is rejected outright when the top object at the ground grid's selected
            // coordinate is of the Wall place target.
            SceneObject infront = (SceneManager.CurrentScene as TPSScene).GetTopSceneObject((SceneManager.CurrentScene as TPSScene).GroundGrid.selectedCoordinate);
            if (infront != null)
            {
                if (infront.TypeData.PlaceTarget == PlaceTarget.Wall)
                {
                    return false;
                }
            }

            for (int z = 0; z < TypeData.Width; z++)
            {
                for (int x = 0; x < TypeData.Length; x++)
                {
                    IntVector3 gbc = GetGlobalCoordinate(x, z);
                    // Every footprint cell must fall in [0, Length) × [0, Width) of the scene
                    // type. Example: with scene Length 10, x = 10 is outside. Cells the map has no
                    // entry for pass.
                    if (gbc.x < 0 || gbc.z < 0 || gbc.x >= scene.TypeData.Length || gbc.z >= scene.TypeData.Width)
                    {
                        return false;
                    }
                    GridCell gc = map.GetCell(gbc.x, gbc.z);
                    if (gc != null)
                    {
                        if (!CanPlace(gc, root))
                        {
                            return false;
                        }
                    }
                }
            }
            foreach (var item in children)
            {
                if (!item.Value.CanPlace(map, root))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// An empty cell passes. Otherwise each layer from GlobalPosY to GlobalPosY + LocalHeight -
        /// 1 is tested (e.g. 2, 3, 4 for GlobalPosY 2 and height 3). An occupant is tolerated only
        /// if it is this object, one of its descendants, or shares an ancestor with this object no
        /// higher than root.
        /// </summary>
        bool CanPlace(GridCell cell, SceneObject root)
        {
            if (cell.DataCount <= 0)
            {
                return true;
            }
            for (int gdi = GlobalPosY; gdi < GlobalPosY + LocalHeight; ++gdi)
            {
                GridBox gbox = cell.GetBox(gdi, true);
                SceneObject so = null;
                if (gbox != null)
                {
                    so = gbox.Data as SceneObject;
                }
                if (so != null && !IsChildOrMe(so) && !IsBrotherOrMe(so, root))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The map is cleared before Data is replaced so that the old footprint is removed, then it
        /// is refilled with the new one. Position is refreshed only on Windows editor or player
        /// when the debug flag is off, while rotation is always refreshed.
        /// </summary>
        public void DoRatate(SceneObjectData _data)
        {
            TPSScene CurrentScene = SceneManager.CurrentScene as TPSScene;
            CurrentScene.ClearMap(this);
            Data = _data;

            if ((Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) && !PanelManager.PlacePanelDebugFlag)
            {
                Root.localPosition = LocalPosition;
            }
            Root.localRotation = LocalRotation;
            CurrentScene.FillMap(this);
        }

        /// <summary>
        /// Saves position, direction, rotation and parent for PutBackOldPosition, then takes the
        /// object off the scene map.
        /// </summary>
        public virtual void StartTryMove()
        {
            this.selectedOldPosition = LocalPosition;
            this.selectedOldPosX = Data.PosX;
            this.selectedOldPosZ = Data.PosZ;
            this.selectedOldDirection = Data.Direction;
            this.selectedOldEulerAngles = Root.localEulerAngles;
            this.selectedOldGlobalDirection = (byte)this.GlobalDirection;
            this.selectedOldParent = this.Parent;
            ignoreOnGrid = true;
            foreach (SceneObject child in Children.Values)
            {
                child.ignoreOnGrid = true;
            }

            scene.ClearMap(this, true);
        }

        public virtual void DragMoving()
        {

        }

        /// <summary>
        /// Only clears the drag flags and hides the ground grid. It does not restore the map entry,
        /// which PutBackOldPosition does through FillMap.
        /// </summary>
        public virtual void EndTryMove()
        {
            ignoreOnGrid = false;
            foreach (SceneObject child in Children.Values)
            {
                child.ignoreOnGrid = false;
            }
            (scene as TPSScene).HideGroundGrid();
        }

        /// <summary>
        /// Root first goes under the scene root, then under the old parent if there was one, both
        /// keeping world position. After that, local position and angles are restored, because
        /// reparenting with true rewrites the local values. Assigning Parent also re-registers this
        /// object in the old parent's children.
        /// </summary>
        public void PutBackOldPosition()
        {
            Data.PosX = selectedOldPosX;
            Data.PosZ = selectedOldPosZ;
            Data.Direction = selectedOldDirection;
            Root.SetParent(scene.Root, true);
            if (this.selectedOldParent != null)
            {
                this.Parent = this.selectedOldParent;
                Root.SetParent(selectedOldParent.Root, true);
            }
            Root.localPosition = selectedOldPosition;
            Root.localEulerAngles = selectedOldEulerAngles;
            scene.FillMap(this);
        }

        /// <summary>
        /// In VR mode the move is applied locally by copying the request into a fresh
        /// SceneObjectData. Otherwise only the request is sent, and this object is left unchanged
        /// here.
        /// </summary>
        public void RequestMoveObject()
        {
            MoveSceneObjectRequest request = GetMoveSceneObjectRequest();
            if (GameApplication.Instance.VRModel)
            {
                SceneObjectData sod = new SceneObjectData();
                sod.Id = request.Id;
                sod.ParentID = request.ParentID;
                sod.PosX = request.PosX;
                sod.PosZ = request.PosZ;
                sod.ParentGroup = request.ParentGroup;
                sod.Direction = request.Direction;
                SceneManager.CurrentScene.MoveSceneObject(sod);
            }
            else
            {
                CommandHandle.Send(ServiceMethod.MoveSceneObject, request);
            }
        }

        protected abstract MoveSceneObjectRequest GetMoveSceneObjectRequest();

        public abstract bool FillMap(ISceneMap map);

        public abstract bool ClearMap(ISceneMap map);

        public abstract void DoMove(SceneObjectData _data);

        static Shader _shaderRim;

        /// <summary>
        /// Looked up by name once and cached in a static field shared by all instances. A failed
        /// lookup stays null and is retried on the next read.
        /// </summary>
        public static Shader ShaderRim
        {
            get
            {
                if (_shaderRim == null)
                {
                    _shaderRim = Shader.Find("Unlit/ShaderRim");
                }
                return _shaderRim;
            }
        }

        public static Shader ShaderRimTransparent
        {
            get
            {
                if (_shaderRimTransparent == null)
                {
                    _shaderRimTransparent = Shader.Find("Unlit/ShaderRimTransparent");
                }
                return _shaderRimTransparent;
            }
        }

        public static Shader ShaderJellyTransparent
        {
            get
            {
                if (_shaderJellyTransparent == null)
                {
                    _shaderJellyTransparent = Shader.Find("Unlit/ShaderJellyTransparent");
                }
                return _shaderJellyTransparent;
            }
        }

        public static Shader ShaderJelly
        {
            get
            {
                if (_shaderJelly == null)
                {
                    _shaderJelly = Shader.Find("Unlit/ShaderJelly");
                }
                return _shaderJelly;
            }
        }



        static Shader _shaderRimTransparent;

        static Shader _shaderJellyTransparent;

        static Shader _shaderJelly;

        /// <summary>
        /// Built on first read from the current RendererObject. After that it is not rebuilt, even
        /// if the renderer is replaced.
        /// </summary>
        List<ShaderEffect> _shaderEffects;

        public List<ShaderEffect> ShaderEffects
        {
            get
            {
                if (_shaderEffects == null)
                {
                    _shaderEffects = new List<ShaderEffect>();
                    GetMeshRenderer(RendererObject, _shaderEffects);
                }
                return _shaderEffects;
            }
        }

        /// <summary>
        /// Walks the renderer hierarchy and records every material with the shader it had, so the
        /// shader can be put back. An object on the effect, water or water-bottom layer is skipped
        /// together with its whole subtree.
        /// </summary>
        void GetMeshRenderer(GameObject go, List<ShaderEffect> list)
        {
            if (!IsIgnoreShaderEffect(go.layer))
            {
                Renderer mr = go.GetComponent<Renderer>();
                if (mr != null)
                {
                    foreach (Material m in mr.materials)
                    {
                        _shaderEffects.Add(new ShaderEffect() { material = m, defalutShader = m.shader });
                    }
                }
                for (int i = 0; i < go.transform.childCount; i++)
                {
                    GameObject child = go.transform.GetChild(i).gameObject;
                    if (!IsIgnoreShaderEffect(child.layer))
                    {
                        GetMeshRenderer(child, list);
                    }
                }
            }
        }

        private bool IsIgnoreShaderEffect(int layer)
        {
            return layer == SceneManager.EffectLayer || layer == SceneManager.WaterLayer || layer == SceneManager.WaterBottomLayer;
        }

        /// <summary>
        /// Fetched lazily from RendererObject, so it needs a loaded renderer. A missing Animator is
        /// queried again on each read.
        /// </summary>
        Animator _animator;

        Animator Animator
        {
            get
            {
                if (_animator == null)
                {
                    _animator = RendererObject.GetComponent<Animator>();
                }
                return _animator;
            }
        }

        /// <summary>
        /// The status is stored even when there is no Animator. The animation plays only if layer 0
        /// has a state with that name. normalizedTime 0 starts the clip and 1 jumps to its end.
        /// </summary>
        public void ChangeStatus(SceneObjectStatusData statusData, float normalizedTime = 0)
        {
            Data.StatusData = statusData;
            if (Animator != null && statusData != null)
            {
                if (statusData != null && !string.IsNullOrEmpty(statusData.Animation))
                {
                    if (Animator.HasState(0, Animator.StringToHash(statusData.Animation)))
                    {
                        Animator.Play(statusData.Animation, 0, normalizedTime);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the stored animation and sends it to the server without playing it locally. An
        /// empty status is created first when none exists.
        /// </summary>
        public void RequetChangeStatusAnimation(string animation)
        {
            if (Data.StatusData == null)
            {
                Data.StatusData = new SceneObjectStatusData();
            }
            Data.StatusData.Animation = animation;
            //由服务器保存 下次进入就可看到
            IDSceneObjectStatusData request = new IDSceneObjectStatusData();
            request.Id = ID;
            request.StatusData = Data.StatusData;
            CommandHandle.Send(ServiceMethod.ChangeSceneObjectStatus, request);
        }

        /// <summary>
        /// Null until InitializeFunctions finds at least one record string. It holds only the
        /// records whose class name was recognised.
        /// </summary>
        protected List<FunctionRecord> functionRecords;

        /// <summary>
        /// Each call that finds records starts a new list. DeserializeFunctionRecords adds every
        /// recognised record to it.
        /// </summary>
        public void InitializeFunctions()
        {
            if (Data.FunctionRecords != null && Data.FunctionRecords.Count > 0)
            {
                functionRecords = new List<FunctionRecord>();
                foreach (string fja in Data.FunctionRecords)
                {
                    FunctionRecord func = DeserializeFunctionRecords(fja);
                }
            }
        }

        /// <summary>
        /// Dispatches on the JSON ClassName to one of three record types. Owner is set before
        /// DeserializeObject and Initialize run. An unknown name is logged, and null is returned
        /// without adding anything. functionRecords must already exist.
        /// </summary>
        FunctionRecord DeserializeFunctionRecords(string s)
        {
            System.Json.JsonObject jsonObject = JsonSerializer.Deserialize(s) as System.Json.JsonObject;
            string classname = (string)(((System.Json.JsonPrimitive)jsonObject["ClassName"]).Value);

            FunctionRecord record = null;
            if (classname == "VariableAppearanceRecord")
            {
                record = new VariableAppearanceRecord();
            }
            else if (classname == "PickUpRecord")
            {
                record = new PickUpRecord();
            }
            else if (classname == "GrowthAwardRecord")
            {
                record = new GrowthAwardRecord();
            }
            if (record != null)
            {
                record.Owner = this;
                record.DeserializeObject(jsonObject);
                record.Initialize();
                functionRecords.Add(record);
            }
            else
            {
                Logger.Error.Write("FunctionRecords " + TypeData.Name + " " + classname + " 未解析");
            }
            return record;
        }

        /// <summary>
        /// Walks the incoming records in order and resets the next existing record whenever the
        /// class names match. Unmatched incoming entries are skipped. Example: existing [PickUp,
        /// GrowthAward] with incoming [VariableAppearance, PickUp, GrowthAward]. Entry 0 is
        /// skipped, entry 1 resets record 0, and entry 2 resets record 1.
        /// </summary>
        public void ResetSceneObjectFunction(SceneObjectData sod)
        {
            if (functionRecords != null)
            {
                int r = 0;
                for (int i = 0; r < functionRecords.Count && i < sod.FunctionRecords.Count; ++i)
                {
                    System.Json.JsonObject jsonObject = JsonSerializer.Deserialize(sod.FunctionRecords[i]) as System.Json.JsonObject;
                    string classname = (string)(((System.Json.JsonPrimitive)jsonObject["ClassName"]).Value);
                    if (classname == functionRecords[r].GetType().Name)
                    {
                        functionRecords[r].Reset(jsonObject);
                        ++r;
                    }
                }
            }
        }
    }
    /// <summary>
    /// One material together with the shader it had when it was collected, plus an integer status
    /// that starts at 0.
    /// </summary>
    public class ShaderEffect
    {
        public Material material;

        public Shader defalutShader;

        public int status = 0;
    }
}
