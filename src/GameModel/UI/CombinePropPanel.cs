/*
 * Runs the synthesis panel: a grid listing every recipe in DataManager.SyntheticTypeDatas, a
 * details area with the chosen recipe's icon, name and materials, a combine button and a button
 * back to the main panel. Initialize looks up the child widgets, wires both buttons and fills the
 * grid with one CombinePorpItem per recipe. Clicking a grid entry sets Id and calls
 * ShowCombineInformation, which rebuilds the material list. The combine button then sends a
 * synthesis request for that Id with a count of one.
 */
using System.Collections.Generic;
using Proto.GameModel;
using static DelayLoadGrid;
using GameModel.Data;
using UnityEngine;
using UnityEngine.UI;

namespace GameModel.UI
{
    public class CombinePropPanel : PanelBase
    {
        private DelayLoadGrid CombinePropList;
        private GameObject MaterialList;
        private GameObject CombinePropInformation;
        private GameObject MaterialItem;
        private Image icon;
        private TMPro.TextMeshProUGUI name;
        private Button Combine;
        private Button GoMainPanel;

        public long Id;
        List<SyntheticConditionData> SyntheticConditionDataList = null;
        public override string BundleName => "ui/combineproppanel";
        public override string AssetName => "CombinePropPanel";

        protected override void Initialize(GameObject go)
        {
            CombinePropList = go.FindChildByName("CombinePropList").GetComponent<DelayLoadGrid>();
            MaterialList = go.FindChildByName("MaterialList");
            CombinePropInformation = go.FindChildByName("CombinePropInformation");
            MaterialItem = go.FindChildByName("MaterialItem");
            icon = CombinePropInformation.FindChildByName("icon").GetComponent<Image>();
            name = CombinePropInformation.FindChildByName("name").GetComponent<TMPro.TextMeshProUGUI>();
            Combine = CombinePropInformation.FindChildByName("Combine").GetComponent<Button>();
            Combine.onClick.AddListener(CombineProp);
            GoMainPanel = go.FindChildByName("GoMainPanel").GetComponent<Button>();
            GoMainPanel.onClick.AddListener(GoMain);
            // Runs last because it fills CombinePropList, which must already have been found
            // above.
            InitializeAddCombinePorp();
        }

        public void GoMain()
        {
            PanelManager.ReturnMainPanel();
        }

        void CombineProp()
        {
            // Sends the Id that the last clicked grid entry stored; before any click the field
            // holds its default value.
            IDCountMessage idCountMessage = new IDCountMessage();
            idCountMessage.Id = Id;
            idCountMessage.Count = 1;
            CommandHandle.Send(ServiceMethod.Synthetic,idCountMessage);
        }

        public void ShowCombineInformation(string IconBundle,string Icon,string Name,List<SyntheticConditionData> SCDS)
        {
            // The sprite arrives asynchronously, so the name and materials may appear before the
            // icon does.
            ResourceLoader.Instance.LoadAssetAsyn<Sprite>(IconBundle,Icon,s=>{
                icon.sprite = s;
            });
            name.text = Name;
            // The list is kept in a field so that ShowAllNeedMaterial, which is public, can
            // rebuild from it.
            SyntheticConditionDataList = SCDS;
            ShowAllNeedMaterial();
        }

        public void ShowAllNeedMaterial()
        {
            // Old rows are deleted first so the list shows only the current recipe's materials,
            // not those of a recipe selected earlier.
            Extentions.DeleteAllChildren(MaterialList);
            Debug.Log("SCDS.count--->" + SyntheticConditionDataList.Count);
            foreach (SyntheticConditionData item in SyntheticConditionDataList)
            {
                Debug.Log("item.Type--->" + item.Type);
                // MaterialItem is a template object found in Initialize. Passing false to
                // SetParent keeps the copy's local position and scale relative to MaterialList
                // rather than its world ones.
                GameObject go = Object.Instantiate(MaterialItem);
                // The wrapper is not kept: its constructor fills the copy's icon, name and count
                // once, and this panel never refers to it again.
                MaterialItem materialItem = new MaterialItem(go,item);
                go.transform.SetParent(MaterialList.transform,false);
            }
        }

        public void InitializeAddCombinePorp()
        {
            List<GridItem> items = new List<GridItem>();
            foreach (KeyValuePair<long, SyntheticTypeData> syntheticTypeData in DataManager.SyntheticTypeDatas)
            {
                GridItem gridItem = new GridItem();
                items.Add(gridItem);
                // The name comes from the dictionary key; for example, key 1001 gives "item1001".
                gridItem.Name = "item"+syntheticTypeData.Key;
                // The CombinePorpItem is not stored; it stays reachable through the callbacks it
                // assigns on gridItem.
                CombinePorpItem combinePorpItem = new CombinePorpItem(gridItem, syntheticTypeData.Value);
            }

            CombinePropList.InitializeItems(items);
        }
    }
}
