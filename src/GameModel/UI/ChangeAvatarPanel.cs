/*
 * Runs the avatar dressing screen. It keeps one entry per equipment slot in partDataCache, lists
 * the items for a chosen slot in a DelayLoadGrid, previews choices on a separately loaded avatar,
 * and can send the result to the server. Initialize wires the UI and starts loading the avatar
 * root. When that load finishes, the cache is filled from the player's default, owned and
 * temporary equips and the model is drawn. A part toggle calls ChangeEquip, then changeEquipPart,
 * then InitializeItems, which creates one EquipItem per grid entry. The grid later calls each
 * item's CreateInstance and Show. Clicking an item calls TryEquip, which rewrites the affected
 * slots and redraws through TryCreateAvatar. AvatarExtension.IsCanChange gates both TryEquip and
 * RequestEquip; each of them clears it before acting, and Show also clears it.
 */
using System;
using System.Collections.Generic;
using Proto.GameModel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using GameModel.Control;
using GameModel.Data;
using GameModel;
using Proto;

namespace GameModel.UI
{
    /// <summary>
    /// EquipItem instances do not hold a reference to this panel. They reach its partDataCache and
    /// TryEquip through PanelManager.ChangeAvatarPanel.
    /// </summary>
    public class ChangeAvatarPanel : PanelBase
    {
        /// <summary>
        /// Wraps one grid entry. Its widget fields stay null until the grid calls Show with a live
        /// instance, so Update only paints correctly after Show has bound them.
        /// </summary>
        class EquipItem
        {
            GameObject root;

            /// <summary>
            /// This is the grid entry itself. Character_OnRemoveEquipObject passes it back to the
            /// grid to remove the cell.
            /// </summary>
            public DelayLoadGrid.GridItem Item { get; private set; }

            private Image ClothingIcon;
            private Image ClothingBack;
            private Image Glare;
            private Image Onlocked;
            private TMPro.TextMeshProUGUI ClothingName;

            /// <summary>
            /// When Data.Data is non-null, the entry is an owned equip matched by its Id. When it
            /// is null, the entry is a type-only or temporary choice matched by TempType.
            /// </summary>
            public EquipPartData Data { get; private set; }

            private Toggle ClothingBackButton;
            private GameObject Selected;

            /// <summary>
            /// Only hooks the grid callbacks here. No instance or sprite is created until the grid
            /// decides to show the entry.
            /// </summary>
            public EquipItem(DelayLoadGrid.GridItem _item, EquipPartData _data)
            {
                Item = _item;
                Data = _data;

                _item.OnCreateInstance = CreateInstance;
                _item.OnShow = Show;
                
            }

            /// <summary>
            /// First tries to reuse an object from the pool key "EquipItem", the same key Hide
            /// returns objects to. It instantiates the prefab only when the pool gives back null.
            /// </summary>
            private GameObject CreateInstance(GameObject prefab)
            {
                GameObject obj = PanelManager.GetItemFromPool("EquipItem");
                if (obj == null)
                {
                    obj = GameObject.Instantiate(prefab) as GameObject;
                }
                return obj;
            }

