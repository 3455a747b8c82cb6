/*
 * Runs the bag screen: a grid of BagItem cells filtered by item subtype, a detail area for the
 * selected item, and the player's dollar, coin and diamond totals. Initialize resolves the
 * widgets, wires each tab toggle to a subtype, subscribes to the character's item and currency
 * events, and builds one BagItem per owned item into a dictionary keyed by item Id. Those events
 * keep the dictionary and the grid in step with the character's inventory. ShowItems rebuilds the
 * grid for one subtype and selects its first item, and SelectItem fills the detail area. Hide
 * unsubscribes every event handler that Initialize added.
 */
using GameModel.UI;
using Proto.GameModel;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GameModel.UI
{
    using GameModel.Data;

    public class BagPanel : PanelBase
    {
        #region 界面资源

        public override string BundleName { get { return "ui/bagpanel"; } }

        public override string AssetName { get { return "BagPanel"; } }

        public override bool HideSceneCamera { get { return true; } }

        public override bool IsRoot { get { return false; } }

        #endregion

        #region unity资源
        private GameObject Prefabs;

        private GameObject itemPrefab;

        public DelayLoadGrid itemGrid;
        /// <summary>
        /// 背包页签
        /// </summary>
        public Toggle[] toggles;

        private GameObject toggleGroup;

        private Image detailImage;

        private TextMeshProUGUI detailNameText;

        private TextMeshProUGUI sellPriceText;

        private TextMeshProUGUI descriptionText;

        private GameObject propertyRoot;

        private TextMeshProUGUI dollar;

        private TextMeshProUGUI coin;

        private TextMeshProUGUI diamond;

        private Button useButton;

        private Button sellButton;

        #endregion

        #region 数据

        /// <summary>
        /// Holds the cells for every subtype, keyed by ItemData.Id. The grid shows only the subset
        /// that ShowItems last chose.
        /// </summary>
        private Dictionary<long, BagItem> items = new Dictionary<long, BagItem>();
        

        /// <summary>
        /// 当前选中的背包
        /// </summary>
        public BagItem currentbag = null;
        /// <summary>
        /// 当前选中的物品
        /// </summary>
        public BagItem selectedItem = null;

        #endregion


        protected override void Initialize(GameObject go)
        {
            detailImage = go.FindChildByName("detailImage", true).GetComponent<Image>();

            detailNameText = go.FindChildByName("jewelTitle", true).GetComponent<TextMeshProUGUI>();
            sellPriceText = go.FindChildByName("sellPrice", true).GetComponent<TextMeshProUGUI>();
            descriptionText = go.FindChildByName("goodsInfo", true).GetComponent<TextMeshProUGUI>();

            propertyRoot =  go.FindChildByName("propertyRoot", true);
            dollar = propertyRoot.FindChildByName("dollar", true).GetComponent<TextMeshProUGUI>();
            coin = propertyRoot.FindChildByName("coin", true).GetComponent<TextMeshProUGUI>();
            diamond = propertyRoot.FindChildByName("diamond", true).GetComponent<TextMeshProUGUI>();
			


#region 切卡

            toggleGroup = go.FindChildByName("toogleGroup", true);

            this.toggles = toggleGroup.GetComponentsInChildren<Toggle>();

            for (int i = 0;i <toggles.Length; i++)
            {
                // index copies the loop variable so each closure keeps its own value. Toggle i
                // shows subtype i+1, so three toggles show subtypes 1, 2 and 3.
                int index = i ;
                this.toggles[i].onValueChanged.AddListener((value) => { OnToggleChange(value, index + 1); });
            }
#endregion

            itemGrid = go.FindChildByName("itemGrid", true).GetComponent<DelayLoadGrid>();
            // Removes any children already in the grid, so only cells created from bag data
            // remain.
            itemGrid.gameObject.DeleteAllChildren();
            

            Prefabs = go.FindChildByName("Prefabs", true);
            itemPrefab = Prefabs.FindChildByName("itemPrefab", true);
            // These subscriptions are removed in Hide, which Close also runs.
            GameMain.Character.OnAddItemObject += Character_OnAddItem;
            GameMain.Character.OnUpdateItemObject += Character_OnUpdataItem;

            GameMain.Character.OnRemoveItemObject += this.OnRemoveItem;

            GameMain.Character.OnDollarChanged += this.ChangeDollor;
            GameMain.Character.OnCoinChanged += ChangeCoin;
            GameMain.Character.OnDiamondChanged += this.ChangeDiamond;

            useButton = go.FindChildByName("useButton", true).GetComponent<Button>();
            useButton.onClick.AddListener(UseItem);

            sellButton = go.FindChildByName("sellButton", true).GetComponent<Button>();

            InitializeMoney();

            // This runs last because it ends in SelectItem, which needs the detail widgets and the
            // use button found above.
            InitializeItemShow(GameMain.Character.ItemObjects);
        }

        /// <summary>
        /// Ids that are not in the dictionary are ignored, so removing an item the panel never held
        /// does nothing.
        /// </summary>
        private void OnRemoveItem(ItemData obj)
        {
            if (this.items.ContainsKey(obj.Id))
            {
                this.itemGrid.RemoveItem(this.items[obj.Id].Item);
                this.items.Remove(obj.Id);
            }
        }

        /// <summary>
        /// 使用道具
        /// </summary>
        public void UseItem()
        {
            // Only the item type's first function runs, with the item's data and a null second
            // argument. SelectItem keeps useButton disabled when the function list is empty.
            if (this.selectedItem != null && this.selectedItem.TypeData.Functions != null)
            {
                this.selectedItem.TypeData.Functions[0].Use(this.selectedItem.Data, null);
            }
        }


        /// <summary>
        /// 显示背包中所有物品信息（测试）
        /// </summary>
        public void testcatchShow()
        {
            foreach (KeyValuePair<long, ItemData> item2 in GameMain.Character.ItemObjects)
            {
                Debug.Log("id:" + item2.Value.Id + "type:" + item2.Value.Type + "物品类型名:" + DataManager.FindItemType(item2.Value.Type));

            }
        }

        /// <summary>
        /// Updates for Ids the panel does not hold are dropped. Character_OnAddItem also routes
        /// duplicate adds through here.
        /// </summary>
        private void Character_OnUpdataItem(ItemData obj)
        {
            if (items.ContainsKey(obj.Id))
            {
                items[obj.Id].Updata(obj);
            }
        }
        #region UI事件监听

        public override void Close()
        {
            // base.Close runs this class's Hide override first, so the events are unsubscribed
            // before the dictionary is emptied and the main panel is returned to.
            base.Close();
            items.Clear();
            PanelManager.ReturnMainPanel();
        }

        public override void Hide()
        {
            GameMain.Character.OnAddItemObject -= Character_OnAddItem;
            GameMain.Character.OnUpdateItemObject -= Character_OnUpdataItem;

            GameMain.Character.OnDollarChanged -= ChangeDollor;
            GameMain.Character.OnCoinChanged -= ChangeCoin;
            GameMain.Character.OnDiamondChanged -= ChangeDiamond;
            GameMain.Character.OnRemoveItemObject -= OnRemoveItem;
            base.Hide();
        }

        /// <summary>
        /// 初始化金币和钻石
        /// </summary>

        private void InitializeMoney()
        {
            coin.text = GameMain.Character.Data.Coin.ToString();
            dollar.text = GameMain.Character.Data.Dollar.ToString();
            diamond.text = GameMain.Character.Data.Diamond.ToString();
        }

        private void ChangeCoin(long obj, int changeCoin)
        {
            // obj is the new coin total and is shown as it is. The changeCoin amount is not
            // displayed.
            coin.text = obj.ToString();
            Debug.Log(GameMain.Character.Data.Coin.ToString());
        }
        private void ChangeDollor(int obj)
        {
            dollar.text = obj.ToString();
            Debug.Log(GameMain.Character.Data.Dollar.ToString());
        }

        private void ChangeDiamond(int obj)
        {
            diamond.text = obj.ToString();
        }

        /// <summary>
        /// 切卡逻辑
        /// </summary>
        public void OnToggleChange(bool value, int index)
        {
            if (value)
            {
                ShowItems( index);
            }
        }

        public void TryAddProp(long id)
        {
            // Sends a plain text command with the id and a fixed amount of 10. For example, id 42
            // sends "AddProp 42 10".
            GameApplication.Instance.MainSocketClient.Send("AddProp " + id + " " + 10);
        }


        #endregion

        #region 显示背包
        /// <summary>
        /// 显示指定种类的物品
        /// </summary>
        /// <param name="type">种类</param>
        private void ShowItems(int type)
        {
            // The first matching item in dictionary order becomes the selection. With items of
            // subtypes 1, 3 and 3 and type 3, the grid gets two cells and the first subtype-3 item
            // is selected. If nothing matches, the grid is emptied and the previous selection and
            // detail text stay.
            int count = 0;
            List<DelayLoadGrid.GridItem> itemsTemp = new List<DelayLoadGrid.GridItem>();
            foreach (var bagItem in this.items)
            {
                if ((int)bagItem.Value.TypeData.SubType == type)
                {
                    count++;
                    itemsTemp.Add(bagItem.Value.Item);
                    if (count == 1)
                    {
                        SelectItem(bagItem.Value);
                    }
                }
            }
            // Existing cell objects are destroyed before the filtered list is handed to the grid.
            this.itemGrid.gameObject.DeleteAllChildren();
            if (itemsTemp.Count > 0)
            {
                this.itemGrid.InitializeItems(itemsTemp);
            }
        }



        /// <summary>
        /// 初始化背包显示
        /// </summary>
        /// <param name="itemObjects"></param>
        private void InitializeItemShow(Dictionary<long,ItemData> itemObjects)
        {
            // The dictionary is cleared first. Each item then gets a grid entry named "item" plus
            // its Id, for example "item42", and a BagItem that hooks that entry's callbacks.
            items.Clear();

            foreach (var item in itemObjects)
            {
               
                var item2 = this.itemGrid.AddItem();
                item2.Name = "item" + item.Value.Id;
                var bagItem = new BagItem(item2, item.Value);
                this.items.Add(item.Value.Id, bagItem);
            }
            // Subtype 3 is the tab shown when the panel opens.
            ShowItems(3);

        }
        #endregion


        public void ShowSelectOutline(GameObject gameObject)
        {
        }

        

        #region 监听背包变化
        /// <summary>
        /// 角色背包添加物品
        /// </summary>
        /// <param name="obj"></param>
        private void Character_OnAddItem(ItemData obj)
        {
            // A grid entry is created before the duplicate check. When the Id is already present,
            // the old BagItem is updated and then replaced in the dictionary by the new one, so
            // later updates and removals reach the new cell. InitializeItems without arguments
            // then refreshes the grid.
            var gridItem = this.itemGrid.AddItem();
            gridItem.Name = "item" + obj.Id;
            var bagItem = new BagItem(gridItem, obj);

            if (this.items.ContainsKey(obj.Id))
            {
                //增加一个stack两个协议问题修复，
                this.Character_OnUpdataItem(obj);
                Debug.LogWarning("服务器认为是新品种的道具，但是客户端已经保存有！！！");
                Debug.LogWarning("临时更新道具数据");
            }
            this.items[obj.Id] = bagItem;
            this.itemGrid.InitializeItems();

        }

        /// <summary>
        /// 选择物品
        /// </summary>
        public void SelectItem(BagItem item)
        {
            // A null item is ignored and leaves the current selection as it is.
            if (item == null)
            {
                return;
            }


            this.selectedItem = item;
            descriptionText.text = item.TypeData.Description;
            List<ItemFunction> functions = item.TypeData.Functions;
            if (functions != null && functions.Count > 0)
            {
                useButton.interactable = true;
            }
            else
            {
                useButton.interactable = false;
            }
            // Selling is never enabled here, whatever the item.
            this.sellButton.interactable = false;

            // The detail icon loads asynchronously, while the name and description are set at
            // once.
            ResourceLoader.Instance.LoadAssetAsyn<Sprite>(item.TypeData.IconBundle, item.TypeData.Icon, (o) =>
            {

                if (this.detailImage != null && o != null)
                {
                    this.detailImage.sprite = o;
                    this.detailImage.overrideSprite = o;
                }
            },
           0,
           UnloadLevel.UnusedAssets,
           true
           );

             this.detailNameText.text = item.TypeData.Name;
        }


        #endregion
    }
}
