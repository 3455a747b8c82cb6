/*
 * Crafting panel with two recipe lists switched by a pair of toggles. One list shows every 定向
 * recipe from DataManager.SyntheticTypeDatas, and the other shows one 图纸 recipe per blueprint item
 * the character holds. Either list is built as DelayLoadGrid items with a SyntheticMapItem per
 * recipe, stored in SyntheticList by recipe id, and the first entry's button is clicked to select
 * it. ShowCombineInformation fills the detail pane from a quality, icon, name and condition list,
 * then rebuilds the material rows and the currency cost. The craft buttons send Synthetic commands
 * built from Id and SyntheticNum, and the money labels follow the character's change events until
 * Hide unsubscribes.
 */
using Proto;
using Proto.GameModel;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GameModel.Data;
namespace GameModel.UI
{
   public class SyntheticMapPanel:PanelBase
    {
        DelayLoadGrid CombinePropList;
        GameObject MaterialList;
        GameObject CombinePropInformation;
        GameObject MaterialItem;
        Image icon;
        TextMeshProUGUI name;
        Image Quality;
        Button SyntheticButton;
        Button SmeltButton;
        Button SmeltAllButton;
        Button GoMainPanel;
        Toggle SyntheticToMaterialToggle;
        Toggle SyntheticByMapToggle;
        Image PropertyIcon;
        TextMeshProUGUI PropertyNum;
        GameObject MoneyRoot;
        TextMeshProUGUI Coin;
        TextMeshProUGUI Dollar;
        TextMeshProUGUI Diamond;
        GameObject NoOneMask;
        Animator RightRootAni;
        /// <summary>
        /// Only read here, as the id sent with every Synthetic command.
        /// </summary>
        public long Id;
        int _syntheticnum = 1000000;//不可能有这么多合成道具 只有物品足够时不会出错
        /// <summary>
        /// Maps a quality number to a text colour. ShowCombineInformation looks the name colour up
        /// by (int)quality, and ShowNeedProperty uses entry 5 for an affordable cost and entry 7
        /// for an unaffordable one.
        /// </summary>
        public Dictionary<int, Color32> color = new Dictionary<int, Color32>
        {
            {1, new Color32(163,166,169,255) },
            {2, new Color32(81,170,212,255) },
            {3, new Color32(154,123,233,255) },
            {4, new Color32(236,129,24,255) },
            {5, new Color32(117,184,99,255) },
            {6, new Color32(159,158,158,255) },
            {7, new Color32(155,155,155,255) }
        };
        /// <summary>
        /// Conditions of the recipe last passed to ShowCombineInformation; ShowAllNeedMaterial
        /// iterates them.
        /// </summary>
        List<SyntheticConditionData> SyntheticConditionDataList = null;
        /// <summary>
        /// Maps recipe id to list entry for whichever list is currently shown. It is cleared and
        /// refilled on each rebuild, and its first entry is auto-selected.
        /// </summary>
        public Dictionary<long, SyntheticMapItem> SyntheticList = new Dictionary<long, SyntheticMapItem>();
        public override string BundleName
        {
            get
            {
                return "ui/syntheticmappanel";
            }
        }
        public override string AssetName
        {
            get
            {
                return "SyntheticMapPanel";
            }
        }
        public int SyntheticNum
        {
            get
            {
                return _syntheticnum;
            }
            set
            {
                _syntheticnum = value;
            }
        }
        protected override void Initialize(GameObject go)
        {
            RightRootAni = go.FindChildByName("RightRoot").GetComponent<Animator>();
            CombinePropList = go.FindChildByName("CombinePropList").GetComponent<DelayLoadGrid>();
            MaterialList = go.FindChildByName("MaterialList");
            CombinePropInformation = go.FindChildByName("CombinePropInformation");
            MaterialItem = go.FindChildByName("MaterialItem");
            Quality = CombinePropInformation.FindChildByName("Quality").GetComponent<Image>();
            icon = CombinePropInformation.FindChildByName("icon").GetComponent<Image>();
            name = CombinePropInformation.FindChildByName("name").GetComponent<TextMeshProUGUI>();
            SyntheticButton = go.FindChildByName("SyntheticButton").GetComponent<Button>();
            SyntheticButton.onClick.AddListener(CombineProp);
            SmeltButton = go.FindChildByName("SmeltButton").GetComponent<Button>();
            // SmeltButton shares the single-craft handler with SyntheticButton.
            SmeltButton.onClick.AddListener(CombineProp);
            SmeltAllButton = go.FindChildByName("SmeltAllButton").GetComponent<Button>();
            SmeltAllButton.onClick.AddListener(CombineAllProp);
            GoMainPanel = go.FindChildByName("GoMainPanel").GetComponent<Button>();
            GoMainPanel.onClick.AddListener(GoMain);
            SyntheticToMaterialToggle = go.FindChildByName("SyntheticToMaterialToggle").GetComponent<Toggle>();
            SyntheticByMapToggle = go.FindChildByName("SyntheticByMapToggle").GetComponent<Toggle>();
            SyntheticToMaterialToggle.onValueChanged.AddListener(ChangeCompoundMethod);
            SyntheticByMapToggle.onValueChanged.AddListener(ChangeCompoundMethod);
            PropertyIcon = go.FindChildByName("PropertyIcon").GetComponent<Image>();
            PropertyNum = go.FindChildByName("PropertyNum").GetComponent<TextMeshProUGUI>();
            MoneyRoot = go.FindChildByName("MoneyRoot");
            Coin = MoneyRoot.FindChildByName("Coin").GetComponent<TextMeshProUGUI>();
            // Money labels are filled once here and afterwards only through the change handlers
            // subscribed below.
            Coin.text = GameMain.Character.Data.Coin.ToString();
            Dollar = MoneyRoot.FindChildByName("Dollar").GetComponent<TextMeshProUGUI>();
            Dollar.text = GameMain.Character.Data.Dollar.ToString();
            Diamond = MoneyRoot.FindChildByName("Diamond").GetComponent<TextMeshProUGUI>();
            Diamond.text = GameMain.Character.Data.Diamond.ToString();
            GameMain.Character.OnCoinChanged += OnCoinChanged;
            GameMain.Character.OnDollarChanged += OnDollarChanged;
            GameMain.Character.OnDiamondChanged += OnDiamondChanged;
            NoOneMask = go.FindChildByName("NoOneMask");
            // The panel opens on the 定向 recipe list.
            InitializeAddCombinePorp();
            GameMain.Character.OnUpdateItemObject += Character_OnUpdataItem;
        }

