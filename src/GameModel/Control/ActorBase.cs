/*
 * Represents an actor in a scene by combining a Unity GameObject with a SceneActorData record.
 * Subclasses supply the camera, avatar, move control and HUD. The constructor attaches a collider
 * and a DataWrap, then Initialze builds the move control, starts the async avatar load and creates
 * the shadow and HUD. Move status, action status, avatar data and HP are all read from and written
 * to Data, so Data must be set before most members are used. Action-status changes first release
 * the old scene-object slot, then bind to the new target by parenting the transform under that
 * object's interaction wrap. Effects live in a dictionary keyed by behaviour ID and remove
 * themselves through their OnEnd callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameModel.Data;
using GameModel.UI;
using GameModel.Control.Effects;
using Proto.GameModel;

namespace GameModel.Control
{
    /// <summary>
    /// 角色基类，可以代表任何可以操作的角色
    /// </summary>
    public abstract class ActorBase : DisposeObject
    {
        /// <summary>
        /// Returns 0 while Data is null; the constructor assigns Data before reading this for the
        /// DataWrap.
        /// </summary>
        public long ID
        {
            get
            {
                if (Data == null) return 0;
                return Data.Id;
            }
        }

        #region 角色数据
        /// <summary>
        /// 角色数据类
        /// </summary>
        public SceneActorData Data { get; set; }

        /// <summary>
        /// Lazy cache for the RoleTypeData of Data.RoleType; only changeAllData replaces it once it
        /// is filled.
        /// </summary>
        private RoleTypeData _typeData = null;
        public RoleTypeData TypeData
        {
            get
            {
                if (_typeData == null)
                {
                    _typeData = DataManager.FindRoleType(Data.RoleType);
                }
                return _typeData;
            }
        }


        /// <summary>
        /// Replaces the whole actor record and refreshes both type caches from it. ChangeAvatar
        /// runs after Data is assigned, so this.AvatarData already reads the new record's avatar.
        /// The model is reloaded only if the new record has no InteractionAvatarData.
        /// </summary>
        public void changeAllData(SceneActorData SAD) {
            _typeData = DataManager.FindRoleType(SAD.RoleType);
            _avatarTypeData = DataManager.FindAvatarTypeData(SAD.AvatarData.Type);
            this.Data = SAD;
            ChangeAvatar(this.AvatarData);
        }





        #endregion

        #region 角色场景基础操作

        private Transform _transform;
        public Transform Transform
        {
            get { return _transform; }
        }
        private GameObject shadow;

        private CapsuleCollider collider;
        public CapsuleCollider Collider
        {
            get { return collider; }
        }
        public float radio = 0.3f;
        public SceneBase currentScene;

        /// <summary>
        /// The collider is 1.8 tall and centred at 0.9, so it runs from the pivot (y = 0) up to 1.8
        /// with radius 0.5. DataWrap lets code that holds only the GameObject find this actor and
        /// its ID.
        /// </summary>
        public ActorBase(GameObject go, SceneActorData sd, SceneBase _scene)
        {
            _transform = go.transform;

            Data = sd;
            currentScene = _scene;
            collider = go.AddComponent<CapsuleCollider>();
            collider.radius = 0.5f;
            collider.height = 1.8f;
            collider.center = new Vector3(0, 0.9f, 0);

            DataWrap wrap = go.AddComponent<DataWrap>();
            wrap.id = ID;
            wrap.Data = this;
        }

        /// <summary>
        /// CreateMoveControl must run before InitializeMoveControl, because the latter dereferences
        /// moveControl. An interaction avatar takes priority over the base avatar. The avatar loads
        /// asynchronously, so the avatar field can still be null after this returns, while the HUD
        /// is created at once.
        /// </summary>
        public virtual void Initialze()
        {
            CreateMoveControl();
            InitializeMoveControl();

            if (Data.InteractionAvatarData != null)
            {
                TryLoadAvatar(Data.InteractionAvatarData);
            }
            else
            {
                TryLoadAvatar(this.AvatarData);
            }
            InitializeShadow();

            InitializeHUD();
        }
        public virtual void InitializeShadow() 
        {
            // The shadow is a child placed 2 units above the actor's pivot and rotated 90° on X,
            // so it points straight down.
            shadow = new GameObject("shadow");
            shadow.transform.SetParent(this.Transform, false);
            shadow.transform.eulerAngles = new Vector3(90, 0, 0);
            shadow.transform.localPosition = new Vector3(0, 2, 0);

            Projector projector = shadow.AddComponent<Projector>();
            projector.orthographic = true;
            projector.orthographicSize = 0.5f;
            projector.farClipPlane = 15;
            // Sets every ignore bit except the terrain layer's, so the shadow falls only on
            // terrain. For example, with TerrainLayer 8, 1 << 8 is 256 and the complement clears
            // only bit 8.
            projector.ignoreLayers = ~(1 << SceneManager.TerrainLayer);

            Material mt = ResourceLoader.Instance.LoadAsset<Material>("effects/shadow", "ShadowProjector");           
            if(projector != null)
            {
                projector.material = mt;
                // In the Windows editor, the material's shader is looked up again by name, so the
                // editor's loaded shader of that name is used.
                if (Application.platform == RuntimePlatform.WindowsEditor)
                    projector.material.shader = Shader.Find(projector.material.shader.name);
            }
        }
        /// <summary>
        /// ClearActionTarget(null) releases any scene-object slot this actor holds, while Data and
        /// currentScene can still be read. Destroying the root GameObject also takes down its
        /// children, such as the avatar model and shadow. The avatar and move control are then
        /// disposed, and so is each tracked effect.
        /// </summary>
        public override void Dispose()
        {
            if (hud != null)
            {
                hud.Dispose();
            }
            ClearActionTarget(null);
            if (Transform != null)
            {
                UnityEngine.MonoBehaviour.Destroy(Transform.gameObject);
            }
            if (avatar != null)
            {
                avatar.Dispose();
                avatar = null;
            }
            if (moveControl != null)
            {
                moveControl.Dispose();
                moveControl = null;
            }
            foreach (var item in efffects.Values)
            {
                item.Dispose();
            }
            efffects.Clear();
        }
        #endregion

        #region 角色外观控制

        /// <summary>
        /// 角色主体
        /// </summary>
        protected AvatarBase avatar;

        public AvatarBase Avatar
        {
            get { return avatar; }
        }

        /// <summary>
        /// Always the base avatar from Data, even while an interaction avatar is the one shown.
        /// </summary>
        public AvatarData AvatarData
        {
            get { return Data.AvatarData; }
        }

        private AvatarTypeData _avatarTypeData;
        /// <summary>
        /// Holds the type of whichever avatar data was last passed to ChangeAvatar or
        /// ChangeInteractionAvatar; it is looked up lazily from the base avatar only when still
        /// empty.
        /// </summary>
        public AvatarTypeData AvatarTypeData
        {
            get
            {
                if (_avatarTypeData == null)
                {
                    _avatarTypeData = DataManager.FindAvatarTypeData(AvatarData.Type);
                }
                return _avatarTypeData;
            }
        }

        public GameObject ava;
        public abstract CameraBase LookCamera { get; }
        public abstract void CreateAvatar(GameObject g);
        /// <summary>
        /// 改变主体类型
        /// </summary>
        /// <param name="ad"></param>
        public virtual void ChangeAvatar(AvatarData ad)
        {
            _avatarTypeData = DataManager.FindAvatarTypeData(ad.Type);
            Data.AvatarData = ad;
            if (avatar != null)
            {
                ava = avatar.Transform.gameObject;
            }
            if (Data.InteractionAvatarData == null)
            {
                TryLoadAvatar(AvatarData);
            }
        }

        /// <summary>
        /// Passing null returns to the base avatar. The current model is disposed before the new
        /// one starts loading, so the actor has no visible avatar until the async load calls back.
        /// </summary>
        public virtual void ChangeInteractionAvatar(AvatarData ad)
        {
            Data.InteractionAvatarData = ad;
            if (avatar != null)
            {
                avatar.Dispose();
            }
            if (Data.InteractionAvatarData != null)
            {
                _avatarTypeData = DataManager.FindAvatarTypeData(ad.Type);
                TryLoadAvatar(Data.InteractionAvatarData);
            }
            else
            {
                _avatarTypeData = DataManager.FindAvatarTypeData(AvatarData.Type);
                TryLoadAvatar(AvatarData);
            }
        }

        /// <summary>
        /// Clones the avatar prefab named by the AvatarTypeData asynchronously, then sets it up in
        /// the callback.
        /// </summary>
        public void TryLoadAvatar(AvatarData ad)
        {
            AvatarTypeData atd = DataManager.FindAvatarTypeData(ad.Type);

            ResourceLoader.Instance.LoadCloneAsyn(atd.PrefabBundle, atd.Prefab,
                g =>
                {
                    // Unity's overloaded null check is true for a destroyed transform, so a clone
                    // that arrives after Dispose is destroyed instead of being parented to a dead
                    // actor.
                    if (Transform == null)
                    {
                        UnityEngine.Object.Destroy(g);
                        return;
                    }
                    g.name = Data.Name;
                    g.layer = SceneManager.PlayerLayer;
                    g.transform.SetParent(Transform, false);
                    // CreateAvatar must assign the avatar field, because the next lines use it.
                    // OnLoadOver is hooked before Initialize, so a completion raised during
                    // Initialize still reaches LoadAvatarSuccess.
                    CreateAvatar(g);
                    avatar.OnLoadOver += LoadAvatarSuccess;
                    avatar.Initialize(this, ad, g);
                    avatar.OnAnimEnd = AnimEnd;
                }, 0);
        }
        /// <summary>
        /// Runs CheckActionTarget again with no old status, so an object target is bound again now
        /// that the model exists. It also re-enables the main panel's home button.
        /// </summary>
        public virtual void LoadAvatarSuccess()
        {
            if (this.ActionStatusData != null)
            {
                CheckActionTarget();
            }
            PanelManager.MainPanel.homeButton.enabled = true;
        }
        public virtual void AnimEnd(string name)
        {

        }
        #endregion

        #region 角色移动

        public virtual void StartMove()
        {

        }

        public virtual void StopMove()
        {

        }

        /// <summary>
        /// 是否可以移动状态
        /// </summary>
        public bool IsCanMoveStatus { get { return ActionStatus == ActionStatus.Move || ActionStatus == ActionStatus.Fly; } }

        /// <summary>
        /// 是否在休息
        /// </summary>
        public bool IsIdle
        {
            get
            {
                return MoveStatus == MoveStatus.Idle || MoveStatus == MoveStatus.FlyIdle;
            }
        }

        /// <summary>
        /// 是否在移动
        /// </summary>
        public bool IsMoving
        {
            get
            {
                return MoveStatus == MoveStatus.Run || MoveStatus == MoveStatus.FlyRun;
            }
        }

        /// <summary>
        /// 尝试改变角色移动状态
        /// </summary>
        /// <param name="msd"></param>
        public virtual void TryChangeMoveStatus(MoveStatusData msd)
        {
            ChangeMoveStatus(msd);
        }

        /// <summary>
        /// Always records the status in Data. It reaches the avatar only if the avatar is loaded
        /// and the action status is Move or Fly, so during other actions the stored status changes
        /// but the animation does not.
        /// </summary>
        public void ChangeMoveStatus(MoveStatusData msd)
        {
            MoveStatusData = msd;
            if (avatar != null && IsCanMoveStatus)
            {
                avatar.ChangeMoveStatus(msd);
            }
        }

        protected MoveBase moveControl;
        public MoveBase MoveControl
        {
            get { return moveControl; }
        }

        /// <summary>
        /// Creates an Idle status in Data on first read, so MoveStatus, IsIdle and IsMoving never
        /// see a null status.
        /// </summary>
        public MoveStatusData MoveStatusData
        {
            get
            {
                if (Data.MoveStatusData == null)
                {
                    Data.MoveStatusData = new MoveStatusData() { Status = MoveStatus.Idle };
                }
                return Data.MoveStatusData;
            }
            set { Data.MoveStatusData = value; }
        }

        public MoveStatus MoveStatus
        {
            get
            {
                return MoveStatusData.Status;
            }
        }
        /// <summary>
        /// Needs moveControl from CreateMoveControl, and starts it from the transform stored in
        /// Data.
        /// </summary>
        public virtual void InitializeMoveControl()
        {
            moveControl.actor = this;
            moveControl.SetTransform(Data.Transform);
        }
        /// <summary>
        /// Without a move control, only the stored position in Data changes; the scene transform is
        /// not moved.
        /// </summary>
        public virtual void MoveTo(MoveToData mtd)
        {
            if (moveControl != null)
            {
                moveControl.MoveTo(mtd);
            }
            else
            {
                Data.Transform.Position = mtd.Vector3;
            }
        }

        /// <summary>
        /// 上报位置变换
        /// </summary>
        /// <param name="v"></param>
        /// <param name="ignoreInterval"></param>
        protected virtual void ReportPosition(Vector3 v, bool ignoreInterval)
        { }
        /// <summary>
        /// Moves the scene transform at once and passes ignoreInterval unchanged to the subclass's
        /// report.
        /// </summary>
        public void MoveAndReport(Vector3 v, bool ignoreInterval)
        {
            Transform.position = v;
            ReportPosition(v, ignoreInterval);
        }

        /// <summary>
        /// 上报角色旋转
        /// </summary>
        /// <param name="q"></param>
        protected virtual void ReportRotate(Quaternion q)
        { }
        public void RotateAndReport(Quaternion q)
        {
            Transform.rotation = q;
            ReportRotate(q);
        }

        /// <summary>
        /// Reports the rotation that results from LookAt, not the target.
        /// </summary>
        public void LookAtAndReport(Transform t)
        {
            Transform.LookAt(t);
            ReportRotate(Transform.rotation);
        }

        /// <summary>
        /// 修改移动速度
        /// </summary>
        /// <param name="ms"></param>
        public virtual void ChangeMoveSpeed(float ms)
        { }
        public abstract void CreateMoveControl();

        /// <summary>
        /// 设置方向
        /// </summary>
        /// <param name="q"></param>
        public abstract void SetRotation(Quaternion q);

        #endregion

        #region 角色行为

        public ActionStatusData ActionStatusData
        {
            get
            {
                return Data.ActionStatusData;
            }
        }

        /// <summary>
        /// When there is no action data, this reads as Move, so IsCanMoveStatus is then true.
        /// </summary>
        public ActionStatus ActionStatus
        {
            get
            {
                if (Data.ActionStatusData != null) return Data.ActionStatusData.Status;
                return ActionStatus.Move;
            }
        }

        /// <summary>
        /// The old status is captured before ChangeActionStatus overwrites it, so CheckActionTarget
        /// can skip rebinding. For example, from object target 5 to object target 5 the slot is
        /// kept by ClearActionTarget and binding is skipped.
        /// </summary>
        public virtual void TryChangeActionStatus(ActionStatusData data)
        {
            ActionStatusData old = Data.ActionStatusData;
            ChangeActionStatus(data);
            CheckActionTarget(old);
        }

        /// <summary>
        /// 改变角色行为状态
        /// </summary>
        /// <param name="data"></param>
        public void ChangeActionStatus(ActionStatusData data)
        {
            ClearActionTarget(data);
            Data.ActionStatusData = data;
            if (avatar != null)
            {
                avatar.ChangeActionStatus(data);
            }
        }

        public ActionBase actionControl;

        public virtual void InitializeActionControl()
        {
            actionControl.actor = this;
        }

        public abstract void CreateActionControl();

        /// <summary>
        /// 校验行为状态有效性
        /// </summary>
        /// <param name="old"></param>
        /// <param name="resetPosition"></param>
        public void CheckActionTarget(ActionStatusData old = null, bool resetPosition = true)
        {
            if (ActionStatusData != null)
            {
                if (ActionStatusData.TargetCategory == ActionTargetCategory.Object)
                {
                    //如果目标不是角色 检查Object，如果行为目标不变则不必处理
                    if (ActionStatusData.TargetID != 0 &&
                        !(old != null && old.TargetCategory == ActionTargetCategory.Object && ActionStatusData.TargetID == old.TargetID))
                    {
                        SceneObject so = currentScene.FindObject(ActionStatusData.TargetID);
                        if (so != null)
                        {
                            BindingToSceneObject(so, resetPosition);
                        }
                    }
                }
                else
                {
                    //如果目标是角色或其它， 则与物体解绑
                    if (Transform != null && Transform.parent != null)
                    {
                        DetachFromObject();
                    }
                }
            }
        }

        /// <summary>
        /// worldPositionStays is true, so the actor keeps its world pose when it leaves the object.
        /// </summary>
        public virtual void DetachFromObject()
        {
            if (Transform.parent != null)
            {
                Transform.SetParent(null, true);
            }
        }

        /// <summary>
        /// 与物体解绑
        /// </summary>
        public virtual void OnInteractionObjectRemove()
        {
            if (Transform.parent != null)
            {
                DetachFromObject();
            }
        }

        /// <summary>
        /// 与场景物体绑定
        /// </summary>
        /// <param name="so"></param>
        public virtual void BindingToSceneObject(SceneObject so, bool resetPosition = true)
        {
            so.SetInteractionWrapUser(ActionStatusData.TargetIndex, this);
            moveControl.BindingToSceneObject(so);
            //物体绑定
            if (so.InteractionWraps.ContainsKey(ActionStatusData.TargetIndex))
            {
                Transform.position = so.InteractionWraps[ActionStatusData.TargetIndex].transform.position;
                Transform.rotation = so.InteractionWraps[ActionStatusData.TargetIndex].transform.rotation;

                Transform.SetParent(so.InteractionWraps[ActionStatusData.TargetIndex].transform, true);
            }
        }

        /// <summary>
        /// 取消行为目标
        /// </summary>
        /// <param name="data"></param>
        public void ClearActionTarget(ActionStatusData data)
        {
            if (ActionStatusData != null)
            {
                if (ActionStatusData.TargetCategory == ActionTargetCategory.Object)
                {
                    //如果是场景物体 进行物体检查
                    if (ActionStatusData.TargetID != 0 &&
                        (data == null || data.TargetID != ActionStatusData.TargetID))
                    {
                        SceneObject so = currentScene.FindObject(ActionStatusData.TargetID);
                        if (so != null)
                        {
                            bool isClear = so.ClearInteractionWrapUser(ActionStatusData.TargetIndex);
                            if (isClear)
                            {
                                ResetSceneObjectInteraction(so);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Empty hook that subclasses override to react when a scene object's interaction slot has
        /// been cleared.
        /// </summary>
        public virtual void ResetSceneObjectInteraction(SceneObject so) { }
        #endregion

        #region 动态效果

        public Dictionary<long, ActorEffectBase> Effects
        {
            get { return efffects; }
        }
        /// <summary>
        /// Keyed by each effect's BehaviourID; entries leave through the OnEnd wrapper built in
        /// AddEffect.
        /// </summary>
        protected Dictionary<long, ActorEffectBase> efffects = new Dictionary<long, ActorEffectBase>();

        public void AddVisibleEffect(EffectStatusData effectData)
        {
            VisibleEffect v = (VisibleEffect)AddEffect(new VisibleEffect(), effectData);
        }

        /// <summary>
        /// If the group name is non-empty and an effect of that group already exists, that effect's
        /// timer is reset to the new Seconds and it is returned. The passed effect and both
        /// callbacks are then not used.
        /// </summary>
        public ActorEffectBase AddEffect(ActorEffectBase effect, EffectStatusData effectData, Action onStart = null, Action onEnd = null)
        {
            if (!String.IsNullOrEmpty(effectData.Group))
            {
                foreach (var item in efffects.Values)
                {
                    if (item.Group == effectData.Group)
                    {
                        item.ResetTime(effectData.Seconds);
                        return item;
                    }
                }
            }
            // The effect is attached as a component on the actor's root GameObject, so destroying
            // the actor removes it too.
            ActorEffectBase ef = BehaviourManager.AddGameCompoent(Transform.gameObject, effect) as ActorEffectBase;
            ef.actor = this;
            ef.Data = effectData;
            efffects[ef.BehaviourID] = ef;
            ef.OnStart = onStart;
            // When the effect ends, it leaves the dictionary, notifies OnRemoveEffect and the HUD,
            // then runs the caller's onEnd, in that order.
            ef.OnEnd = () =>
            {
                efffects.Remove(ef.BehaviourID);
                if (OnRemoveEffect != null) OnRemoveEffect(ef);               
                if (hud != null)                
                    hud.RemoveEffect(ef);               
                if (onEnd != null)
                    onEnd();
            };
            if (OnAddEffect != null) OnAddEffect(ef);
            if (hud != null)
            {
                // A HUD icon is added only when the effect data has a non-empty Icon.
                if (!String.IsNullOrEmpty(effectData.Icon))
                    hud.AddEffect(ef, effectData.Icon);
            }
            return ef;
        }

        public Action<ActorEffectBase> OnAddEffect;
        public Action<ActorEffectBase> OnRemoveEffect;

        #endregion

        #region 角色头顶
        protected abstract void CreateHUD(GameObject hudRoot);

        public ActorHUDBase hud;
        public virtual Color HUDNameColor
        {
            get
            {
                return Color.yellow;
            }
        }
        /// <summary>
        /// Returns the camera's rotation so the HUD faces the viewer, or the actor's own rotation
        /// when there is no look camera.
        /// </summary>
        public virtual Quaternion HUDRotation
        {
            get
            {
                if (LookCamera != null)
                    return LookCamera.Transform.rotation;
                else
                    return Transform.rotation;
            }
        }

        /// <summary>
        /// CreateHUD must assign hud, because it is used right after. The HUD root is a new
        /// GameObject named after the actor.
        /// </summary>
        public void InitializeHUD()
        {
            GameObject hudRoot = new GameObject(Data.Name);
            CreateHUD(hudRoot);
            hud.Actor = this;
            hud.Load();
        }

        public virtual void Speak(SpeakData sd)
        {
            if (hud != null)
            {
                hud.Speak(sd);
            }
        }
        #endregion

        #region 角色功能
        public Action<SceneObjectTypeData> OnAddUsableFunction;
        /// <summary>
        /// Only forwards the type data to OnAddUsableFunction; nothing happens without a
        /// subscriber.
        /// </summary>
        public void AddUsableFunction(SceneObjectTypeData st)
        {
            if (OnAddUsableFunction != null)
                OnAddUsableFunction(st);
        }
        #endregion

        #region 用户操作接口
        public virtual void OnClick()
        {
        }
        public virtual void OnDoubleClick()
        {
        }
        /// <summary>
        /// Shows a cast effect only when the skill type is found and its bone, bundle and prefab
        /// are all non-empty. It lasts 2 seconds.
        /// </summary>
        public virtual void SkillBegin(SkillBeginData sbd)
        {
            SkillTypeData std = DataManager.FindSkillType(sbd.SkillType);
            if (std != null)
            {
                if (!String.IsNullOrEmpty(std.EffectBone) && !String.IsNullOrEmpty(std.EffectBundle) && !String.IsNullOrEmpty(std.EffectPrefab))
                {
                    EffectStatusData effectData = new EffectStatusData();
                    effectData.Bone = std.EffectBone;
                    effectData.PrefabBundle = std.EffectBundle;
                    effectData.Prefab = std.EffectPrefab;
                    effectData.Seconds = 2;
                    AddVisibleEffect(effectData);
                }
            }
        }

        /// <summary>
        /// Handles only Damage and Revive results; any other effect type is ignored.
        /// </summary>
        public virtual void ShowSkillResult(long skillType, SkillResultItem item)
        {
            if (item.EffectType == SkillEffectType.Damage)
            {
                BeenDamage(item.Value, item.FinalValue);
                ShowSkillHitEffect(skillType);
            }
            else if(item.EffectType == SkillEffectType.Revive)
            {
                Revive(skillType, item);
            }
        }

        /// <summary>
        /// HP is set to the result's FinalValue, and listeners receive item.Value as a positive
        /// change. The revive effect uses the skill's hit-effect fields and lasts 1.5 seconds.
        /// </summary>
        public virtual void Revive(long skillType, SkillResultItem item)
        {
            this.Data.HP = item.FinalValue;
            avatar.Revive();

            SkillTypeData std = DataManager.FindSkillType(skillType);
            if (std != null)
            {
                EffectStatusData effectData = new EffectStatusData();
                effectData.Bone = std.HitEffctBone;
                effectData.PrefabBundle = std.HitEffectBundle;
                effectData.Prefab = std.HitEffectPrefab;
                effectData.Seconds = 1.5f;
                AddVisibleEffect(effectData);
            }
            if (OnHPChanged != null)
                OnHPChanged(item.Value);
        }
        /// <summary>
        /// 生命值发生变化时触发(正负表示 增减)
        /// </summary>
        public Action<int> OnHPChanged;
        /// <summary>
        /// Like SkillBegin, but uses the skill's hit-effect bone, bundle and prefab and lasts 1.5
        /// seconds.
        /// </summary>
        public virtual void ShowSkillHitEffect(long type)
        {
            SkillTypeData std = DataManager.FindSkillType(type);
            if (std != null)
            {
                if (!String.IsNullOrEmpty(std.HitEffctBone) && !String.IsNullOrEmpty(std.HitEffectBundle) && !String.IsNullOrEmpty(std.HitEffectPrefab))
                {
                    EffectStatusData effectData = new EffectStatusData();
                    effectData.Bone = std.HitEffctBone;
                    effectData.PrefabBundle = std.HitEffectBundle;
                    effectData.Prefab = std.HitEffectPrefab;
                    effectData.Seconds = 1.5f;
                    AddVisibleEffect(effectData);
                }
            }
        }
        /// <summary>
        /// HP is taken from finalValue, not computed from damage. The hit animation plays only
        /// while HP is above 0 and the actor is not running in a Move or Fly action. Listeners
        /// receive the negated damage; for example, damage 30 reports -30.
        /// </summary>
        public virtual void BeenDamage(int damage, int finalValue)
        {
            Data.HP = finalValue;
            if(avatar != null && this.Data.HP > 0 && (!IsCanMoveStatus || !IsMoving))
            {
                Debug.Log(Data.Name + " hit");
                avatar.Hit();
            }
            if (OnHPChanged != null)
                OnHPChanged(-damage);
        }
        #endregion
    }
}
