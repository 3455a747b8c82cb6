/*
 * Builds a character's appearance from per-part equipment data and tracks when all of its
 * asynchronous loads have finished. InitializeAavtar looks up the avatar's bone roots and copies
 * the part data. It then clones every part prefab into a hidden staging object and hands each
 * clone to AvatarLoadStatus.AddEquipBoneAndAnimation, which rebinds bones, swaps animation clips
 * and loads textures. AvatarLoadStatus.LoadCount counts pending work: every request adds to it and
 * every callback subtracts from it, and the setter runs OnLoadOver whenever the value is set to
 * zero or below. OnLoadOver hangs accessories on the head bone, destroys the previous avatar
 * object, merges meshes through CombinEquips and calls the caller's success callback. Static
 * fields (SkinColorIndex, avatarGender, OldObj, ani, IsCanChange) keep their values from one load
 * to the next.
 */
using UnityEngine;
using GameModel.Control;
using System;
using System.Collections.Generic;
using Proto.GameModel;

namespace GameModel
{
    /// <summary>
    /// 换装里面自定义颜色
    /// </summary>
    public static class AvatarExtension
    {
        /// <summary>
        /// Skin palettes indexed by skin colour index. The static constructor puts two entries in
        /// each, so the usable indices are 0 and 1 unless other code edits these public lists.
        /// </summary>
        public static List<SkinColorData> MaleSkinColors;
        public static List<SkinColorData> FeMaleSkinColors;

        /// <summary>
        /// Pairs a skin tint with a brightness factor. The load callback writes Color to the
        /// material's _SkinColor and Brightness to _SV.
        /// </summary>
        public class SkinColorData
        {
            public Color32 Color;
            public float Brightness;
            public SkinColorData(Color32 _Color, float _Brightness)
            {
                Color = _Color;
                Brightness = _Brightness;
            }
        }

        /// <summary>
        /// Runs once before the class is first used, so both palettes are filled before GetColors
        /// can read them.
        /// </summary>
        static AvatarExtension()
        {
            List<SkinColorData> list = new List<SkinColorData>();
            list.Add(new SkinColorData(new Color32(158, 117, 108, 255), 1.5f));
            list.Add(new SkinColorData(new Color32(212, 171, 153, 255), 1.5f));
            MaleSkinColors = list;

            list = new List<SkinColorData>();
            list.Add(new SkinColorData(new Color32(203, 145, 140, 255), 1.15f));
            list.Add(new SkinColorData(new Color32(234, 192, 172, 255), 1.3f));
            FeMaleSkinColors = list;
        }

        /// <summary>
        /// Only Gender.女 selects the female palette; every other value gets the male palette.
        /// </summary>
        public static List<SkinColorData> GetColors(Gender gender)
        {
            return gender == Gender.女 ? FeMaleSkinColors : MaleSkinColors;
        }

        /// <summary>
        /// An out-of-range index falls back to entry 0 instead of throwing. For example, index 5 or
        /// -1 against two entries both return list[0]. An empty list would still throw on that
        /// fallback.
        /// </summary>
        public static SkinColorData GetColor(Gender gender, int index)
        {
            List<SkinColorData> list = GetColors(gender);
            if (index < 0 || index >= list.Count)
            {
                index = 0;
            }
            return list[index];
        }


        /// <summary>
        /// 挂接骨骼
        /// </summary>
        private static Dictionary<EquipPart, string> _parentbone;
        /// <summary>
        /// Lazily built map from equipment part to the name of the bone it hangs on. Only parts
        /// listed here are stored in HangingDrop during loading, which is why OnLoadOver can index
        /// this map without checking for the key.
        /// </summary>
        public static Dictionary<EquipPart, string> ParentBone
        {
            get
            {
                if (_parentbone == null)
                {
                    _parentbone = new Dictionary<EquipPart, string>();
                    _parentbone.Add(EquipPart.眼镜, "Bip001 Head");
                    _parentbone.Add(EquipPart.表情, "Bip001 Head");
                    _parentbone.Add(EquipPart.嘴饰, "Bip001 Head");
                }
                return _parentbone;
            }
        }


