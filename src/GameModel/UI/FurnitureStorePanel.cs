/*
 * Runs a furniture shop screen. Category buttons pick a SubType through PartList, and
 * InitializeAddShopObject fills the DelayLoadGrid with one ShopObjectItem per matching common shop
 * entry. Clicking an item makes it the only entry in CurrentCartList and shows its details. The
 * Num property clamps the quantity and recomputes AllPrice from the displayed sale price, turning
 * the total red when the balance in the current currency is too low. The buy button checks that
 * balance again and sends a BuyProps request, while the balance labels follow the character's
 * currency change events.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using System.Collections.Generic;
using System.Linq;
using Proto.GameModel;
using GameModel.Data;
namespace GameModel.UI
{
    public class FurnitureStorePanel : PanelBase
    {
        public override string AssetName
        {
            get
            {
                return "FurnitureStorePanel";
            }
        }

        public override string BundleName
        {
            get
            {
                return "ui/FurnitureStorePanel";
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

        private DelayLoadGrid furniGrid;
        private GameObject furniItemPrefab;

        private GameObject informationRoot;
        private TextMeshProUGUI FurnitureName;
        private TextMeshProUGUI FurnitureDescription;
        private TextMeshProUGUI SalePrice;
        private TextMeshProUGUI FurniturePrice;
        private TextMeshProUGUI PurchaseQuantity;
        private TextMeshProUGUI TotalPrice;
        private TextMeshProUGUI Dollor;
        private TextMeshProUGUI Coin;
        private TextMeshProUGUI Diamond;

        private Button BuyButton;
        private Button add;
        private Button reduce;
        private Button CloseButton;

        private Image currency1;
        private Image currency2;
        private Image currency3;

        private GameObject SceneObjectPartList;

        /// <summary>
        /// Maps a category button's child index to the ShopItemTypeData.SubType it filters on. For
        /// example, the first button (index 0) shows SubType 3 and the third (index 2) shows
        /// SubType 1. Part must be a key here (0 to 17); any other index makes the lookup throw
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<int, int> PartList = new Dictionary<int, int>{
            {0, 3},
			{1, 2},
			{2, 1},
            {3, 4},
			{4, 5},
			{5, 6},
            {6, 7},
			{7, 8},
			{8, 9},
            {9, 10},
			{10, 11},
			{11, 12},
			{12, 13},
			{13, 14},
			{14, 15},
			{15, 16},
			{16, 17},
			{17, 18},
        };

        /// <summary>
        /// Public because ShopObjectItem.OnClick replaces its contents through
        /// PanelManager.FurnitureStorePanel. buySomethings sends one entry per element.
        /// </summary>
        public List<ShopItemTypeData> CurrentCartList = new List<ShopItemTypeData>();

        /// <summary>
        /// Index of the selected category button, used as the PartList key; the default 0 selects
        /// SubType 3.
        /// </summary>
        private int Part = 0;
        protected override void Initialize(GameObject go)
        {
            CloseButton = go.FindChildByName("closeButton").GetComponent<Button>();
            CloseButton.onClick.AddListener(close);

            Dollor = go.FindChildByName("Dollor").GetComponent<TextMeshProUGUI>();
            Coin = go.FindChildByName("Coin").GetComponent<TextMeshProUGUI>();
            Diamond = go.FindChildByName("Diamond").GetComponent<TextMeshProUGUI>();

            var center = go.FindChildByName("center");
            var furniRoot = center.FindChildByName("furniRoot");
            informationRoot = furniRoot.FindChildByName("InformationRoot");
            var furniGridRoot = furniRoot.FindChildByName("furniGridRoot");
            furniGrid = furniGridRoot.FindChildByName("furniGrid").GetComponent<DelayLoadGrid>();
            var prefabRoot = go.FindChildByName("prefabRoot");
            furniItemPrefab = prefabRoot.FindChildByName("furniItemPrefab");

            FurnitureName = informationRoot.FindChildByName("FurnitureName").GetComponent<TextMeshProUGUI>();
            FurnitureDescription = informationRoot.FindChildByName("FurnitureDescription").GetComponent<TextMeshProUGUI>();
            SalePrice = informationRoot.FindChildByName("SalePrice").GetComponent<TextMeshProUGUI>();
            FurniturePrice = informationRoot.FindChildByName("FurniturePrice").GetComponent<TextMeshProUGUI>();
            PurchaseQuantity = informationRoot.FindChildByName("PurchaseQuantity").GetComponent<TextMeshProUGUI>();
            TotalPrice = informationRoot.FindChildByName("TotalPrice").GetComponent<TextMeshProUGUI>();
            BuyButton = informationRoot.FindChildByName("BuyButton").GetComponent<Button>();
            BuyButton.onClick.AddListener(buy);
            add = informationRoot.FindChildByName("add").GetComponent<Button>();
            add.onClick.AddListener(AddNum);
            reduce = informationRoot.FindChildByName("reduce").GetComponent<Button>();
            reduce.onClick.AddListener(ReduceNum);

            currency1 = informationRoot.FindChildByName("currency1").GetComponent<Image>();
            currency2 = informationRoot.FindChildByName("currency2").GetComponent<Image>();
            currency3 = informationRoot.FindChildByName("currency3").GetComponent<Image>();
            

            SceneObjectPartList = go.FindChildByName("SceneObjectPartList");
            // Buttons are found in hierarchy order, and that order gives the index passed to
            // changePart.
            var Parts = SceneObjectPartList.GetComponentsInChildren<Button>();
            var count = Parts.Count();
            for (int i = 0; i < count; i++)
            {
                // The copy is needed because a C# for loop shares one i across iterations. Without
                // it, every lambda would see the final value of count.
                int index = i;
                Parts[i].onClick.AddListener(() => changePart(index));
            }
            //家具响应
            InitializeAddShopObject();

            // These handlers keep the three labels current after InitializeMoney sets their
            // starting values.
            GameMain.Character.OnDollarChanged += ChangeDollor;
            GameMain.Character.OnCoinChanged += ChangeCoin;
            GameMain.Character.OnDiamondChanged += ChangeDiamond;
            InitializeMoney();
        }

        private void close()
        {
            PanelManager.ReturnMainPanel();
        }

        private void InitializeMoney()
        {
            Coin.text = GameMain.Character.Data.Coin.ToString();
            Dollor.text = GameMain.Character.Data.Dollar.ToString();
            Diamond.text = GameMain.Character.Data.Diamond.ToString();
        }

        void ChangeDollor(int money)
        {
            Dollor.text = money.ToString();
        }
        /// <summary>
        /// Only the new total is shown; the change amount is ignored.
        /// </summary>
        void ChangeCoin(long money, int changeCoin)
        {
            Coin.text = money.ToString();
        }
        void ChangeDiamond(int money)
        {
            Diamond.text = money.ToString();
        }


        private void AddNum()
        {
            // The Num setter clamps to 1..99 and recomputes AllPrice, so the total shown here is
            // already up to date. At 99 a click leaves the quantity at 99.
            Num++;
            PurchaseQuantity.text = Num.ToString();
            TotalPrice.text = AllPrice.ToString();
        }

        private void ReduceNum()
        {
            // Clamped at 1 by the setter, so reducing never goes below one.
            Num--;
            PurchaseQuantity.text = Num.ToString();

            AllPrice = int.Parse(SalePrice.text) * Num;
            TotalPrice.text = AllPrice.ToString();
        }

        private void buy()
        {
            // Picks the balance in the currency of the item shown last: Coin, Dollar, or Diamond
            // for any other value.
            float money;
            if (nowCurrency == Currency.Coin) money = GameMain.Character.Data.Coin;
            else if (nowCurrency == Currency.Dollar) money = GameMain.Character.Data.Dollar;
            else money = GameMain.Character.Data.Diamond;

            // Nothing happens when the price is higher than the balance. The red total set by Num
            // is the only sign of this.
            if (AllPrice <= money)
            {
                // 0 is passed as the DonateID for a plain purchase.
                buySomethings(0);
            }
        }
        private void buySomethings(long DonateID)
        {
            // An empty cart shows a message box instead of sending a request.
            if (CurrentCartList.Count == 0)
            {
                GameApplication.Instance.ShowMessageBox("未选中商品", null, null);
            }
            else
            {
                var buyMessage = new BuyPropsRequest()
                {
                    DonateID = DonateID
                };
                foreach (var data in CurrentCartList)
                {
                    // Every cart entry gets the same quantity, Num. The cart holds at most one
                    // item after OnClick.
                    var prop = new IDCountMessage()
                    {
                        Id = data.Id,
                        Count = Num
                    };
                    buyMessage.Props.Add(prop);
                }
                CommandHandle.Send(ServiceMethod.BuyProps, buyMessage);
            }
        }



        void changePart(int i)
        {
            Part = i;
            InitializeAddShopObject();
        }

        //供外部提供接口来增添商品
        public void InitializeAddShopObject()
        {
            var typeList = new List<ShopItemTypeData>();
            List<DelayLoadGrid.GridItem> gridList = new List<DelayLoadGrid.GridItem>();

            // Clears the old grid children before the new list is built, so switching categories
            // does not stack items.
            furniGrid.gameObject.DeleteAllChildren();

            foreach (var data in DataManager.ShopItemTypes)
            {
                // PartList[Part] is read again for every shop entry. Only Common-group entries of
                // the selected SubType are listed.
                if (data.Value.Group == ShopGroup.Common && data.Value.SubType == PartList[Part])
                {
                    var gridItem = new DelayLoadGrid.GridItem();
                    gridList.Add(gridItem);

                    gridItem.Name = "item" + data.Key;

                    // The object is not stored here. It stays reachable through the delegates its
                    // constructor puts on gridItem.
                    var item = new ShopObjectItem(gridItem, data.Value);

                    typeList.Add(data.Value);
                }
            }
            // Runs even when the list is empty, which leaves an empty grid, the detail panel
            // unchanged, and the cart not cleared.
            furniGrid.InitializeItems(gridList);

            if (typeList.Count > 0)
            {
                // The first match is displayed but not added; the cart is emptied, so buying
                // needs an item click in this category.
                CurrentCartList.Clear();
                showFurInformation(typeList.First());
            }
        }

        private int num = 1;
        public int Num
        {
            set
            {
                // The assignment happens before clamping. For example, 0 becomes 1 and 100 becomes
                // 99.
                num = value;

                if (num < 1)
                {
                    num = 1;
                }
                if (num > 99)
                {
                    num = 99;
                }

                // The price is parsed from SalePrice's text, so showFurInformation must have run
                // first. For example, a sale price of 25 and Num of 5 give AllPrice 125; with 100
                // coins the total turns red.
                AllPrice = int.Parse(SalePrice.text) * Num;

                float money;
                if (nowCurrency == Currency.Coin) money = GameMain.Character.Data.Coin;
                else if (nowCurrency == Currency.Dollar) money = GameMain.Character.Data.Dollar;
                else money = GameMain.Character.Data.Diamond;

                if (AllPrice > money)
                {
                    TotalPrice.color = Color.red;
                }
                else
                {
                    TotalPrice.color = Color.white;
                }
            }
            get
            {
                return num;
            }
        }

        /// <summary>
        /// Float, so it can be compared directly with the balance values read into a float.
        /// </summary>
        float AllPrice = 0;
        /// <summary>
        /// Set only by showFurInformation; until then it holds the enum's default value.
        /// </summary>
        Currency nowCurrency;

        private void showFurInformation(ShopItemTypeData SITD)
        {
            FurnitureName.text = SITD.Name;

            // An empty description leaves the previous item's text in place.
            if (!string.IsNullOrEmpty(SITD.Description))
            {
                FurnitureDescription.text = SITD.Description;
            }

            // The sprite is loaded by the currency enum's name from the common sprite bundle. All
            // three currency images show the same icon.
            var image1 = ResourceLoader.Instance.LoadAsset<Sprite>("ui/commonsprite", SITD.Currency.ToString());
            currency1.sprite = image1;
            currency2.sprite = image1;
            currency3.sprite = image1;
            nowCurrency = SITD.Currency;

            SalePrice.text = SITD.Price.ToString();
            FurniturePrice.text = SITD.Price.ToString();
            PurchaseQuantity.text = Num.ToString();
            TotalPrice.text = (SITD.Price * Num).ToString();
            AllPrice = (SITD.Price) * Num;
        }

        /// <summary>
        /// Binds one shop entry to a DelayLoadGrid slot. The grid calls CreateInstance, Show and
        /// Hide as the slot is created, becomes visible, or leaves view, and instances are recycled
        /// through the "FurnitureItem" pool.
        /// </summary>
        private class ShopObjectItem
        {
            //目标prefab
            private GameObject Root;
            //光泽图片
            private Image Glare;
            //家具图片
            public Image FurnitureIcon;
            //货币种类
            public Image currency;
            //价值
            public TextMeshProUGUI price;
            //家具名称
            public TextMeshProUGUI FurnitureItemName;
            //响应点击框
            private Button button;

            public DelayLoadGrid.GridItem Item { get; private set; }

            public ShopItemTypeData TypeData { get; set; }

            public Dictionary<long, SceneObjectTypeData> Awards { get; set; }

            public ShopObjectItem(DelayLoadGrid.GridItem _item, ShopItemTypeData _data)
            {
                Item = _item;
                TypeData = _data;
                _item.OnShow = Show;
                _item.OnCreateInstance = CreateInstance;
                _item.OnHide = Hide;
            }

            /// <summary>
            /// A pooled object is reused when one is available, and only otherwise is the grid's
            /// prefab cloned.
            /// </summary>
            GameObject CreateInstance(GameObject prefab)
            {
                var go = PanelManager.GetItemFromPool("FurnitureItem");
                if (go == null)
                {
                    go = GameObject.Instantiate(prefab);
                }
                return go;
            }

            /// <summary>
            /// Called from Show. This plain nested class does not derive from MonoBehaviour, so
            /// nothing in the shown code calls it each frame.
            /// </summary>
            private void Update()
            {
                ShowItem();
            }

            public void Show(GameObject go)
            {
                Root = go;
                // Rebuilt on each Show. Dictionary.Add throws ArgumentException if two awards
                // resolve to the same scene object Id, and awards with no matching type are
                // skipped.
                Awards = new Dictionary<long, SceneObjectTypeData>();
                if (TypeData.Awards != null)
                {
                    foreach (var award in TypeData.Awards)
                    {
                        var ty = DataManager.FindSceneObjectType(award.Type);
                        if (ty != null)
                        {
                            Awards.Add(ty.Id, ty);
                        }
                    }
                }

                // Child references are looked up again on each Show because a pooled GameObject
                // may have served another entry.
                FurnitureIcon = go.FindChildByName("FurnitureIcon").GetComponent<Image>();
                Glare = go.FindChildByName("Glare").GetComponent<Image>();
                currency = go.FindChildByName("currency").GetComponent<Image>();
                price = go.FindChildByName("price").GetComponent<TextMeshProUGUI>();
                FurnitureItemName = go.FindChildByName("FurnitureItemName").GetComponent<TextMeshProUGUI>();

                Update();

                button = go.GetComponent<Button>();
                // Show adds a listener every time, so Hide must remove all listeners before
                // pooling. Otherwise a reused object would also fire a previous item's OnClick.
                button.onClick.AddListener(OnClick);
            }

            private void Hide()
            {
                button.onClick.RemoveAllListeners();
                // Only the currency icon and price are reset; the icon and name are overwritten by
                // the next ShowItem.
                currency.sprite = null;
                price.text = "";
                PanelManager.CacheItemToPool("FurnitureItem", Root);
            }

            private void OnClick()
            {
                // Replaces the cart with this single item and resets the quantity to 1 before
                // refreshing the detail panel.
                PanelManager.FurnitureStorePanel.CurrentCartList.Clear();
                PanelManager.FurnitureStorePanel.CurrentCartList.Add(TypeData);
                PanelManager.FurnitureStorePanel.Num = 1;
                PanelManager.FurnitureStorePanel.showFurInformation(this.TypeData);
            }

            private void ShowItem()
            {

                // When a sprite fails to load, the image keeps its current sprite.
                var icon = ResourceLoader.Instance.LoadAsset<Sprite>(TypeData.IconBundle, TypeData.Icon);

                //获取家具图片
                if (icon != null)
                {
                    this.FurnitureIcon.sprite = icon;
                }
                var currencyIcon = ResourceLoader.Instance.LoadAsset<Sprite>("ui/commonsprite", TypeData.Currency.ToString());
                if (currencyIcon != null)
                {
                    this.currency.sprite = currencyIcon;
                }
                this.price.text = TypeData.Price.ToString();
                this.FurnitureItemName.text = TypeData.Name;
            }
        }
    }
}