            /// <summary>
            /// Builds the icon in one of two ways. For recolourable types (ChangeableColorCount
            /// &gt; 0) it loads three layers, named with the suffixes _AC, _BW01 and _BW02, and
            /// combines them on the GPU with Data.GetColor(0) and GetColor(1) into a new texture
            /// and sprite. Any other type uses the _AC sprite as it is. After that it sets the
            /// quality background and the name.
            /// </summary>
            public void Update(EquipPartData ed)
            {
                Data = ed;

                Sprite clothingTemplate = null;
                Sprite bw1 = null;
                Sprite bw2 = null;

                Sprite tempTemplate = ResourceLoader.Instance.LoadAsset<Sprite>(Data.TypeData.IconBundle, Data.TypeData.Icon + "_AC");
                

                // the sprite icon state
                if (Data.TypeData.ChangeableColorCount > 0)
                {
                    if (tempTemplate == null)
                    {
                        // Every layer that fails to load falls back to the shared
                        // transparentDefault sprite, so the combine step below still gets three
                        // textures.
                        tempTemplate = ResourceLoader.Instance.LoadAsset<Sprite>("ui/equipicon", "transparentDefault");
                    }
                    clothingTemplate = tempTemplate;

                    Sprite bw01 = ResourceLoader.Instance.LoadAsset<Sprite>(Data.TypeData.IconBundle, Data.TypeData.Icon + "_BW01");

                    if (bw01 == null)
                    {
                        bw01 = ResourceLoader.Instance.LoadAsset<Sprite>("ui/equipicon", "transparentDefault");
                    }
                    bw1 = bw01;

                    Sprite bw02 = ResourceLoader.Instance.LoadAsset<Sprite>(Data.TypeData.IconBundle, Data.TypeData.Icon + "_BW02");

                    if (bw02 == null)
                    {
                        bw02 = ResourceLoader.Instance.LoadAsset<Sprite>("ui/equipicon", "transparentDefault");
                    }
                    bw2 = bw02;

                    if (ClothingIcon != null)
                    {
                        // Each call creates a fresh texture and sprite. Setting overrideSprite as
                        // well keeps any override on the Image from hiding the new icon.
                        var icon = CombinTextureWithShader.CombinItem(Shader.Find("Custom/CombinIconTexture"),
                            clothingTemplate.texture, bw1.texture, bw2.texture, Data.GetColor(0), Data.GetColor(1));
                        var sprite = Sprite.Create(icon, new Rect(0, 0, icon.width, icon.height), new Vector2(0.5f, 0.5f));
                        ClothingIcon.sprite = sprite;
                        ClothingIcon.overrideSprite = sprite;
                    }
                }
                else
                {
                    ClothingIcon.sprite = tempTemplate;
                    ClothingIcon.overrideSprite = tempTemplate;
                }

                // The background sprite name comes from the integer value of the quality. For
                // example, a Quality of 3 selects "Quality_3" in ui/commonsprite.
                Sprite BackIcon = ResourceLoader.Instance.LoadAsset<Sprite>("ui/commonsprite", "Quality_" + (int)Data.TypeData.Quality);
                if (Glare != null)
                {
                    Glare.sprite = BackIcon;
                    Glare.overrideSprite = BackIcon;
                }

                if (ClothingName != null)
                {
                    ClothingName.text = Data.TypeData.Name;
                }
            }

 
            /// <summary>
            /// Binds the child widgets by name each time, because the instance may be a pooled
            /// object last used by another item. It pre-checks the toggle when the slot's cached
            /// entry has the same owned equip Id. Temporary entries, which have a null Data, are
            /// never pre-checked here.
            /// </summary>
            public void Show(GameObject go)
            {
                root = go;
                Selected = go.FindChildByName("Selected");
                ClothingIcon = go.FindChildByName("ClothingIcon").GetComponent<Image>();
                ClothingBack = go.FindChildByName("ClothingBack").GetComponent<Image>();
                Glare = go.FindChildByName("Glare").GetComponent<Image>();
                Onlocked = go.FindChildByName("Onlocked").GetComponent<Image>();
                ClothingName = go.FindChildByName("ClothingName").GetComponent<TMPro.TextMeshProUGUI>();
                ClothingBackButton = go.FindChildByName("ClothingBack").GetComponent<Toggle>();
                // Listeners are cleared first, and the click listener is added only after isOn has
                // been set. Because of that order, pre-selecting the current equip does not fire
                // OnClick, and so does not start TryEquip.
                ClothingBackButton.onValueChanged.RemoveAllListeners();
                if (PanelManager.ChangeAvatarPanel.partDataCache.ContainsKey(Data.TypeData.Part))
                {
                    if (PanelManager.ChangeAvatarPanel.partDataCache[Data.TypeData.Part].Data != null
                        && Data.Data != null && PanelManager.ChangeAvatarPanel.partDataCache[Data.TypeData.Part].Data.Id == Data.Data.Id)
                    {
                        ClothingBackButton.isOn = true;
                    }
                }

                // Items for the other gender are shown but disabled in effect. Leaving the toggle
                // group lets them switch on without clearing the group's selection, dropping the
                // graphic hides their check mark, and all four images are tinted grey (155). Items
                // marked Gender.无 are exempt. TryEquip refuses such items with the same gender
                // test.
                if (Data.TypeData.Gender != SceneManager.CurrentScene.CurrentPlayer.AvatarTypeData.Gender && Data.TypeData.Gender != Gender.无)
                {
                    ClothingBackButton.group = null;
                    ClothingBackButton.graphic = null;
                    ClothingBack.color = new Color32(155, 155, 155, 255);
                    Glare.color = new Color32(155, 155, 155, 255);
                    Onlocked.color = new Color32(155, 155, 155, 255);
                    ClothingIcon.color = new Color32(155, 155, 155, 255);
                }

                ClothingBackButton.onValueChanged.AddListener(value => OnClick());

                this.Update(Data);
            }