        /// <summary>
        /// shader处理 
        /// </summary>
        private static Dictionary<string, string> _shadername;
        /// <summary>
        /// Shader names whose materials receive cloth and skin colours. Only the keys are consulted
        /// in this file, through ContainsKey in the load callback.
        /// </summary>
        public static Dictionary<string, string> ShaderName
        {
            get
            {
                if (_shadername == null)
                {
                    _shadername = new Dictionary<string, string>();
                    _shadername.Add("Custom/ColorMaskAvatar", "Custom/UnlitRim");
                    _shadername.Add("Custom/ColorMaskAvatarTransparent", "Custom/UnlitRimTransparent");
                }
                return _shadername;
            }
        }


        /// <summary>
        /// 骨骼位置
        /// </summary>
        private static Dictionary<string, string> _boneroot;
        /// <summary>
        /// Logical bone keys mapped to bone names in the rig, used with FindChildByName to locate
        /// attachment roots. TryReplaceEquipAnimation also stores these names so that a later suit
        /// swap can re-attach parts.
        /// </summary>
        public static Dictionary<string, string> BoneRoot
        {
            get
            {
                if (_boneroot == null)
                {
                    _boneroot = new Dictionary<string, string>();
                    _boneroot.Add("Head", "Bip001 Head");
                    _boneroot.Add("Body", "Bip001");
                    _boneroot.Add("Back", "Bip001 Spine2");
                    _boneroot.Add("RFoot", "Bip001 R Calf 1");
                    _boneroot.Add("LFoot", "Bip001 L Calf 1");
                }
                return _boneroot;
            }
        }


        /// <summary>
        /// 替换评价骨骼动画 
        /// </summary>
        /// <param name="loadStatus">加载条件</param>
        /// <param name="key">替换骨骼</param>
        /// <param name="typeData">装备类型数据</param>
        /// <param name="animAssetKey">替换骨骼数据key</param>
        public static void ReplaceClothingAnimation(this AvatarLoadStatus loadStatus, string key, EquipTypeData typeData, string animAssetKey)
        {
            // The increment and the final decrement bracket a synchronous load, so the counter
            // stays balanced. Because the decrement goes through the setter, OnLoadOver runs here
            // if the count was zero beforehand.
            loadStatus.LoadCount++;
            string animation = typeData.GetAnimation(animAssetKey);
            if (animation != null)
            {
                // The animation value must contain ':' or '/'. "run:Run01" gives path
                // avatar/animations/run and asset Run01. "run/Run01" gives path
                // avatar/animations/run/Run01 and asset Run01, the second segment.
                string path = "avatar/animations/";
                string assetName = "";
                if (animation.Contains(":"))
                {
                    string[] arry = animation.Split(':');
                    path += arry[0];
                    assetName = arry[1];
                }
                else
                {
                    string[] arry = animation.Split('/');
                    path += animation;
                    assetName = arry[1];
                }

                AnimationClip ac = ResourceLoader.Instance.LoadAsset<AnimationClip>(path, assetName, UnloadLevel.UnloadManual);
                // Replaces the clip that the override controller plays for the original clip named
                // key. This is skipped when the avatar or its Animator is not set.
                if (loadStatus.Avatar != null && loadStatus.Avatar.Animator != null)
                {
                    (loadStatus.Avatar.Animator.runtimeAnimatorController as AnimatorOverrideController)[key] = ac;
                }
            }
            loadStatus.LoadCount--;
        }

