/*
 * Fills one row of the combine panel's material list for a single synthesis condition. The
 * constructor finds the row's icon, name and count children and calls setData. setData resolves
 * the condition's type as equipment or scene object, takes the icon and name from that type, and
 * counts how many the character owns. The count text shows the required value first and the owned
 * number second.
 */
using static DelayLoadGrid;
using GameModel.Data;
using Proto.GameModel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace GameModel.UI
{
    class MaterialItem
    {
        public Image icon;
        public TMPro.TextMeshProUGUI name;
        public TMPro.TextMeshProUGUI count;

        string IconBundle;
        string Icon;
        
        public GameObject GameObject { get; set; }
        public SyntheticConditionData Data { get; set; }
        
        public int addCount = 1;

        public MaterialItem(GameObject go, SyntheticConditionData _data)
        {
            GameObject = go;
            Data = _data;
            icon = go.FindChildByName("icon").GetComponent<Image>();
            name = go.FindChildByName("name").GetComponent<TMPro.TextMeshProUGUI>();
            count = go.FindChildByName("count").GetComponent<TMPro.TextMeshProUGUI>();
            
            setData(_data);
        }

        void setData(SyntheticConditionData _data)
        {
            Data = _data;
            
            // num stays 0 when the type matches neither table or when the character holds none of
            // it.
            int num = 0;

            EquipTypeData equipTypeData = GameModel.Data.DataManager.FindEquipType(Data.Type);

            SceneObjectTypeData sceneObjectTypeData = GameModel.Data.DataManager.FindSceneObjectType(Data.Type);
            if (equipTypeData != null)
            {
                IconBundle = equipTypeData.IconBundle;
                Icon = equipTypeData.Icon;
                // Equipment has no stack count here: owning any piece of this type sets num to 1,
                // however many pieces match.
                foreach(var data in GameMain.Character.EquipObjects)
                {
                    if(data.Value.Type == Data.Type)
                    {
                        num = 1;
                    }
                }
            }
            else if(sceneObjectTypeData != null)
            {
                IconBundle = sceneObjectTypeData.IconBundle;
                Icon = sceneObjectTypeData.Icon;
                // Scene objects carry a Count. If several entries share the type, the last one
                // visited sets num; the counts are not summed.
                foreach(var data in GameMain.Character.SceneObjects)
                {
                    if(data.Value.Type == Data.Type)
                    {
                        num = data.Value.Count;
                    }
                }
            }
            ResourceLoader.Instance.LoadAssetAsyn<Sprite>(IconBundle, Icon, s =>
            {
                icon.sprite = s;
            });
            if (equipTypeData != null)
            {
                name.text = equipTypeData.Name;
            }
            else if (sceneObjectTypeData != null)
            {
                name.text = sceneObjectTypeData.Name;
            }
            // Example: a condition needing 3 when the character holds 5 shows "3/5".
            count.text = Data.Value.ToString() + "/" + num;

        
        }



    }
}
