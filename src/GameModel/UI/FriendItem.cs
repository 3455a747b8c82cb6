/*
 * Binds one relation record to a pooled row of a delay-loading grid. The constructor hands the
 * GridItem three callbacks. CreateInstance takes a GameObject from PanelManager's pool or
 * instantiates the prefab. Show caches the row's child components, attaches the toggle listener
 * and fills the row from Data. Hide detaches the listener and returns root to the pool. The
 * component fields are shared state that is valid only between Show and Hide, and the toggle
 * pushes this row's Data into the friend panel's shared more-setting panel.
 */
using Proto.GameModel;
using static DelayLoadGrid;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace GameModel.UI
{
    public class FriendItem
    {
        /// <summary>
        /// Grid slot this row serves; the constructor replaces its OnShow, OnCreateInstance and
        /// OnHide callbacks with this row's methods, so the grid drives the row's whole lifecycle.
        /// </summary>
        public GridItem Item
        {
            get;
            private set;
        }

        public RelationData Data
        {
            get;
            private set;
        }
        /// <summary>
        /// Read by Updata to pick which of the four attention-state markers is visible; no value is
        /// assigned to it in this class.
        /// </summary>
        public RelationType RelationType;
        public FriendItem(GridItem _Item, RelationData _Data)
        {
            this.Item = _Item;
            this.Data = _Data;
            this.Item.OnShow = Show;
            this.Item.OnCreateInstance = CreateInstance;
            this.Item.OnHide = Hide;
        }

        /// <summary>
        /// Removes the listener added in Show before pooling root, so the toggle on a reused
        /// instance stops calling this row's handler; the pool key must match the one
        /// CreateInstance reads.
        /// </summary>
        private void Hide()
        {
            if (moreSetting != null)
            {
                moreSetting.onValueChanged.RemoveListener(ShowMoreSettingPanel);
            }
            PanelManager.CacheItemToPool("friendItemPrefab", root);
        }

        /// <summary>
        /// Reuses an instance pooled under the same key Hide stores with, and instantiates the
        /// prefab only when the pool returns null.
        /// </summary>
        private GameObject CreateInstance(GameObject prefab)
        {
            GameObject _go = PanelManager.GetItemFromPool("friendItemPrefab");
            if (_go == null)
            {
                _go = UnityEngine.Object.Instantiate(prefab);
            }
            return _go;
        }

        //单个数据item
        public GameObject root;

        public TextMeshProUGUI name;
        public Toggle moreSetting;
        public GameObject Arrow;

        public GameObject attentionState1;//关注
        public GameObject attentionState2;//好友
        public GameObject attentionState3;//粉丝
        public GameObject attentionState4;//黑名单

        public GameObject backGround1;
        public GameObject backGround2;

        /// <summary>
        /// Child references are looked up again on every show because a pooled GameObject may have
        /// served a different row before; Updata runs last because it reads those references.
        /// </summary>
        private void Show(GameObject go)
        {
            root = go;
            name = go.FindChildByName("Name").GetComponent<TextMeshProUGUI>();
            attentionState1 = go.FindChildByName("attentionState1");
            attentionState2 = go.FindChildByName("attentionState2");
            attentionState3 = go.FindChildByName("attentionState3");
            attentionState4 = go.FindChildByName("attentionState4");

            backGround1 = go.FindChildByName("backGround1");
            backGround2 = go.FindChildByName("backGround2");

            moreSetting = go.FindChildByName("moreSetting").GetComponent<Toggle>();
            Arrow = go.FindChildByName("Arrow");

            // A listener is added on every show and removed again in Hide, so a recycled
            // instance only fires ShowMoreSettingPanel for the row currently using it.
            moreSetting.onValueChanged.AddListener(ShowMoreSettingPanel);
            Updata(Data);
        }

        /// <summary>
        /// Turning the toggle on points the shared more-setting panel at this row: Data is assigned
        /// before ShowData and activation, so the panel's buttons act on this relation. Turning it
        /// off only hides the arrow, and the panel stays open.
        /// </summary>
        private void ShowMoreSettingPanel(bool f)
        {
            if (f)
            {
                PanelManager.FriendPanel.moreSettingPanel.Data = Data;
                PanelManager.FriendPanel.moreSettingPanel.ShowData(Data);
                PanelManager.FriendPanel.moreSettingPanel.Root.SetActive(true);
                Arrow.SetActive(true);
            }
            else
            {
                Arrow.SetActive(false);
            }
        }
        private void Updata(RelationData data)
        {
            name.text = data.TargetName;
            // The arrow is only switched on here, never off, so it follows a toggle that is
            // already on when the row is shown.
            if (moreSetting.isOn)
            {
                Arrow.SetActive(true);
            }
            // Exactly one of the four markers ends up active for each listed RelationType; any
            // other value leaves them as they were.
            switch (RelationType)
            {
                case RelationType.关注:
                    attentionState1.SetActive(true);
                    attentionState2.SetActive(false);
                    attentionState3.SetActive(false);
                    attentionState4.SetActive(false);
                    break;
                case RelationType.好友:
                    attentionState1.SetActive(false);
                    attentionState2.SetActive(true);
                    attentionState3.SetActive(false);
                    attentionState4.SetActive(false);
                    break;
                case RelationType.黑名单:
                    attentionState1.SetActive(false);
                    attentionState2.SetActive(false);
                    attentionState3.SetActive(false);
                    attentionState4.SetActive(true);
                    break;
                case RelationType.粉丝:
                    attentionState1.SetActive(false);
                    attentionState2.SetActive(false);
                    attentionState3.SetActive(true);
                    attentionState4.SetActive(false);
                    break;

            }
            // Gender.无 leaves both backgrounds untouched; each of the other two cases shows
            // exactly one of them.
            switch (this.Data.Gender)
            {
                case Gender.无:
                    break;
                case Gender.男:
                    backGround1.SetActive(true);
                    backGround2.SetActive(false);
                    break;
                case Gender.女:
                    backGround1.SetActive(false);
                    backGround2.SetActive(true);
                    break;
            }
        }
    }
}