        /// <summary>
        /// 特殊数据缓冲处理
        /// </summary>
        public static string PretreatmentEquip(string assetName, Dictionary<EquipPart, EquipPartData> partDataCache, EquipPartData ETD)
        {
            // Only 袜子 parts are renamed; every other part returns assetName unchanged. Socks
            // default to Prefab + "_Long". When a 下装 is cached, the last non-empty Model among its
            // replace entries is appended instead, whatever part that entry names. For example,
            // Prefab "S01" with Model "_Short" gives "S01_Short". Without a 下装, only 套装 replace
            // entries for 袜子 are used.
            if (ETD.TypeData.Part == EquipPart.袜子)
            {
                assetName = ETD.TypeData.Prefab + "_Long";
                if (partDataCache.ContainsKey(EquipPart.下装) && partDataCache[EquipPart.下装].TypeData != null)
                {
                    foreach (EquipReplaceData Data in partDataCache[EquipPart.下装].TypeData.ReplaceParts)
                    {
                        if (!string.IsNullOrEmpty(Data.Model))
                        {
                            assetName = ETD.TypeData.Prefab + Data.Model;
                        }
                    }
                }
                else if (partDataCache.ContainsKey(EquipPart.套装) && partDataCache[EquipPart.套装].TypeData != null)
                {
                    foreach (EquipReplaceData Data in partDataCache[EquipPart.套装].TypeData.ReplaceParts)
                    {
                        if (Data.Part == EquipPart.袜子)
                        {
                            if (!string.IsNullOrEmpty(Data.Model))
                            {
                                assetName = ETD.TypeData.Prefab + Data.Model;
                            }
                        }
                    }
                }
            }
            return assetName;
        }


        /// <summary>
        /// 默认组队服下没有披肩处理
        /// </summary>
        /// <param name="partDataCache"></param>
        public static void Specialhandle(Dictionary<EquipPart, EquipPartData> partDataCache)
        {
            // For each 套装 replace entry whose Model is empty, removes that part from the cache so
            // it is neither loaded nor counted. Entries already copied into Avatar.EquipPartDatas
            // stay there.
            if (partDataCache.ContainsKey(EquipPart.套装) && partDataCache[EquipPart.套装].TypeData != null)
            {
                foreach (EquipReplaceData Data in partDataCache[EquipPart.套装].TypeData.ReplaceParts)
                {
                    if (string.IsNullOrEmpty(Data.Model) && partDataCache.ContainsKey(Data.Part))
                    {
                        partDataCache.Remove(Data.Part);
                    }
                }
            }
        }




