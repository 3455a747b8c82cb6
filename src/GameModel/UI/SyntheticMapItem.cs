/*
 * Binds one synthesis recipe to a slot of the synthesis-map grid, like CombinePorpItem but with a
 * quality frame, a name colour and an owned count. The constructor hooks the grid's show, create
 * and hide callbacks. Show finds the children, wires the click to send the recipe and its quality
 * to SyntheticMapPanel, and calls Update. Update resolves the product as an item, equipment or
 * scene-object type, loads its icon and quality sprite, counts stock through InitializeCount and
 * tints the name from the panel's colour table. CountChanged lets callers shift the shown count
 * without recounting.
 */
using Proto.GameModel;
using static DelayLoadGrid;
using GameModel.Data;
using UnityEngine;
using UnityEngine.UI;

namespace GameModel.UI
{
    public class SyntheticMapItem
    {
        private GameObject Root;
        private Image CombinePorpIcon;
        private TMPro.TextMeshProUGUI CombinePorpName;
        private TMPro.TextMeshProUGUI CombinePorpNum;

        public Button button;
        private Image Quality;

        private string IconBundle;
        private string Icon;
        private Quality quality;

        public DelayLoadGrid.GridItem Item { get; private set; }
        /// <summary>
        /// When this is set, the count matches the character's items against this type's Id instead
        /// of against the recipe's product.
        /// </summary>
        public ItemTypeData itemTypeData { get; set; }

        public SyntheticTypeData TypeData { get; set; }

        public int addCount = 1;

        /// <summary>
        /// Holds the last counted stock. CountChanged adds to it, so InitializeCount must have run
        /// before any deltas are applied.
        /// </summary>
        int num = 0;

        public SyntheticMapItem(GridItem _item, ItemTypeData _data, SyntheticTypeData _typeData)
        {
            Item = _item;
            itemTypeData = _data;
            TypeData = _typeData;

            _item.OnShow = Show;
            _item.OnCreateInstance = CreateInstance;
            _item.OnHide = Hide;
        }

        private GameObject CreateInstance(GameObject prefab)
        {
            GameObject item = PanelManager.GetItemFromPool("SyntheticItem");
            if (item == null)
            {
                item = Object.Instantiate(prefab);
            }

            return item;
        }
        private void Update()
        {
            // The order of preference is item, then equipment, then scene object; the first
            // non-null lookup supplies the icon and quality.
            var itemType = DataManager.FindItemType(TypeData.Products);
            var equipType = DataManager.FindEquipType(TypeData.Products);
            var sceneObjectType = DataManager.FindSceneObjectType(TypeData.Products);

            if (itemType != null)
            {
                IconBundle = itemType.IconBundle;
                Icon = itemType.Icon;
                quality = itemType.Quality;
            }
            else if (equipType != null)
            {
                IconBundle = equipType.IconBundle;
                Icon = equipType.Icon;
                quality = equipType.Quality;
            }
            else if (sceneObjectType != null)
            {
                IconBundle = sceneObjectType.IconBundle;
                Icon = sceneObjectType.Icon;
                quality = sceneObjectType.Quality;
            }

            if (!string.IsNullOrEmpty(IconBundle) && !string.IsNullOrEmpty(Icon))
            {
                ResourceLoader.Instance.LoadAssetAsyn<Sprite>(IconBundle, Icon, s => CombinePorpIcon.sprite = s);
                // The frame sprite name is built from the enum's integer value; for example, a
                // quality of 3 loads "SyntheticQuality3" from the common sprite bundle.
                ResourceLoader.Instance.LoadAssetAsyn<Sprite>("ui/commonsprite", "SyntheticQuality" + (int) quality, s =>
                {
                    Quality.sprite = s;
                }); 

            }

            CombinePorpName.text = TypeData.Name;

            InitializeCount();
            // The colour lookup is guarded: when the table has no key for this quality, the name
            // keeps its current colour.
            if (PanelManager.SyntheticMapPanel.color.ContainsKey((int) quality))
            {
                CombinePorpName.color = PanelManager.SyntheticMapPanel.color[(int) quality];
            }
        }

        private void InitializeCount()
        {
            // num is reset first because the loops below assign it only on a match, and the last
            // matching entry sets the value.
            num = 0;
            if (itemTypeData != null)
            {
                // Both branches scan ItemObjects; this one matches itemTypeData.Id and the else
                // branch matches the recipe's product id.
                foreach (var data in GameMain.Character.ItemObjects)
                {
                    if (data.Value.Type == itemTypeData.Id)
                    {
                        num = data.Value.Count;
                    }
                }

                // This prefix differs from the one in the else branch; only the number comes from
                // num.
                CombinePorpNum.text = "拥有:" + num.ToString();
            }
            else
            {
                foreach (var data in GameMain.Character.ItemObjects)
                {
                    if (data.Value.Type == TypeData.Products)
                    {
                        num = data.Value.Count;
                    }
                }

                CombinePorpNum.text = "数量:" + num.ToString();
            }
        }

        /// <summary>
        /// Value may be negative. For example, with num at 4, CountChanged(-1) shows 3 and
        /// CountChanged(2) shows 6, and the label follows the same itemTypeData test as
        /// InitializeCount.
        /// </summary>
        public void CountChanged(int Value)
        {
            num += Value;
            if (itemTypeData != null)
            {
                CombinePorpNum.text = "拥有:" + num.ToString();
            }
            else
            {
                CombinePorpNum.text = "数量:" + num.ToString();
            }
        }

        public void Show(GameObject go)

        {
            Root = go;

            CombinePorpIcon = go.FindChildByName("CombinePorpIcon").GetComponent<Image>();
            CombinePorpName = go.FindChildByName("CombinePorpName").GetComponent<TMPro.TextMeshProUGUI>();
            CombinePorpNum = go.FindChildByName("CombinePorpNum").GetComponent<TMPro.TextMeshProUGUI>();
            Quality = go.FindChildByName("Quality").GetComponent<Image>();


            button = go.GetComponent<Button>();
            // Besides the fields CombinePorpItem sends, the click passes the quality that Update
            // resolved.
            button.onClick.AddListener(() =>
            {
                PanelManager.SyntheticMapPanel.Id = TypeData.Id;
                PanelManager.SyntheticMapPanel.ShowCombineInformation(quality, IconBundle, Icon, TypeData.Name, TypeData.Conditions);
            });


            Update();
        }

        void Hide()
        {
            // Show adds a fresh listener each time a pooled object is reused, so old listeners are
            // removed here.
            button.onClick.RemoveAllListeners();
            CombinePorpName.text = "";
            PanelManager.CacheItemToPool("SyntheticItem", Root);
        }
    }
}
