/*
 * Drives the social panel. Five tab toggles each request one relation group from the server and
 * record the active RelationType, both here and on the more-settings sub-panel. Character relation
 * events redraw the row grid only when their matching tab is on, by rebuilding DelayLoadGrid items
 * from the character's Friends, Attentions, Followers and Blackist collections. A currency bar is
 * filled from the character data on Initialize and then kept current by change events. Search and
 * more-settings behaviour live in helper objects built around child GameObjects.
 */
using Proto.GameModel;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GameModel.Data;
using GameModel.UI;
using GameModel.Control;

namespace GameModel.UI
{
    /// <summary>
    /// Social panel with a relation list and currency bar. It is subscribed to character events in
    /// Initialize and unsubscribed by ClosePanel and Hide.
    /// </summary>
    public class FriendPanel : PanelBase
    {
        #region 【变量】

        /// <summary>
        /// Row grid; every Show*Item method replaces its whole item list through InitializeItems.
        /// </summary>
        public DelayLoadGrid ItemsRoot;
        public MoreSettingPanel moreSettingPanel;
        public FriendSearchPanel secarchPanel;
        public Dictionary<long, CharacterSpecData> characters = new Dictionary<long, CharacterSpecData>();

        Button ClosePanelBt, AddFriendButton;
        GameObject MoreSettingPanel, RightRoot, ToggleGroupRoot, LeftRoot, Below;
        Dropdown SearchType;
        TMP_InputField input;
        GameObject SearchPanel;
        /// <summary>
        /// Tabs, in the order GetComponentsInChildren returns them. Index 0 is attention, 1
        /// friends, 2 followers, 3 messages and 4 blacklist, so at least five toggles are required.
        /// </summary>
        Toggle[] ToggleGroup;
        GameObject propertyRoot;//资源栏目
        TextMeshProUGUI dollar, coin, diamond;//资源文本
        public TextMeshProUGUI number;
        /// <summary>
        /// Relation type of the tab most recently switched on; the toggle handlers keep it equal to
        /// moreSettingPanel.relationType.
        /// </summary>
        public RelationType currentType;

        #endregion


        #region 【重写 PanelBase】