        /// <summary>
        /// 初始化avatar
        /// </summary>
        /// <param name="loadStatus">加载Avatar的部位数据</param>
        /// <param name="partDataCache">部件数据缓存</param>
        /// <param name="avatarPoint">avatar挂点</param>
        /// <param name="subSuccess">加载完毕委托</param>
        public static void InitializeAavtar(AvatarLoadStatus loadStatus, Dictionary<EquipPart, EquipPartData> partDataCache, Transform avatarPoint, Action subSuccess, bool unTest = true)
        {
            // Collects every loaded clone; the list is handed to CombinEquips.
            List<GameObject> gos = new List<GameObject>();
            // Attachment roots start on the avatar's own skeleton. The 套装 branch of
            // AddEquipBoneAndAnimation later rebinds them to the suit's skeleton.
            loadStatus.Avatar.HeadRoot = loadStatus.Avatar.Transform.gameObject.FindChildByName(BoneRoot["Head"]).transform;
            loadStatus.Avatar.SkirtRoot = loadStatus.Avatar.Transform.gameObject.FindChildByName(BoneRoot["Body"]).transform;
            loadStatus.Avatar.WingsRoot = loadStatus.Avatar.Transform.gameObject.FindChildByName(BoneRoot["Back"]).transform;
            loadStatus.Avatar.RFootRoot = loadStatus.Avatar.Transform.gameObject.FindChildByName(BoneRoot["RFoot"]).transform;
            loadStatus.Avatar.LFootRoot = loadStatus.Avatar.Transform.gameObject.FindChildByName(BoneRoot["LFoot"]).transform;

            //部件数据缓存赋值
            foreach (KeyValuePair<EquipPart, EquipPartData> part in partDataCache)
            {
                // Parts without TypeData are left out of EquipPartDatas. They are still counted in
                // LoadCount and then decremented in the loading loop's else branch.
                if (part.Value.TypeData != null)
                    loadStatus.Avatar.EquipPartDatas.Add(part.Key, part.Value);
            }

            // Stored statically so that CombinEquips can re-enable this Animator after merging.
            ani = loadStatus.Avatar.Animator;

            GameObject TheObj = null;
            if (TheObj == null)
            {
                // Inactive staging parent under avatarPoint. Clones placed here stay hidden until
                // CombinEquips merges them into the avatar and destroys this object.
                TheObj = new GameObject("AEmyobj");
                TheObj.transform.SetParent(avatarPoint, false);
                TheObj.SetActive(false);
            }

            // Runs from the LoadCount setter once every pending load has reported back.
            loadStatus.OnLoadOver = () =>
            {
                //挂接处理
                if (loadStatus.Avatar.HangingDrop.Count > 0)
                {
                    // Each hung part is snapped to the origin of its ParentBone bone.
                    foreach (KeyValuePair<EquipPart, GameObject> itema in loadStatus.Avatar.HangingDrop)
                    {
                        Transform ap = loadStatus.Avatar.Transform.gameObject.FindChildByName(ParentBone[itema.Key]).transform;
                        itema.Value.transform.SetParent(ap, false);
                        itema.Value.transform.localPosition = Vector3.zero;
                        itema.Value.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    }
                }

                // OldObj is the avatar object kept by an earlier completed load; it is destroyed
                // before the new meshes are merged.
                if (OldObj != null)
                {
                    UnityEngine.GameObject.Destroy(OldObj);
                }

                // Merges the staged clones into the avatar object. This only happens when both
                // objects are still non-null.
                CombinEquips(gos, loadStatus.Avatar.Transform.gameObject, TheObj);

                // When unTest is false, OldObj is left unchanged, so the next load will not
                // destroy this avatar.
                if (unTest && loadStatus.Avatar.Transform.gameObject != null)
                    OldObj = loadStatus.Avatar.Transform.gameObject;
                loadStatus.Avatar.Transform.gameObject.gameObject.SetActive(true);
                subSuccess();
                // Set back to true on completion; no code in this file sets it to false.
                IsCanChange = true;

            };

            //部件依赖组件优先加载并赋值 例如（袜子依赖下装长短袜而已）
            Specialhandle(partDataCache);

            // Set after Specialhandle so that the count matches the entries iterated below, each
            // of which decrements exactly once. An empty cache sets the count to 0, which fires
            // OnLoadOver immediately through the setter.
            loadStatus.LoadCount = partDataCache.Count;
            loadStatus.Avatar.HangingDrop.Clear();
            loadStatus.Avatar.HangingDrop1.Clear();
            //加载替换Avatar部件
            foreach (KeyValuePair<EquipPart, EquipPartData> equip in partDataCache)
            {
                // Parts with no TypeData or no prefab load nothing but must still decrement, or
                // the counter would never reach zero.
                if (equip.Value.TypeData != null && !string.IsNullOrEmpty(equip.Value.TypeData.Prefab))
                {
                    string assetName = equip.Value.TypeData.Prefab;
                    // Socks may need a different prefab depending on the cached lower garment or
                    // suit.
                    assetName = PretreatmentEquip(assetName, partDataCache, equip.Value);

                    // Asynchronous clone load. Each callback stages its clone, applies bones,
                    // animations and colours, and then releases its share of the counter.
                    ResourceLoader.Instance.LoadCloneAsyn(equip.Value.TypeData.PrefabBundle, assetName
                        , (go) =>
                        {
                            gos.Add(go);
                            // Passing false keeps the prefab's local transform relative to the
                            // staging parent.
                            go.transform.SetParent(TheObj.transform, false);

                            if (ParentBone.ContainsKey(equip.Value.TypeData.Part))
                            {
                                // The indexer overwrites any earlier entry for the same part
                                // rather than throwing.
                                loadStatus.Avatar.HangingDrop[equip.Value.TypeData.Part] = go;
                            }

                            // The current player's skin index and gender replace the static
                            // values. With no scene or player, the last stored values are used
                            // (initially 1 and 女).
                            SceneBase Scene = SceneManager.CurrentScene;
                            ActorBase Actor = null;
                            if (Scene != null) { Actor = Scene.CurrentPlayer; }

                            if (Actor != null)
                            {
                                SkinColorIndex = Actor.Avatar.Data.SkinColor;
                                avatarGender = Actor.AvatarData.TypeData.Gender;
                            }

                            Color32 AA = GetColor(avatarGender, SkinColorIndex).Color; ;
                            // Any texture loads this starts raise LoadCount before this callback's
                            // own decrement below, so the count cannot reach zero early.
                            loadStatus.AddEquipBoneAndAnimation(equip.Value, go, unTest, SkinColorIndex);
                            Renderer[] renders = go.GetComponentsInChildren<Renderer>();
                            foreach (Renderer render in renders)
                            {
                                // Edits go to the shared material, so every renderer using that
                                // material picks up these colours.
                                if (ShaderName.ContainsKey(render.sharedMaterial.shader.name))
                                {
                                    render.sharedMaterial.SetColor("_ClothColor", equip.Value.GetColor(0));
                                    render.sharedMaterial.SetColor("_ClothColor1", equip.Value.GetColor(1));
                                    render.sharedMaterial.SetColor("_SkinColor", AA);
                                    render.sharedMaterial.SetFloat("_SV", GetColor(avatarGender, SkinColorIndex).Brightness);
                                }
                            }

                            // Releases this part's share of the count set before the loop.
                            loadStatus.LoadCount--;
                        }, 0, UnloadLevel.UnloadManual, true);
                }
                else
                {
                    loadStatus.LoadCount--;
                }
            }
        }

