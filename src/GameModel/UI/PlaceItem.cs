/*
 * Binds one scene object's data to a pooled grid cell view. The constructor hooks the GridItem's
 * create, show, hide and dispose callbacks. CreateInstance reuses a pooled "itemPrefab" object or
 * instantiates the prefab. Show caches the child components and fills them through Update, and
 * Hide clears them and returns the root to the pool.
 */
using System;
using static DelayLoadGrid;
using GameModel.Data;
using Proto.GameModel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GameModel.UI
{
    public class PlaceItem
    {
        #region 属性


        /// <summary>
        /// 绑定item
        /// </summary>
        public GridItem Item { get; private set; }

        /// <summary>
        /// 当前数据
        /// </summary>
        public SceneObjectData Data { get; private set; }

        /// <summary>
        /// 绑定类型数据
        /// </summary>
        public SceneObjectTypeData TypeData { get; set; }
        #endregion
        private GameObject root;
        private TextMeshProUGUI countText;
        private TextMeshProUGUI nameText;
        private Image icon;
        private Image backLevel; //背景框
        public PlaceItem(GridItem _item, SceneObjectData _data)
        {
            this.Item = _item;
            this.Data = _data;
            // TypeData is looked up once from the initial data's type, and Update replaces Data
            // without refreshing it.
            TypeData = DataManager.FindSceneObjectType(_data.Type);

            _item.OnShow = Show;
            _item.OnCreateInstance = CreateInstance;
            _item.OnHide = Hide;
            // Dispose reuses Hide, so a disposed item also returns its view to the pool.
            _item.OnDispose = Hide;
        }

        private GameObject CreateInstance(GameObject prefab)
        {
            var go = PanelManager.GetItemFromPool("itemPrefab");
            if (go == null)
            {
                go = GameObject.Instantiate(prefab);
            }
            return go;
        }

        /// <summary>
        /// Child references are null until Show has run; count, icon, frame and name are skipped
        /// then.
        /// </summary>
        public void Update(SceneObjectData sd)
        {
            this.Data = sd;
            if(countText!=null)
            {
                countText.text = "x" + Data.Count;
            }
            
            var iconSprite = ResourceLoader.Instance.LoadAsset<Sprite>(TypeData.IconBundle, TypeData.Icon);
            if (icon!=null)
            {
                icon.sprite = iconSprite;
                icon.overrideSprite = iconSprite;
            }
            // The frame sprite name comes from the quality's integer value, e.g. quality 3 loads
            // "Quality_3".
            var quality = ResourceLoader.Instance.LoadAsset<Sprite>("ui/commonsprite", "Quality_" + (int) TypeData.Quality);
            if(backLevel!=null)
            {
                backLevel.sprite = quality;
                backLevel.overrideSprite = quality;
            }
            
            
            if (nameText != null)
            {
                nameText.text = TypeData.Name;
            }
        }

        public void Show(GameObject go)
        {
            root = go;
            root.SetActive(true);
            // Lookups are dereferenced directly, so the prefab needs all four named children.
            icon = go.FindChildByName("icon").GetComponent<Image>();
            backLevel = go.FindChildByName("backLevel").GetComponent<Image>();
            countText = go.FindChildByName("countText").GetComponent<TextMeshProUGUI>();
            nameText = go.FindChildByName("nameText").GetComponent<TextMeshProUGUI>();
            
            // The DataWrap lets other code map the icon object back to this item and its Id.
            var wrap=icon.gameObject.GetOrAddComponent<DataWrap>();
            wrap.ID = Data.Id;
            wrap.Data = this;

            Update(Data);
        }

        private void Hide()
        {
            // This guard makes repeated Hide or Dispose calls do nothing once the view is pooled.
            if (root == null)
            {
                return;
            }
            // Clearing before pooling keeps the next user of this object from showing stale
            // content.
            icon.sprite = null;
            backLevel.sprite = null;
            nameText.text = "";
            countText.text = "";
            PanelManager.CacheItemToPool("itemPrefab", root);
            root = null;
            icon = null;
            backLevel = null;
            nameText = null;
            countText = null;
        }
    }
}
