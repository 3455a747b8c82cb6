/*
 * Binds one synthesis recipe to a slot of a delay-loaded grid. The constructor hooks the grid
 * item's show, create and hide callbacks. When the grid shows a slot, Show finds the icon, name
 * and button children, wires the click to push the recipe's id, icon and conditions into the
 * combine panel, then fills in the icon and name. Hide clears the listener and name and returns
 * the object to the shared "SyntheticItem" pool, which CreateInstance draws from before it
 * instantiates the prefab.
 */
using System;
using Proto.GameModel;
using static DelayLoadGrid;
using GameModel.Data;
using UnityEngine;
using UnityEngine.UI;

namespace GameModel.UI
{
    class CombinePorpItem
    {
        private GameObject Root;
        public Image CombinePorpIcon;
        public TMPro.TextMeshProUGUI CombinePorpName;
        Button button;

        string IconBundle;
        string Icon;
        
        public GridItem Item { get; private set; }
        public SyntheticTypeData TypeData { get; set; }
        
        public int addCount = 1;
        public CombinePorpItem(GridItem _item, SyntheticTypeData _data)
        {
            Item = _item;
            TypeData = _data;

            // The grid drives this item's life through these three callbacks; the constructor only
            // stores data and builds no UI.
            _item.OnShow = Show;
            _item.OnCreateInstance = CreateInstance;
            _item.OnHide = Hide;
            

        }

        private GameObject CreateInstance(GameObject prefab)
        {
            // A pooled object is reused first, and a fresh copy of the prefab is made only when
            // the pool returns null, so this key must match the one Hide caches under.
            GameObject item = PanelManager.GetItemFromPool("SyntheticItem");
            if (item == null)
            {
                item = UnityEngine.Object.Instantiate(prefab);
            }

            return item;
        }

        private void Update()
        {
            
            // The product id is looked up as an equipment type first and a scene-object type
            // second; if neither matches, IconBundle and Icon keep what they held before and no
            // icon is loaded.
            EquipTypeData equipTypeData = GameModel.Data.DataManager.FindEquipType(TypeData.Products);

            SceneObjectTypeData sceneObjectTypeData = GameModel.Data.DataManager.FindSceneObjectType(TypeData.Products);

            if(equipTypeData != null)
            {
                IconBundle = equipTypeData.IconBundle;
                Icon = equipTypeData.Icon;
            }
            else if(sceneObjectTypeData != null)
            {
                IconBundle = sceneObjectTypeData.IconBundle;
                Icon = sceneObjectTypeData.Icon;
            }
            if(!string.IsNullOrEmpty(IconBundle) && !string.IsNullOrEmpty(Icon))
            {
                ResourceLoader.Instance.LoadAssetAsyn<Sprite>(IconBundle, Icon, s => CombinePorpIcon.sprite = s);

            }
            CombinePorpName.text = TypeData.Name;
        }

        public void Show(GameObject go)
        {
            Root = go;

            CombinePorpIcon = go.FindChildByName("CombinePorpIcon").GetComponent<Image>();
            CombinePorpName = go.FindChildByName("CombinePorpName").GetComponent<TMPro.TextMeshProUGUI>();

            button = go.GetComponent<Button>();
            // The listener reads IconBundle and Icon at click time, so it passes the values that
            // Update sets below.
            button.onClick.AddListener(() =>
            {
                PanelManager.CombinePropPanel.Id = TypeData.Id;
                PanelManager.CombinePropPanel.ShowCombineInformation(IconBundle,Icon,TypeData.Name,TypeData.Conditions);
            });

            Update();
        }

        void Hide()
        {
            // Pooled objects are shown again and Show adds a new listener each time, so old
            // listeners are removed here.
            button.onClick.RemoveAllListeners();
            CombinePorpName.text = "";
            PanelManager.CacheItemToPool("SyntheticItem", Root);
        }
    }
}