        /// <summary>
        /// Merges the staged object ob into the skeleton under obj, re-enables the stored Animator,
        /// destroys ob and moves every renderer under obj onto the player layer. If either object
        /// is null, nothing happens.
        /// </summary>
        public static void CombinEquips(List<GameObject> equipobjects, GameObject obj, GameObject ob)
        {
            if (ob != null && obj != null)
            {
                MeshCombine.CombinStruct ST = MeshCombine.LoadAvatarData(ob, obj.transform);
                MeshCombine.ChangePartInit(ST);
                ani.enabled = true;
                UnityEngine.GameObject.Destroy(ob);
                Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
                for (int i = 0; i < renderers.Length; i++)
                {
                    renderers[i].gameObject.layer = SceneManager.PlayerLayer;
                }
            }
        }

        /// <summary>
        /// Default skin palette index. Each load callback overwrites it from the current player
        /// when one exists.
        /// </summary>
        public static int SkinColorIndex = 1;

        public static Gender avatarGender = Gender.女;

        public static bool IsCanChange = true;
        /// <summary>
        /// Avatar object from the last completed load with unTest set; OnLoadOver destroys it on
        /// the next completion.
        /// </summary>
        public static GameObject OldObj;
        public static Animator ani;
    }

    /// <summary>
    /// Avatar加载状态处理
    /// </summary>  
    public class AvatarLoadStatus
    {
        /// <summary>
        /// Backing store for LoadCount. Reset writes it directly so that zeroing it does not run
        /// OnLoadOver.
        /// </summary>
        private int _loadCount = 0;
        /// <summary>
        /// Set only for 套装: the avatar's original Body bone, which is hidden and moved under the
        /// suit clone.
        /// </summary>
        public GameObject OriginalBodyBone;

        /// <summary>
        /// Invoked on every set that leaves the count at or below zero, so it can run more than
        /// once, for example if the count drops from 0 to -1.
        /// </summary>
        public Action OnLoadOver;

