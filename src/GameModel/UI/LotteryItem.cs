/*
 * Binds one lottery record to a DelayLoadGrid slot. The constructor hands the grid item two
 * callbacks: CreateInstance supplies a GameObject, taken from the panel pool under "CardPrefab" or
 * cloned from the given prefab, and Show receives that object, caches its image and text
 * components by child name and then stores the record again through Updata.
 */
using UnityEngine;
using Proto.GameModel;
using UnityEngine.UI;
using TMPro;
using GameModel.UI;
using GameModel;

namespace GameModel.UI
{
    /// <summary>
    /// 抽卡记录的item
    /// </summary>
    public class LotteryItem
    {

        /// <summary>
        /// 表示物体
        /// </summary>
        public GameObject root;
        /// <summary>
        /// 该抽卡item
        /// </summary>
        public DelayLoadGrid.GridItem Item { get; private set; }
        /// <summary>
        /// 抽卡数据
        /// </summary>
        public LotteryRecordData Data { get; private set; }

		public LotteryResult LotteryResult { get; private set; }

		public long MissionId { get; private set;}
		public UnityEngine.UI.Image MailImage;
		public TextMeshProUGUI MailContext;
		public LotteryItem(DelayLoadGrid.GridItem _Item, LotteryRecordData _Data)
		{
			Item = _Item;
			this.Data = _Data;
			// Plain assignment replaces any handlers already set on this GridItem, so each grid
			// item drives only the LotteryItem built last for it.
			Item.OnShow = Show;
			Item.OnCreateInstance = CreateInstance;
		}



		/// <summary>
		/// 创建item实例时
		/// </summary>
		/// <param name="prefab"></param>
		private GameObject CreateInstance(GameObject prefab) {
			GameObject go = PanelManager.GetItemFromPool("CardPrefab");
			if (go == null) {
				// A new clone is made only when the pool yields null.
				go = GameObject.Instantiate(prefab);
			}
			return go;
		}
		/// <summary>
		/// 显示后进行数据初始化
		/// </summary>
		/// <param name="go"></param>
		private void Show(GameObject go)
		{
			root = go;

			MailImage = go.FindChildByName("CardImage", true).GetComponent<UnityEngine.UI.Image>();
			MailContext = go.FindChildByName("CardContext", true).GetComponent<TextMeshProUGUI>();
			Updata(Data);
            
        }

		/// <summary>
		/// 更新抽卡item和变化的数据
		/// </summary>
		/// <param name="data"></param>
		private void Updata(LotteryRecordData data)
		{
			this.Data = data;
            
            
        }

    }
}