            /// <summary>
            /// Empties the visible icon and name before handing the instance back to the
            /// "EquipItem" pool, where CreateInstance can pick it up for another entry.
            /// </summary>
            void Hide()
            {
                ClothingIcon.sprite = null;
                ClothingName.text = "";

                PanelManager.CacheItemToPool("EquipItem", root);
            }

            /// <summary>
            /// Acts only when the toggle turns on; turning it off does nothing. Selected is shown
            /// at once, and TryEquip hides it again if the click removes an item that was already
            /// worn.
            /// </summary>
            private void OnClick()
            {
                if (ClothingBackButton.isOn)
                {
                    Selected.SetActive(true);
                    PanelManager.ChangeAvatarPanel.TryEquip(this, Selected);
                }
            }
        }

        /// <summary>
        /// This is the grid's object. ChangeEquip deletes all of its children before a new slot's
        /// list is built.
        /// </summary>
        public GameObject ChangeAvatarList;
        public Transform avatarPoint;
        //某换装部件类型的列表
        public DelayLoadGrid ChangeAvatarListDLG;
        public Button goMain;
        public Button clothingSave;
        public GameObject EquipPartList;

        /// <summary>
        /// Loaded asynchronously in Initialize and kept across scene loads. It stays null until
        /// that load completes, which is why Show and Hide check it before use.
        /// </summary>
        private GameObject TempAvatarRoot;

        private Toggle Hair;
        /// <summary>
        /// Starts as an empty array, so Show's toggle loop does nothing until Initialize fills it.
        /// </summary>
        private Toggle[] equipPartItem = new Toggle[0];
        private Toggle Wing;

        private ActorBase player;

        //名字-类型
        private Dictionary<string, EquipPart> PartContrastList = new Dictionary<string, EquipPart>
        {
            {"Hair",EquipPart.头发},
            {"Bottom",EquipPart.下装},
            { "Shoes",EquipPart.鞋子},
            {"Hand",  EquipPart.手套},
            { "Wing", EquipPart.翅膀},
            {"Face", EquipPart.表情},
            {"Glasses", EquipPart.眼镜},
            {"Socks", EquipPart.袜子},
            {"Jacket", EquipPart.上装},
            {"LongClothes", EquipPart.套装},
            {"Mouth", EquipPart.嘴饰}
        };

        /// <summary>
        /// Holds the Ids of the avatar type's default equips. changeEquipPart leaves these types
        /// out of the selectable list.
        /// </summary>
        private List<long> DefaultEquipList = new List<long>();

        /// <summary>
        /// Keyed by type Id for temporary entries and by equip key for owned ones, in one shared
        /// map. A later entry with the same key replaces the earlier one.
        /// </summary>
        Dictionary<long, EquipItem> items = new Dictionary<long, EquipItem>();
        /// <summary>
        /// Holds one entry per slot. A non-null Data means an owned equip; a TempType above 0 means
        /// a temporary type. RequestEquip sends this map, and TryCreateAvatar draws it.
        /// </summary>
        public Dictionary<EquipPart, EquipPartData> partDataCache = new Dictionary<EquipPart, EquipPartData>();


        public GameObject newObj;

        public override string BundleName
        {
            get
            {
                return "ui/changeavatarpanel";
            }
        }

        public override string AssetName
        {
            get
            {
                return "ChangeAvatarPanel";
            }
        }

        public override bool IsRoot
        {
            get
            {
                return true;
            }
        }

