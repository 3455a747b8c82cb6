/*
 * Runs an equipment shop screen. A lazily built grid lists equip-group shop entries, filtered by
 * the selected category toggle and by gender. Clicking an entry tries it on a preview avatar, and
 * an add button collects entries in a cart that is bought with one request. Show reads the current
 * player's gender and equipment into partDataCache; TryEquip edits that cache, and TryCreateAvatar
 * rebuilds the model from it. The fields sex, ATD, SubType and partDataCache are shared by the
 * grid filter, the try-on logic and avatar creation, so each must be set before the step that
 * reads it. The nested item classes reach the panel through PanelManager.ShopPanel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GameModel.Data;
using GameModel.Control;
using TMPro;
using Proto.GameModel;


namespace GameModel.UI
{
    /// <summary>
    /// Initialize looks up and wires the UI from the loaded asset. Show, OnCloseButtonClick and
    /// Hide manage the preview avatar and the gesture subscriptions around each visit.
    /// </summary>
    public class ShopPanel : PanelBase
    {
        public override string BundleName
        {
            get
            {
                return "ui/shoppanel";
            }
        }

        public override string AssetName
        {
            get
            {
                return "ShopPanel";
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
            get
            {
                return true;
            }
        }

        public long thisSelectedID = 0;

        /// <summary>
        /// Grid that receives one GridItem per listed shop entry from InitializeAddShopObject;
        /// changeToggleList deletes its children before a rebuild.
        /// </summary>
        DelayLoadGrid toggleRoot;//加载内容item的root
        GameObject itemPrefab;
        TextMeshProUGUI diamondNum;

        Toggle flashSale;//限时优惠
        Toggle LoversClothes;//情侣装
        GameObject EquipPartList;//装备toggglelist的父物体

        /// <summary>
        /// Category toggles in a fixed order: flashSale, LoversClothes, then the toggles under
        /// EquipPartList in the order GetComponentsInChildren returns them. AddEvent turns each
        /// position into a category index (position plus one), so reordering this list changes
        /// which items each toggle shows.
        /// </summary>
        List<Toggle> toggleList = new List<Toggle>();

        //性别选择组
        GameObject GenderGroup;
        Toggle female;
        Toggle male;

        /// <summary>
        /// Player read in Show. ChangeGender loads this player's real equipment only when the
        /// chosen gender matches theirs, and shows default equipment otherwise.
        /// </summary>
        LocalActor currentPlayer;

        //avatarPoint跟随模型root
        Transform avatarPoint;
        //一键购物车
        Button shoppingCart;
        //购物车界面
        GameObject shoppingCartPanelRoot;
        GameObject EquipitemPrefab;
        Transform CartList;
        //购买
        Button buyButton;
        Button GiveButton;
        //关闭购物车
        Button CloseCartPanelButton;



        TextMeshProUGUI AllCost;
        TextMeshProUGUI AllCount;
        TextMeshProUGUI Diamond;

        //模型载体root
        GameObject TempAvatarRoot;
        /// <summary>
        /// Shop entries added by the grid's cart buttons. The same entry may appear several times,
        /// and each occurrence is bought as its own count of 1.
        /// </summary>
        public List<ShopItemTypeData> CurrentCartList = new List<ShopItemTypeData>();
        Image testimage;


        /// <summary>
        /// Animator that plays AddCartAni when an item goes into the cart, while testimage shows
        /// that item's icon.
        /// </summary>
        Animator RightRoot;

        List<ShopEquipItem> ShopEquipItemList = new List<ShopEquipItem>();


        /// <summary>
        /// Maps a shop entry's SubType (the key) to the category index held in SubType, which is a
        /// toggle's position in toggleList plus one. For example, entries with SubType 0 appear
        /// under index 5, which is toggleList[4], the third toggle under EquipPartList. No key maps
        /// to 1, 2 or 10. An equip entry whose SubType is not a key throws KeyNotFoundException in
        /// InitializeAddShopObject.
        /// </summary>
        Dictionary<int, int> correspondingList = new Dictionary<int, int>()
        {
            {0,5},{1,3},{2,4},{3,6},{4,7},
            {5,8},{6,9},{7,13},{8,15},{9,12},
            {10,14},{11,11}
        };

        public GameObject newObj;

        /// <summary>
        /// Looks up and wires every UI part of the panel and starts loading the preview avatar
        /// root. Order matters wherever a later call reads an earlier field: AddtoggleList needs
        /// flashSale, LoversClothes and EquipPartList, and InitializeAddShopObject needs
        /// toggleRoot.
        /// </summary>
        protected override void Initialize(GameObject go)
        {
            // The avatar root arrives in this callback after the method has returned, so until
            // then avatarPoint is null and TryCreateAvatar cannot run. Show builds the avatar only
            // when TempAvatarRoot already exists. When Show runs first, this callback builds the
            // avatar with the ATD that Show set.
            ResourceLoader.Instance.LoadCloneAsyn("ui/shoppanel", "tempAvatarRoot", gameObject => {
                TempAvatarRoot = gameObject;

                UnityEngine.Object.DontDestroyOnLoad(gameObject);

                // worldPositionStays false keeps the root's local placement from the prefab under
                // GameMain.UISceneRoot.
                TempAvatarRoot.transform.SetParent(GameMain.UISceneRoot.transform, false);
                avatarPoint = TempAvatarRoot.FindChildByName("avatarPoint").transform;

                TryCreateAvatar(ATD);

            });
            Diamond = go.FindChildByName("diamondNum").GetComponent<TextMeshProUGUI>();
            InitializeMoney();
            // Keeps the diamond label in step with the character's balance after InitializeMoney's
            // first read.
            GameMain.Character.OnDiamondChanged += ChangeDiamond;


            flashSale = go.FindChildByName("flashSale").GetComponent<Toggle>();
            LoversClothes = go.FindChildByName("LoversClothes").GetComponent<Toggle>();
            EquipPartList = go.FindChildByName("EquipPartList");

            AddtoggleList();

            toggleRoot = go.FindChildByName("toggleRoot").GetComponent<DelayLoadGrid>();
            itemPrefab = go.FindChildByName("itemPrefab");

            // At this point sex is still Gender.无, so the filter drops every single-award entry
            // whose equip type has a gender. Show and ChangeGender rebuild the grid once sex is
            // known.
            InitializeAddShopObject();

            diamondNum = go.FindChildByName("diamondNum").GetComponent<TextMeshProUGUI>();


            GenderGroup = go.FindChildByName("GenderGroup");
            female = GenderGroup.FindChildByName("female").GetComponent<Toggle>();
            // Both gender toggles call ChangeGender. It ignores the false event from the toggle
            // being switched off and reads female.isOn and male.isOn to pick the gender.
            female.onValueChanged.AddListener((bool value) => ChangeGender(value));

            male = GenderGroup.FindChildByName("male").GetComponent<Toggle>();
            male.onValueChanged.AddListener((bool value) => ChangeGender(value));


            shoppingCartPanelRoot = go.FindChildByName("shoppingCartPanelRoot");
            EquipitemPrefab = shoppingCartPanelRoot.FindChildByName("EquipitemPrefab");
            CartList = shoppingCartPanelRoot.FindChildByName("CartList").transform;

            GiveButton = shoppingCartPanelRoot.FindChildByName("CartList").GetComponent<Button>();


            buyButton = transform.gameObject.FindChildByName("buyButton").GetComponent<Button>();
            buyButton.onClick.AddListener(BuyShopping);
            AllCost = shoppingCartPanelRoot.FindChildByName("AllCost").GetComponent<TextMeshProUGUI>();
            AllCount = shoppingCartPanelRoot.FindChildByName("AllCount").GetComponent<TextMeshProUGUI>();


            shoppingCart = go.FindChildByName("shoppingCart").GetComponent<Button>();
            // The cart view opens and closes through these two buttons, which also add and remove
            // the drag handler used to swipe rows out of the cart.
            shoppingCart.onClick.AddListener(ShowshoppingCartPanelRoot);
            CloseCartPanelButton = shoppingCartPanelRoot.FindChildByName("CloseCartPanelButton").GetComponent<Button>();
            CloseCartPanelButton.onClick.AddListener(CloseshoppingCartPanelRoot);


            RightRoot = go.FindChildByName("RightRoot").GetComponent<Animator>();
            testimage = RightRoot.gameObject.FindChildByName("testimage").GetComponent<Image>();

        }


        /// <summary>
        /// Avatar type whose prefab and animator controller TryCreateAvatar loads. Show sets it
        /// from the current player; ChangeGender, and Show when no scene exists, set it from a
        /// fixed avatar type id.
        /// </summary>
        private Proto.GameModel.AvatarTypeData ATD;
        private void InitializeMoney()
        {
            Diamond.text = GameMain.Character.Data.Diamond.ToString();
        }



        void ChangeDiamond(int money)
        {
            Diamond.text = money.ToString();
        }

        /// <summary>
        /// Outfit shown on the preview avatar, with one entry per EquipPart. Each entry holds the
        /// equip type, the owned equip data if any, TempType and DefaultType. TryCreateAvatar
        /// passes the whole dictionary to DisplayAvatar.Load, so every edit here appears on the
        /// next rebuild.
        /// </summary>
        public Dictionary<EquipPart, EquipPartData> partDataCache = new Dictionary<EquipPart, EquipPartData>();

        /// <summary>
        /// Tries an item on the preview by editing partDataCache and then rebuilding the avatar. It
        /// acts only when AvatarExtension.IsCanChange is true and the item matches the current sex
        /// or has no gender. It sets that flag to false at once and never sets it back to true, so
        /// clicks stay ignored until the flag changes elsewhere. Clicking an item already worn
        /// takes it off; otherwise the item goes into its part after any conflicting pieces are
        /// cleared.
        /// </summary>
        private void TryEquip(EquipPartData item)
        {
            if (AvatarExtension.IsCanChange && (item.TypeData.Gender == sex || item.TypeData.Gender == Proto.GameModel.Gender.无))
            {

                AvatarExtension.IsCanChange = false;

                // The part is occupied, either by this same item (take it off) or by a different
                // one (swap).
                if (partDataCache.ContainsKey(item.TypeData.Part)) //之前部位已有装备
                {
                    if (partDataCache[item.TypeData.Part].TypeData != null && partDataCache[item.TypeData.Part].TypeData.Id == item.TypeData.Id)//之前装备的装备和试穿的装备相同
                    {
                        // Taking off empties the part first. A full suit (PartGroup 2) then
                        // restores the default type for each of its replace parts that has no
                        // Model, which are the parts it stripped when put on. Any other item gets
                        // its own part's default back. If GetDefaultEquipType returns null, the
                        // part stays empty.
                        partDataCache.Remove(item.TypeData.Part);
                        if (item.TypeData.PartGroup == 2)//套装
                        {
                            foreach (var ST in item.TypeData.ReplaceParts)
                            {
                                if (string.IsNullOrEmpty(ST.Model))
                                {
                                    var DefaultType = GameConfigData.Instance.GetDefaultEquipType(sex, ST.Part);
                                    if (DefaultType != null)
                                    {
                                        partDataCache[DefaultType.Part] = new EquipPartData() { Part = DefaultType.Part, Data = null, TypeData = DefaultType, TempType = DefaultType.Id, DefaultType = DefaultType.Id };
                                    }
                                }
                            }
                        }
                        else
                        {
                            var EquipDefaultType = GameConfigData.Instance.GetDefaultEquipType(sex, item.TypeData.Part);
                            if (EquipDefaultType != null)
                            {
                                partDataCache[item.TypeData.Part] = new EquipPartData() { Part = EquipDefaultType.Part, Data = null, TypeData = EquipDefaultType, TempType = EquipDefaultType.Id, DefaultType = EquipDefaultType.Id };
                            }
                        }
                    }
                    else
                    {
                        // Swapping in a piece that replaces other parts (PartGroup not 0): each
                        // part it replaces is checked. If the piece there also replaces parts and
                        // lists this item's part, that part is reset to its default. For example,
                        // item X for part B replaces A, and the cached piece Y at A lists B: A is
                        // reset to default and X then goes into B. Loose pieces (PartGroup 0) are
                        // left alone.
                        if (item.TypeData.PartGroup != 0)//不是散件，会替换部件
                        {
                            foreach (var ST in item.TypeData.ReplaceParts)
                            {
                                if (partDataCache.ContainsKey(ST.Part) && partDataCache[ST.Part].TypeData.PartGroup != 0)//当前已经装备的装备如果能被替换则替换，散件或者套装无法被替换
                                {
                                    foreach (var RstST in partDataCache[ST.Part].TypeData.ReplaceParts)
                                    {
                                        if (RstST.Part == item.TypeData.Part)//从被替换的开始遍历
                                        {
                                            var DefaultType = GameConfigData.Instance.GetDefaultEquipType(sex, ST.Part);
                                            if (DefaultType != null)
                                            {
                                                partDataCache[ST.Part] = new EquipPartData() { Part = DefaultType.Part, Data = null, TypeData = DefaultType, TempType = DefaultType.Id, DefaultType = DefaultType.Id };
                                            }

                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // The new item always ends up in its own part, replacing whatever the
                        // steps above left there.
                        partDataCache[item.TypeData.Part] = item;
                    }
                }
                else //之前部位无装备
                {
                    if (!partDataCache.ContainsKey(item.TypeData.Part))
                    {
                        // Putting on a full suit removes every cached part listed among its
                        // replace parts with an empty Model, so the suit model stands in for them.
                        if (item.TypeData.PartGroup == 2)
                        {
                            foreach (var ST in item.TypeData.ReplaceParts)
                            {
                                if (string.IsNullOrEmpty(ST.Model))//穿上套装要脱掉其他装备
                                {
                                    if (partDataCache.ContainsKey(ST.Part))
                                    {
                                        partDataCache.Remove(ST.Part);
                                    }
                                }
                            }

                        }

                        // If a worn suit stripped the part this item goes into, the suit comes
                        // off. Each of its replace parts gets its default type back, and the 套装
                        // entry is removed. For example, suit parts A and B without Model plus a
                        // new item for A: A and B are reset, the suit is dropped, and the item
                        // then overwrites A's default below.
                        if (partDataCache.ContainsKey(EquipPart.套装))
                        {
                            foreach (var ST in partDataCache[EquipPart.套装].TypeData.ReplaceParts)
                            {
                                if (string.IsNullOrEmpty(ST.Model) && ST.Part == item.TypeData.Part)
                                {
                                    foreach (var NST in partDataCache[EquipPart.套装].TypeData.ReplaceParts)
                                    {
                                        var DefaultType = GameConfigData.Instance.GetDefaultEquipType(sex, NST.Part);
                                        if (DefaultType != null)
                                        {
                                            partDataCache[DefaultType.Part] = new EquipPartData() { Part = DefaultType.Part, Data = null, TypeData = DefaultType, TempType = DefaultType.Id, DefaultType = DefaultType.Id };
                                        }
                                    }

                                    partDataCache.Remove(EquipPart.套装);
                                    break;
                                }
                            }
                        }

                        partDataCache[item.TypeData.Part] = item;
                    }
                }

                // Runs on every accepted click, rebuilding the model from the cache as edited
                // above.
                TryCreateAvatar(ATD);


            }
        }


        /// <summary>
        /// Rebuilds partDataCache from the current scene player in three layers. The avatar type's
        /// default equipment comes first, then owned equips (Data set, TempType 0), then temporary
        /// equips (Data null, TempType set). A later layer overwrites the same part, so a temporary
        /// equip wins over an owned one, which wins over the default. Clearing first keeps Add from
        /// throwing on parts left from a previous fill.
        /// </summary>
        private void CurrentEquips()
        {
            partDataCache.Clear();

            var pa = SceneManager.CurrentScene.CurrentPlayer;

            foreach (var kv in pa.AvatarData.TypeData.DefaultEquipDictionary)
            {
                partDataCache.Add(kv.Value.Part, new EquipPartData() { Part = kv.Value.Part, Data = null, TypeData = kv.Value, TempType = kv.Value.Id, DefaultType = kv.Value.Id });
            }

            var Ed = pa.AvatarData.Equips;
            foreach (var Stemp in Ed)
            {
                var EquipTypes = DataManager.FindEquipType(Stemp.Type);

                if (partDataCache.ContainsKey(EquipTypes.Part))
                {
                    partDataCache[EquipTypes.Part].Data = Stemp;
                    partDataCache[EquipTypes.Part].TypeData = EquipTypes;
                    partDataCache[EquipTypes.Part].TempType = 0;
                }
                else
                {
                    // A part with no default gets DefaultType equal to the equip's own Id.
                    partDataCache.Add(EquipTypes.Part, new EquipPartData() { Part = EquipTypes.Part, TypeData = EquipTypes, Data = Stemp, TempType = 0, DefaultType = EquipTypes.Id });
                }

            }

            foreach (var Ttemp in pa.AvatarData.TempEquips)
            {
                var TempEquipTypes = DataManager.FindEquipType(Ttemp);
                

                if (partDataCache.ContainsKey(TempEquipTypes.Part))
                {
                    partDataCache[TempEquipTypes.Part].Data = null;
                    partDataCache[TempEquipTypes.Part].TempType = TempEquipTypes.Id;
                    partDataCache[TempEquipTypes.Part].TypeData = TempEquipTypes;
                }
                else
                {
                    partDataCache.Add(TempEquipTypes.Part, new EquipPartData() { Part = TempEquipTypes.Part, TypeData = TempEquipTypes, TempType = TempEquipTypes.Id, DefaultType = TempEquipTypes.Id, Data = null });
                }

            }

        }




        /// <summary>
        /// Gender used to filter the grid, to accept try-ons in TryEquip and to look up default
        /// equip types. It stays Gender.无 until Show or ChangeGender sets it.
        /// </summary>
        private Gender sex = Gender.无;

        /// <summary>
        /// Switches the preview to the gender of the toggle now on. sex must be set before
        /// InitializeAddShopObject because the grid filter reads it. If the current player has that
        /// gender, their real equipment is loaded; otherwise the cache is filled with the gender's
        /// default types. Each default type needs a distinct Part, because Dictionary.Add throws on
        /// a duplicate key.
        /// </summary>
        private void ChangeGender(bool value)
        {

            if (value)
            {

                if (female.isOn)
                {
                    ATD = DataManager.FindAvatarTypeData(10002); //通过默认捏脸类型生成avatar
                    sex = Gender.女;

                    InitializeAddShopObject();

                    if (currentPlayer != null && currentPlayer.AvatarTypeData.Gender == Gender.女)
                    {
                        CurrentEquips();
                        TryCreateAvatar(ATD);
                    }
                    else
                    {
                        partDataCache.Clear();
                        var EquipTypes = GameConfigData.Instance.GetGirlDefaultEquipType();

                        foreach (var tmpEquipType in EquipTypes)
                        {
                            partDataCache.Add(tmpEquipType.Part, new EquipPartData() { Data = null, DefaultType = tmpEquipType.Id, Part = tmpEquipType.Part, TypeData = tmpEquipType, TempType = tmpEquipType.Id });
                        }

                        TryCreateAvatar(ATD);
                    }


                }
                else if (male.isOn)
                {
                    ATD = DataManager.FindAvatarTypeData(10001); //通过默认捏脸类型生成avatar
                    sex = Gender.男;
                    InitializeAddShopObject();


                    if (currentPlayer != null && currentPlayer.AvatarTypeData.Gender == Gender.男)
                    {
                        CurrentEquips();
                        TryCreateAvatar(ATD);
                    }
                    else
                    {
                        partDataCache.Clear();
                        var EquipTypes = GameConfigData.Instance.GetBoyDefaultEquipType();

                        foreach (var tmpEquipType in EquipTypes)
                        {
                            partDataCache.Add(tmpEquipType.Part, new EquipPartData() { Data = null, DefaultType = tmpEquipType.Id, Part = tmpEquipType.Part, TypeData = tmpEquipType, TempType = tmpEquipType.Id });
                        }
                        TryCreateAvatar(ATD);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the preview model from ATD's prefab and animator controller and the current
        /// partDataCache. It needs avatarPoint, which exists only after the asynchronous load in
        /// Initialize, and a non-null ATD.
        /// </summary>
        public void TryCreateAvatar(AvatarTypeData ATD)
        {
            // Old models are destroyed and detached at once. The new
            // DisplayAvatar always loads onto an empty avatarPoint.
            for (int i = avatarPoint.childCount - 1; i >= 0; i--)
            {
                GameObject.Destroy(avatarPoint.GetChild(i).gameObject);
            }
            avatarPoint.DetachChildren();

            // The load status object carries the new avatar into Load. This method keeps no
            // reference to either, so a later call finds the model only through avatarPoint's
            // children.
            var temp = new AvatarLoadStatus();
            var av = new DisplayAvatar(avatarPoint.gameObject);
            temp.Avatar = av;
            av.Load(temp, ATD.Prefab, ATD.AnimatorController, partDataCache, null, true);

        }


        /// <summary>
        /// Category index of the selected toggle (its toggleList position plus one), compared
        /// against correspondingList values. It starts at 4, which matches shop SubType 2.
        /// </summary>
        private int SubType = 4;

        private void AddtoggleList()
        {
            // The two special toggles go first, so AddEvent gives them indices 1 and 2.
            toggleList.Add(flashSale);
            toggleList.Add(LoversClothes);

            Toggle[] toggles = EquipPartList.GetComponentsInChildren<Toggle>();

            foreach (var T in toggles)
            {
                toggleList.Add(T);
            }

            AddEvent();
        }


        /// <summary>
        /// Rebuilds the shop grid for the current SubType and sex. It takes every equip-group entry
        /// whose SubType maps to the selected category. An entry is dropped only when it has
        /// exactly one award and that equip type belongs to the other gender, so entries with
        /// several awards always stay. Each kept entry becomes a named GridItem whose callbacks are
        /// bound to a new ShopObjectItem, so the grid reaches that object through the delegates.
        /// </summary>
        public void InitializeAddShopObject()
        {
            List<DelayLoadGrid.GridItem> items = new List<DelayLoadGrid.GridItem>();

            foreach (var kv in GameModel.Data.DataManager.ShopItemTypes)
            {

                if (kv.Value.Group == ShopGroup.Equip && correspondingList[kv.Value.SubType] == SubType)
                {
                    var flag = true;
                    EquipTypeData Type = null;

                    // After this loop, Type holds the equip type of the last award; the gender
                    // test below uses it only when there is exactly one award.
                    foreach (var item in kv.Value.Awards)
                    {
                        Type = DataManager.FindEquipType(item.Type);
                    }

                    if (kv.Value.Awards.Count == 1 && Type != null && Type.Gender != sex && Type.Gender != Gender.无)
                    {
                        flag = false;
                    }

                    if (flag)
                    {
                        var item = new DelayLoadGrid.GridItem();
                        items.Add(item);


                        // The shop id is appended to "item", so key 7 gives "item7".
                        item.Name = "item" + kv.Key;
                        var obj = new ShopObjectItem(item, kv.Value);
                    }
                }

            }

            toggleRoot.InitializeItems(items);
        }

        /// <summary>
        /// Adds one change listener per toggle, each carrying its category index. Copying into
        /// index is needed because a lambda that captured the for variable i would see its final
        /// value, toggleList.Count, for every toggle.
        /// </summary>
        private void AddEvent()
        {

            for (int i = 0; i < toggleList.Count; i++)
            {
                var index = i + 1;


                toggleList[i].onValueChanged.AddListener((bool value) => changeToggleList(value, index));

            }
        }

        /// <summary>
        /// Empties the grid on every change event, then refills it only for the toggle switched on,
        /// whose index becomes the new SubType.
        /// </summary>
        private void changeToggleList(bool value, int index)
        {
            toggleRoot.gameObject.DeleteAllChildren();



            if (value)
            {
                SubType = index;
                InitializeAddShopObject();
            }
        }

        /// <summary>
        /// After a successful base Show, prepares a new visit and, when a scene exists, loads the
        /// player's gender and outfit. sex is set before InitializeAddShopObject because the filter
        /// reads it, and CurrentEquips runs before TryCreateAvatar because the model is built from
        /// the cache. Without a scene, only the fixed avatar type and male gender are chosen; the
        /// grid, cache and model are not rebuilt here.
        /// </summary>
        public override bool Show()
        {
            if (base.Show())
            {
                toggleList.Clear();

                // Try-ons stay blocked right after opening, because TryEquip requires this flag to
                // be true.
                AvatarExtension.IsCanChange = false;
                var ges = GameApplication.Instance.gestures.GetComponent<DragRecognizer>();
                // Subscribed on every Show. OnCloseButtonClick and Hide both unsubscribe, and
                // removing a handler that is no longer attached does nothing, so both may run.
                ges.OnGesture += CheckAvatarPointRotate;

                if (TempAvatarRoot != null)
                {
                    TempAvatarRoot.SetActive(true);
                }


                if (SceneManager.CurrentScene != null)
                {
                    currentPlayer = SceneManager.CurrentScene.CurrentPlayer;
                    sex = currentPlayer.AvatarTypeData.Gender;

                    InitializeAddShopObject();

                    CurrentEquips();
                    ATD = currentPlayer.AvatarTypeData;

                    if (TempAvatarRoot != null)
                    {
                        TryCreateAvatar(ATD);
                    }
                }
                else
                {
                    ATD = DataManager.FindAvatarTypeData(10001); //通过默认捏脸类型生成avatar
                    sex = Gender.男;
                }




                return true;
            }
            else
            {
                toggleList.Clear();

                return false;
            }
        }

        /// <summary>
        /// Scaled by 0.01, this turns the model 0.6 degrees about Y per drag event, opposite to the
        /// drag direction. For example, TotalMove.x of 40 or of 2 both give -0.6, because x is
        /// divided by its own absolute value.
        /// </summary>
        private float avatarRotateSpeed = 60f;

        /// <summary>
        /// Recipient id that SendShopping passes as DonateID.
        /// </summary>
        private long PlayerID = 0;
        private void CheckAvatarPointRotate(DragGesture gesture)
        {
            // The zero check keeps the division by |x| from running when x is 0, and drags while
            // the pointer is over UI do not rotate the model.
            if (Mathf.Abs(gesture.TotalMove.x) > 0 && !PanelManager.IsPointerOverUI())
            {
                avatarPoint.Rotate(new Vector3(0, -0.01f * avatarRotateSpeed * gesture.TotalMove.x / Mathf.Abs(gesture.TotalMove.x), 0));
            }
        }


        private void BuyShopping()
        {
            buySomethings(0);
        }

        private void SendShopping()
        {
            buySomethings(PlayerID);
        }

        /// <summary>
        /// Sends one BuyProps request for the whole cart and then empties it; an empty cart only
        /// shows a message box. Each cart entry becomes its own IDCountMessage with Count 1, so an
        /// entry added twice is sent twice rather than as Count 2. The cart is cleared right after
        /// sending, and ShowAllNeedMaterial with the empty list removes the rows and resets the
        /// totals to 0.
        /// </summary>
        private void buySomethings(long DonateID)
        {
            if (CurrentCartList.Count == 0)
            {
                GameApplication.Instance.ShowMessageBox("未选中商品");
            }
            else
            {
                var request = new Proto.GameModel.BuyPropsRequest();
                request.DonateID = DonateID;

                foreach (var NeedSTTD in CurrentCartList)
                {
                    var cnt = new IDCountMessage();
                    cnt.Id = NeedSTTD.Id;
                    cnt.Count = 1;
                    request.Props.Add(cnt);
                }
                CommandHandle.Send(ServiceMethod.BuyProps, request);

                CurrentCartList.Clear();
                ShowAllNeedMaterial(CurrentCartList);
            }
        }

        /// <summary>
        /// Closes the panel but only deactivates the avatar root, so a later Show can reactivate
        /// it. The cart is emptied.
        /// </summary>
        public override void OnCloseButtonClick()
        {
            base.OnCloseButtonClick();

            var ges = GameApplication.Instance.gestures.GetComponent<DragRecognizer>();
            ges.OnGesture -= CheckAvatarPointRotate;

            TempAvatarRoot.SetActive(false);
            CurrentCartList.Clear();
            PanelManager.ReturnMainPanel();
        }

        /// <summary>
        /// Unlike the close button, this destroys the avatar root. Show's TempAvatarRoot null
        /// checks then treat the root as absent, because Unity's == reports destroyed objects as
        /// null.
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            var ges = GameApplication.Instance.gestures.GetComponent<DragRecognizer>();
            ges.OnGesture -= CheckAvatarPointRotate;
            if (TempAvatarRoot != null)
            {
                GameObject.Destroy(TempAvatarRoot);
            }
        }







        /// <summary>
        /// Binds one DelayLoadGrid item to a shop entry; the grid calls CreateInstance, Show and
        /// Hide as the row enters and leaves view. Instances are reused through the PanelManager
        /// pool under the key ShopObjectItem, so Show must rebind everything and Hide must undo
        /// what Show added.
        /// </summary>
        private class ShopObjectItem
        {
            public DelayLoadGrid.GridItem Item { get; private set; }
            public ShopItemTypeData TypeData { get; set; }
            GameObject Root;
            public Image icon;
            Image Glare;
            public Image currency;
            public TextMeshProUGUI price;
            public TextMeshProUGUI ShopItemName;
            Button button;
            Button AddtoCart;

            /// <summary>
            /// Equip types the entry grants, keyed by equip type id; a duplicate id among the
            /// awards throws on Add. FirstAwards is the first of them and supplies the icon type
            /// and quality.
            /// </summary>
            public Dictionary<long, EquipPartData> Awards { get; set; }
            EquipPartData FirstAwards { get; set; }

            public int addCount = 1;

            public ShopObjectItem(DelayLoadGrid.GridItem _item, ShopItemTypeData _data)
            {
                Item = _item;

                TypeData = _data;

                _item.OnShow = Show;
                _item.OnCreateInstance = CreateInstance;
                _item.OnHide = Hide;

            }

            /// <summary>
            /// Takes a pooled instance when one exists, and instantiates the prefab only when the
            /// pool returns null.
            /// </summary>
            GameObject CreateInstance(GameObject prefab)
            {
                var obj = PanelManager.GetItemFromPool("ShopObjectItem");
                if (obj == null)
                {
                    obj = GameObject.Instantiate(prefab);
                }

                return obj;
            }


            /// <summary>
            /// This is not a Unity message: the class is not a MonoBehaviour, so it runs only when
            /// Show calls it. It fills icon, price and name through the panel's ShowItem and picks
            /// the frame sprite named Quality_ plus the first award's numeric quality. FirstAwards
            /// must therefore be set, which needs at least one award.
            /// </summary>
            private void Update()
            {
                PanelManager.ShopPanel.ShowItem(FirstAwards.TypeData, TypeData, icon, price, ShopItemName);

                var TestGlare = ResourceLoader.Instance.LoadAsset<Sprite>("ui/commonsprite", "Quality_" + (int)FirstAwards.TypeData.Quality);
                if (Glare != null)
                {
                    Glare.sprite = TestGlare;
                    Glare.overrideSprite = TestGlare;
                }

                var diamondSprite = ResourceLoader.Instance.LoadAsset<Sprite>("ui/commonsprite", "diamond");
                if (Glare != null)
                {
                    currency.sprite = diamondSprite;
                    currency.overrideSprite = diamondSprite;
                }
            }


            /// <summary>
            /// Rebuilds the award cache and re-finds the child components on each show, because a
            /// pooled object may still refer to another entry.
            /// </summary>
            public void Show(GameObject go)
            {
                Root = go;

                Awards = new Dictionary<long, EquipPartData>();
                FirstAwards = null;

                #region 设置显示图片

                if (TypeData.Awards != null)
                {
                    foreach (var award in TypeData.Awards)
                    {
                        var etd = DataManager.FindEquipType(award.Type);
                        var EquipCache = new EquipPartData() { Part = etd.Part, Data = null, TypeData = etd, TempType = etd.Id, DefaultType = etd.Id };

                        Awards.Add(etd.Id, EquipCache);

                        if (FirstAwards == null)
                        {
                            FirstAwards = EquipCache;
                        }
                    }
                }



                icon = go.FindChildByName("icon").GetComponent<Image>();

                Glare = go.FindChildByName("Glare").GetComponent<Image>();

                currency = go.FindChildByName("currency").GetComponent<Image>();

                price = go.FindChildByName("price").GetComponent<TextMeshProUGUI>();

                ShopItemName = go.FindChildByName("ShopItemName").GetComponent<TextMeshProUGUI>();

                AddtoCart = go.FindChildByName("AddtoCart").GetComponent<Button>();
                // Listeners added here are removed in Hide; without that pairing, a reused
                // instance would fire several handlers per click.
                AddtoCart.onClick.AddListener(EquipAddtoCart);




                Update();


                #endregion



                button = go.GetComponent<Button>();
                button.onClick.AddListener(OnClick);

            }

            private void Hide()
            {
                // Drops this entry's listeners and clears currency and price before the object
                // returns to the pool under the key that CreateInstance reads.
                button.onClick.RemoveAllListeners();
                AddtoCart.onClick.RemoveAllListeners();

                currency.sprite = null;
                price.text = "";


                PanelManager.CacheItemToPool("ShopObjectItem", Root);
            }


            /// <summary>
            /// Tries every award of the entry on the preview in turn; each one passes TryEquip's
            /// gender and IsCanChange checks separately.
            /// </summary>
            private void OnClick()
            {
                foreach (var kv in Awards)
                {
                    PanelManager.ShopPanel.TryEquip(kv.Value);
                }

            }



            /// <summary>
            /// Shows the icon in the cart animation and appends the entry. There is no duplicate
            /// check, so repeated clicks add repeated entries.
            /// </summary>
            private void EquipAddtoCart()
            {
                PanelManager.ShopPanel.testimage.sprite = icon.sprite;
                PanelManager.ShopPanel.RightRoot.Play("AddCartAni");
                PanelManager.ShopPanel.CurrentCartList.Add(TypeData);
            }


        }

        /// <summary>
        /// One row in the cart view. It stores the shop entry in a DataWrap on the row object,
        /// which OnTouchDrag reads back through PanelManager.GetDataWrap to know which entry to
        /// remove.
        /// </summary>
        private class ShopEquipItem
        {
            public GameObject GameObject { get; set; }
            public ShopItemTypeData TypeData { get; set; }

            public Image icon;
            public TextMeshProUGUI price;
            public TextMeshProUGUI ShopItemName;

            public Dictionary<long, EquipPartData> Awards { get; set; }

            public int addCount = 1;

            public ShopEquipItem(GameObject go, ShopItemTypeData _data)
            {
                GameObject = go;
                var dataWrap = go.AddComponent<DataWrap>(); //在这里赋值
                dataWrap.Data = _data;
                icon = go.FindChildByName("icon").GetComponent<Image>();
                ShopItemName = go.FindChildByName("ShopItemName").GetComponent<TextMeshProUGUI>();
                price = go.FindChildByName("price").GetComponent<TextMeshProUGUI>();

                setData(_data);

            }

            private void setData(ShopItemTypeData _data)
            {
                TypeData = _data;


                Awards = new Dictionary<long, EquipPartData>();

                if (_data.Awards != null)
                {
                    foreach (var award in _data.Awards)
                    {
                        var etd = DataManager.FindEquipType(award.Type);

                        Awards.Add(etd.Id, new EquipPartData() { Part = etd.Part, Data = null, TypeData = etd, TempType = etd.Id, DefaultType = etd.Id });
                    }
                }


                #region 设置购物车中物品的图片等信息


                // First() throws on an empty dictionary, so a cart entry needs at least one award.
                var FirstEquipType = Awards.First().Value;


                PanelManager.ShopPanel.ShowItem(FirstEquipType.TypeData, _data, icon, price, ShopItemName);


                #endregion
            }

        }



        /// <summary>
        /// Fills an icon, a price label and a name label for a shop entry; Awards is the equip type
        /// of its first award. Only entries with exactly one award get an icon, while price and
        /// name are always set.
        /// </summary>
        public void ShowItem(EquipTypeData Awards, ShopItemTypeData TypeData, Image icon, TextMeshProUGUI price, TextMeshProUGUI ShopItemName)
        {

            Sprite ACSpirete = null;
            Sprite BW01Spirete = null;
            Sprite BW02Spirete = null;


            #region 设置显示图片


            if (TypeData.Awards.Count == 1)
            {
                foreach (var award in TypeData.Awards)
                {
                    var EquipTypes = DataManager.FindEquipType(award.Type);

                    Color ChangeColor = Color.white;
                    Color ChangeColor2 = Color.white;

                    var TempEquipCache = new EquipPartData() { Part = EquipTypes.Part, Data = null, TypeData = EquipTypes, TempType = EquipTypes.Id, DefaultType = EquipTypes.Id };

                    ChangeColor = TempEquipCache.GetColor(0);
                    ChangeColor2 = TempEquipCache.GetColor(1);


                    // Sprites are looked up by the entry's icon name plus a suffix: an icon named
                    // Hat loads Hat_AC, Hat_BW01 and Hat_BW02 from the entry's IconBundle.
                    var TempACSpirete = ResourceLoader.Instance.LoadAsset<Sprite>(TypeData.IconBundle, TypeData.Icon + "_AC");

                    // With recolourable areas, a shader combines the base sprite and two masks,
                    // tinted with the equip's colours 0 and 1. Any sprite that is not found falls
                    // back to transparentDefault, so the combine always gets three textures.
                    if (Awards.ChangeableColorCount > 0)//有可换色区则去换颜色
                    {
                        if (TempACSpirete == null)
                        {
                            TempACSpirete = ResourceLoader.Instance.LoadAsset<Sprite>("ui/equipicon", "transparentDefault");
                        }
                        ACSpirete = TempACSpirete;

                        var TempBW01Spirete = ResourceLoader.Instance.LoadAsset<Sprite>(TypeData.IconBundle, TypeData.Icon + "_BW01");
                        if (TempBW01Spirete == null)
                        {
                            TempBW01Spirete = ResourceLoader.Instance.LoadAsset<Sprite>("ui/equipicon", "transparentDefault");
                        }
                        BW01Spirete = TempBW01Spirete;


                        var TempBW02Spirete = ResourceLoader.Instance.LoadAsset<Sprite>(TypeData.IconBundle, TypeData.Icon + "_BW02");
                        if (TempBW02Spirete == null)
                        {
                            TempBW02Spirete = ResourceLoader.Instance.LoadAsset<Sprite>("ui/equipicon", "transparentDefault");
                        }
                        BW02Spirete = TempBW02Spirete;
                        if (icon != null)
                        {
                            var CombinTexture2D = (Texture2D)CombinTextureWithShader.CombinItem(Shader.Find("Custom/CombinIconTexture"), ACSpirete.texture, BW01Spirete.texture, BW02Spirete.texture, ChangeColor, ChangeColor2);
                            // The new sprite covers the whole combined texture, with its pivot at
                            // the centre.
                            var combinSprite = Sprite.Create(CombinTexture2D, new Rect(0, 0, CombinTexture2D.width, CombinTexture2D.height), new Vector2(0.5f, 0.5f));
                            icon.sprite = combinSprite;
                            icon.overrideSprite = combinSprite;
                        }

                    }
                    else
                    {
                        icon.sprite = TempACSpirete;
                        icon.overrideSprite = TempACSpirete;

                    }
                }
            }
            #endregion

            price.text = TypeData.Price.ToString();
            ShopItemName.text = TypeData.Name;
        }

        /// <summary>
        /// Opens the cart view, starts listening for swipes on its rows and draws the rows for the
        /// current cart.
        /// </summary>
        private void ShowshoppingCartPanelRoot()
        {
            var ges = GameApplication.Instance.gestures.GetComponent<DragRecognizer>();
            ges.OnGesture += OnTouchDrag;

            CartList.gameObject.DeleteAllChildren();

            shoppingCartPanelRoot.SetActive(true);

            ShowAllNeedMaterial(CurrentCartList);

        }

        /// <summary>
        /// Redraws the cart rows from the given list and sums their prices; entries priced 120 and
        /// 80 give AllCost 200 and AllCount 2. Each row is named ShopItem, the name OnTouchDrag
        /// checks for. AllCount reads CurrentCartList, which is the list every caller passes.
        /// </summary>
        private void ShowAllNeedMaterial(List<ShopItemTypeData> SITD)
        {

            CartList.gameObject.DeleteAllChildren();

            int DummyAllCost = 0;

            foreach (var NeedSTTD in SITD)
            {
                DummyAllCost += NeedSTTD.Price;

                var obj = GameObject.Instantiate(EquipitemPrefab);
                obj.name = "ShopItem";

                var tmp = new ShopEquipItem(obj, NeedSTTD);

                obj.transform.SetParent(CartList.transform, false);

                ShopEquipItemList.Add(tmp);
            }

            AllCost.text = DummyAllCost.ToString();
            AllCount.text = CurrentCartList.Count.ToString();

        }

        /// <summary>
        /// Stops the swipe handler, so drags outside the cart view no longer remove entries.
        /// </summary>
        private void CloseshoppingCartPanelRoot()
        {
            var ges = GameApplication.Instance.gestures.GetComponent<DragRecognizer>();
            ges.OnGesture -= OnTouchDrag;

            shoppingCartPanelRoot.SetActive(false);
        }

        /// <summary>
        /// Removes a cart entry when a drag starts over a ShopItem row with TotalMove.y above 12.
        /// The new total is parsed from the AllCost label, so the label must hold a plain integer,
        /// as ShowAllNeedMaterial writes it; for example, 200 minus a price of 80 shows 120.
        /// List.Remove drops only the first matching entry, so an item added twice loses one copy
        /// per swipe, and the swiped row object is destroyed.
        /// </summary>
        private void OnTouchDrag(DragGesture gesture)
        {
            if (gesture.State == GestureRecognitionState.Started)
            {
                if (PanelManager.IsPointerOverUI())
                {
                    if (PanelManager.IsOverObject("ShopItem"))
                    {
                        if (gesture.TotalMove.y > 12)
                        {
                            int AllCostValue = int.Parse(AllCost.text);

                            var obj = PanelManager.GetDataWrap();

                            var TempSTTD = (ShopItemTypeData)obj.Data;


                            PanelManager.ShopPanel.CurrentCartList.Remove(TempSTTD);

                            AllCostValue -= TempSTTD.Price;

                            AllCost.text = AllCostValue.ToString();
                            AllCount.text = CurrentCartList.Count.ToString();

                            GameObject.Destroy(obj.gameObject);
                        }
                    }
                }
            }
        }
    }

}