        public override string BundleName
        { get { return "ui/friendpanel"; } }
        public override string AssetName
        { get { return "FriendPanel"; } }
        public override bool IsRoot { get { return true; } }
        protected override void Initialize(GameObject go)
        {
            ClosePanelBt = go.FindChildByName("closeButton").GetComponent<Button>();
            ClosePanelBt.onClick.AddListener(ClosePanel);


            ItemsRoot = go.FindChildByName("toggleRoot").GetComponent<DelayLoadGrid>();
            // Removes any rows already under the grid object so that only generated items are
            // shown.
            ItemsRoot.gameObject.DeleteAllChildren();


            MoreSettingPanel = go.FindChildByName("MoreSettingPanel");
            SearchPanel = go.FindChildByName("FriendSearchPanel");

            ////////资源栏目/////////////
            propertyRoot = go.FindChildByName("MoneyRoot");
            dollar = propertyRoot.FindChildByName("Dollar").GetComponent<TextMeshProUGUI>();
            coin = propertyRoot.FindChildByName("Coin").GetComponent<TextMeshProUGUI>();
            diamond = propertyRoot.FindChildByName("Diamond").GetComponent<TextMeshProUGUI>();

            secarchPanel = new FriendSearchPanel(SearchPanel);

            AddFriendButton = go.FindChildByName("AddFriendButton").GetComponent<Button>();
            // The add-friend button goes straight to the search helper's RefreshFriend.
            AddFriendButton.onClick.AddListener(secarchPanel.RefreshFriend);

            moreSettingPanel = new MoreSettingPanel(MoreSettingPanel);
            RightRoot = go.FindChildByName("RightRoot");
            ToggleGroupRoot = RightRoot.FindChildByName("toggleRoot");
            ToggleGroup = ToggleGroupRoot.GetComponentsInChildren<Toggle>();
            // Each handler acts only when its toggle turns on; the call for the toggle turning off
            // passes false and is ignored.
            ToggleGroup[0].onValueChanged.AddListener(delegate (bool f)
            {
                if (f)
                {
                    //在这里进行数据初始化 
                    GetAttentiond();
                    currentType = RelationType.关注;
                    moreSettingPanel.relationType = RelationType.关注;
                }
            });
            ToggleGroup[1].onValueChanged.AddListener(delegate (bool f)
            {

                if (f)
                { //在这里进行数据初始化 
                    GetFriend();
                    currentType = RelationType.好友;
                    moreSettingPanel.relationType = RelationType.好友;
                }
            });
            ToggleGroup[2].onValueChanged.AddListener(delegate (bool f)
            {
                if (f)
                {//在这里进行数据初始化 
                    GetFollower();
                    currentType = RelationType.粉丝;
                    moreSettingPanel.relationType = RelationType.粉丝;
                }
            });
            ToggleGroup[3].onValueChanged.AddListener(delegate (bool f)
            {
                if (f)
                {//在这里进行数据初始化 
                    GetLeaveMessage();
                    currentType = RelationType.留言;
                    moreSettingPanel.relationType = RelationType.留言;
                }
            });
            ToggleGroup[4].onValueChanged.AddListener(delegate (bool f)
            {
                if (f)
                {
                    GetBlacker();
                    currentType = RelationType.黑名单;
                    moreSettingPanel.relationType = RelationType.黑名单;
                }
            });

            LeftRoot = go.FindChildByName("LeftRoot");
            Below = go.FindChildByName("LeftRoot");
            number = go.FindChildByName("number").GetComponent<TextMeshProUGUI>();

            // Relation events only trigger redraws; the handlers ignore the event payload and
            // rebuild from the character's collections.
            GameMain.Character.OnDeleteRelation += DeleteRelation;
            GameMain.Character.OnNewRelation += NewRelation;
            GameMain.Character.OnUpdateRelation += BlackList;

            GameMain.Character.OnDeleteFollower += DeleteFollower;
            GameMain.Character.OnDollarChanged += ChangeDollor;
            GameMain.Character.OnCoinChanged += ChangeCoin;
            GameMain.Character.OnDiamondChanged += ChangeDiamond;
            // Opening the panel requests the attention tab data and fills the currency bar at
            // once.
            GetAttentiond();
            InitializeMoney();

        }

        /// <summary>
        /// Attention figures include friends. With AttentionCount 3, FriendCount 2 and
        /// MaxAttentionCount 50, the int sum is formed first and the result reads "5/50", and tab 0
        /// shows 5.
        /// </summary>
        public void RefreshRelationNumber(RelationDatas data)
        {
            number.text = data.Summary.AttentionCount + data.Summary.FriendCount + "/" + data.Summary.MaxAttentionCount;
            ToggleGroup[0].gameObject.FindChildByName("Count").GetComponent<TextMeshProUGUI>().text = (data.Summary.AttentionCount + data.Summary.FriendCount).ToString();
            ToggleGroup[1].gameObject.FindChildByName("Count").GetComponent<TextMeshProUGUI>().text = data.Summary.FriendCount.ToString();
            // Friends are also followers, so they are subtracted out. For example, 8 followers
            // with 2 friends shows 6, matching the rows ShowFollowerItem builds.
            ToggleGroup[2].gameObject.FindChildByName("Count").GetComponent<TextMeshProUGUI>().text = (data.Summary.FollowerCount - data.Summary.FriendCount).ToString();
        }

        #endregion



        #region 【临时添加功能】
        /// <summary>
        /// 初始化金钱
        /// </summary>
        void InitializeMoney()
        {
            // Seeds the bar from the character's current data; the change handlers below then
            // overwrite each text with the new total.
            coin.text = GameMain.Character.Data.Coin.ToString();
            dollar.text = GameMain.Character.Data.Dollar.ToString();
            diamond.text = GameMain.Character.Data.Diamond.ToString();
        }