        public override bool HideSceneCamera
        {
            get{ return true; }
        }
        /// <summary>
        /// The callback runs only after the avatar root has loaded. It must set avatarPoint before
        /// TryCreateAvatar, because the model is parented there. The rest of this method wires the
        /// UI right away, without waiting for the load.
        /// </summary>
        protected override void Initialize(GameObject go)
        {
            ResourceLoader.Instance.LoadCloneAsyn("ui/changeavatarpanel", "ChangeAvatarRoot", gameobj =>
            {
                TempAvatarRoot = gameobj;
                GameObject.DontDestroyOnLoad(gameobj);
                TempAvatarRoot.transform.SetParent(GameMain.UISceneRoot.transform, false);
                avatarPoint = TempAvatarRoot.FindChildByName("avatarPoint").transform;
                Camera cam = TempAvatarRoot.FindChildByName("Camera").GetComponent<Camera>();

                // The dictionary is replaced rather than reused because AddEquip calls
                // Dictionary.Add, which throws on a key already present.
                partDataCache = new Dictionary<EquipPart, EquipPartData>();
                AddEquip();

                TryCreateAvatar();
            });

            EquipPartList = go.FindChildByName("EquipPartList");
            Hair = EquipPartList.FindChildByName("Hair").GetComponent<Toggle>();
            ChangeAvatarList = go.FindChildByName("ChangeAvatarList");
            ChangeAvatarListDLG = ChangeAvatarList.GetComponent<DelayLoadGrid>();
            goMain = go.FindChildByName("goMain").GetComponent<Button>();
            goMain.onClick.AddListener(GoMainPanel);
            clothingSave = go.FindChildByName("clothingSave").GetComponent<Button>();
            clothingSave.onClick.AddListener(RequestEquip);

            // Keeps the grid in step with equips the character gains or loses while the panel is
            // in use. Hide removes both handlers.
            GameMain.Character.OnAddEquipObject += Character_OnAddEquipObject;
            GameMain.Character.OnRemoveEquipObject += Character_OnRemoveEquipObject;

            equipPartItem = EquipPartList.GetComponentsInChildren<Toggle>();
            // Each lambda captures its own toggle and passes that toggle's GameObject name to
            // ChangeEquip. The listener fires on both on and off changes, so switching a toggle
            // off also rebuilds the list for its slot.
            foreach (var item in equipPartItem)
            {
                item.onValueChanged.AddListener((value) => { ChangeEquip(item.name); });
            }

            // The name "Wing" maps to EquipPart.翅膀 in PartContrastList, so this toggle goes
            // through the same ChangeEquip path as the others.
            Wing = go.FindChildByName("Wing").GetComponent<Toggle>();
            Wing.onValueChanged.AddListener(value => ChangeEquip(Wing.name));
            PanelManager.SettingPanel.OnAvatarRotateSpeedChanged += ChangedAvatarRotateSpeed;

            player = SceneManager.CurrentScene.CurrentPlayer;
            foreach(var dictionary in player.AvatarData.TypeData.DefaultEquipDictionary)
            {
                DefaultEquipList.Add(dictionary.Value.Id);
            }          
        }

        /// <summary>
        /// Fills the cache in three passes, and each later pass overrides the earlier one for the
        /// same slot. Defaults get Data null and TempType equal to their own Id. An owned equip
        /// sets Data and resets TempType to 0. A temporary equip sets TempType and resets Data to
        /// null. For example, a default hair of type 10 followed by a temporary hair of type 30
        /// ends with TypeData of type 30 and TempType 30, while DefaultType stays 10. The cache
        /// must be empty beforehand, or the Add calls throw.
        /// </summary>
        void AddEquip()
        {
            var actor = SceneManager.CurrentScene.CurrentPlayer;
            
            foreach (var deType in actor.AvatarData.TypeData.DefaultEquipDictionary)
            {
                partDataCache.Add(deType.Value.Part, new EquipPartData { Part = deType.Value.Part, TypeData = deType.Value, Data = null, TempType = deType.Value.Id, DefaultType = deType.Value.Id});
            }

            foreach (var ed in actor.AvatarData.Equips)
            {
                var std = DataManager.FindEquipType(ed.Type);
                if (partDataCache.ContainsKey(std.Part))
                {
                    partDataCache[std.Part].Data = ed;
                    partDataCache[std.Part].TypeData = std;
                    partDataCache[std.Part].TempType = 0;
                }
                else
                {
                    partDataCache.Add(std.Part, new EquipPartData { Part = std.Part, TypeData = std, Data = ed, TempType = 0, DefaultType = std.Id });
                }
            }

            foreach (var temptype in actor.AvatarData.TempEquips)
            {
                var ted = DataManager.FindEquipType(temptype);
                if (partDataCache.ContainsKey(ted.Part))
                {
                    partDataCache[ted.Part].Data = null;
                    partDataCache[ted.Part].TempType = ted.Id;
                    partDataCache[ted.Part].TypeData = ted;
                }
                else
                {
                    partDataCache.Add(ted.Part, new EquipPartData { Part = ted.Part, TypeData = ted, TempType = ted.Id, DefaultType = ted.Id, Data = null});
                }
            }
        }

