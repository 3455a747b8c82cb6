using System.Collections.Generic;
using UnityEngine;
using Proto.GameModel;
using UnityEngine.UI;
using TMPro;
using System;
using GameModel;
using GameModel.Data;

#if UNITY_IPHONE
using UnityEngine.iOS;
#endif
namespace GameModel.UI
{
    /// <summary>
    /// 任务界面
    /// </summary>
    public class MissionPanel : PanelBase
    {
        System.Collections.Generic.Dictionary<long, MissionItem> missionDictionary = new System.Collections.Generic.Dictionary<long, MissionItem>();
        GameObject missionPrefab;
        GameObject mainMissionObject;
        MissionItem mainMissionItem;
        /// <summary>
        /// 获取任务按钮
        /// </summary>
        public Button getMissionbt;
        /// <summary>
        /// 普通任务的列表
        /// </summary>
        public DelayLoadGrid commonMissionGrid;
        /// <summary>
        /// 每日任务的列表
        /// </summary>
        public DelayLoadGrid dailyMissionGrid;


        public GameObject MissionEveryday;
        public GameObject MissionMain;
        public GameObject toggleGroup;
        public Toggle everydayTG;
        public Toggle commomTG;
        public GameObject MainImgup;
        public GameObject EveryImgup;
        public GameObject DailyRoot;
        public GameObject MainRoot;
        public Button Buttontest;
        public override string BundleName
        {
            get { return "ui/missionpanel"; }
        }

        public override string AssetName
        {
            get { return "MissionPanel"; }
        }

        protected override void Initialize(GameObject go)
        {
            DailyRoot = go.FindChildByName("DailyRoot", true);
            MainRoot = go.FindChildByName("MainRoot", true);
            missionPrefab = transform.gameObject.FindChildByName("MissionPrefab", true);
            mainMissionObject = transform.gameObject.FindChildByName("MainMission", true);
            commonMissionGrid = MainRoot.FindChildByName("toggleRoot", true).GetComponent<DelayLoadGrid>();
            commonMissionGrid.gameObject.DeleteAllChildren();
            dailyMissionGrid = DailyRoot.FindChildByName("toggleRoot", true).GetComponent<DelayLoadGrid>();
            dailyMissionGrid.gameObject.DeleteAllChildren();
        }

        private void Character_OnMissionSuccess(MissionSuccessData obj)
        {
            foreach (var item in obj.Result.Datas)
            {
                Debug.Log(item.Name + " type" + item.Type + item.Value);
            }
        }
        /// <summary>
        /// 某个任务被删除
        /// </summary>
        /// <param name="md"></param>
        private void Character_OnDeleteMission(MissionData md)
        {
            if (mainMissionItem != null && mainMissionItem.Data.Id == md.Id)
            {
                mainMissionObject.SetActive(false);
                mainMissionItem = null;
            }
            else if (missionDictionary.ContainsKey(md.Id))
            {
                MissionItem mc = missionDictionary[md.Id];
                missionDictionary.Remove(md.Id);
                if (mc.TypeData.MainIndex > 0)
                {
                    mainMissionObject.gameObject.SetActive(false);
                }
                else if (mc.TypeData.Cycle == MissionCycle.每日)
                {
                    dailyMissionGrid.RemoveItem(mc.Item);
                }
                else if (mc.TypeData.Cycle == MissionCycle.永远)
                {
                    commonMissionGrid.RemoveItem(mc.Item);
                }

            }
        }

        private void Character_OnUpdateMission(MissionData md)
        {
            if (mainMissionItem != null && mainMissionItem.Data.Id == md.Id)
            {
                mainMissionItem.Update(md);
            }
            else if (missionDictionary.ContainsKey(md.Id))
            {
                MissionItem mc = missionDictionary[md.Id];
                mc.Update(md);
            }
        }

        /// <summary>
        /// 当开始打开界面的点击操作
        /// </summary>
        /// <param name="tg"></param>
        private void OnTap(TapGesture tg)
        {
            if (tg.Selection != null)
            {
                if (!PanelManager.IsPointerOverUI())
                {
                    OnCloseButtonClick();
                }
            }
        }

