/*
 * Presents one mission row. Bound to a DelayLoadGrid slot, it supplies objects from the
 * "MissionItem" pool or a prefab clone, fills them in Show and returns them to the pool on hide or
 * dispose; with a null grid item the caller invokes Show on a fixed object instead. Show caches
 * child components, rewires the award button and tags the object with a DataWrap, then Update
 * writes name, icon, progress and award texts, touching the view only while root is set.
 */
using UnityEngine;
using Proto.GameModel;
using UnityEngine.UI;
using TMPro;
using GameModel.UI;
using GameModel.Data;

namespace GameModel.UI
{
    /// <summary>
    /// 任务的item
    /// </summary>
    public class MissionItem
    {
        public Toggle submitTG;
        /// <summary>
        /// 表示物体
        /// </summary>
        public GameObject root;
        /// <summary>
        /// 活动已完成
        /// </summary>
        public GameObject Finshedback;
        /// <summary>
        ///  活动未完成
        /// </summary>
        public GameObject UnFinshback;

        /// <summary>
        /// 该任务
        /// </summary>
        public DelayLoadGrid.GridItem Item { get; private set; }
        /// <summary>
        /// 任务数据
        /// </summary>
        public MissionData Data { get; private set; }
        /// <summary>
        /// 任务类型
        /// </summary>
        public MissionTypeData TypeData { get; private set; }
        /// <summary>
        /// 任务名字 nameText
        /// </summary>
        public TextMeshProUGUI nameText;
        /// <summary>
        /// 任务完成程度 progressText
        /// </summary>
        public TextMeshProUGUI progressText;
        /// <summary>
        /// 表示任务星级 starText
        /// </summary>
        public TextMeshProUGUI starText;
        /// <summary>
        /// 表示任务礼币 coinText
        /// </summary>
        public TextMeshProUGUI coinText;
        /// <summary>
        /// Every text component under the row, collected in Show and cycled off and on by Update.
        /// </summary>
        public TextMeshProUGUI[] refresh;
        public Button getAwardButton;
        public Button gotoButton;



        /// <summary>
        /// 完成情况
        /// </summary>
        public GameObject Finishstate;
        /// <summary>
        /// 富背景
        /// </summary>
        public GameObject back1;
        /// <summary>
        /// 副背景
        /// </summary>
        public GameObject back2;

        /// <summary>
        /// 任务图片
        /// </summary>
        public UnityEngine.UI.Image missionIcon;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_item"></param>
        /// <param name="_Data"></param>
        public MissionItem(DelayLoadGrid.GridItem _item, MissionData _Data)
        {
            this.Data = _Data;
            // Type data is fetched once here; only ResetData replaces it, so Update keeps using
            // this type even if the data it is given changes type.
            TypeData = DataManager.FindMisssionType(_Data.Type);

            // A null item means no grid drives this row, so Show must be called directly.
            if (_item != null)
            {
                Item = _item;
                Item.OnShow = Show;
                Item.OnCreateInstance = CreateInstance;
                // Hide and dispose both return the object to the pool and clear root, so later
                // Update calls leave the view alone.
                Item.OnHide = Hide;
                _item.OnDispose = Hide;
            }
        }

        /// <summary>
        /// item消失时
        /// </summary>
        private void Hide() {
            PanelManager.CacheItemToPool("MissionItem", root);
			root = null;
		}
        /// <summary>
        /// item出现时
        /// </summary>
        /// <param name="prefab"></param>
        private GameObject CreateInstance(GameObject prefab) {
            // Same key that Hide caches under, so rows released by the grid are reused here.
            GameObject go = PanelManager.GetItemFromPool("MissionItem");
			if (go == null) {
				go = GameObject.Instantiate(prefab);
			}
			return go;
        }