        /// <summary>
        /// Receives the value from SettingPanel's rotate-speed event. OnTouchDrag uses it to scale
        /// each rotation step.
        /// </summary>
        public void ChangedAvatarRotateSpeed(float f)
        {
            avatarRotateSpeed = f;
        }
        /// <summary>
        /// Replaces the data of an item already in the grid with a new EquipPartData built from the
        /// updated equip and repaints it. Unknown Ids are ignored.
        /// </summary>
        void Character_OnUpdateEquipObject(EquipData obj)
        {
            if (items.ContainsKey(obj.Id))
            {
                var item = items[obj.Id];
                item.Update(new EquipPartData { TempType = obj.Type, Data = obj, TypeData = DataManager.FindEquipType(obj.Type), DefaultType = obj.Type});
            }
        }

        /// <summary>
        /// Removes the entry from both the lookup map and the grid, so a later event with the same
        /// Id is ignored.
        /// </summary>
        void Character_OnRemoveEquipObject(EquipData obj)
        {
            if (items.ContainsKey(obj.Id))
            {
                var item = items[obj.Id];
                items.Remove(obj.Id);
                ChangeAvatarListDLG.RemoveItem(item.Item);
            }
        }
        /// <summary>
        /// Adds a grid entry for the new equip no matter which slot's list is showing, then asks
        /// the grid to lay out its items again.
        /// </summary>
        void Character_OnAddEquipObject(EquipData obj)
        {
            var item = ChangeAvatarListDLG.AddItem();
            item.Name = "item" + obj.Id;
            var equipItem = new EquipItem(item, new EquipPartData { TempType = obj.Type, Data = obj, TypeData = DataManager.FindEquipType(obj.Type), DefaultType = obj.Type });;

            items[obj.Id] = equipItem;
            ChangeAvatarListDLG.InitializeItems();
        }

        /// <summary>
        /// Unsubscribes the drag handler that Show added and hides the preview model before
        /// returning to the main panel.
        /// </summary>
        public void GoMainPanel()
        {
            DragRecognizer drag_finger = GameApplication.Instance.gestures.GetComponent<DragRecognizer>();
            drag_finger.OnGesture -= OnTouchDrag;
            TempAvatarRoot.SetActive(false);
            PanelManager.ReturnMainPanel();
        }

        /// <summary>
        /// Acts only while IsCanChange is true, and clears it before sending, so further clicks
        /// send nothing until the flag is set again. Each slot with an owned equip adds its Id to
        /// Equips, and each slot with TempType above 0 adds that type to TempEquips. Defaults
        /// restored by TryEquip have TempType 0 and send nothing. Defaults added by AddEquip keep
        /// their own Id as TempType and are sent as temporary equips.
        /// </summary>
        public void RequestEquip()
        {
            if (AvatarExtension.IsCanChange)
            {
                AvatarExtension.IsCanChange = false;
                ChangeAvatarRequestData cAData = new ChangeAvatarRequestData();
                foreach (var equipdata in partDataCache)
                {
                    if (equipdata.Value.Data != null)
                    {
                        cAData.Equips.Add(equipdata.Value.Data.Id);
                    }

                    if (equipdata.Value.TempType > 0)
                    {
                        cAData.TempEquips.Add(equipdata.Value.TempType);
                    }
                }

                CommandHandle.Send(ServiceMethod.ChangeAvatar, cAData);
            }
        }

        /// <summary>
        /// 点击委父类请求的回调
        /// </summary>
        public void ChangeEquip(string ItemName)
        {
            // The old list is cleared even when the name has no mapping, so an unknown toggle
            // leaves the list empty.
            ChangeAvatarList.gameObject.DeleteAllChildren();

            // The value 100 marks that no mapping was found. changeEquipPart runs only when
            // PartContrastList supplied a real part.
            EquipPart ep = (EquipPart)100;
            if (!string.IsNullOrEmpty(ItemName) && PartContrastList.ContainsKey(ItemName))
            {
                ep = PartContrastList[ItemName];
            }
            if (ep != (EquipPart)100) 
            {
                changeEquipPart(ep);
            }
                
        }