        /// <summary>
        /// 包含加载骨骼部分
        /// </summary>
        /// <param name="loadedEquip">装备实列</param>
        /// <param name="partData">部件类型数据</param>     
        public void AddEquipBoneAndAnimation(EquipPartData partData, GameObject loadedEquip, bool worldPositionStays, int SkinColorIndex)
        {
            EquipPart epa = partData.TypeData.Part;

            //加载头部数据
            if (epa == EquipPart.头脸 && !string.IsNullOrEmpty(partData.TypeData.TextureBundle))
            {
                LoadCount++;
                // The texture name carries the skin index; for example, Texture "Face01" with
                // index 1 loads "Face01_1".
                ResourceLoader.Instance.LoadAssetAsyn<Texture>(partData.TypeData.TextureBundle, partData.TypeData.Texture + "_" + SkinColorIndex,
                o =>
                {
                    // A null texture skips LoadOver but still releases the counter.
                    if (o != null)
                    {
                        SkinnedMeshRenderer smr = loadedEquip.GetComponentInChildren<SkinnedMeshRenderer>();
                        smr.sharedMaterial.SetTexture("_MainTex", o);
                        partData.LoadOver(loadedEquip, SkinColorIndex);
                    }
                    LoadCount--;
                }, 0, UnloadLevel.Unload, true);
            }
            //添加袜子 
            else if (epa == EquipPart.袜子)
            {
                AddTexture(partData, "_MainTex", loadedEquip, SkinColorIndex);
            }
            //表情
            else if (epa == EquipPart.表情)
            {
                // Reads the 表情 entry that InitializeAavtar copied into EquipPartDatas rather than
                // using partData.
                EquipPartData ETD = Avatar.EquipPartDatas[EquipPart.表情];
                LoadCount++;
                ResourceLoader.Instance.LoadAssetAsyn<Texture>(ETD.TypeData.TextureBundle, ETD.TypeData.Texture + "_" + SkinColorIndex,
                o =>
                {
                    if (o != null)
                    {
                        MeshRenderer[] mshRenders = loadedEquip.GetComponentsInChildren<MeshRenderer>();
                        foreach (var mshRender in mshRenders)
                        {
                            // Renderer.material gives each renderer its own material instance, so
                            // these values do not leak to other renderers sharing the original.
                            mshRender.material.SetTexture("_MainTex", o);
                            mshRender.material.SetColor("_ClothColor", ETD.GetColor(0));
                            mshRender.material.SetColor("_ClothColor1", ETD.GetColor(1));
                            mshRender.gameObject.layer = SceneManager.PlayerLayer;
                        }
                    }
                    LoadCount--;
                }, 0, UnloadLevel.UnloadManual, true);
            }
            else
            {
                //添加套装
                if (epa == EquipPart.套装)
                {
                    // Suit skeleton swap. The suit's Body bone moves under the avatar root, the
                    // attachment roots are rebound to bones inside the suit skeleton, and the
                    // original Body bone is hidden and parented under the suit clone.
                    OriginalBodyBone = Avatar.Transform.gameObject.FindChildByName(AvatarExtension.BoneRoot["Body"]);//隐藏分割动态数据
                    GameObject suitBodyBone = loadedEquip.FindChildByName(AvatarExtension.BoneRoot["Body"]);
                    suitBodyBone.transform.SetParent(Avatar.Transform, false);

                    Avatar.HeadRoot = suitBodyBone.FindChildByName(AvatarExtension.BoneRoot["Head"]).transform;
                    Avatar.WingsRoot = suitBodyBone.FindChildByName(AvatarExtension.BoneRoot["Back"]).transform;
                    Avatar.RFootRoot = suitBodyBone.FindChildByName(AvatarExtension.BoneRoot["RFoot"]).transform;
                    Avatar.LFootRoot = suitBodyBone.FindChildByName(AvatarExtension.BoneRoot["LFoot"]).transform;
                    Avatar.SkirtRoot = suitBodyBone.transform;

                    OriginalBodyBone.SetActive(false);

                    OriginalBodyBone.transform.SetParent(loadedEquip.gameObject.transform, false);

                    ReplaceEquipAnimation(partData.TypeData);

                    //挂接处理
                    if (Avatar.HangingDrop1.Count > 0)
                    {
                        // Parts attached earlier through TryReplaceEquipAnimation are found again
                        // by bone name after the swap and re-parented to that bone.
                        foreach (KeyValuePair<Transform, string> itema in Avatar.HangingDrop1)
                        {
                            Transform ap = Avatar.Transform.gameObject.FindChildByName(itema.Value).transform;
                            itema.Key.SetParent(ap, true);//保持局部原始值，不能使用false（会影响动画）
                        }

                    }

                }
                //上装 
                else if (epa == EquipPart.上装)
                {
                    // Only Gender.男 uses the Man_CoatRoot bone; any other gender uses
                    // Woman_CoatRoot.
                    if (partData.TypeData.Gender == Gender.男)
                    {
                        TryReplaceEquipAnimation(partData, loadedEquip, Avatar.SkirtRoot, worldPositionStays, "Man_CoatRoot", "Body");
                    }
                    else
                    {
                        TryReplaceEquipAnimation(partData, loadedEquip, Avatar.SkirtRoot, worldPositionStays, "Woman_CoatRoot", "Body");
                    }
                }
                //下装
                else if (epa == EquipPart.下装)
                {
                    // Every lower garment uses the Woman_SkirtRoot bone name, whatever its gender.
                    TryReplaceEquipAnimation(partData, loadedEquip, Avatar.SkirtRoot, worldPositionStays, "Woman_SkirtRoot", "Body");
                }
                //添加头发
                else if (epa == EquipPart.头发)
                {
                    TryReplaceEquipAnimation(partData, loadedEquip, Avatar.HeadRoot, worldPositionStays, "HairRoot", "Head");
                }
                //添加翅膀
                else if (epa == EquipPart.翅膀)
                {
                    //处理动画 
                    GameObject wingsFX = loadedEquip.FindChildByName("fx_animation", false);
                    // When the wing prefab has an fx_animation child, a new object under the
                    // avatar root gets an Animator that runs the same controller.
                    if (wingsFX != null)
                    {
                        Animator animatorData = wingsFX.GetComponent<Animator>();
                        GameObject wingAnimation = new GameObject("fx_animation");
                        Animator ator = wingAnimation.AddComponent<Animator>();
                        ator.runtimeAnimatorController = animatorData.runtimeAnimatorController;
                        wingAnimation.transform.SetParent(Avatar.Transform, false);
                    }
                    //添加绑定
                    TryReplaceEquipAnimation(partData, loadedEquip, Avatar.WingsRoot, worldPositionStays, "WingRoot", "Back");
                }
                //添加鞋子 
                else if (epa == EquipPart.鞋子)
                {
                    // Both calls search for the same bone name. The first call moves the found
                    // ShoestRoot out of the clone, so the second call finds another bone of that
                    // name if the prefab has one. Each call also reapplies the shoe animations.
                    TryReplaceEquipAnimation(partData, loadedEquip, Avatar.RFootRoot, worldPositionStays, "ShoestRoot", "RFoot");
                    TryReplaceEquipAnimation(partData, loadedEquip, Avatar.LFootRoot, worldPositionStays, "ShoestRoot", "LFoot");
                }
                // Reached for 套装 and for every part without its own texture branch.
                partData.LoadOver(loadedEquip, SkinColorIndex);
            }
        }