        private void Character_OnUpdataItem(ItemData obj)
        {
        }

        private void OnCoinChanged(long coin,int add)
        {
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
        /// <summary>
        /// Both toggles call this. Calls with b false are ignored, so only a toggle turning on
        /// triggers a rebuild, and SyntheticToMaterialToggle then decides which list is built.
        /// </summary>
        private void ChangeCompoundMethod(bool b)
        {
            if (b)
            {
                if (SyntheticToMaterialToggle.isOn)
                {
                    InitializeAddCombinePorp();
                }
                else
                {
                    InitializeAddSyntheticMapPorp();
                }
            }
        }
        public void GoMain()
        {
            PanelManager.SynthesisPanel.Show();
        }
        void CombineProp()
        {
            CombineProp(false);
        }
        void CombineAllProp()
        {
            CombineProp(true);//合成一组 
        }
        /// <summary>
        /// A craft-all sends SyntheticNum as the count and a single craft sends 1, both with Id.
        /// When SyntheticNum is 0 or below nothing is sent, and the right pane plays its ShowSign
        /// animation instead.
        /// </summary>
        void CombineProp(bool isCombineAll)
        {
            if (SyntheticNum > 0)
            {
                if (isCombineAll)
                {
                    IDCountMessage msd = new IDCountMessage();
                    msd.Id = Id;
                    msd.Count = SyntheticNum;
                    CommandHandle.Send(ServiceMethod.Synthetic, msd);//合成多个
                }
                else
                {
                    IDCountMessage msd = new IDCountMessage();
                    msd.Id = Id;
                    msd.Count = 1;
                    CommandHandle.Send(ServiceMethod.Synthetic, msd);//合成
                }
            }
            else
            {
                RightRootAni.Play("ShowSign");
            }
        }
        public void ShowCombineInformation(Quality quality, string   IconBundle,string Icon, string Name, List<SyntheticConditionData> SCDS)
        {
            // Sprites load asynchronously and are assigned in callbacks, so the icons can appear
            // after the name text set below.
            ResourceLoader.Instance.LoadAssetAsyn<Sprite>(IconBundle, Icon, (s) =>
            {
                icon.sprite = s;
            });
            // The frame sprite name is "SyntheticQuality" followed by the quality's number, so
            // quality 3 loads SyntheticQuality3.
            ResourceLoader.Instance.LoadAssetAsyn<Sprite>("ui/commonsprite", "SyntheticQuality" + (int)quality, (s) =>
            {
                Quality.sprite = s;
            });
            name.text = Name;
            // Reads the colour table through PanelManager.SyntheticMapPanel rather than this
            // instance. A quality with no entry keeps the previous name colour.
            if (PanelManager.SyntheticMapPanel.color.ContainsKey((int)quality))
            {
                name.color = PanelManager.SyntheticMapPanel.color[(int)quality];
            }
            // Kept so ShowAllNeedMaterial can rebuild from it without arguments.
            SyntheticConditionDataList = SCDS;
            ShowAllNeedMaterial();
        }
        public void ShowAllNeedMaterial()
        {
            MaterialList.DeleteAllChildren();
            // Every redisplay resets the count to 100000, below the field's starting 1000000.
            SyntheticNum = 100000;//不可能有这么多合成道具 只有物品足够时不会出错
            foreach (SyntheticConditionData item in SyntheticConditionDataList)
            {
                if (item.Type != 0)//普通道具
                {
                    //这里有材料
                    GameObject go = GameObject.Instantiate(MaterialItem);
                    // The new SyntheticMapMaterialItem is held only through its GameObject; the
                    // local is not used again.
                    SyntheticMapMaterialItem s = new SyntheticMapMaterialItem(go, item);
                    // Passing false keeps the prefab's local layout rather than its world position
                    // under the new parent.
                    go.transform.SetParent(MaterialList.transform, false);
                }
                else
                {
                    //这里有货币
                    ShowNeedProperty(item);
                }
            }
        }
        /// <summary>
        /// Handles only Coin and Crystal, and any other property leaves the label and icon
        /// untouched. Coin shows just the price in color[5]. Crystal shows owned/needed and is
        /// coloured by how many crafts the owned amount covers: owned 250 at cost 100 gives 2 and
        /// colour 5, while owned 50 gives 0 and colour 7.
        /// </summary>
        private void ShowNeedProperty(SyntheticConditionData item)
        {
            string spriteName = null;
            long owned = 0;
            if (item.Property == "Coin")
            {
                spriteName = "coin";
                owned = GameMain.Character.Data.Coin;
                PropertyNum.text = item.Value.ToString();
                PropertyNum.color = color[5];
            }
            else if (item.Property == "Crystal")
            {
                spriteName = "crystal";
                owned = GameMain.Character.Data.Crystal;
                PropertyNum.text = owned + "/" + item.Value;
                long times = owned / item.Value;
                if (times > 0)
                {
                    PropertyNum.color = color[5];
                }
                else
                {
                    PropertyNum.color = color[7];
                }
            }
            if (spriteName != null)
            {
                ResourceLoader.Instance.LoadAssetAsyn<Sprite>("ui/commonsprite", spriteName, (s) =>
                {
                    PropertyIcon.sprite = s;
                });
            }
        }
        //需要组合成道具的列表
        public void InitializeAddSyntheticMapPorp()
        {
            // The previous list's entries and grid children are dropped before rebuilding.
            SyntheticList.Clear();
            bool noone = true;
            CombinePropList.gameObject.DeleteAllChildren();
            List<DelayLoadGrid.GridItem> items = new List<DelayLoadGrid.GridItem>();
            foreach (var item in GameMain.Character.ItemObjects)
            {
                Proto.GameModel.ItemTypeData itd = DataManager.FindItemType(item.Value.Type);
                if (itd.SubType == ItemSubType.图纸)
                {
                    // Assumes every 图纸 item has a SyntheticMap as its first function. Owning two
                    // items of the same blueprint lists that blueprint once.
                    SyntheticTypeData std = DataManager.FindSyntheticType(((SyntheticMap)itd.Functions[0]).ID);
                    // Only recipes in the 图纸 group are listed. Grid names come from the item key,
                    // but SyntheticList is keyed by recipe id.
                    if (std.Group == SyntheticGroup.图纸 && !SyntheticList.ContainsKey(std.Id))
                    {
                        DelayLoadGrid.GridItem itemNew = new DelayLoadGrid.GridItem();
                        items.Add(itemNew);
                        itemNew.Name = "item" + item.Key;
                        SyntheticMapItem synthesisItem = new SyntheticMapItem(itemNew, itd, std);
                        SyntheticList.Add(std.Id, synthesisItem);
                        noone = false;
                    }
                }
            }
            // The grid is initialised once, after every GridItem has its SyntheticMapItem.
            CombinePropList.InitializeItems(items);
            // With no blueprint, NoOneMask is shown and nothing is selected. Otherwise, invoking
            // the first entry's click fills the detail pane.
            if (noone)
            {
                NoOneMask.SetActive(true);
            }
            else
            {
                NoOneMask.SetActive(false);
                SyntheticList.First().Value.button.onClick.Invoke();
            }
        }
        //可以组合成的道具列表 有哪些道具
        public void InitializeAddCombinePorp()
        {
            SyntheticList.Clear();
            // Unlike the blueprint list, this one hides NoOneMask up front and never shows it,
            // even when no 定向 recipe exists.
            NoOneMask.SetActive(false);
            CombinePropList.gameObject.DeleteAllChildren();
            List<DelayLoadGrid.GridItem> items = new List<DelayLoadGrid.GridItem>();
            foreach (var syntheticType in DataManager.SyntheticTypeDatas)
            {
                if (syntheticType.Value.Group == SyntheticGroup.定向)
                {
                    DelayLoadGrid.GridItem itemNew = new DelayLoadGrid.GridItem();
                    items.Add(itemNew);
                    itemNew.Name = "item" + syntheticType.Key;
                    // Passes no item type; the recipe itself is the only source.
                    SyntheticMapItem synthesisItem = new SyntheticMapItem(itemNew, null, syntheticType.Value);
                    SyntheticList.Add(syntheticType.Value.Id, synthesisItem);
                }
            }
            CombinePropList.InitializeItems(items);
            // The first entry in dictionary order is auto-selected to fill the detail pane.
            if (SyntheticList.Count > 0)
            {
                SyntheticList.First().Value.button.onClick.Invoke();
            }
        }
        /// <summary>
        /// Removes the four handlers added in Initialize after base.Hide, so the money labels stop
        /// following changes while hidden.
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            GameMain.Character.OnCoinChanged -= OnCoinChanged;
            GameMain.Character.OnDollarChanged -= OnDollarChanged;
            GameMain.Character.OnDiamondChanged -= OnDiamondChanged;
            GameMain.Character.OnUpdateItemObject -= Character_OnUpdataItem;
        }


    }
}