        /// <summary>
        /// Collects two sources for the part. The first is type-table entries with OwnerGroup.新手
        /// and exactly the player's gender, leaving out default types; because equality is
        /// required, Gender.无 types are listed only when the player is also Gender.无. The second is
        /// the character's owned equips whose type is for this part. When both are empty, the list
        /// ChangeEquip just emptied stays empty.
        /// </summary>
        public void changeEquipPart(EquipPart EP)
        {
            var teDictionay = new Dictionary<long,EquipTypeData>();

            foreach ( var ted in DataManager.EquipTypeDatas)
            {
                if(ted.Value.Part == EP && ted.Value.OwnerGroup == OwnerGroup.新手 && ted.Value.Gender == player.AvatarTypeData.Gender)
                {
                    if (!DefaultEquipList.Contains(ted.Value.Id))
                    {
                        teDictionay.Add(ted.Value.Id, ted.Value);
                    }
                }
            }


            var edDictionary = new Dictionary<long, EquipData>();
            foreach (var ed in GameMain.Character.EquipObjects)
            {
                if (DataManager.FindEquipType(ed.Value.Type).Part == EP)
                    edDictionary.Add(ed.Key, ed.Value);
            }

            if(edDictionary.Count>0||teDictionay.Count>0)
            InitializeItems(edDictionary, teDictionay);
        }

        /// <summary>
        /// Temporary types are added first and owned equips after them, and that is the order the
        /// grid shows. Each GridItem gets an EquipItem that registers its callbacks, so the grid
        /// can build and paint cells on demand after InitializeItems(list).
        /// </summary>
        public void InitializeItems(Dictionary <long ,EquipData>eds,Dictionary<long,EquipTypeData>teds)
        {
            var list = new List<DelayLoadGrid.GridItem>();
            foreach (var ted in teds)//里面一条就是一个东西
            {

                var item = new DelayLoadGrid.GridItem();


                list.Add(item);
                item.Name = "item" + ted.Key;
                var equipItem = new EquipItem(item, new EquipPartData { TempType = ted.Value.Id, Data = null, TypeData = ted.Value, DefaultType = ted.Value.Id });
                items[ted.Key] = equipItem;
            }

            foreach (var ed in eds)//里面一条就是一个东西
            {

                var item = new DelayLoadGrid.GridItem();


                list.Add(item);
                item.Name = "item" + ed.Key;
                var equipItem = new EquipItem(item, new EquipPartData { TempType = ed.Value.Type, Data = ed.Value, TypeData = DataManager.FindEquipType(ed.Value.Type), DefaultType = ed.Value.Type });
                items[ed.Key] = equipItem;
            }

            ChangeAvatarListDLG.InitializeItems(list);

        }

