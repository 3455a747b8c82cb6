/*
 * Fills one material row of the synthesis-map detail view and narrows how many times the selected
 * recipe can be made. The constructor finds the row's children and calls setData. setData resolves
 * the condition's type as equipment, scene object or item, counts what the character owns, loads
 * the icon and quality sprites and writes owned/required text. It then works out how many full
 * batches the holdings cover, shows or hides a mask and picks a count colour to match. It lowers
 * SyntheticMapPanel.SyntheticNum to that figure when it is smaller and never raises it.
 */
using static DelayLoadGrid;
using GameModel.Data;
using Proto.GameModel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace GameModel.UI
{
    class SyntheticMapMaterialItem
    {
        public Image icon;

        public Image Quality;
        public TMPro.TextMeshProUGUI name;
        public TMPro.TextMeshProUGUI count;

        /// <summary>
        /// Overlay that is shown when the holdings do not cover one batch.
        /// </summary>
        GameObject Mask;

        string IconBundle;
        string Icon;
        Quality quality;

        public GameObject GameObject { get; set; }
        public SyntheticConditionData Data { get; set; }

        public int addCount = 1;

        public SyntheticMapMaterialItem(GameObject go, SyntheticConditionData _data)
        {
            GameObject = go;
            Data = _data;
            icon = go.FindChildByName("icon").GetComponent<Image>();
            icon = go.FindChildByName("icon").GetComponent<Image>();
            name = go.FindChildByName("name").GetComponent<TMPro.TextMeshProUGUI>();
            count = go.FindChildByName("count").GetComponent<TMPro.TextMeshProUGUI>();
            Quality = go.FindChildByName("Quality").GetComponent<Image>();
            Mask = go.FindChildByName("Mask");

            setData(_data);
        }

        void setData(SyntheticConditionData _data)
        {
            Data = _data;

            int num = 0;

            EquipTypeData equipTypeData = GameModel.Data.DataManager.FindEquipType(Data.Type);

            SceneObjectTypeData sceneObjectTypeData = GameModel.Data.DataManager.FindSceneObjectType(Data.Type);

            ItemTypeData itemTypeData = GameModel.Data.DataManager.FindItemType(Data.Type);

            // The lookup order here is equipment, scene object, item, while the name lookup
            // further down checks item first.
            if (equipTypeData != null)
            {
                IconBundle = equipTypeData.IconBundle;
                Icon = equipTypeData.Icon;
                quality = equipTypeData.Quality;
                foreach (var data in GameMain.Character.EquipObjects)
                {
                    if (data.Value.Type == Data.Type)
                    {
                        // Owning any equipment of this type counts as 1, however many pieces
                        // match.
                        num = 1;
                    }
                }
            }
            else if (sceneObjectTypeData != null)
            {
                IconBundle = sceneObjectTypeData.IconBundle;
                Icon = sceneObjectTypeData.Icon;
                foreach (var data in GameMain.Character.SceneObjects)
                {
                    if (data.Value.Type == Data.Type)
                    {
                        // For stackable types, the last entry with a matching type sets num; the
                        // counts are not summed.
                        num = data.Value.Count;
                    }
                }

                quality = sceneObjectTypeData.Quality;
            }
            else if (itemTypeData != null)
            {
                IconBundle = itemTypeData.IconBundle;
                Icon = itemTypeData.Icon;
                foreach (var data in GameMain.Character.ItemObjects)
                {
                    if (data.Value.Type == Data.Type)
                    {
                        num = data.Value.Count;
                    }
                }

                quality = itemTypeData.Quality;
            }
            ResourceLoader.Instance.LoadAssetAsyn<Sprite>(IconBundle, Icon, s =>
            {
                icon.sprite = s;
            });

            // The frame sprite is chosen by the quality's integer value, e.g. "SyntheticQuality2"
            // for quality 2.
            ResourceLoader.Instance.LoadAssetAsyn<Sprite>("ui/commonsprite", "SyntheticQuality" + (int) quality, s =>
            {
                Quality.sprite = s;
            }); 

            
        
            if (itemTypeData != null)
            {
                name.text = itemTypeData.Name;
            }
            else if (equipTypeData != null)
            {
                name.text = equipTypeData.Name;
            }
            else if (sceneObjectTypeData != null)
            {
                name.text = sceneObjectTypeData.Name;
            }

            // Guarded, so a quality missing from the colour table leaves the name's colour
            // unchanged.
            if (PanelManager.SyntheticMapPanel.color.ContainsKey((int) quality))
            {
                name.color = PanelManager.SyntheticMapPanel.color[(int) quality];
            }

            // Owned comes first here; for example, holding 7 of a condition needing 3 shows "7/3".
            count.text = num.ToString() + "/" + Data.Value.ToString();

            // Integer division counts whole batches: 7 / 3 = 2, while 2 / 3 = 0.
            int tempNum = num / Data.Value;
            
            if (tempNum > 0)
            {
                Mask.SetActive(false);
                // Keys 5 and 6 are read without a ContainsKey check, so the panel's colour table
                // must hold both.
                count.color = PanelManager.SyntheticMapPanel.color[5];
            }
            else
            {
                Mask.SetActive(true);
                count.color = PanelManager.SyntheticMapPanel.color[6];
            }

            // SyntheticNum is only ever lowered. For example, with it at 5, a row covering 2
            // batches sets it to 2, and a later row covering 4 leaves it at 2.
            if (PanelManager.SyntheticMapPanel.SyntheticNum > tempNum)
            {
                PanelManager.SyntheticMapPanel.SyntheticNum = tempNum;
            }
                
            }
        }
}