        /// <summary>
        /// 根据找到的装备挂点，重新设置父节点gameObjecy
        /// </summary>
        /// <param name="epd">部件数据</param>
        /// <param name="loadedEquip">实例化GameObject</param>
        /// <param name="worldPositionStays">GameObject.transform.parent: worldPositionStays </param>
        /// <param name="boneName">骨骼名</param>     
        /// <param name="targetBonekey">关联骨骼Key，目前有局限性，关联骨骼预先是固定的</param>
        public void TryReplaceEquipAnimation(EquipPartData epd, GameObject loadedEquip, Transform boneRoot, bool worldPositionStays
            , string boneName, string targetBonekey)
        {
            // If the named bone is missing, only the animations are replaced.
            GameObject equipBone = loadedEquip.FindChildByName(boneName, false);
            if (equipBone != null)
            {
                // Records the target bone name so that the 套装 branch can re-attach this bone after
                // a skeleton swap. InitializeAavtar clears HangingDrop1, and Dictionary.Add throws
                // if the same transform is added twice.
                Avatar.HangingDrop1.Add(equipBone.transform, AvatarExtension.BoneRoot[targetBonekey]);
                equipBone.transform.SetParent(boneRoot, worldPositionStays);
            }

            ReplaceEquipAnimation(epd.TypeData);
        }

