/*
 * Builds and animates an actor's character model. Initialize turns the avatar data into one
 * EquipPartData per part, starting from the type's default equips and, for the 换装 group,
 * overlaying owned and then temporary equips; it then loads the animator controller. For 换装
 * avatars the model stays hidden while each part prefab is cloned asynchronously under a shared
 * holder object. When loadStatus reports the parts done, LoadAllEquipOver attaches hanging items
 * to bones, and CombinEquips merges meshes, shows the model, restores the actor's action and move
 * animations and raises OnLoadOver. Animation calls go through PlayAnima, which plays one state
 * name across six animator layers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Proto.GameModel;
using GameModel.Data;

namespace GameModel.Control
{
    public abstract class AvatarBase : DisposeObject
    {
        public System.Action<string> OnAnimEnd;
        private Transform _transform;
        private bool initialized=false;
        protected Animator animator;
        protected AnimatorOverrideController overrideController;
        public System.Action OnLoadOver;
        /// <summary>
        /// Holder created by the first part that finishes loading, as a hidden sibling of the
        /// avatar under its parent; loaded part models sit under it until CombinEquips destroys it.
        /// </summary>
        private GameObject ob;
        /// <summary>
        /// Reused for every load pass; LoadAvatarBaseSuccess resets it and sets its count and
        /// completion callback.
        /// </summary>
        private AvatarLoadStatus loadStatus = new AvatarLoadStatus();
        /// <summary>
        /// Set true by PlayAnima whenever a non-empty state name is played; nothing in this class
        /// sets it back to false.
        /// </summary>
        public bool doAnyMotion = false;
        /// <summary>
        /// Replaced with a new dictionary by Initialize, so a reference taken from EquipPartDatas
        /// before that call no longer sees later changes.
        /// </summary>
        protected Dictionary<EquipPart, EquipPartData> _equipPartDatas = new Dictionary<EquipPart, EquipPartData>();
        /// <summary>
        /// Keyed by part. A part loaded again on the same instance replaces its earlier entry, since
        /// this map is never cleared.
        /// </summary>
        private Dictionary<EquipPart, GameObject> equipobjects = new Dictionary<EquipPart, GameObject>();
       //存储挂载物的字典
        public Dictionary<EquipPart, GameObject> HangingDrop = new Dictionary<EquipPart, GameObject>();
        public Dictionary<Transform, string> HangingDrop1 = new Dictionary<Transform,string>();
        
        /// <summary>
        /// Caches the GameObject's transform and its Animator; Initialize later replaces the
        /// transform with that of the object it is given.
        /// </summary>
        public AvatarBase(GameObject go)
        {
            _transform = go.transform;
            animator = _transform.GetComponent<Animator>();

        }

        /// <summary>
        /// 处理动画播放结束后需要执行的任何事情
        /// </summary>
        /// <param name="name">动画名称</param>
        public virtual void AnimEnd(string name)
		{
			if(OnAnimEnd != null)
			{
				OnAnimEnd(name);
			}
		}

        #region 属性

        public bool Initialized
        {
            get { return initialized; }
            set { initialized = value; }
        }

        public Transform Transform
        {
            get { return _transform; }
            set { _transform = value; }
        }

        public ActorBase actor { get; private set; }

        public AvatarData Data
        {
            get;
            protected set;
        }

        public Animator Animator
        {
            get { return animator; }
            set { animator = value; }
        }

        public AnimationClip GetAnimaClip(string name)
        {
            // Looks the clip up by name in the override controller, which the base
            // LoadAnimatorController assigns, so that method must have run first.
            return overrideController[name];
        }

        public float GetAnimaClipLength(string name)
        {
            var clip = GetAnimaClip(name);
            if (clip != null) return clip.length;
            // Falls back to one second when the lookup yields null.
            return 1f;
        }

        public Dictionary<EquipPart, EquipPartData> EquipPartDatas
        {
            get { return _equipPartDatas; }
        }

        #endregion

        #region 生成Avatar
        /// <summary>
        /// 使用AvatarData初始化Avatar
        /// </summary>
        /// <param name="data"></param>
        public void Initialize(ActorBase ab, AvatarData data, GameObject obj)
        {
            this.actor = ab;
            this.Data = data;
            // Starts from a fresh map on each call, so parts from an earlier Initialize do not
            // carry over.
            _equipPartDatas = new Dictionary<EquipPart, EquipPartData>();
            Transform = obj.transform;
            // One entry per default equip, with no owned data and TempType and DefaultType both
            // set to the default's id; Add throws if two defaults share a part.
            foreach (var item in data.TypeData.DefaultEquipDictionary)
            {
                _equipPartDatas.Add(item.Value.Part, new EquipPartData { Part = item.Value.Part, Data = null, TypeData = item.Value, TempType = item.Value.Id, DefaultType = item.Value.Id });
            }

            // Only the 换装 group overlays owned and temporary equips; other groups keep just the
            // defaults.
            if (data.TypeData.Group == AvatarGroup.换装)
            {
                foreach (var equip in data.Equips)
                {
                    EquipTypeData typedata = DataManager.FindEquipType(equip.Type);
                    // An owned equip on a part that already has an entry takes it over: TempType
                    // becomes 0 while DefaultType keeps the id already stored.
                    if (EquipPartDatas.ContainsKey(typedata.Part))
                    {
                        EquipPartDatas[typedata.Part].Data = equip;
                        EquipPartDatas[typedata.Part].TypeData = typedata;
                        EquipPartDatas[typedata.Part].TempType = 0;
                    }
                    else
                    {
                        EquipPartDatas.Add(typedata.Part, new EquipPartData
                        {
                            Part = typedata.Part,
                            TypeData = typedata,
                            Data = equip,
                            TempType = 0,
                            DefaultType = typedata.Id
                        });
                    }
                }

                // Temporary equips run after owned ones, so one on the same part wins: with
                // default type A, owned type B and temporary type C on one part, the entry ends
                // with TypeData C, Data null, TempType C and DefaultType A.
                foreach (var equipTempType in data.TempEquips)
                {
                    EquipTypeData typedata = DataManager.FindEquipType(equipTempType);
                    if (EquipPartDatas.ContainsKey(typedata.Part))
                    {
                        EquipPartDatas[typedata.Part].Data = null;
                        EquipPartDatas[typedata.Part].TempType = typedata.Id;
                        EquipPartDatas[typedata.Part].TypeData = typedata;
                    }
                    else
                    {
                        EquipPartDatas.Add(typedata.Part, new EquipPartData
                        {
                            Part = typedata.Part,
                            TypeData = typedata,
                            TempType = typedata.Id,
                            DefaultType = typedata.Id,
                            Data = null
                        });
                    }
                }
            }
            // Called only once the part map is complete, because for 换装 avatars it goes straight
            // on to load every part from that map.
            LoadAnimatorController();
            // Set as soon as loading has started; for 换装 avatars the part loads finish later and
            // are signaled through OnLoadOver.
            Initialized = true;
            
        }

        public Transform HeadRoot { get; set; }
        public Transform SkirtRoot { get; set; }
        public Transform WingsRoot { get; set; }
        public Transform RFootRoot { get; set; }
        public Transform LFootRoot { get; set; }

        protected virtual void LoadAnimatorController()
        {
            // A fresh override controller wraps the loaded controller so that GetAnimaClip can
            // look clips up by name.
            overrideController = new AnimatorOverrideController();
            RuntimeAnimatorController oan = ResourceLoader.Instance.LoadAsset<RuntimeAnimatorController>(Data.TypeData.AnimatorBundle, Data.TypeData.AnimatorController, UnloadLevel.UnloadScene);
            overrideController.runtimeAnimatorController = oan;
            animator.runtimeAnimatorController = overrideController;
            // 换装 avatars stay hidden with the animator off until CombinEquips has built the model
            // and turns both back on.
            if (Data.TypeData.Group == AvatarGroup.换装)
            {
                animator.enabled = false;
                animator.gameObject.SetActive(false);
                LoadAvatarBaseSuccess();
            }
            else
            {
                // Other groups animate the model as it stands and destroy actor.ava at once
                // instead of after combining.
                UnityEngine.Object.Destroy(actor.ava);
                animator.enabled = true;
            }
        }

        protected void LoadAvatarBaseSuccess()
        {
            // Bone roots are found under the avatar by the names AvatarExtension.BoneRoot gives
            // for Head, Body, Back, RFoot and LFoot.
            HeadRoot = Transform.gameObject.FindChildByName(AvatarExtension.BoneRoot["Head"], true).transform;
            SkirtRoot = Transform.gameObject.FindChildByName(AvatarExtension.BoneRoot["Body"], true).transform;
            WingsRoot = Transform.gameObject.FindChildByName(AvatarExtension.BoneRoot["Back"], true).transform;
            RFootRoot = Transform.gameObject.FindChildByName(AvatarExtension.BoneRoot["RFoot"], true).transform;
            LFootRoot = Transform.gameObject.FindChildByName(AvatarExtension.BoneRoot["LFoot"], true).transform;
            AvatarExtension.Specialhandle(EquipPartDatas);
            // The count starts at the number of parts and is set, with its callback, before any
            // load begins; parts with no prefab are subtracted in the loop instead of loaded.
            // Example: 5 parts, 2 of them without a prefab, leave 3 pending loads.
            loadStatus.Reset();
            if (EquipPartDatas != null)
            {
                loadStatus.LoadCount = EquipPartDatas.Count;
            }
            loadStatus.OnLoadOver = LoadAllEquipOver;
            // Cleared so hanging items from an earlier pass are not attached again and the Add in
            // TryLoadEquip does not meet their parts.
            HangingDrop.Clear();
            HangingDrop1.Clear();

            foreach (var itemData in EquipPartDatas)
            {
                if (!string.IsNullOrEmpty(itemData.Value.TypeData.Prefab))
                {
                    TryLoadEquip(itemData.Key, itemData.Value);
                }
                else
                {
                    loadStatus.LoadCount--;
                }
            }
        }

        #region 纯粹用ab方法加载

        private void TryLoadEquip(EquipPart ep, EquipPartData epd)
        {
            // Points the shared load status at this avatar.
            loadStatus.Avatar = this;
            string prefab = epd.TypeData.Prefab;
            // The prefab name may be rewritten by AvatarExtension depending on the other parts in
            // the map.
            prefab = AvatarExtension.PretreatmentEquip(prefab,EquipPartDatas,epd);                                      //预处理部位(有特殊规定的进行规定)
            ResourceLoader.Instance.LoadCloneAsyn(epd.TypeData.PrefabBundle, prefab, delegate(GameObject go)
                {
                    // The avatar was disposed while loading: the clone is destroyed and the count
                    // is not lowered, so this part never counts as finished.
                    if (Transform == null)
                    {
                        UnityEngine.Object.Destroy(go);
                        return;
                    }
                    equipobjects[epd.TypeData.Part] = go;
                    if (ob == null) //如果为空
                    {
                        //创建一个空物体挂载到Transform上，作为挂载点。
                        ob = new GameObject("myobj");
                        // Parented under the avatar's parent rather than the avatar itself, and
                        // kept inactive so loaded parts stay hidden until combined.
                        ob.transform.SetParent(Transform.parent, false);
                        ob.SetActive(false);
                    }
                    // The map holds one entry per part, so after HangingDrop was cleared this Add
                    // meets each part once per pass.
                    if (AvatarExtension.ParentBone.ContainsKey(epd.TypeData.Part))         //如果是挂载物（饰品，武器，马）                                       
                    {
                        HangingDrop.Add(epd.TypeData.Part, go);
                    }
                    go.transform.SetParent(ob.transform, false);                            //加载出来的模型挂载到空物体上，目前都是如此。
                    // A nonzero AddHeight lifts the whole avatar to that local height and resets
                    // its local x and z to 0; example: AddHeight 0.5 gives local position (0, 0.5,
                    // 0).
                    if (epd.TypeData.AddHeight != 0)                                                                                                                //针对马匹的位置进行修正
                    {
                        Transform.localPosition = new Vector3(0, epd.TypeData.AddHeight, 0);
                    }
                    int skinColor = Data.SkinColor;
                    loadStatus.AddEquipBoneAndAnimation(epd, go, true, Data.SkinColor);
                    // Stored before the count drops, so LoadAllEquipOver can read each part's
                    // model.
                    epd.gameObject = go;

                    // Lowered last, after the part is parented, recoloured and recorded.
                    loadStatus.LoadCount--;
                }, 0, UnloadLevel.NoUnload, true);
        }

        private void LoadAllEquipOver()
        {
            // Stops if the avatar was disposed before the last part finished.
            if (Transform == null) return;
            if (EquipPartDatas.ContainsKey(EquipPart.鞋子))
            {
                EquipPartData shoesData = EquipPartDatas[EquipPart.鞋子];
                // For two specific shoe type ids the shoe renderer takes the main texture of the
                // 袜子 part's renderer; Renderer.material gives each renderer its own material copy,
                // so only this shoe changes.
                if (shoesData.TypeData.Id == 30170 || shoesData.TypeData.Id == 30194)
                {
                    if (EquipPartDatas.ContainsKey(EquipPart.袜子))
                    {
                        EquipPartData socksData = EquipPartDatas[EquipPart.袜子];
                        if (socksData != null && shoesData.gameObject.GetComponentInChildren<Renderer>().material != null && socksData.gameObject.GetComponentInChildren<Renderer>().material != null)
                        {
                            shoesData.gameObject.GetComponentInChildren<Renderer>().material.mainTexture = socksData.gameObject.GetComponentInChildren<Renderer>().material.mainTexture;
                        }
                    }
                }
            }
            if (HangingDrop.Count > 0)//如果包含与挂载有关的物体
            {
                foreach (var item in HangingDrop)
                {

                    // Each hanging item moves from the holder to the bone
                    // AvatarExtension.ParentBone names for its part, then its local position and
                    // rotation are overwritten, so the world position kept by SetParent does not
                    // last.
                    Transform Tff = Transform.gameObject.FindChildByName(AvatarExtension.ParentBone[item.Key], true).transform;
                    item.Value.transform.SetParent(Tff, true);
                    item.Value.transform.localPosition = Vector3.zero;
                    item.Value.transform.localRotation = new Quaternion(0, 0, 0, 0);
                }
            }
            // Hanging items were moved first, so they are out of the holder when CombinEquips
            // destroys it.
            CombinEquips(Transform.gameObject);
        }
        private void CombinEquips(GameObject obj)
        {
            // Gathers the holder's part models and the avatar skeleton into one combine
            // description.
            MeshCombine.CombinStruct cs = MeshCombine.LoadAvatarData(ob, obj.transform);
            MeshCombine.ChangePartInit(cs);
            // Meshes are merged only when no 套装 part is present.
            if (!EquipPartDatas.ContainsKey(EquipPart.套装))
            {
                MeshCombine.SkinnedMeshCombiner(cs);
            }
            // The holder and any part models still under it are destroyed; Unity carries out
            // Destroy at the end of the frame.
            UnityEngine.Object.Destroy(ob);
            animator.gameObject.SetActive(true);
            animator.enabled = true;
            if (actor.ava != null)
            {
                UnityEngine.Object.Destroy(actor.ava);
            }
            // Frees assets no longer referenced once the holder and actor.ava are scheduled for
            // destruction.
            UnityEngine.Resources.UnloadUnusedAssets();
            // The fly button handling and animation restore run only when OnLoadOver has a
            // listener.
            if (OnLoadOver != null)
            {

                if (actor != null && actor.ActionStatusData != null)
                {
                    // Without a 翅膀 part a flying actor is grounded and the fly button hidden; with
                    // one, the button is shown only if the scene's rule allows flying and is left
                    // as it is otherwise.
                    if (!EquipPartDatas.ContainsKey(EquipPart.翅膀))
                    {
                        if (actor.ActionStatusData.Status == ActionStatus.Fly)
                        {
                            DataManager.Fly = false;
                            PanelManager.MainPanel.FlyAway();
                        }
                        if (PanelManager.MainPanel.FlyBt!=null)
                        {
                            PanelManager.MainPanel.FlyBt.gameObject.SetActive(false);
                        }
                        
                    }
                    else
                    {
                        if (PanelManager.MainPanel.FlyBt != null)
                        {
                            if (SceneManager.CurrentScene.Data.PublicRule.CanFly)
                            {
                                PanelManager.MainPanel.FlyBt.gameObject.SetActive(true);
                            }
                        }
                    }
                    // Replays the actor's current action; the move animation follows unless the
                    // action is DoMotion, whose state would otherwise be replaced by the move
                    // clip.
                    ChangeActionStatus(actor.ActionStatusData);
                    if (actor.MoveStatusData!=null && actor.ActionStatusData.Status!= ActionStatus.DoMotion)
                    {
                        ChangeMoveStatus(actor.MoveStatusData);
                    }
                }
                OnLoadOver();//加载完成回调
            }
            // Set at the end of every pass, whether or not OnLoadOver has a listener.
            AvatarExtension.IsCanChange = true;
        }

        #endregion



        #endregion

        #region 动作状态
        /// <summary>
        /// 切换移动状态
        /// </summary>

        public virtual void ChangeMoveStatus(MoveStatusData msd)
        {
            // A status with no branch here plays nothing. In this class several statuses share
            // clips: JumpUp, JumpLeft and JumpRight play FlyRun, JumpDown plays FlyIdle, TurnLeft
            // and TurnRight play Run, and Down plays Beaten.
            if (msd.Status == MoveStatus.Idle)
            {
                Idle();
            }
            else if (msd.Status == MoveStatus.Run)
            {
                Run();
            }
            else if (msd.Status == MoveStatus.FlyIdle)
            {
                FlyIdle();
            }
            else if (msd.Status == MoveStatus.FlyRun)
            {
                FlyRun();
            }
            else if (msd.Status == MoveStatus.Walk)
            {
                Walk();
            }
            else if (msd.Status == MoveStatus.JumpUp)
            {
                JumpUp();
            }
            else if (msd.Status == MoveStatus.JumpDown)
            {
                JumpDown();
            }
            else if (msd.Status == MoveStatus.JumpLeft)
            {
                JumpLeft();
            }
            else if (msd.Status == MoveStatus.JumpRight)
            {
                JumpRight();
            }
            else if (msd.Status == MoveStatus.Slide)
            {
                Slide();
            }
            else if (msd.Status == MoveStatus.Down)
            {
                Down();
            }
            else if (msd.Status == MoveStatus.TurnLeft)
            {
                TurnLeft();
            }
            else if (msd.Status == MoveStatus.TurnRight)
            {
                TurnRight();
            }
            else if (msd.Status == MoveStatus.LeftRun)
            {
                LeftRun();
            }
            else if (msd.Status == MoveStatus.RightRun)
            {
                RightRun();
            }
            else if (msd.Status == MoveStatus.Sprint)
            {
                Sprint();
            }

        }

        /// <summary>
        /// 切换动作状态
        /// </summary>
        public virtual void ChangeActionStatus(ActionStatusData data)
        {

            // Move and Fly play nothing here; Attack plays the Act state and DoMotion plays the
            // data's AnimationName.
            if (data.Status == ActionStatus.Move)
            {
                
            }
            else if (data.Status == ActionStatus.Fly)
            {
         
            }
            else if (data.Status == ActionStatus.Attack)
            {
                Act();
            }
            else if (data.Status == ActionStatus.DoMotion)
            {
                PlayAnima(data.AnimationName);
            }

        }

        public virtual void StartFly()
        {

        }

        public virtual void StopFly()
        {

        }

        #endregion
        #region 同步动画
        /// <summary>
        /// 跑
        /// </summary>
        public virtual void Run()
        {
            PlayAnima("Run");
        }
        /// <summary>
        /// 飞空
        /// </summary>
        public virtual void FlyIdle()
        {
            PlayAnima("FlyIdle");
        }
        /// <summary>
        /// 飞行
        /// </summary>
        public virtual void FlyRun()
        {
            PlayAnima("FlyRun");
        }
        /// <summary>
        /// 鞠躬
        /// </summary>
        public virtual void Bow()
        {
            PlayAnima("Bow");
        }
        /// <summary>
        /// 亲吻
        /// </summary>
        public virtual void Kiss()
        {
            PlayAnima("Kiss");
        }
        /// <summary>
        /// 招手
        /// </summary>
        public virtual void Wave()
        {
            PlayAnima("Wave");
        }
        /// <summary>
        /// 攻击
        /// </summary>
        public virtual void Atk1()
        {
            PlayAnima("Atk1");
        }
        /// <summary>
        /// 2段攻击
        /// </summary>
        public virtual void Atk2()
        {
            PlayAnima("Atk2");
        }
        /// <summary>
        /// 3段攻击
        /// </summary>
        public virtual void Atk3()
        {
            PlayAnima("Atk3");
        }
        /// <summary>
        /// 走路
        /// </summary>
        public virtual void Walk()
        {
            PlayAnima("Walk");
        }
        /// <summary>
        /// 坐下
        /// </summary>
        public virtual void Sit()
        {
            PlayAnima("Sit");
        }
        /// <summary>
        /// 坐下发呆
        /// </summary>
        public virtual void SitIdle()
        {
            PlayAnima("SitIdle");
        }
        /// <summary>
        /// 冲刺
        /// </summary>
        public virtual void Sprint()
        {
            PlayAnima("Sprint");
        }
        /// <summary>
        /// 发呆
        /// </summary>
        public virtual void Idle()
        {
            PlayAnima("Idle");
        }
        /// <summary>
        /// 上跳
        /// </summary>
        public virtual void JumpUp()
        {
            PlayAnima("FlyRun");
        }
        /// <summary>
        /// 下跳
        /// </summary>
        public virtual void JumpDown()
        {
            PlayAnima("FlyIdle");
        }
        /// <summary>
        /// 左跳
        /// </summary>
        public virtual void JumpLeft()
        {
            PlayAnima("FlyRun");
        }
        /// <summary>
        /// 右跳
        /// </summary>
        public virtual void JumpRight()
        {
            PlayAnima("FlyRun");
        }
        /// <summary>
        /// 受伤
        /// </summary>
        public virtual void Hit()
        {
            PlayAnima("Hit");
        }
        /// <summary>
        /// 飞击
        /// </summary>
        public virtual void FlyHit()
        {
            PlayAnima("FlyHit");
        }
        /// <summary>
        /// 死亡
        /// </summary>
        public virtual void Dead()
        {
            PlayAnima("Dead");
        }
        /// <summary>
        /// 复活
        /// </summary>
        public virtual void Revive()
        {
            PlayAnima("Revive");
        }
        /// <summary>
        /// 滑行
        /// </summary>
        public virtual void Slide()
        {
            PlayAnima("Slide");
        }
        /// <summary>
        /// 向左转
        /// </summary>
        public virtual void TurnLeft()
        {
            PlayAnima("Run");
        }
        /// <summary>
        /// 向右转
        /// </summary>
        public virtual void TurnRight()
        {
            PlayAnima("Run");
        }
        /// <summary>
        /// 向左跑
        /// </summary>
        public virtual void LeftRun()
        {
            PlayAnima("Defense_L");
        }
        /// <summary>
        /// 向右跑
        /// </summary>
        public virtual void RightRun()
        {
            PlayAnima("Defense_R");
        }
        /// <summary>
        /// 互动1
        /// </summary>
        public virtual void Act()
        {
            PlayAnima("Act");
        }
        /// <summary>
        /// 互动2
        /// </summary>
        public virtual void Act2()
        {
            PlayAnima("Act2");
        }

        public void PlayAnima(string name,System.Action onEnd = null)
        {
            // Trimmed first, so name must not be null; " Run " becomes "Run", and a name that is
            // only spaces ends up empty and plays nothing.
            name = name.Trim();
            if(animator != null && !string.IsNullOrEmpty(name))
			{
                // Layer 0 gets the name as is and layers 1 to 5 get it with a Hair, Coat, Skirt,
                // Wing or Effect prefix; for Run that is HairRun on layer 1 through EffectRun on
                // layer 5.
                PlayAnimationLayer(name, 0);
                PlayAnimationLayer("Hair" + name, 1);
                PlayAnimationLayer("Coat" + name, 2);
                PlayAnimationLayer("Skirt" + name, 3);
                PlayAnimationLayer("Wing" + name, 4);
                PlayAnimationLayer("Effect" + name, 5);
                doAnyMotion = true;
            }
        }

        private void PlayAnimationLayer(string name,int layer)
        {
            int hash = Animator.StringToHash(name);
            // A layer without the state keeps playing what it had, so a model lacking, say, a Wing
            // state still plays the others.
            if(animator.HasState(layer ,hash))
            {
                animator.Play(hash, layer);
            }
        }

        /// <summary>
        /// 受伤倒地
        /// </summary>
        public virtual void Down()
        {
            PlayAnima("Beaten");
        }

        #endregion

        /// <summary>
        /// Destroys the avatar's object; part loads that finish afterwards see Transform as null
        /// and destroy their clones.
        /// </summary>
        public override void Dispose()
        {
            if (Transform != null)
            {
                UnityEngine.Object.Destroy(Transform.gameObject);                
                Transform = null;
            }
        }
    }
}
