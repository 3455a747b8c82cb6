/*
 * Holds the game's shared static state: configuration tables keyed by id, the player's scene
 * objects grouped for lookup, the chat cache, key counts and localized text. Type data arrives
 * either from the server, where it is serialized, compressed, written to a cache file and hashed
 * into a PlayerPrefs version, or from that cache file. Both paths go through InitializeTypeData,
 * which replaces every table and then starts an asynchronous text load. Dynamic data must come
 * afterwards, because InitializeDynamicDatas groups the character's scene objects through
 * FindSceneObjectType; AddItem, UpdateItem and RemoveItem then keep the category index current and
 * rebuild the box index. Scene events are relayed to subscribers through static Action fields.
 */
using GameModel.Control;
using GridMap;
using Proto.GameModel;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace GameModel.Data
{
    public static class DataManager
    {
        // 房间大小
        public static int RoomGroup { get; set; }

        // 房间场景信息
        public static SceneListData SceneListData { get; set; }

        // 包含维度list
        public static DimensionListData DimensionListData { get; set; }

        // 收藏场景id列表
        public static List<long> FavoriteSceneList = new List<long>();

        public static bool Fly { get; set; }

        public static Action<AwardsKeyListData> updateKeysTime;

        #region User System

        /// <summary>
        /// Upper bound on how many chat entries speakDatas keeps.
        /// </summary>
        public static readonly int maxSpeakCache = 30;

        public static List<SpeakData> speakDatas = new List<SpeakData>();

        public static Action<SpeakData> OnSpeak;

        /// <summary>
        /// Appends first, then trims the oldest entry. When the 31st message arrives, the count
        /// becomes 31 and index 0 is removed, so the list stays at 30. Subscribers are notified
        /// after the trim.
        /// </summary>
        public static void AddSpeakData(SpeakData sd)
        {
            speakDatas.Add(sd);
            if (speakDatas.Count > maxSpeakCache)
            {
                speakDatas.RemoveAt(0);
            }
            if (OnSpeak != null)
            {
                OnSpeak(sd);
            }
        }
        #endregion

        #region Scene System

        /// <summary>
        /// Unlike most tables, this one has no initializer. It exists only after InitializeTypeData
        /// has run, so FindSceneType called before then throws instead of returning null.
        /// </summary>
        private static Dictionary<long, SceneTypeData> _sceneTypes;

        /// <summary>
        /// Every Find* method in this class follows this pattern: it returns null for an unknown id
        /// rather than throwing.
        /// </summary>
        public static SceneTypeData FindSceneType(long id)
        {
            if (_sceneTypes.ContainsKey(id))
            {
                return _sceneTypes[id];
            }
            return null;
        }

        /// <summary>
        /// 调用服务器进入场景(补丁)
        /// </summary>
        public static Action<SceneData> OnEnterScene;

        public static void EnterScene(SceneData sd)
        {
            // Only forwards to subscribers; with none attached, the call does nothing.
            if (OnEnterScene != null)
            {
                OnEnterScene(sd);
            }
        }

        #endregion

        #region SceneSetting

        /// <summary>
        /// 场景配置(当前场景的配置)
        /// </summary>
        public static SceneSettingData SceneSettingData;

        public static void SceneSetting(SceneSettingData ssd)
        {
            // Replaces the current scene's setting wholesale; nothing is merged.
            SceneSettingData = ssd;
        }

        #endregion

        #region ScenePublicData

        public static Action<ScenePublicData> ChangeScenePublic;

        /// <summary>
        /// 处理场景广播
        /// </summary>
        /// <param name="SPD"></param>
        public static void ChangeScenePublicData(ScenePublicData SPD)
        {
            // Does nothing when no handler is subscribed.
            if (ChangeScenePublic != null)
            {
                ChangeScenePublic(SPD);
            }
        }

        #endregion

        #region Avatar System

        /// <summary>
        /// Also created only in InitializeTypeData, so FindAvatarTypeData and AvatarTypes need type
        /// data to be loaded first.
        /// </summary>
        private static Dictionary<long, AvatarTypeData> _avatarTypes;

        /// <summary>
        /// Exposes the live dictionary. InitializeTypeData assigns a new instance instead of
        /// clearing this one, so a reference held across a reload keeps the old tables.
        /// </summary>
        public static Dictionary<long, AvatarTypeData> AvatarTypes { get { return _avatarTypes; } }

        public static AvatarTypeData FindAvatarTypeData(long id)
        {
            if (_avatarTypes.ContainsKey(id))
            {
                return _avatarTypes[id];
            }
            return null;
        }
        #endregion

        #region Room

        /// <summary>
        /// Starts empty, so FindRoomType returns null before type data loads instead of throwing.
        /// </summary>
        private static Dictionary<long, RoomTypeData> _roomTypes = new Dictionary<long, RoomTypeData>();

        public static Dictionary<long, RoomTypeData> RoomTypes { get { return _roomTypes; } }

        public static RoomTypeData FindRoomType(long id)
        {
            if (_roomTypes.ContainsKey(id))
            {
                return _roomTypes[id];
            }
            return null;
        }

        #endregion

        #region Shop

        private static Dictionary<long, ShopItemTypeData> _shopItemTypes = new Dictionary<long, ShopItemTypeData>();

        public static Dictionary<long, ShopItemTypeData> ShopItemTypes { get { return _shopItemTypes; } }

        public static ShopItemTypeData FindShopItemType(long id)
        {
            if (_shopItemTypes.ContainsKey(id))
            {
                return _shopItemTypes[id];
            }
            return null;
        }

        #endregion

        #region Mission
        private static Dictionary<long, MissionTypeData> _MissionTypes = new Dictionary<long, MissionTypeData>();

        public static Dictionary<long, MissionTypeData> MissionTypeData { get { return _MissionTypes; } }

        public static MissionTypeData FindMisssionType(long id)
        {
            if (_MissionTypes.ContainsKey(id))
            {
                return _MissionTypes[id];
            }

            return null;
        }
        #endregion

        #region ItemBag

        private static Dictionary<long, ItemTypeData> _ItemTypeDatas = new Dictionary<long, ItemTypeData>();

        public static Dictionary<long, ItemTypeData> ItemTypeDatas { get { return _ItemTypeDatas; } }

        public static ItemTypeData FindItemType(long id)
        {
            if (_ItemTypeDatas.ContainsKey(id))
            {
                return _ItemTypeDatas[id];
            }
            return null;
        }

        #endregion

        #region SceneObject

        private static Dictionary<long, SceneObjectTypeData> _sceneObjectTypeDatas = new Dictionary<long, SceneObjectTypeData>();

        public static Dictionary<long, SceneObjectTypeData> SceneObjectTypeDatas { get { return _sceneObjectTypeDatas; } }

        private static Dictionary<long, SceneComponentTypeData> _sceneComponentTypeDatas = new Dictionary<long, SceneComponentTypeData>();

        /// <summary>
        /// Exposes the scene component table under this name; FindWallType reads the same
        /// dictionary.
        /// </summary>
        public static Dictionary<long, SceneComponentTypeData> WallTypeDatas { get { return _sceneComponentTypeDatas; } }

        public static SceneComponentTypeData FindWallType(long id)
        {
            if (_sceneComponentTypeDatas.ContainsKey(id))
            {
                return _sceneComponentTypeDatas[id];
            }
            return null;
        }

        public static SceneObjectTypeData FindSceneObjectType(long id)
        {
            if (_sceneObjectTypeDatas.ContainsKey(id))
            {
                return _sceneObjectTypeDatas[id];
            }
            return null;
        }

        #endregion

        #region Equip

        private static Dictionary<long, EquipTypeData> _equipTypeDatas = new Dictionary<long, EquipTypeData>();

        public static Dictionary<long, EquipTypeData> EquipTypeDatas { get { return _equipTypeDatas; } }

        public static EquipTypeData FindEquipType(long id)
        {
            if (_equipTypeDatas.ContainsKey(id))
            {
                return _equipTypeDatas[id];
            }
            return null;
        }
        #endregion

        #region Role

        private static Dictionary<long, RoleTypeData> _roleTypeDatas = new Dictionary<long, RoleTypeData>();

        public static Dictionary<long, RoleTypeData> RoleTypeDatas { get { return _roleTypeDatas; } }

        public static RoleTypeData FindRoleType(long id)
        {
            if (_roleTypeDatas.ContainsKey(id))
            {
                return _roleTypeDatas[id];
            }
            return null;
        }
        #endregion

        #region Synthetic_Data

        private static Dictionary<long, SyntheticTypeData> _synthetictypedatas = new Dictionary<long, SyntheticTypeData>();

        public static Dictionary<long, SyntheticTypeData> SyntheticTypeDatas { get { return _synthetictypedatas; } }

        public static SyntheticTypeData FindSyntheticType(long id)
        {
            if (_synthetictypedatas.ContainsKey(id))
            {
                return _synthetictypedatas[id];
            }
            return null;
        }
        #endregion

        #region Skill
        private static Dictionary<long, SkillTypeData> _skillTypeDatas = new Dictionary<long, SkillTypeData>();

        public static Dictionary<long, SkillTypeData> SkillTypeDatas { get { return _skillTypeDatas; } }

        public static SkillTypeData FindSkillType(long id)
        {
            if (_skillTypeDatas.ContainsKey(id))
            {
                return _skillTypeDatas[id];
            }
            return null;
        }
        #endregion

        #region Bullet
        private static Dictionary<long, BulletTypeData> _bulletTypeDatas = new Dictionary<long, BulletTypeData>();

        public static Dictionary<long, BulletTypeData> BulletTypeDatas { get { return _bulletTypeDatas; } }


        public static BulletTypeData FindBulletType(long id)
        {
            if (_bulletTypeDatas.ContainsKey(id))
            {
                return _bulletTypeDatas[id];
            }
            return null;
        }
        #endregion

        #region Key
        private static Dictionary<long, AwardsKeyTypeData> _awardsKeyTypeDatas = new Dictionary<long, AwardsKeyTypeData>();

        public static Dictionary<long, AwardsKeyTypeData> AwardsKeyTypeDatas { get { return _awardsKeyTypeDatas; } }

        public static AwardsKeyTypeData FindAwardsKeyType(long id)
        {
            if (_awardsKeyTypeDatas.ContainsKey(id))
            {
                return _awardsKeyTypeDatas[id];
            }
            return null;
        }
        #endregion

        #region Init TypeData

        /// <summary>
        /// 从服务器初始化TypeData(初始化的时候,会做缓存，并验证版本：Cache:TypeDatas.dat 文件不存在将重新加载，文件存在，验证版本：GameApplication.typeVersion)      
        /// </summary>
        /// <param name="tgd">类型组数据</param>
        public static void InitializeTypeDataFromServer(TypeGroupData tgd)
        {
            // The stream holds the serialized type group only long enough to take its bytes for
            // caching.
            using (MemoryStream ms = new MemoryStream())
            {
                tgd.WriteTo(ms);

                byte[] bytes = ms.ToArray();

                Debug.Log("ByteLength=" + bytes.Length);

                // The version hash below is taken from these compressed bytes, the same bytes
                // saved to the cache file.
                bytes = bytes.Compress();

                Debug.Log("CompressByteLength=" + bytes.Length);

                // Saved under CacheKey, which LoadTypeDataFromFile reads back.
                FileHelp.SaveByte(CacheKey, bytes);

                string version = CryptoHelp.MD5(bytes);
                Debug.Log("TypeVersion=" + version);
                // Stored under CachedTypeVersion and saved at once, so the version survives a
                // restart together with the cache file.
                PlayerPrefs.SetString(CachedTypeVersion, version);
                PlayerPrefs.Save();
            }

            // The tables are built only after the cache and version are written. An exception
            // while saving stops the method before this call.
            InitializeTypeData(tgd);
        }

        /// <summary>
        /// 从本地缓存文件初始化TypeData(初始化的时候 TypeDatas.dat文件存在, GameApplication.typeVersion存在,请认真确认验证以上两条件)
        /// </summary>
        public static void LoadTypeDataFromFile()
        {
            byte[] bytes = FileHelp.Read(CacheKey);
            // A missing or empty cache leaves every table as it was.
            if (bytes != null && bytes.Length > 0)
            {
                TypeGroupData tgd = new TypeGroupData();
                try
                {
                    tgd.ReadFrom(bytes, 0, bytes.Length);

                    InitializeTypeData(tgd);
                }
                catch
                {
                    // Any failure while parsing or building the tables clears the application's
                    // TypeVersion and logs a warning; the exception is not rethrown.
                    GameApplication.Instance.TypeVersion = "";
                    Debug.LogWarning("Clear typeVersion");
                }
            }
        }

        /// <summary>
        /// Each table is replaced by a fresh dictionary, and a null source list leaves that table
        /// empty. When ids repeat, the last entry wins: two SkillTypes with Id 7 leave the second
        /// one in the table. The order of the blocks does not matter, because no table reads
        /// another here.
        /// </summary>
        private static void InitializeTypeData(TypeGroupData tgd)
        {
            _sceneTypes = new Dictionary<long, SceneTypeData>();
            if (tgd.SceneTypes != null)
            {
                foreach (var sceneType in tgd.SceneTypes)
                {
                    if (!_sceneTypes.ContainsKey(sceneType.Id)) _sceneTypes.Add(sceneType.Id, sceneType);
                    else _sceneTypes[sceneType.Id] = sceneType;
                }
            }

            _roomTypes = new Dictionary<long, RoomTypeData>();
            if (tgd.RoomTypes != null)
            {
                foreach (var roomType in tgd.RoomTypes)
                {
                    if (!_roomTypes.ContainsKey(roomType.Id)) _roomTypes.Add(roomType.Id, roomType);
                    else _roomTypes[roomType.Id] = roomType;
                }
            }

            _avatarTypes = new Dictionary<long, AvatarTypeData>();
            if (tgd.AvatarTypes != null)
            {
                foreach (var avatarType in tgd.AvatarTypes)
                {
                    if (!_avatarTypes.ContainsKey(avatarType.Id)) _avatarTypes.Add(avatarType.Id, avatarType);
                    else _avatarTypes[avatarType.Id] = avatarType;
                }
            }

            _shopItemTypes = new Dictionary<long, ShopItemTypeData>();
            if (tgd.ShopItemTypes != null)
            {
                foreach (var itemType in tgd.ShopItemTypes)
                {
                    if (!_shopItemTypes.ContainsKey(itemType.Id)) _shopItemTypes.Add(itemType.Id, itemType);
                    else _shopItemTypes[itemType.Id] = itemType;
                }
            }

            _sceneObjectTypeDatas = new Dictionary<long, SceneObjectTypeData>();
            if (tgd.SceneObjectTypes != null)
            {
                foreach (var item in tgd.SceneObjectTypes)
                {
                    if (!_sceneObjectTypeDatas.ContainsKey(item.Id)) _sceneObjectTypeDatas.Add(item.Id, item);
                    else _sceneObjectTypeDatas[item.Id] = item;
                }
            }


            _equipTypeDatas = new Dictionary<long, EquipTypeData>();
            if (tgd.EquipTypes != null)
            {
                foreach (var item in tgd.EquipTypes)
                {
                    if (!_equipTypeDatas.ContainsKey(item.Id)) _equipTypeDatas.Add(item.Id, item);
                    else _equipTypeDatas[item.Id] = item;
                }
            }



            _roleTypeDatas = new Dictionary<long, RoleTypeData>();
            if (tgd.RoleTypes != null)
            {
                foreach (var item in tgd.RoleTypes)
                {
                    if (!_roleTypeDatas.ContainsKey(item.Id)) _roleTypeDatas.Add(item.Id, item);
                    else _roleTypeDatas[item.Id] = item;
                }
            }

            //SyntheticTypeData
            _synthetictypedatas = new Dictionary<long, SyntheticTypeData>();
            if (tgd.SyntheticTypes != null)
            {
                foreach (var item in tgd.SyntheticTypes)
                {
                    if (!_synthetictypedatas.ContainsKey(item.Id)) _synthetictypedatas.Add(item.Id, item);
                    else _synthetictypedatas[item.Id] = item;
                }
            }

            _sceneComponentTypeDatas = new Dictionary<long, SceneComponentTypeData>();
            if (tgd.SceneComponentTypes != null)
            {
                foreach (var item in tgd.SceneComponentTypes)
                {
                    if (!_sceneComponentTypeDatas.ContainsKey(item.Id)) _sceneComponentTypeDatas.Add(item.Id, item);
                    else _sceneComponentTypeDatas[item.Id] = item;
                }
            }



            _ItemTypeDatas = new Dictionary<long, ItemTypeData>();
            if (tgd.ItemTypes != null)
            {
                foreach (var item in tgd.ItemTypes)
                {
                    if (!_ItemTypeDatas.ContainsKey(item.Id)) _ItemTypeDatas.Add(item.Id, item);
                    else _ItemTypeDatas[item.Id] = item;
                }
            }

            _MissionTypes = new Dictionary<long, MissionTypeData>();
            if (tgd.MissionTypes != null)
            {
                foreach (var item in tgd.MissionTypes)
                {
                    if (!_MissionTypes.ContainsKey(item.Id)) _MissionTypes.Add(item.Id, item);
                    else _MissionTypes[item.Id] = item;
                }
            }

            //SkillTypeDatas
            _skillTypeDatas = new Dictionary<long, SkillTypeData>();
            if (tgd.SkillTypes != null)
            {
                foreach (var item in tgd.SkillTypes)
                {
                    if (!_skillTypeDatas.ContainsKey(item.Id)) _skillTypeDatas.Add(item.Id, item);
                    else _skillTypeDatas[item.Id] = item;
                }
            }

            //BulletTypeDatas
            _bulletTypeDatas = new Dictionary<long, BulletTypeData>();
            if (tgd.BulletTypeDatas != null)
            {
                foreach (var item in tgd.BulletTypeDatas)
                {
                    if (!_bulletTypeDatas.ContainsKey(item.Id)) _bulletTypeDatas.Add(item.Id, item);
                    else _bulletTypeDatas[item.Id] = item;
                }
            }

            //AwardsKeyTypeDatas
            _awardsKeyTypeDatas = new Dictionary<long, AwardsKeyTypeData>();
            if (tgd.AwardsKeyTypeDatas != null)
            {
                foreach (var item in tgd.AwardsKeyTypeDatas)
                {
                    if (!_awardsKeyTypeDatas.ContainsKey(item.Id)) _awardsKeyTypeDatas.Add(item.Id, item);
                    else _awardsKeyTypeDatas[item.Id] = item;
                }
            }

            // The text table is loaded asynchronously, so localized strings may not be available
            // yet when this method returns.
            InitializeText();
        }
        #endregion


        /// <summary>
        /// 初始化动态数据(进入场景前提数据)
        /// </summary>
        public static void InitializeDynamicDatas()
        {

            // Key counts come first, then the category grouping. The box grouping runs last
            // because it reads the Box category from sceneObjectPartDict.
            InitializeKeyCountList();
            // Every object's Type must exist in the scene object table; an unknown type makes
            // FindSceneObjectType return null, and reading its Category then throws.
            InitializeAllItems(GameMain.Character.SceneObjects);
            InitializeBoxItems();
        }


        #region Scene SceneObjects

        /// <summary>
        /// 按类型分的场景物件包
        /// </summary>
        public static Dictionary<int, Dictionary<long, SceneObjectData>> sceneObjectPartDict;

        /// <summary>
        /// 按等级存的场景箱子
        /// </summary>
        public static Dictionary<int, Dictionary<long, SceneObjectData>> sceneObjectBoxDict;

        /// <summary>
        /// 初始化投影物件信息
        /// </summary>
        /// <param name="sceneObjects"></param>
        private static void InitializeAllItems(Dictionary<long, SceneObjectData> sceneObjects)
        {
            // Rebuilt from scratch on each call. Objects A and B of category 2 and C of category 5
            // give {2: {A, B}, 5: {C}}.
            sceneObjectPartDict = new Dictionary<int, Dictionary<long, SceneObjectData>>();
            foreach (SceneObjectData sod in sceneObjects.Values)
            {
                SceneObjectTypeData sotd = FindSceneObjectType(sod.Type);
                if (!sceneObjectPartDict.ContainsKey((int)sotd.Category))
                {
                    Dictionary<long, SceneObjectData> st = new Dictionary<long, SceneObjectData>();
                    st.Add(sod.Id, sod);
                    sceneObjectPartDict.Add((int)sotd.Category, st);
                }
                else
                {
                    sceneObjectPartDict[(int)sotd.Category].Add(sod.Id, sod);
                }
            }
        }

        //按品质分箱子保存
        private static void InitializeBoxItems()
        {
            // Rebuilt from scratch each time from the Box category. When no box category exists,
            // sceneObjectBoxDict is left empty.
            Dictionary<long, SceneObjectData> sodDict = GetCurSceneObjectDataByCategory((int)Constant.SceneObjectsType.Box);

            sceneObjectBoxDict = new Dictionary<int, Dictionary<long, SceneObjectData>>();
            if (sodDict != null)
            {
                foreach (SceneObjectData sod in sodDict.Values)
                {
                    // Boxes are bucketed by their type's Quality; the bucket for a quality is
                    // created the first time a box of that quality appears.
                    SceneObjectTypeData sotd = FindSceneObjectType(sod.Type);
                    if (!sceneObjectBoxDict.ContainsKey((int)sotd.Quality))
                    {
                        Dictionary<long, SceneObjectData> st = new Dictionary<long, SceneObjectData>();
                        st.Add(sod.Id, sod);
                        sceneObjectBoxDict.Add((int)sotd.Quality, st);
                    }
                    else
                    {
                        sceneObjectBoxDict[(int)sotd.Quality].Add(sod.Id, sod);
                    }
                }
            }
        }


        #region 按类型分Scoket
        /// <summary>
        /// 获取某类型的场景物件包
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public static Dictionary<long, SceneObjectData> GetCurSceneObjectDataByCategory(int category)
        {
            // Returns the live inner dictionary, not a copy, so a caller's edits change the index.
            // Returns null when grouping has not run yet or the category has no objects.
            if (sceneObjectPartDict != null)
            {
                if (sceneObjectPartDict.ContainsKey(category))
                {
                    return sceneObjectPartDict[category];
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// 获取所有的场景物件列表
        /// </summary>
        /// <returns></returns>
        public static Dictionary<long, SceneObjectData> GetAllSceneObjectParts()
        {
            // Flattens every category into a new dictionary, keeping an id seen in more than one
            // bucket only once. Returns an empty result before grouping has run.
            Dictionary<long, SceneObjectData> dict = new Dictionary<long, SceneObjectData>();
            if (sceneObjectPartDict != null)
            {
                foreach (KeyValuePair<int, Dictionary<long, SceneObjectData>> item in sceneObjectPartDict)
                {
                    foreach (KeyValuePair<long, SceneObjectData> sod in item.Value)
                    {
                        if (!dict.ContainsKey(sod.Key))
                        {
                            dict.Add(sod.Key, sod.Value);
                        }
                    }
                }
            }

            return dict;

        }
        #endregion

        #region 按品质分Box

        /// <summary>
        /// 获取所有的场景箱子列表
        /// </summary>
        /// <returns></returns>
        public static Dictionary<long, SceneObjectData> GetAllsceneObjectBoxs()
        {
            // Same flattening as GetAllSceneObjectParts, applied to the box buckets.
            Dictionary<long, SceneObjectData> dict = new Dictionary<long, SceneObjectData>();
            if (sceneObjectBoxDict != null)
            {
                foreach (KeyValuePair<int, Dictionary<long, SceneObjectData>> item in sceneObjectBoxDict)
                {
                    foreach (KeyValuePair<long, SceneObjectData> sod in item.Value)
                    {
                        if (!dict.ContainsKey(sod.Key))
                        {
                            dict.Add(sod.Key, sod.Value);
                        }
                    }
                }
            }

            return dict;
        }


        /// <summary>
        /// 获取某品质的场景箱子列表
        /// </summary>
        /// <returns></returns>
        public static Dictionary<long, SceneObjectData> GetCurSceneObjectBoxDataByQuality(int quality)
        {
            // Returns the live bucket for that quality, or null when the quality has no boxes or
            // grouping has not run.
            if (sceneObjectBoxDict != null)
            {
                if (sceneObjectBoxDict.ContainsKey(quality))
                {
                    return sceneObjectBoxDict[quality];
                }
                return null;
            }
            return null;
        }
        #endregion
        /// <summary>
        /// 新增物件，按类型分信息
        /// </summary>
        /// <param name="data"></param>
        public static void AddItem(SceneObjectData data)
        {
            // Needs InitializeDynamicDatas to have run, since sceneObjectPartDict is dereferenced
            // directly. Dictionary.Add throws ArgumentException if the id is already in that
            // category's bucket.
            SceneObjectTypeData sotd = FindSceneObjectType(data.Type);
            if (!sceneObjectPartDict.ContainsKey((int)sotd.Category))
            {
                Dictionary<long, SceneObjectData> st = new Dictionary<long, SceneObjectData>();
                st.Add(data.Id, data);
                sceneObjectPartDict.Add((int)sotd.Category, st);
            }
            else
            {
                sceneObjectPartDict[(int)sotd.Category].Add(data.Id, data);
            }

            // The box index is rebuilt in full from the Box category, so a newly added box appears
            // under its quality.
            InitializeBoxItems();
        }

        /// <summary>
        /// 更新物件,按类型分信息
        /// </summary>
        /// <param name="data"></param>
        public static void UpdateItem(SceneObjectData data)
        {
            SceneObjectTypeData sotd = FindSceneObjectType(data.Type);
            if (sceneObjectPartDict.ContainsKey((int)sotd.Category))
            {
                // The indexer overwrites an existing entry or inserts a new one. When the category
                // has no bucket yet, the object is not recorded.
                sceneObjectPartDict[(int)sotd.Category][data.Id] = data;
            }
            InitializeBoxItems();
        }

        /// <summary>
        /// 删除物件，按类型分信息
        /// </summary>
        /// <param name="data"></param>
        public static void RemoveItem(SceneObjectData data)
        {
            SceneObjectTypeData sotd = FindSceneObjectType(data.Type);
            if (sceneObjectPartDict.ContainsKey((int)sotd.Category))
            {
                // Removing an id that is absent is a no-op, and an emptied bucket stays in the
                // dictionary.
                sceneObjectPartDict[(int)sotd.Category].Remove(data.Id);
            }
            // Rebuilding the box index here drops a removed box from its quality bucket.
            InitializeBoxItems();
        }
        #endregion


        #region 按品质分开启箱子物品


        /// <summary>
        /// 钥匙数量
        /// </summary>
        public static List<int> keyCountList = new List<int>();

        //初始化每种钥匙拥有数量
        private static void InitializeKeyCountList()
        {
            // Appends one zero for each value below KeyQuality.Max.
            for (int i = 0; i < (int)KeyQuality.Max; i++)
            {
                keyCountList.Add(0);
            }
        }

        //得到可用钥匙数量
        public static bool CheckKeyCountAvaiable(SceneObject obj)
        {
            // Quality is treated as 1-based: quality 3 reads keyCountList[2]. A quality of 0 gives
            // index -1 and throws ArgumentOutOfRangeException.
            if (keyCountList[(int)obj.TypeData.Quality - 1] > 0)
                return true;

            return false;
        }

        /// <summary>
        /// 校验消耗货币是否足够(当前始终返回false)
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool CheckMoneyAvaiable(SceneObject obj)
        {
            return false;
        }

        #endregion


        #region CachedTypeData

        /// <summary>
        /// File key for the compressed type data cache; CachedTypeVersion is the PlayerPrefs key
        /// for its hash.
        /// </summary>
        private const string CacheKey = "TypeDataCache";
        private const string CachedTypeVersion = "typeVersion";

        #endregion Cache

        #region Text

        /// <summary>
        /// Maps a text key to its strings, indexed by language type.
        /// </summary>
        private static Dictionary<string, Dictionary<TextType, string>> textGroup;

        public static Dictionary<string, Dictionary<TextType, string>> TextGroup { get; set; }

        /// <summary>
        /// 调用初始化方法
        /// </summary>
        private static void InitializeText()
        {
            // Replaced before the asset loads. Until the callback runs, every lookup misses and
            // logs an error.
            textGroup = new Dictionary<string, Dictionary<TextType, string>>();

            ResourceLoader.Instance.LoadAssetAsyn<TextAsset>("ui/language", "language", (o) =>
            {
                var textAsset = o;
                // Each row holds the key in column 0 and one string per TextType after it. The row
                // ["btn_ok", "A", "B"] maps TextType 1 to "A" and TextType 2 to "B".
                var result = ParseText.ParseTextByString(textAsset.text);

                foreach (var v in result)
                {
                    Dictionary<TextType, string> tempDic = new Dictionary<TextType, string>();
                    for (int i = 1; i < v.Length; i++)
                    {
                        tempDic.Add((TextType)i, v[i]);
                    }
                    
                    // A key repeated in a later row replaces the earlier row's strings entirely.
                    if (!textGroup.ContainsKey(v[0]))
                    {
                        textGroup.Add(v[0], tempDic);
                    }
                    else
                    {
                        textGroup[v[0]] = tempDic;
                    }
                }

            });
        }

        /// <summary>
        /// 取得相应的选项(不存在就会报错并返回null)
        /// </summary>
        /// <param name="key">文本键</param>
        /// <param name="type">想要取得的语言类型</param>
        /// <returns></returns>
        public static string GetStringByKeyAndTextType(string key, TextType type)
        {
            // Two-level lookup that logs an error and returns null when the key is missing or the
            // key has no string for that language.
            if (textGroup.ContainsKey(key))
            {
                if (textGroup[key].ContainsKey(type))
                {
                    return textGroup[key][type].ToString();
                }
                else
                {
                    Debug.LogError("Can not find " + type + " in textGroup[key]");
                    return null;
                }
            }
            else
            {
                Debug.LogError("Can not find " + key + " in textGroup");
                return null;
            }
        }
        #endregion
    }


}