        /// <summary>
        /// 替换部件动画
        /// </summary>
        public void ReplaceEquipAnimation(EquipTypeData typeData)
        {
            // Each cache key is used both as the override slot name and as the lookup key passed
            // to GetAnimation.
            if (typeData.AnimationCache != null)
            {
                foreach (KeyValuePair<string, System.Json.JsonValue> pair in typeData.AnimationCache)
                {
                    this.ReplaceClothingAnimation(pair.Key, typeData, pair.Key);
                }
            }
        }

        /// <summary>
        /// Avatar 实体类
        /// </summary>
        public AvatarBase Avatar { get; set; }

        /// <summary>
        /// 需要加载装备的数量
        /// </summary>
        public int LoadCount
        {
            get
            {
                return _loadCount;
            }

            set
            {
                _loadCount = value;

                // The check is at or below zero rather than equal to zero, so an over-decremented
                // counter still triggers completion.
                if (_loadCount <= 0 && OnLoadOver != null)
                {
                    OnLoadOver();
                }
            }
        }

        /// <summary>
        /// Zeroes the counter without running OnLoadOver; the LoadCount setter would run it.
        /// </summary>
        public void Reset()
        {
            _loadCount = 0;
        }


        /// <summary>
        /// 加载贴图添加
        /// </summary>     
        public void AddTexture(EquipPartData PartData, string propetryName, GameObject loadedEquip, int SkinColorIndex)
        {
            EquipPart epa = PartData.TypeData.Part;
            if (Avatar.EquipPartDatas.ContainsKey(epa))
            {
                EquipPartData ETD = PartData;
                if (!string.IsNullOrEmpty(ETD.TypeData.Texture))
                {
                    // Raised by one per request before any request starts, so an early callback
                    // cannot drop the count to zero. For example, ColorCount 2 adds 3 and
                    // ColorCount 0 adds 2.
                    LoadCount = LoadCount + 2 + (ETD.ColorCount > 0 ? 1 : 0);
                    ResourceLoader.Instance.LoadAssetAsyn<Texture>(ETD.TypeData.TextureBundle, ETD.TypeData.Texture + "_AC",
                    o1 =>
                    {
                        if (o1 != null)
                        {
                            SkinnedMeshRenderer smr = loadedEquip.GetComponentInChildren<SkinnedMeshRenderer>();
                            if (smr.sharedMaterial != null)
                            {
                                smr.sharedMaterial.SetTexture(propetryName, o1);
                            }
                        }
                        LoadCount--;
                    }, 0, UnloadLevel.Unload, true);

                    if (ETD.ColorCount > 0)
                    {
                        ResourceLoader.Instance.LoadAssetAsyn<Texture>(ETD.TypeData.TextureBundle, ETD.TypeData.Texture + "_BW01",
                        o2 =>
                        {
                            if (o2 != null)
                            {

                                SkinnedMeshRenderer smr = loadedEquip.GetComponentInChildren<SkinnedMeshRenderer>();
                                if (smr.sharedMaterial != null)
                                {
                                    smr.sharedMaterial.SetTexture("_ClothMask", o2);
                                }
                            }
                            LoadCount--;
                        }, 0, UnloadLevel.Unload, true);
                    }

                    ResourceLoader.Instance.LoadAssetAsyn<Texture>(ETD.TypeData.TextureBundle, ETD.TypeData.Texture + "_SK",
                    o3 =>
                    {
                        if (o3 != null)
                        {
                            SkinnedMeshRenderer smr = loadedEquip.GetComponentInChildren<SkinnedMeshRenderer>();
                            if (smr.sharedMaterial != null)
                            {
                                smr.sharedMaterial.SetTexture("_SkinMask", o3);
                                // LoadOver runs only after the skin mask is set, not after the
                                // other textures.
                                ETD.LoadOver(loadedEquip, SkinColorIndex);
                            }
                        }
                        LoadCount--;
                    }, 0, UnloadLevel.Unload, true);
                }
            }
            else
            {
                // When the part is not in EquipPartDatas, _MaskTex is cleared on the first
                // SkinnedMeshRenderer found under the avatar.
                Avatar.Transform.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial.SetTexture("_MaskTex", null);
            }


        }

    }
}