        /// <summary>
        /// 金币改变时
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="changeCoin"></param>
        private void ChangeCoin(long obj, int changeCoin)
        {
            coin.text = obj.ToString();
        }

        /// <summary>
        /// 美元改变时
        /// </summary>
        /// <param name="obj"></param>
        private void ChangeDollor(int obj)
        {
            dollar.text = obj.ToString();
        }

        /// <summary>
        /// 钻石改变时
        /// </summary>
        /// <param name="obj"></param>
        private void ChangeDiamond(int obj)
        {
            diamond.text = obj.ToString();
        }

        void ClosePanel()
        {
            // Drops the cached row prefab and unsubscribes every handler that Initialize and the
            // search panel added. Hide also unsubscribes them when the panel is left another way.
            var bol2 = PanelManager.CleanCacheItemByName("friendItemPrefab");
            RemoveCharacterHandlers();
            PanelManager.ReturnMainPanel();
        }

        /// <summary>
        /// Also detaches the search helper's recommend-friend handler. The null check covers a call
        /// before Initialize has built that helper.
        /// </summary>
        void RemoveCharacterHandlers()
        {
            GameMain.Character.OnDeleteRelation -= DeleteRelation;
            GameMain.Character.OnNewRelation -= NewRelation;
            GameMain.Character.OnUpdateRelation -= BlackList;
            GameMain.Character.OnDeleteFollower -= DeleteFollower;
            GameMain.Character.OnDollarChanged -= ChangeDollor;
            GameMain.Character.OnCoinChanged -= ChangeCoin;
            GameMain.Character.OnDiamondChanged -= ChangeDiamond;
            if (secarchPanel != null)
                GameMain.Character.OnRecommendFriend -= secarchPanel.ShowRecommedFriend;
        }

        /// <summary>
        /// Redraws only when the follower tab is visible; on other tabs the next tab switch
        /// requests fresh data instead.
        /// </summary>
        private void DeleteFollower(long obj)
        {
            if (ToggleGroup[2].isOn)
            {
                ShowFollowerItem();
            }
        }

        /// <summary>
        /// Always reports success, whatever base.Show returns.
        /// </summary>
        public override bool Show()
        {

            base.Show();

            return true;
        }

        /// <summary>
        /// Wired to OnUpdateRelation; redraws only while the blacklist tab is on.
        /// </summary>
        private void BlackList(RelationData obj)
        {
            if (ToggleGroup[4].isOn)
            {
                ShowBlackItem();
            }
        }

        /// <summary>
        /// A new relation refreshes the attention tab, since that tab lists both friends and
        /// attentions.
        /// </summary>
        private void NewRelation(RelationData obj)
        {
            if (ToggleGroup[0].isOn)
            {
                ShowAttentionItem();
            }
        }

        private void DeleteRelation(long id)
        {

            if (ToggleGroup[0].isOn)
            {
                ShowAttentionItem();
            }

        }
        /// <summary>
        /// Friends come first, tagged 好友, followed by attentions tagged 关注. This ordering matches
        /// the attention count, which includes friends. Each FriendItem is built around a fresh
        /// GridItem, and only the GridItem is kept in the list.
        /// </summary>
        public void ShowAttentionItem()
        {
            Debug.Log("   ShowAttentionItem()   --->  ");
            List<DelayLoadGrid.GridItem> items = new List<DelayLoadGrid.GridItem>();
            foreach (KeyValuePair<long, RelationData> item in GameMain.Character.Friends)
            {
                DelayLoadGrid.GridItem test = new DelayLoadGrid.GridItem();
                FriendItem test1 = new FriendItem(test, item.Value);
                test1.RelationType = RelationType.好友;
                items.Add(test);

            }
            foreach (KeyValuePair<long, RelationData> item in GameMain.Character.Attentions)
            {
                DelayLoadGrid.GridItem test = new DelayLoadGrid.GridItem();
                FriendItem test1 = new FriendItem(test, item.Value);
                test1.RelationType = RelationType.关注;
                items.Add(test);

            }

            Debug.Log(" list count " + items.Count);
            ItemsRoot.InitializeItems(items);
        }