        /// <summary>
        /// 关闭面板的时候做的操作
        /// </summary>
        public override void OnCloseButtonClick()
        {
            base.OnCloseButtonClick();
        }
        /// <summary>
        /// 显示面板的时候做的操作
        /// </summary>
        /// <returns></returns>
        public override bool Show()
        {


            if (base.Show())
            {
                List<MissionData> mainMission = new List<MissionData>();
                List<MissionData> missionList = new List<MissionData>();
                List<MissionData> dailyMission = new List<MissionData>();
                //遍历集合中所有的任务信息
                foreach (KeyValuePair<long, MissionData> entry in GameMain.Character.Missions)
                {
                    MissionTypeData mtd = DataManager.FindMisssionType(entry.Value.Type);
                    if (mtd != null)
                    {
                        //任务类型
                        if (mtd.MainIndex > 0)
                        {
                            //主线任务
                            mainMission.Add(entry.Value);
                        }
                        else
                        {
                            //每日任务
                            if (mtd.Cycle == MissionCycle.每日)
                            {
                                dailyMission.Add(entry.Value);
                            }
                            //永久任务
                            else if (mtd.Cycle == MissionCycle.永远)
                            {
                                missionList.Add(entry.Value);
                            }
                        }
                    }
                }
                if (mainMission.Count > 0)
                {
                    mainMissionItem = new MissionItem(null, mainMission[0]);
                    mainMissionItem.Show(mainMissionObject);

                }
                else
                {
                    mainMissionObject.SetActive(false);
                }

                //显示任务
                ShowMissionsToGrid(commonMissionGrid, missionList);
                ShowMissionsToGrid(dailyMissionGrid, dailyMission);
                //订阅新任务
                GameMain.Character.OnNewMission += Character_OnNewMission;
                GameMain.Character.OnUpdateMission += Character_OnUpdateMission;
                GameMain.Character.OnDeleteMission += Character_OnDeleteMission;
                GameMain.Character.OnMissionSuccess += Character_OnMissionSuccess;
                //开始面板点击时的操作
                GameApplication.Instance.gestures.GetComponent<TapRecognizer>().OnGesture += OnTap;
            }
            return true;
        }
        /// <summary>
        /// 关闭的时候做的操作
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            GameMain.Character.OnNewMission -= Character_OnNewMission;
            GameMain.Character.OnUpdateMission -= Character_OnUpdateMission;
            GameMain.Character.OnDeleteMission -= Character_OnDeleteMission;
            GameMain.Character.OnMissionSuccess -= Character_OnMissionSuccess;
            GameApplication.Instance.gestures.GetComponent<TapRecognizer>().OnGesture -= OnTap;
        }


        private void ShowMissionsToGrid(DelayLoadGrid grid, List<MissionData> itemObjects)
        {
            //为每个任务数据创建一个view item
            List<DelayLoadGrid.GridItem> list = new List<DelayLoadGrid.GridItem>();
            foreach (var entry in itemObjects)
            {
                DelayLoadGrid.GridItem gitem = new DelayLoadGrid.GridItem();
                list.Add(gitem);
                gitem.Name = "item" + entry.Id;

                MissionItem mc = new MissionItem(gitem, entry);
                this.missionDictionary[entry.Id] = mc;
            }


            //初始化为delayloadgrid数据
            grid.InitializeItems(list);
        }

        private void Character_OnNewMission(MissionData md)
        {
            MissionTypeData mtd = DataManager.FindMisssionType(md.Type);

            if (mtd.MainIndex > 0)
            {
                if (mainMissionItem == null)
                {
                    mainMissionItem = new MissionItem(null, md);
                }
                else
                {
                    mainMissionItem.ResetData(md, mtd);
                }
                mainMissionObject.SetActive(true);
                mainMissionItem.Show(mainMissionObject);
            }
            else if (mtd.Cycle == MissionCycle.每日)
            {
                var gitem = dailyMissionGrid.AddItem();
                MissionItem mc = new MissionItem(gitem, md);
                missionDictionary[md.Id] = mc;
                dailyMissionGrid.InitializeItems();

            }
            else if (mtd.Cycle == MissionCycle.永远)
            {
                var gitem = commonMissionGrid.AddItem();
                MissionItem mc = new MissionItem(gitem, md);
                missionDictionary[md.Id] = mc;
                commonMissionGrid.InitializeItems();
            }



        }


    }

}