        /// <summary>
        /// 显示后进行数据初始化
        /// </summary>
        /// <param name="go"></param>
        public void Show(GameObject go)
        {
            root = go;
            refresh=go.GetComponentsInChildren<TextMeshProUGUI>();
            
            nameText = go.FindChildByName("nameText", true).GetComponent<TextMeshProUGUI>();
            progressText = go.FindChildByName("progressText", true).GetComponent<TextMeshProUGUI>();
            starText= go.FindChildByName("starText", true).GetComponent<TextMeshProUGUI>();
            coinText= go.FindChildByName("coinText", true).GetComponent<TextMeshProUGUI>();
            getAwardButton= go.FindChildByName("getAwardButton", true).GetComponent<UnityEngine.UI.Button>();
            gotoButton= go.FindChildByName("gotoButton", true).GetComponent<UnityEngine.UI.Button>();
            // Pooled objects keep their buttons' listeners, so old ones are removed first;
            // otherwise one click could submit the mission of every earlier owner.
            getAwardButton.onClick.RemoveAllListeners();
            getAwardButton.onClick.AddListener(SubmitMission);

            missionIcon = go.FindChildByName("missionIcon", true).GetComponent<UnityEngine.UI.Image>();
            //回收时需要清除数据
            DataWrap wrap = go.GetOrAddComponent<DataWrap>();
            wrap.ID = Data.Id;
            wrap.Data = this;
            Update(Data);
        }

        /// <summary>
        /// Only swaps data; nothing is redrawn until Show is called, as Character_OnNewMission
        /// does.
        /// </summary>
        public void ResetData(MissionData md, MissionTypeData mtd)
        {
            Data = md;
            TypeData = mtd;
        }

        /// <summary>
        /// 更新任务item和变化的数据
        /// </summary>
        /// <param name="data"></param>
        public void Update(MissionData data)
        {
            this.Data = data;
            if (root != null)
            {
                nameText.text = TypeData.Name;
                string bundleName = "ui/missionpanel";
                string assetName = TypeData.Code;
                // Only types with MainIndex 0 load an icon, named by the type's Code in the
                // ui/missionpanel bundle.
                if (TypeData.MainIndex == 0)
                {
                    // The callback may run after the row was hidden or handed to another mission;
                    // comparing root with the captured owner keeps a late sprite off the wrong
                    // row.
                    GameObject owner = root;
                    ResourceLoader.Instance.LoadAssetAsyn<Sprite>(bundleName, assetName, (o) =>
                    {
                        if (root == owner && missionIcon != null && o!=null)
                        {
                            missionIcon.sprite = o;
                            missionIcon.overrideSprite = o;
                            missionIcon.gameObject.SetActive(true);
                            missionIcon.SetNativeSize();
                        }

                    }, 0, UnloadLevel.None, true);
                }
				//当完成数和需要数相等时
                if (Data.CompleteValue >= Data.NeedValue)
                {
					//显示领取按钮
					getAwardButton.gameObject.SetActive(true);
					gotoButton.gameObject.SetActive(false);
					progressText.text = "已完成";
					progressText.color =Color.green;
				}
				else {
					//完成数和需要数不相等时
					//显示换页按钮
					getAwardButton.gameObject.SetActive(false);
					gotoButton.gameObject.SetActive(true);
					// For 3 of 5 done this reads "3/5" in red; at 5 of 5 or more the branch above
					// shows the finished text in green with the award button.
					progressText.text = Data.CompleteValue + "/" + Data.NeedValue;
                    progressText.color = Color.red;
				}
                // Each text is switched off and straight back on, so its final active state is
                // unchanged.
                foreach (var refr in refresh)
                { refr.gameObject.SetActive(!refr.gameObject.activeSelf);
                    refr.gameObject.SetActive(!refr.gameObject.activeSelf);
                }

                // Only awards named "Exp" or "Coin" are shown; if a name repeats the last value
                // wins, and a text keeps its old value when the type has no such award.
                foreach (var item in TypeData.Awards)
                {
                    if (item.Name == "Exp")
                    {
                        starText.text =  item.Value.ToString();
                    }
                    
                    else if (item.Name=="Coin")
                    {
                        coinText.text =  item.Value.ToString();
                    }
                }

            }
        }
        void SubmitMission()
        {
            // Reads Data when clicked, so the id sent is the latest one given by Update or
            // ResetData.
            IDMessage id = new IDMessage();
            id.Id = Data.Id;
            CommandHandle.Send(ServiceMethod.SubmitMission, id);
        }
    }
}