        /// <summary>
        /// Lists only followers who are not already friends. Friend TargetIDs are collected first,
        /// and each follower is checked against that list with a linear Contains.
        /// </summary>
        public void ShowFollowerItem()
        {
            Debug.Log("   ShowFollowerItem()   --->  ");
            List<DelayLoadGrid.GridItem> items = new List<DelayLoadGrid.GridItem>();
            List<long> Relationship = new List<long>();
            foreach (KeyValuePair<long, RelationData> item in GameMain.Character.Friends)
            {
                Relationship.Add(item.Value.TargetID);
            }
            foreach (KeyValuePair<long, RelationData> item in GameMain.Character.Followers)
            {
                if (!Relationship.Contains(item.Value.TargetID))
                {
                    DelayLoadGrid.GridItem test = new DelayLoadGrid.GridItem();
                    FriendItem test1 = new FriendItem(test, item.Value);
                    test1.RelationType = RelationType.粉丝;
                    items.Add(test);
                }
            }

            Debug.Log(" list count " + items.Count + "  -----   " + items);
            ItemsRoot.InitializeItems(items);
        }

        /// <summary>
        /// Also rewrites the friends tab count from the number of rows built, not from the server
        /// summary.
        /// </summary>
        public void ShowFriedndItem()
        {
            Debug.Log("   ShowFriedndItem()   --->  ");
            List<DelayLoadGrid.GridItem> items = new List<DelayLoadGrid.GridItem>();
            foreach (KeyValuePair<long, RelationData> item in GameMain.Character.Friends)
            {
                DelayLoadGrid.GridItem test = new DelayLoadGrid.GridItem();
                FriendItem test1 = new FriendItem(test, item.Value);
                test1.RelationType = RelationType.好友;
                items.Add(test);
            }

            Debug.Log(" list count " + items.Count + "  -----   " + items);
            ToggleGroup[1].gameObject.FindChildByName("Count").GetComponent<TextMeshProUGUI>().text = items.Count.ToString();
            ItemsRoot.InitializeItems(items);
        }



        /// <summary>
        /// Builds one row per blacklist entry, tagged 黑名单.
        /// </summary>
        public void ShowBlackItem()
        {
            Debug.Log("   ShowBlackItem()   --->  ");
            List<DelayLoadGrid.GridItem> items = new List<DelayLoadGrid.GridItem>();
            foreach (KeyValuePair<long, RelationData> item in GameMain.Character.Blackist)
            {
                DelayLoadGrid.GridItem test = new DelayLoadGrid.GridItem();
                FriendItem test1 = new FriendItem(test, item.Value);
                test1.RelationType = RelationType.黑名单;
                items.Add(test);

            }

            Debug.Log(" list count " + items.Count + "  -----   " + items);
            ItemsRoot.InitializeItems(items);
        }
        /// <summary>
        /// Wires the extra debug buttons found under go. SearchCharacter reads the input and
        /// SearchType fields assigned here, so this must run before a search.
        /// </summary>
        public void testAddFun(GameObject go)
        {
            #region "临时写的方法 "

            input = go.FindChildByName("input").GetComponent<TMP_InputField>();
            SearchType = go.FindChildByName("SearchType").GetComponent<Dropdown>();
            Button GetRelation = go.FindChildByName("GetRelation").GetComponent<Button>();
            GetRelation.onClick.AddListener(GetAttentiond);
            Button getFollowerButton = go.FindChildByName("GetFollower").GetComponent<Button>();
            getFollowerButton.onClick.AddListener(GetFollower);
            Button getDetailButton = go.FindChildByName("GetDetail").GetComponent<Button>();
            getDetailButton.onClick.AddListener(GetDetail);
            Button searchCharacterButton = go.FindChildByName("SearchCharacter").GetComponent<Button>();
            searchCharacterButton.onClick.AddListener(SearchCharacter);
            Button getBlackerButton = go.FindChildByName("GetBlacker").GetComponent<Button>();
            getBlackerButton.onClick.AddListener(GetBlacker);

            #endregion
        }

