using System.Collections.Generic;
using UnityEngine;
using Proto.GameModel;
using UnityEngine.UI;
using TMPro;

using GameModel;

#if UNITY_IPHONE
using UnityEngine.iOS;
#endif
namespace GameModel.UI
{
    /// <summary>
    /// 抽卡界面
    /// </summary>
    public class LotteryPanel : PanelBase
    {

        Dictionary<long, LotteryItem> items = new Dictionary<long, LotteryItem>();

        GameObject CardPrefab;

        /// <summary>
        /// 抽卡按钮
        /// </summary>
        public Button getMissionbt;
        /// <summary>
        /// 所有卡片的列表
        /// </summary>
        public DelayLoadGrid LotteryLoadGrid;
        long LotteryID;
        public override string BundleName
        {
            get { return "ui/lotterypanel"; }
        }

        public override string AssetName
        {
            get { return "LotteryPanel"; }
        }
        protected override void Initialize(GameObject go)
        {
            LotteryLoadGrid = go.FindChildByName("toggleRoot", true).GetComponent<DelayLoadGrid>();
            LotteryLoadGrid.gameObject.DeleteAllChildren();
            CardPrefab = transform.gameObject.FindChildByName("CardPrefab", true);
            //抽卡按钮
            getMissionbt = go.FindChildByName("getCardbt", true).GetComponent<Button>();

            getMissionbt.onClick.AddListener(GetLottery);

            //订阅新抽卡记录
            GameMain.Character.OnNewLottery += Character_OnNewLottery;
            //获取当前角色抽卡记录并创建子项
            InitializeItemShow(GameMain.Character.Lottery);

            foreach (KeyValuePair<long, LotteryRecordData> entry in GameMain.Character.Lottery)
            {
                Debug.Log("卡片ID：" + entry.Value.Id + "时间：" + entry.Value.NextFreeTime);
                LotteryID = entry.Value.Id;
            }
        }

        /// <summary>
        /// 获取按钮回调
        /// </summary>
        private void GetLottery()
        {
            Debug.Log( "lottery ID" + LotteryID);
        }

        /// <summary>
        /// 初始化item
        /// </summary>
        /// <param name="itemObjects"></param>
        private void InitializeItemShow(Dictionary<long, LotteryRecordData> itemObjects)
        {

            //为每个抽卡数据创建一个view item
            List<DelayLoadGrid.GridItem> list = new List<DelayLoadGrid.GridItem>();
            foreach (KeyValuePair<long, LotteryRecordData> entry in itemObjects)
            {
                DelayLoadGrid.GridItem gitem = new DelayLoadGrid.GridItem();
                list.Add(gitem);
                gitem.Name = "item" + entry.Key;

                LotteryItem mc = new LotteryItem(gitem, entry.Value);
                this.items[entry.Key] = mc;

            }


            //初始化为delayloadgrid数据
            LotteryLoadGrid.InitializeItems(list);
        }

        private void Character_OnNewLottery(LotteryRecordData obj)
        {
            var gitem = LotteryLoadGrid.AddItem();
            LotteryItem mc = new LotteryItem(gitem, obj);
            items[obj.Id] = mc;
            LotteryLoadGrid.InitializeItems();
        }

    }

}