        /// <summary>
        /// Refuses items of the other gender, unless marked Gender.无, and does nothing while
        /// IsCanChange is false. Otherwise it clears the flag, rewrites partDataCache in one of
        /// three cases, and redraws the model.
        /// </summary>
        private void TryEquip(EquipItem item, GameObject Selected)
        {
            if ((item.Data.TypeData.Gender == SceneManager.CurrentScene.CurrentPlayer.AvatarTypeData.Gender || item.Data.TypeData.Gender == Gender.无) && AvatarExtension.IsCanChange)
            {
                AvatarExtension.IsCanChange = false;
                // Case one: the slot already has an entry, and it may be this same item.
                if (partDataCache.ContainsKey(item.Data.TypeData.Part)) 
                {
                    // It is the same item when both entries hold the same owned equip Id, or when
                    // both have no owned data and share the same TempType. Clicking an item that
                    // is already worn takes it off.
                    if ((partDataCache[item.Data.TypeData.Part].Data != null && item.Data.Data != null
                        && partDataCache[item.Data.TypeData.Part].Data.Id == item.Data.Data.Id) ||
                        (partDataCache[item.Data.TypeData.Part].Data == null && item.Data.Data == null && item.Data.Data == null && partDataCache[item.Data.TypeData.Part].TempType == item.Data.TempType))
                    {
                        // Taking an item off removes its slot and then puts defaults back. A SUIT
                        // restores a default for each part it stripped, meaning each part with an
                        // empty Model. Any other item restores a default for its own part only.
                        // Parts with no default stay empty.
                        Selected.SetActive(false);
                        partDataCache.Remove(item.Data.TypeData.Part);
                        if (item.Data.TypeData.PartGroup == EquipPartGroup.SUIT) 
                        {
                            foreach (var part in item.Data.TypeData.ReplaceParts) 
                            {
                                if (string.IsNullOrEmpty(part.Model))
                                {
                                    var td = GameConfigData.Instance.GetDefaultEquipType(SceneManager.CurrentScene.CurrentPlayer, part.Part);
                                    if(td != null)
                                    partDataCache.Add(td.Part, new EquipPartData { Data = null, TypeData = td, TempType = 0, DefaultType = 0, Part = td.Part });
                                }
                                     
                            }
                        }
                        else if (item.Data.TypeData.PartGroup != EquipPartGroup.SUIT)
                        {
                            var td = GameConfigData.Instance.GetDefaultEquipType(SceneManager.CurrentScene.CurrentPlayer, item.Data.TypeData.Part);
                            if(td != null)
                            partDataCache.Add(td.Part, new EquipPartData { Data = null, TypeData = td, TempType = 0, DefaultType = 0, Part = td.Part });
                        }

                    }
                    else
                    {                    
                        // Case two: the slot holds a different item. Unless the new item is HALF,
                        // it clears items it conflicts with in both directions. For example, a 上装
                        // that replaces 下装, while the cached 下装 is not HALF and itself replaces
                        // 上装, resets 下装 to its default type with Data null and TempType 0.
                        if(item.Data.TypeData.PartGroup != EquipPartGroup.HALF)
                        {
                            foreach(var part in item.Data.TypeData.ReplaceParts)
                            {
                                if(partDataCache.ContainsKey(part.Part) && partDataCache[part.Part].TypeData.PartGroup != EquipPartGroup.HALF)
                                {
                                    foreach(var i in partDataCache[part.Part].TypeData.ReplaceParts)
                                    {
                                        if(i.Part == item.Data.TypeData.Part)
                                        {
                                            var td = GameConfigData.Instance.GetDefaultEquipType(SceneManager.CurrentScene.CurrentPlayer, part.Part);
                                            // With no default type for that part, the conflicting
                                            // slot is removed instead of reset.
                                            if (td == null) { partDataCache.Remove(part.Part); break; }
                                            partDataCache[part.Part].TypeData = td;
                                            partDataCache[part.Part].Data = null;
                                            partDataCache[part.Part].TempType = 0;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // The slot is overwritten in place. A temporary choice keeps its TempType
                        // and drops Data, and an owned equip keeps Data and sets TempType to 0, so
                        // RequestEquip sends it in exactly one list.
                        if (item.Data.Data == null)
                        {
                            partDataCache[item.Data.TypeData.Part].Data = null;
                            partDataCache[item.Data.TypeData.Part].TypeData = item.Data.TypeData;
                            partDataCache[item.Data.TypeData.Part].TempType = item.Data.TempType;
                        }
                        else
                        {
                            partDataCache[item.Data.TypeData.Part].Data = item.Data.Data;
                            partDataCache[item.Data.TypeData.Part].TypeData = item.Data.TypeData;
                            partDataCache[item.Data.TypeData.Part].TempType = 0;
                        }
                        
                    }
                }
                else
                {
                    if(!partDataCache.ContainsKey(item.Data.TypeData.Part))
                    {
                        // Case three: the slot is empty. A SUIT first removes the slots it strips,
                        // meaning parts with an empty Model.
                        if (item.Data.TypeData.PartGroup == EquipPartGroup.SUIT)
                        {
                            foreach (var part in item.Data.TypeData.ReplaceParts)
                            {
                                if (string.IsNullOrEmpty(part.Model))//表示这个是脱去衣服 那么把要脱去的衣服列表删掉
                                {
                                    if (partDataCache.ContainsKey(part.Part))
                                    {
                                        partDataCache.Remove(part.Part);
                                    }
                                }
                            }
                        }
                        // If a worn 套装 strips this item's part, the suit is taken off. Defaults
                        // come back for its other stripped parts, while this item's own part is
                        // skipped because the item fills it next.
                        if (partDataCache.ContainsKey(EquipPart.套装)) 
                        {
                            foreach(var part in partDataCache[EquipPart.套装].TypeData.ReplaceParts)
                            {
                                if(string.IsNullOrEmpty(part.Model) && part.Part == item.Data.TypeData.Part)
                                {
                                    foreach(var i in partDataCache[EquipPart.套装].TypeData.ReplaceParts)
                                    {
                                        var td = GameConfigData.Instance.GetDefaultEquipType(SceneManager.CurrentScene.CurrentPlayer, i.Part);
                                        if(td != null)
                                        {
                                            if(td.Part != item.Data.TypeData.Part && string.IsNullOrEmpty(i.Model))
                                            {
                                                partDataCache.Add(td.Part, new EquipPartData { Data = null, TypeData = td, TempType = 0, DefaultType = 0, Part = td.Part });
                                            }
                                        }
                                    }
                                    partDataCache.Remove(EquipPart.套装);
                                    break;
                                }
                            }
                        }
                        // The new entry gets DefaultType 0, unlike entries built by AddEquip.
                        if (item.Data.Data == null)//脱 不需要刷新衣服的处理 但需要在之下添加衣服相关属性并且把状态清空
                        {
                            partDataCache.Add(item.Data.TypeData.Part, new EquipPartData { Data = null, TypeData = item.Data.TypeData, TempType = item.Data.TempType, DefaultType = 0, Part = item.Data.TypeData.Part });
                        }
                        else//穿
                        {
                            partDataCache.Add(item.Data.TypeData.Part, new EquipPartData { Data = item.Data.Data, TypeData = item.Data.TypeData, TempType = 0, DefaultType = 0, Part = item.Data.TypeData.Part });
                        }                               
                    }                      
                }
                // Redraws after every accepted click. This relies on avatarPoint, which is set
                // only once the avatar root has loaded.
                TryCreateAvatar();
            }
        }

        /// <summary>
        /// Each call creates a new DisplayAvatar on avatarPoint and loads the player's prefab and
        /// animator with every slot in partDataCache.
        /// </summary>
        public void TryCreateAvatar()
        {
            var status = new AvatarLoadStatus();
            DisplayAvatar accoutrements = new DisplayAvatar(avatarPoint.gameObject);
            status.Avatar = accoutrements;
            accoutrements.Load(status, SceneManager.CurrentScene.CurrentPlayer.AvatarTypeData.Prefab, SceneManager.CurrentScene.CurrentPlayer.AvatarTypeData.AnimatorController, partDataCache, null, true);
        }

        /// <summary>
        /// Clears IsCanChange, subscribes the drag handler that GoMainPanel removes, and rebuilds
        /// the list for any part toggle that is on. It then rebuilds the cache from the player's
        /// current equips, so unsaved previews from an earlier visit are dropped. The model is
        /// shown and redrawn only if the root has already loaded; otherwise the load callback in
        /// Initialize draws it.
        /// </summary>
        public override bool Show()
        {
            if (base.Show() == true)
            {
                AvatarExtension.IsCanChange = false;

                DragRecognizer drag_finger = GameApplication.Instance.gestures.GetComponent<DragRecognizer>();
                drag_finger.OnGesture += OnTouchDrag;

                foreach (Toggle toggle in equipPartItem)
                {
                    if (toggle != null && toggle.isOn && ChangeAvatarList != null)
                    {
                        ChangeAvatarList.DeleteAllChildren();
                        ChangeEquip(toggle.name);
                    }
                }

                //每次重新进入重新刷新
                partDataCache.Clear();
                // Clear must come first because AddEquip uses Dictionary.Add.
                AddEquip();

                //显示模型
                if (TempAvatarRoot != null)
                {
                    TempAvatarRoot.SetActive(true);
                    TryCreateAvatar();
                }
            }
            // Returns true even when base.Show returns false.
            return true;
        }

        /// <summary>
        /// Hides the preview model along with the panel, if it has loaded, and stops reacting to
        /// equip additions and removals.
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            GameMain.Character.OnAddEquipObject -= Character_OnAddEquipObject;
            GameMain.Character.OnRemoveEquipObject -= Character_OnRemoveEquipObject;
            if(TempAvatarRoot != null)
            TempAvatarRoot.SetActive(false);
        }

        /// <summary>
        /// Turns the model about Y by a fixed step per gesture callback. Only the sign of the
        /// horizontal move counts, not its size. At the default speed of 60, each callback turns
        /// 0.6 degrees, and a rightward drag gives a negative angle. Drags that start over UI are
        /// ignored.
        /// </summary>
        private void OnTouchDrag(DragGesture gesture)
        {
            if (Mathf.Abs( gesture.TotalMove.x) > 0 && !PanelManager.IsPointerOverUI())
            {
                avatarPoint.Rotate(new Vector3(0, -0.01f * avatarRotateSpeed * gesture.TotalMove.x / Mathf.Abs(gesture.TotalMove.x), 0));
            }
        }

        /// <summary>
        /// Keeps this default until SettingPanel reports a new rotate speed.
        /// </summary>
        float avatarRotateSpeed = 60;
    }
}
