/*
 * Shows the player's scene objects that yield crystals in a filterable grid, lets up to four of
 * them be picked with a chosen amount into fixed slots, and sends the picks as one decompose
 * request. Toggles rebuild the grid by category. Each grid entry is a FurnitureSmeltItem whose
 * widgets exist only while DelayLoadGrid shows it on a pooled object. Picking an entry puts it in
 * FurnitureSmeltList and rebuilds the ButtonRoot slots from that list. Character events keep the
 * currency labels and grid entries current between Initialize, which subscribes, and Hide, which
 * unsubscribes.
 */
namespace GameModel.UI
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using TMP = TMPro;
    using UI = UnityEngine.UI;

    public class FurnitureSmeltPanel : PanelBase
    {
        // UI类型和数据类型的对应表
        private Dictionary<int, int> FurnitureCategory = new Dictionary<int, int>() 
        { { 1, 1 }, { 2, 2 }, { 3, 3 }, { 4, 4 }, { 5, 5 } };
        // 待溶解的物品列表
        private Dictionary<long, FurnitureSmeltItem> FurnitureSmeltList = new Dictionary<long, FurnitureSmeltItem>();
        private UI.Toggle[] toggleList;
        /// <summary>
        /// Slot buttons under ItemRoot; in AddFurnitureSmelt, slot i binds to buttonList[i].
        /// </summary>
        private UI.Button[] buttonList;
        private List<UI.Button> gameRoot = new List<UI.Button>();
        private GameObject ToggleRoot;
        private GameObject ItemRoot;
        /// <summary>
        /// Grid that creates, shows and hides entries lazily through the callbacks each
        /// FurnitureSmeltItem registers on its GridItem.
        /// </summary>
        private DelayLoadGrid FurnitureSmeltItemRoot;
        private UI.Button SmeltButton;
        private UI.Button GoMainPanel;
        private GameObject MoneyRoot;
        private TMP.TextMeshProUGUI Coin;
        private TMP.TextMeshProUGUI Dollar;
        private TMP.TextMeshProUGUI Diamond;
        private TMP.TextMeshProUGUI Crystal;

        /// <summary>
        /// Maps a slot index to a filled slot. Entries leave when a slot is cleared, so it holds
        /// only slots that have a selection.
        /// </summary>
        private Dictionary<int, ButtonRoot> slotRows = new Dictionary<int, ButtonRoot>();
        /// <summary>
        /// Rebuilt on each grid refresh and handed whole to InitializeItems.
        /// </summary>
        private List<DelayLoadGrid.GridItem> gridItems = new List<DelayLoadGrid.GridItem>();
        /// <summary>
        /// Every entry in the current grid, keyed by scene object Id, so character events can find
        /// the entry for a changed object.
        /// </summary>
        private Dictionary<long, FurnitureSmeltItem> FurnitureSmeltItemList = new Dictionary<long, FurnitureSmeltItem>();

        public override string AssetName
        {
            get { return "FurnitureSmeltPanel"; }
        }

        public override string BundleName
        {
            get
            {
                return "ui/furnituresmeltpanel";
            }
        }

        /// <summary>
        /// Finds widgets by child name, wires toggles and buttons, fills the currency labels once,
        /// builds the unfiltered grid, and then subscribes to character events, which Hide removes
        /// again.
        /// </summary>
        protected override void Initialize(GameObject go)
        {
            FurnitureSmeltList.Clear();
            ToggleRoot = go.FindChildByName("ToggleRoot");
            toggleList = ToggleRoot.GetComponentsInChildren<UI.Toggle>();
            ItemRoot = go.FindChildByName("ItemRoot");
            buttonList = ItemRoot.GetComponentsInChildren<UI.Button>();

            FurnitureSmeltItemRoot = go.FindChildByName("FurnitureSmeltItemRoot").GetComponent<DelayLoadGrid>();

            for (int i = 0; i < toggleList.Length;i++)
            {
                // Copies the loop counter so each listener keeps its own toggle index; a lambda
                // capturing i directly would see the final value of the shared loop variable.
                int a = i;
                // onValueChanged passes the new isOn state, so f is true only for the toggle being
                // switched on.
                toggleList[i].onValueChanged.AddListener(f => InitializeFurnitureSmeltItem(f,a));
            }

            SmeltButton = go.FindChildByName("SmeltButton").GetComponent<UI.Button>();
            SmeltButton.onClick.AddListener(SmeltAllFurniture);

            MoneyRoot = go.FindChildByName("MoneyRoot");

            Coin = MoneyRoot.FindChildByName("Coin").GetComponent<TMP.TextMeshProUGUI>();
            // The labels start from the current character data; later values arrive through the
            // On...Changed handlers.
            Coin.text = GameMain.Character.Data.Coin.ToString();
            Dollar = MoneyRoot.FindChildByName("Dollar").GetComponent<TMP.TextMeshProUGUI>();
            Dollar.text = GameMain.Character.Data.Dollar.ToString();
            Diamond = MoneyRoot.FindChildByName("Diamond").GetComponent<TMP.TextMeshProUGUI>();
            Diamond.text = GameMain.Character.Data.Diamond.ToString();
            Crystal = go.FindChildByName("Crystal").GetComponent<TMP.TextMeshProUGUI>();
            Crystal.text = GameMain.Character.Data.Crystal.ToString();

            GoMainPanel = go.FindChildByName("GoMainPanel").GetComponent<UI.Button>();
            GoMainPanel.onClick.AddListener(GoMain);

            // Starts with all crystal-yielding objects, the same set that toggle 0 shows.
            InitializeFurniture(GameMain.Character.SceneObjects);
            
            // Subscribed only after every label and the grid exist, since the handlers write to
            // them.
            GameMain.Character.OnCoinChanged += OnCoinChanged;
            GameMain.Character.OnDollarChanged += OnDollarChanged;
            GameMain.Character.OnDiamondChanged += OnDiamondChanged;
            GameMain.Character.OnCrystalChanged += OnCrystalChanged;
            GameMain.Character.OnUpdateSceneObject += updataFurnitureSmeltItem;
            GameMain.Character.OnRemoveSceneObject += removeFurnitureSmeltItem;
        }

        // 更新列表内的家具
        private void updataFurnitureSmeltItem(Proto.GameModel.SceneObjectData SOD)
        {
            // Only objects shown in the current grid are refreshed; changes to filtered-out
            // objects are picked up when the grid is next rebuilt.
            if (FurnitureSmeltItemList.ContainsKey(SOD.Id))
            {
                FurnitureSmeltItemList[SOD.Id].Update(SOD);
            }
        }

        // 清除列表内的家具
        private void removeFurnitureSmeltItem(Proto.GameModel.SceneObjectData SOD)
        {
            if (FurnitureSmeltItemList.ContainsKey(SOD.Id))
            {
                // Takes the entry out of DelayLoadGrid through its GridItem.
                FurnitureSmeltItemRoot.RemoveItem(FurnitureSmeltItemList[SOD.Id].Item);
            }
        }

        public void GoMain()
        {
            PanelManager.SynthesisPanel.Show();
        }

        private void OnCoinChanged(long coin, int add)
        {
            // The add amount is not used; the label shows the new total.
            Coin.text = coin.ToString();
        }

        private void OnDollarChanged(int dollar)
        {
            Dollar.text = dollar.ToString();
        }

        private void OnDiamondChanged(int diamond)
        {
            Diamond.text = diamond.ToString();
        }

        private void OnCrystalChanged(long crystal)
        {
            Crystal.text = crystal.ToString();
            // The slots are copied to a list first because each RemoveFurnitureSmeltItem call
            // removes its own entry from slotRows while the loop runs. A crystal change clears every
            // slot and the whole selection.
            var rows = new List<ButtonRoot>(slotRows.Values);
            for (int i = 0; i < rows.Count; i++)
            {
                rows[i].RemoveFurnitureSmeltItem();
            }
        }

        /// <summary>
        /// Builds one IDCountMessage per selected object from its scene object Id and chosen Count,
        /// so two picks give two items, and sends them as a single Decompose request. The selection
        /// and slots stay as they are here.
        /// </summary>
        private void SmeltAllFurniture()
        {
            var msg = new Proto.GameModel.IDCountListMessage();

            if (FurnitureSmeltList.Count > 0)
            {
                foreach (var item in FurnitureSmeltList)
                {
                    var idCount = new Proto.GameModel.IDCountMessage();
                    idCount.Id = item.Value.Data.Id;
                    idCount.Count = item.Value.Count;
                    msg.Items.Add(idCount);
                }
            }

            // With no selection the message still goes out, carrying an empty item list.
            CommandHandle.Send(Proto.GameModel.ServiceMethod.Decompose, msg);
        }

        /// <summary>
        /// Rebuilds slotRows from scratch over FurnitureSmeltList, numbering slots 0, 1, 2 and so
        /// on in the dictionary's enumeration order. An empty list leaves slotRows as it was.
        /// </summary>
        public void AddFurnitureSmelt()
        {
            if (FurnitureSmeltList.Count>0)
            {
                int index = 0;
                slotRows.Clear();
                foreach (var item in FurnitureSmeltList)
                {
                    // Wraps an existing slot button; the ButtonRoot constructor removes earlier
                    // listeners, so rebuilding does not stack click handlers. The selection is
                    // capped at four entries in FurnitureSmeltItem.AddFurnitureSmelt.
                    var row = new ButtonRoot(buttonList[index].gameObject);
                    row.SetData(item.Value, index);
                    slotRows.Add(index, row);
                    index++;
                }
            }
        }

        /// <summary>
        /// Runs for every toggle change but rebuilds only for the toggle switched on, so moving
        /// from one tab to another rebuilds once.
        /// </summary>
        private void InitializeFurnitureSmeltItem(bool f, int index)
        {
            if (f)
            {
                // Clears the old entries and child objects before refilling, since InitializeItems
                // receives the whole new list.
                gridItems.Clear();
                FurnitureSmeltItemList.Clear();
                FurnitureSmeltItemRoot.gameObject.DeleteAllChildren();
                foreach (var item in GameMain.Character.SceneObjects)
                {
                    var typeData = GameModel.Data.DataManager.FindSceneObjectType(item.Value.Type);
                    // Keeps an object when the tab is 0 or its category matches, and only if its
                    // type yields crystal. For example, tab 2 keeps category 2 types with Crystal
                    // 10 but drops those with Crystal 0.
                    if ((index == 0 || FurnitureCategory[index] == (int)typeData.Category) && typeData.Crystal != 0 )
                    {
                        var gridItem = new DelayLoadGrid.GridItem();
                        gridItems.Add(gridItem);

                        gridItem.Name = "item" + item.Key;

                        var FurnitureSmeltItem = new FurnitureSmeltItem(gridItem, typeData, item.Value);
                        // Keyed by the object's own Id, which the update and remove handlers look
                        // up.
                        FurnitureSmeltItemList.Add(item.Value.Id, FurnitureSmeltItem);
                    }
                }
                FurnitureSmeltItemRoot.InitializeItems(gridItems);
            }
        }

        /// <summary>
        /// Same rebuild as tab 0 of InitializeFurnitureSmeltItem, over a given object dictionary
        /// and without a category filter.
        /// </summary>
        private void InitializeFurniture(Dictionary<long, Proto.GameModel.SceneObjectData> SceneObjects)
        {
            gridItems.Clear();
            FurnitureSmeltItemList.Clear();
            FurnitureSmeltItemRoot.gameObject.DeleteAllChildren();
            foreach (var item in SceneObjects)
            {
                var typeData = GameModel.Data.DataManager.FindSceneObjectType(item.Value.Type);
                if (typeData.Crystal != 0)
                {
                    var gridItem = new DelayLoadGrid.GridItem();
                    gridItems.Add(gridItem);

                    gridItem.Name = "item" + item.Key;

                    var FurnitureSmeltItem = new FurnitureSmeltItem(gridItem, typeData, item.Value);
                    FurnitureSmeltItemList.Add(item.Value.Id, FurnitureSmeltItem);
                }
            }
            FurnitureSmeltItemRoot.InitializeItems(gridItems);
        }

        /// <summary>
        /// Unsubscribes every handler Initialize added, so character events no longer write to this
        /// panel's labels and grid once it is hidden.
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            GameMain.Character.OnCoinChanged -= OnCoinChanged;
            GameMain.Character.OnDollarChanged -= OnDollarChanged;
            GameMain.Character.OnDiamondChanged -= OnDiamondChanged;
            GameMain.Character.OnCrystalChanged -= OnCrystalChanged;
            GameMain.Character.OnUpdateSceneObject -= updataFurnitureSmeltItem;
            GameMain.Character.OnRemoveSceneObject -= removeFurnitureSmeltItem;
        }

        //溶解按钮的单格
        private class ButtonRoot
        {
            /// <summary>
            /// The selected entry this slot shows; set by SetData.
            /// </summary>
            private FurnitureSmeltItem furnitureSmeltItem { get; set; }
            /// <summary>
            /// Key of this slot in slotRows, used when the slot removes itself there.
            /// </summary>
            public int Index;

            private UI.Image Icon;
            private UI.Image Quality;
            private UI.Button button;
            private TMP.TextMeshProUGUI Count;
            private TMP.TextMeshProUGUI Awards;

            /// <summary>
            /// Quality is the image on the slot button itself; Icon, Count and Awards are found
            /// among its children.
            /// </summary>
            public ButtonRoot(GameObject go)
            {
                Icon = go.FindChildByName("Icon").GetComponent<UI.Image>();
                Quality = go.GetComponent<UI.Image>();
                button = go.GetComponent<UI.Button>();
                // Drops the handler of any earlier ButtonRoot on the same button.
                button.onClick.RemoveAllListeners();
                Count = go.FindChildByName("Count").GetComponent<TMP.TextMeshProUGUI>();
                Awards = go.FindChildByName("Awards").GetComponent<TMP.TextMeshProUGUI>();
            }

            /// <summary>
            /// Fills the slot from a selection: the icon and quality sprites load asynchronously,
            /// while the count and reward text are set at once.
            /// </summary>
            public void SetData(FurnitureSmeltItem item, int index)
            {
                furnitureSmeltItem = item;
                Index = index;
                //加载图标
                ResourceLoader.Instance.LoadAssetAsyn<Sprite>(furnitureSmeltItem.TypeData.IconBundle, furnitureSmeltItem.TypeData.Icon, (s) =>
                {
                    Icon.sprite = s;
                    Icon.overrideSprite = s;
                });

                //加载质量图片
                ResourceLoader.Instance.LoadAssetAsyn<Sprite>("ui/commonsprite", "SyntheticQuality" + ((int)furnitureSmeltItem.TypeData.Quality),
                    (s) =>
                    {
                        Quality.sprite = s;
                        Quality.overrideSprite = s;
                    });

                Icon.gameObject.SetActive(true);
                Count.text = item.Count.ToString();
                // Reward is the chosen count times the type's crystal yield; for example, 3 picked
                // of a type with Crystal 20 shows 60.
                Awards.text = (item.Count * item.TypeData.Crystal).ToString();
                // Clicking a filled slot clears it.
                button.onClick.AddListener(RemoveFurnitureSmeltItem);
            }
            /// <summary>
            /// Resets the slot to an empty look and drops the selection from both slotRows and
            /// FurnitureSmeltList. It then removes the click handler, so an empty slot does
            /// nothing.
            /// </summary>
            public void RemoveFurnitureSmeltItem()
            {
                if (furnitureSmeltItem != null)
                {
                    Icon.gameObject.SetActive(false);
                    Icon.sprite = null;
                    Icon.overrideSprite = null;

                    //加载质量图片
                    ResourceLoader.Instance.LoadAssetAsyn<Sprite>("ui/commonsprite", "SyntheticQuality" + 0,
                        (s) =>
                        {
                            Quality.sprite = s;
                            Quality.overrideSprite = s;
                        });

                    Count.text = "0";
                    Awards.text = "0";
                    // Reaches the panel's private dictionaries through PanelManager, which a
                    // nested class is allowed to access.
                    PanelManager.FurnitureSmeltPanel.slotRows.Remove(Index);
                    PanelManager.FurnitureSmeltPanel.FurnitureSmeltList.Remove(furnitureSmeltItem.Data.Id);
                    button.onClick.RemoveAllListeners();
                }
            }
        }

        /// <summary>
        /// One grid entry: holds the object data and the chosen amount, and binds widgets only
        /// while the grid shows it.
        /// </summary>
        private class FurnitureSmeltItem
        {
            public DelayLoadGrid.GridItem Item { get; private set; }

            public Proto.GameModel.SceneObjectData Data { get; set; }

            public Proto.GameModel.SceneObjectTypeData TypeData { get; set; }

            private GameObject Root;

            private UI.Image Icon;

            private UI.Image Quality;

            private TMP.TextMeshProUGUI name;
            
            private TMP.TextMeshProUGUI FurnitureCount;

            private TMP.TMP_InputField count;

            /// <summary>
            /// The chosen amount starts at 1.
            /// </summary>
            private int _count = 1;
            public int Count
            {
                get
                {
                    return _count;
                }
                set
                {
                    // Only values from 1 up to Data.Count are kept; anything else
                    // leaves the previous count. With Data.Count of 5, entries 1 to 5 are accepted
                    // and 6 is ignored; with Data.Count of 1, only 1 is accepted.
                    if (value <= Data.Count && value > 0)
                    {
                        _count = value;
                    }
                }
            }

            private UI.Button button;

            public FurnitureSmeltItem(DelayLoadGrid.GridItem _item, Proto.GameModel.SceneObjectTypeData _typedata, Proto.GameModel.SceneObjectData _data)
            {
                Item = _item;
                // Hooks the grid lifecycle: CreateInstance supplies an object, Show binds it, and
                // Hide returns it to the pool.
                _item.OnShow = Show;
                _item.OnCreateInstance = CreateInstance;
                _item.OnHide = Hide;
                Data = _data;
                TypeData = _typedata;
            }

            //更新数据
            public void Update(Proto.GameModel.SceneObjectData _data)
            {
                // Data is stored even when the entry is not shown. count stays null until Show has
                // run, so widgets are refreshed only for a shown entry.
                Data = _data;
                if (count == null)
                {
                    return;
                }
                count.text = Count.ToString();
                // Removes the old handler before adding AddFurnitureSmelt again, so repeated
                // updates leave a single listener.
                button.onClick.RemoveAllListeners();
                //加载图标
                ResourceLoader.Instance.LoadAssetAsyn<Sprite>(TypeData.IconBundle, TypeData.Icon, (s) =>
                {
                    Icon.sprite = s;
                    Icon.overrideSprite = s;
                });

                //加载质量图片
                ResourceLoader.Instance.LoadAssetAsyn<Sprite>("ui/commonsprite", "SyntheticQuality" + ((int)TypeData.Quality),
                    (s) =>
                    {
                        Quality.sprite = s;
                        Quality.overrideSprite = s;
                    });

                name.text = TypeData.Name;
                // Shows the owned amount, which is the upper bound for Count.
                FurnitureCount.text = Data.Count.ToString();

                button.onClick.AddListener(AddFurnitureSmelt);
            }

            /// <summary>
            /// Binds the pooled object's children to this entry and fills them through Update.
            /// </summary>
            private void Show(GameObject go)
            {
                Root = go;
                Icon = Root.FindChildByName("Icon").GetComponent<UI.Image>();
                name = Root.FindChildByName("name").GetComponent<TMP.TextMeshProUGUI>();
                button = Root.FindChildByName("button").GetComponent<UI.Button>();
                count = Root.FindChildByName("count").GetComponent<TMP.TMP_InputField>();
                FurnitureCount = Root.FindChildByName("FurnitureCount").GetComponent<TMP.TextMeshProUGUI>();
                Quality = Root.FindChildByName("Quality").GetComponent<UI.Image>();
                // This listener is added each time the grid shows the item on a pooled object.
                // It is removed again in Hide together with the button listeners.
                count.onEndEdit.AddListener(ChangeCount);
                Update(Data);
            }

            /// <summary>
            /// Applies typed text to Count and writes back what Count kept. With Data.Count 5 and
            /// Count 1, typing 7 or abc shows 1 again, while typing 3 shows 3. Empty text is left
            /// as typed.
            /// </summary>
            private void ChangeCount(string s)
            {
                if (!string.IsNullOrEmpty(s))
                {
                    int a = 0;
                    if (int.TryParse(s, out a))
                    {
                        Count = a;
                    }
                    count.text = Count.ToString();
                }
            }

            /// <summary>
            /// Puts this entry into the panel's selection under Data.Id, replacing an earlier entry
            /// for the same Id, then rebuilds the slots.
            /// </summary>
            private void AddFurnitureSmelt()
            {
                // With four selected, a press does nothing, even for an Id already in the list.
                if (PanelManager.FurnitureSmeltPanel.FurnitureSmeltList.Count < 4)
                {
                    if (!PanelManager.FurnitureSmeltPanel.FurnitureSmeltList.ContainsKey(Data.Id))
                    {
                        PanelManager.FurnitureSmeltPanel.FurnitureSmeltList.Add(Data.Id, this);
                    }
                    else
                    {
                        PanelManager.FurnitureSmeltPanel.FurnitureSmeltList[Data.Id] = this;
                    }
                    PanelManager.FurnitureSmeltPanel.AddFurnitureSmelt();
                }
            }

            /// <summary>
            /// Detaches this entry from its object before the object goes back to the pool under
            /// the FurnitureSmeltItem key, where any entry can reuse it.
            /// </summary>
            public void Hide()
            {
                button.onClick.RemoveAllListeners();
                count.onEndEdit.RemoveListener(ChangeCount);
                Icon.sprite = null;
                name.text = "";
                PanelManager.CacheItemToPool("FurnitureSmeltItem", Root);
            }

            private GameObject CreateInstance(GameObject prefab)
            {
                // Reuses a pooled object when one exists; otherwise creates one from the prefab.
                GameObject result = PanelManager.GetItemFromPool("FurnitureSmeltItem");
                if (result == null)
                {
                    result = GameObject.Instantiate(prefab);
                }
                return result;
            }
        }
    }
}
