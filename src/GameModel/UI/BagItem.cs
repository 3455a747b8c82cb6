/*
 * Binds one bag entry's item data to a pooled cell of a delay-loading grid. The constructor
 * registers CreateInstance, Show and Hide as the grid item's callbacks, so the grid decides when a
 * cell GameObject exists. CreateInstance takes a cell from the pool or clones the prefab, Show
 * finds its child widgets and wires the selection toggle, and Hide returns it to the pool. Updata
 * refreshes the data and, while a cell is bound, its icon, name and count. Selection is shared
 * with BagPanel: turning a cell's toggle on calls BagPanel.SelectItem, and Show reads
 * BagPanel.selectedItem to restore the toggle state.
 */
using GameModel.Data;
using Proto.GameModel;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GameModel.UI
{
    public class BagItem
    {
        private bool _seledted;

        public int Count;

        public GameObject root;

		public Image BagItemImage;

        private TextMeshProUGUI countText;


        public TextMeshProUGUI BagItemName;

        public Toggle SelectToggle;

        public GameObject outLineImgs;

        public Image square;

        public DelayLoadGrid.GridItem Item { get; private set; }

        /// <summary>
        /// 服务器定义的数据
        /// </summary>
        public ItemData Data { get; private set; }

        public Quality Quality { get { return TypeData.Quality; } }

        /// <summary>
        /// 模板上的数据
        /// </summary>
        public ItemTypeData TypeData { get; private set; }

        /// <summary>
        /// 选中物品产生的特效的动画状态机
        /// </summary>
        public Animator itemPrefabStrench;
        public bool seledted
        {
            get
            {
                return _seledted;
            }
            set
            {
                _seledted = value;
            }
        }

        /// <summary>
        /// TypeData is resolved from Data.Type here and again in Updata, so Quality and the
        /// subtype-based outline lookup in Show follow the latest data.
        /// </summary>
        public BagItem(DelayLoadGrid.GridItem _Item, ItemData _Data)
        {
            this.Item = _Item;
            this.Data = _Data;
            this.TypeData = GameModel.Data.DataManager.FindItemType(_Data.Type);
            this.Item.OnCreateInstance = this.CreateInstance;
            this.Item.OnShow = this.Show;
            this.Item.OnHide = this.Hide;
        }
        /// <summary>
        /// Listeners are removed before isOn is cleared, so resetting the toggle does not run
        /// toggleEven and change the panel's selection. root is set to null last. Updata then skips
        /// its widget writes, and any icon load still in flight discards its sprite because root no
        /// longer equals the captured owner.
        /// </summary>
        private void Hide()
        {
            this.SelectToggle.onValueChanged.RemoveAllListeners();
            this.SelectToggle.isOn = false;
            this.square.gameObject.SetActive(false);
            
            if (this.itemPrefabStrench != null)
            {
                GameObject.Destroy(this.itemPrefabStrench);
            }
            PanelManager.CacheItemToPool("bageitemPrefab", this.root);
            root = null;
        }

        /// <summary>
        /// Reuses a pooled cell under the "bageitemPrefab" key when there is one, and clones the
        /// prefab only when the pool returns null.
        /// </summary>
        private GameObject CreateInstance(GameObject prefab)
        {
            GameObject go = PanelManager.GetItemFromPool("bageitemPrefab");
            if (go == null)
            {
                go = GameObject.Instantiate(prefab);
            }
            root = go;
            return go;
        }

        private void Show(GameObject go)
        {
            root = go;
            outLineImgs = go.FindChildByName("outLineImgs", true);
            BagItemImage = go.FindChildByName("BagItemImage", true).GetComponent<Image>();
            countText = go.FindChildByName("countText", true).GetComponent<TextMeshProUGUI>();
            BagItemName = go.FindChildByName("BagItemName", true).GetComponent<TextMeshProUGUI>();
            SelectToggle = go.FindChildByName("SelectToggle", true).GetComponent<Toggle>();
            // The outline child is chosen by item subtype, so SubType 2 gives "square2". Hide
            // switches it off again before the cell goes back to the pool.
            this.square= outLineImgs.FindChildByName("square" + (int)TypeData.SubType, true).GetComponent<Image>();
            this.square.gameObject.SetActive(true);

            // Reads the panel's selected item; with no selection this cell is shown unselected.
            if (PanelManager.BagPanel.selectedItem == null || Data.Id != PanelManager.BagPanel.selectedItem.Data.Id)
            {
                seledted = false;
            }

            // isOn is set before the listener is added, so restoring the state does not call
            // toggleEven.
            SelectToggle.isOn = seledted;
            SelectToggle.onValueChanged.AddListener((f) =>
            {
                if (null!=this) 
                {
                    toggleEven(f);
                }
            });

            Updata(Data);


        }

        /// <summary>
        /// On selection the Animator is added to the cell root once and borrows the controller of
        /// the Animator on the root's parent, which must exist. Deselecting destroys that
        /// component, so a pooled cell carries no leftover animation.
        /// </summary>
        private void toggleEven(bool f)
        {
            if (f)
            {
                PanelManager.BagPanel.SelectItem(this);
                seledted = true;
                if (this.itemPrefabStrench == null)
                {
                    this.itemPrefabStrench = this.root.AddComponent<Animator>();
                    
                    this.itemPrefabStrench.runtimeAnimatorController = this.root.transform.parent.GetComponent<Animator>().runtimeAnimatorController;
                }
                this.itemPrefabStrench.Play("stretch");
                
            }
            else
            {
                seledted = false;
                if (this.itemPrefabStrench != null)
                {
                    GameObject.Destroy(this.itemPrefabStrench);
                }

            }
        }
        /// <summary>
        /// Data and TypeData are always replaced, but widgets are touched only while a cell is
        /// bound, that is, while root is not null.
        /// </summary>
        public void Updata(ItemData data)
        {
            Data = data;

            TypeData = DataManager.FindItemType(data.Type);

            if (root != null)
            {
                var icon = TypeData.Icon;
                var icon_bundle = TypeData.IconBundle;

                BagItemName.text = icon;
                // owner captures the cell that asked for the sprite. If that cell is hidden or
                // reused before the load finishes, root differs and the sprite is dropped instead
                // of landing on another item's cell.
                GameObject owner = root;
                ResourceLoader.Instance.LoadAssetAsyn<Sprite>(icon_bundle, icon, (o) =>
                {
                    if (root == owner && BagItemImage != null && o != null)
                    {
                        BagItemImage.sprite = o;
                        BagItemImage.overrideSprite = o;
                        this.BagItemImage.gameObject.SetActive(true);
                    }

                },
                0,
                UnloadLevel.UnusedAssets,
                true);

                BagItemName.text = TypeData.Name;
                countText.text = Data.Count.ToString();

                
                if (seledted)
                {
                    PanelManager.BagPanel.ShowSelectOutline(SelectToggle.gameObject);
                }
            }

		}
	}
}