        public override void Close()
        {
            base.Close();
        }

        /// <summary>
        /// Unsubscribes before base.Hide, so a hidden panel no longer redraws on character events.
        /// </summary>
        public override void Hide()
        {
            RemoveCharacterHandlers();
            base.Hide();
        }

        #region 测试用的方法

        /// <summary>
        /// 获取关注关系列表
        /// </summary>
        public void GetAttentiond()
        {
            // Requests the friend group before the attention group, because the attention tab also
            // shows friends. Both requests fetch up to 10 entries from index 0.
            GetFriend();
            GetRelationDatasRequest request = new GetRelationDatasRequest();
            request.StartIndex = 0;
            request.Count = 10;
            request.Group = RelationGroup.Attention;
            CommandHandle.Send(ServiceMethod.GetRelationDatas, request);
        }
        /// <summary>
        /// 获取好友关系列表
        /// </summary>
        public void GetFriend()
        {
            GetRelationDatasRequest request = new GetRelationDatasRequest();
            request.StartIndex = 0;
            request.Count = 10;
            request.Group = RelationGroup.Friend;
            CommandHandle.Send(ServiceMethod.GetRelationDatas, request);
            Debug.Log("获取10 个好友 " + request);
        }
        /// <summary>
        /// 获取粉丝列表
        /// </summary>
        public void GetFollower()
        {
            // Goes through GetFollowerDatas rather than GetRelationDatas, and fetches up to 5
            // entries from index 0.
            GetRelationDatasRequest request = new GetRelationDatasRequest();
            request.StartIndex = 0;
            request.Count = 5;
            request.Group = RelationGroup.Attention;
            CommandHandle.Send(ServiceMethod.GetFollowerDatas, request);
        }
        /// <summary>
        /// 获取黑名单列表
        /// </summary>
        public void GetBlacker()
        {
            // Fetches up to 5 blacklist entries from index 0.
            GetRelationDatasRequest request = new GetRelationDatasRequest();
            request.StartIndex = 0;
            request.Count = 5;
            request.Group = RelationGroup.BlackList;
            CommandHandle.Send(ServiceMethod.GetRelationDatas, request);
        }
        /// <summary>
        /// 获取关系数据
        /// </summary>
        public void GetDetail()
        {
            // Logs the cached Attentions, Followers and Blackist collections to the console;
            // nothing is sent.
            GameModel.Control.Character character = GameMain.Character;

            Debug.Log("---------Attentions-----------");
            foreach (var item in character.Attentions)
            {
                Debug.Log(item.Key + "--> " + item.Value.TargetName + "CharaID : " + item.Value.TargetID +
                    "  数据ID" + item.Key);
            }
            Debug.Log("---------Followers-----------");
            foreach (var item in character.Followers)
            {

                Debug.Log(item.Key + "--> " + item.Value.TargetName + "CharaID : " + item.Value.TargetID +
                    "  数据ID" + item.Key);
            }
            Debug.Log("---------Blackist-----------");
            foreach (var item in character.Blackist)
            {
                Debug.Log("Blackist  --> " + item);
            }

        }
        /// <summary>
        /// 获取留言板
        /// </summary>
        public void GetLeaveMessage()
        {
            // The message tab only logs; it does not redraw the grid.
            Debug.Log("切换到 留言板 ");

        }

        /// <summary>
        /// 搜索角色
        /// </summary>
        public void SearchCharacter()
        {
            #region 测试搜索角色

            SearchCharacterRequest request = new SearchCharacterRequest();
            // Dropdown indices start at 0 while the search types start at 1, so option index 1
            // sends type 2.
            request.Type = (SearchCharacterType)(SearchType.value + 1);
            request.KeyWords = input.text;
            CommandHandle.Send(ServiceMethod.SearchCharacter, request);
            Debug.Log(request);
            #endregion

        }
        #endregion
        #endregion
    }
}
