/*
 * Drives a paged room-list panel with tabs for general, own, searched and public (dimension)
 * rooms. Each tab's toggle callback sets the page size, shows that tab's widgets through
 * ShowDidffentTab, and sends a list request via CommandHandle. InitializeItems or InitializeItems1
 * then fill the rows from DataManager lists and reset paging. FlipPage swaps rows by returning
 * RoomListItem objects to ObjectPool and refilling them from the same data. The panel also has a
 * confirm box that sends a CreateScene request with a fixed default layout, a password box that
 * sends an enter request for SSD, and a keyword search.
 */
using Proto.GameModel;
using GameModel.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Threading;
using Random = System.Random;

namespace GameModel.UI
{
    /// <summary>
    /// Panel reported as a root page that hides the scene camera and is not destroyed on hide, so
    /// the widgets wired in Initialize stay in place between Show calls.
    /// </summary>
    public class SceneListPanel : PanelBase
    {


        private ToggleGroup toggleRootGe;
        private ToggleGroup toggleRootMy;
        private ToggleGroup toggleRootPublic;


        private GameObject itemPrefab;


        private Toggle generalRoom;
        private Toggle myRoom;


        private Toggle searchRoom;


        private Toggle publicRoom;
        //一页6条  
        private int onePageNum = 6;


        /// <summary>
        /// nowPage is 1-based; FlipPage keeps it within 1..allPage and returns at once if it is
        /// already outside that range.
        /// </summary>
        private int nowPage;//场景列表页索引
        private int allPage;//场景列表页最大值


        private InputField sceneIDInput;
        private Scrollbar roomBar;
        private Button findRoomBt;
        private Button NextPage;
        private Button PrePage;
        private Button UpdateButton;
        /// <summary>
        /// The order is fixed by Initialize: 0 general mask, 1 my mask, 2 public mask, 3 BuyRoom, 4
        /// search area, 5-7 the room/recent/collect filter toggles, 8 create button, 9 lock
        /// toggles. ShowDidffentTab matches showbool[i] to element i, so every array passed in
        /// needs an entry for each element.
        /// </summary>
        public List<GameObject> ShowList = new List<GameObject>();
        //页面显示与隐藏的物体
        private GameObject ShowMaskGeneral;
        private GameObject ShowMaskMy;
        private GameObject ShowSearchRoom;
        private GameObject ShowMaskPublic;
        private GameObject lockHide;
        private GameObject createRoom;
        private GameObject BuyRoom;
        private Toggle IsRoomTG;
        private Toggle IsRecentTG;
        private Toggle IsCollectTG;



        //场景列表页索引显示text
        private TextMeshProUGUI nowPageMeshPro;


        //切换搜索场景核心选项
        private Button roomNameType;
        private Button owerNameType;
        private Button roomNumType;
        private TextMeshProUGUI FindTypeName;



        //上一次搜索的类型
        private Proto.GameModel.SearchSceneType LastTypeSearch;
        //在搜索过程中显示类型动画

        //弹窗
        private Animator LastTypeCloseAnition;
        private Transform MessageBoxRoot;
        private Button YesButton;
        private Button NoButton;

        public GameObject Password;
        public GameObject MesssageRoot;

        
        private TMP_InputField PasswordInput;
        private Button enter;
        private Button ClosePassword;

        private Button CloseMessageRoot;



        private Toggle lockOnRoot;
        private Toggle lockOffRoot;
        /// <summary>
        /// True makes InitializeItems skip locked scenes; it starts true and only the two lock
        /// toggles change it.
        /// </summary>
        private bool islockHide = true;
        /// <summary>
        /// Runs when lockOffRoot turns on (see Initialize). It sets hiding on and reloads the
        /// general list so the filter can take effect; off events are ignored, so each switch
        /// causes one reload.
        /// </summary>
        private void lockHideOn(bool b)
        {
            if (b)
            {
                islockHide = true;
                ToGeneralRoomTable(b);
            }
        }
        /// <summary>
        /// Runs when lockOnRoot turns on; it clears the hide flag before reloading the general
        /// list.
        /// </summary>
        private void lockHideOff(bool b)
        {
            if (b)
            {
                islockHide = false;
                ToGeneralRoomTable(b);
            }
        }
        /// <summary>
        /// Target scene for a password entry; it is assigned from outside this class and cleared
        /// once the enter request is sent.
        /// </summary>
        public SceneSpecData SSD = null;
        private void EnterScene()
        {
            // Needs both a target scene and a non-empty password, otherwise the click does
            // nothing. Clearing SSD afterwards means a second click sends nothing until SSD is set
            // again. The password box itself is not closed here.
            if (SSD != null && !string.IsNullOrEmpty(PasswordInput.text))
            {
                EnterSceneRequestData esRD = new EnterSceneRequestData();
                esRD.Id = SSD.Id;
                esRD.Password = PasswordInput.text;
                SceneManager.RequestEnterScene(esRD);
                SSD = null;
            }
        }
        private void ClosePasswordRoot()
        {
            Password.SetActive(false);
        }
        private void CloseMessage()
        {
            MesssageRoot.SetActive(false);
        }
        #region 方法
        public override string BundleName
        {
            get
            {
                return "ui/scenelistpanel";//要一样
            }
        }
        public override string AssetName
        {
            get
            {
                return "SceneListPanel";//要GameObject的名字一致，否则找不到对象
            }
        }

        //没有mask时，用来判断是否关闭整个页面
        public override bool IsRoot
        {
            get { return true; }
        }

        public override bool HideSceneCamera
        {
            get { return true; }
        }

        // 关闭该页面时，是否真正的销毁掉这个页面对象
        public override bool DestroyOnHide
        {
            get { return false; }
        }
        /// <summary>
        /// Looks up every widget by child name and wires its listeners; the lock toggles are
        /// crossed, with lockOnRoot calling lockHideOff and lockOffRoot calling lockHideOn. It also
        /// sets nowPage to 1 and the search type to room name, builds ShowList in the order the
        /// visibility arrays rely on, and starts with the password and message roots hidden.
        /// </summary>
        protected override void Initialize(GameObject go)
        {
            nowPageMeshPro = go.FindChildByName("nowPageMeshPro").GetComponent<TextMeshProUGUI>();



            roomBar = go.FindChildByName("roomBar").GetComponent<Scrollbar>();
            NextPage = go.FindChildByName("rightPage").GetComponent<Button>();
            NextPage.onClick.AddListener(() => FlipPage(FlipTo.NextPage));

            PrePage = go.FindChildByName("leftPage").GetComponent<Button>();
            PrePage.onClick.AddListener(() => FlipPage(FlipTo.PrePage));

            UpdateButton = go.FindChildByName("UpdateButton").GetComponent<Button>();
            UpdateButton.onClick.AddListener(() => RefreshCurrentList());//总体刷新当前页面
            

            toggleRootGe = go.FindChildByName("toggleRootGe").GetComponent<ToggleGroup>();
            toggleRootMy = go.FindChildByName("toggleRootMy").GetComponent<ToggleGroup>();
            toggleRootPublic = go.FindChildByName("toggleRootPublic").GetComponent<ToggleGroup>();

            itemPrefab = go.FindChildByName("itemPrefab");

            generalRoom = go.FindChildByName("generalRoom").GetComponent<Toggle>();
            generalRoom.onValueChanged.AddListener(ToGeneralRoomTable);
            myRoom = go.FindChildByName("myRoom").GetComponent<Toggle>();
            myRoom.onValueChanged.AddListener(ToMyRoomTable);


            ShowSearchRoom = go.FindChildByName("ShowSearchRoom");
            sceneIDInput = ShowSearchRoom.FindChildByName("sceneIDInput").GetComponent<InputField>();
            findRoomBt = ShowSearchRoom.FindChildByName("findRoomBt").GetComponent<Button>();
            findRoomBt.onClick.AddListener(SearchRoomBt);





            publicRoom = go.FindChildByName("publicRoom").GetComponent<Toggle>();
            publicRoom.onValueChanged.AddListener(ToPublicRoomTable);


            searchRoom = go.FindChildByName("searchRoom").GetComponent<Toggle>();
            searchRoom.onValueChanged.AddListener(ToSearchTable);



            ShowMaskGeneral = go.FindChildByName("ShowMaskGeneral");
            ShowMaskMy = go.FindChildByName("ShowMaskMy");

            ShowMaskPublic = go.FindChildByName("ShowMaskPublic");

            lockHide = go.FindChildByName("lockHide");
            lockOnRoot = lockHide.FindChildByName("lockOnRoot").GetComponent<Toggle>();
            lockOnRoot.onValueChanged.AddListener(lockHideOff);

            lockOffRoot = lockHide.FindChildByName("lockOffRoot").GetComponent<Toggle>();
            lockOffRoot.onValueChanged.AddListener(lockHideOn);
            createRoom = go.FindChildByName("createRoom");
            BuyRoom = go.FindChildByName("BuyRoom");

            IsRoomTG = go.FindChildByName("IsRoomTG").GetComponent<Toggle>();
            IsRoomTG.onValueChanged.AddListener((f) => { changeAllList(f); });

            IsRecentTG = go.FindChildByName("IsRecentTG").GetComponent<Toggle>();
            IsRecentTG.onValueChanged.AddListener((f) => { GetRecentScene(f); });

            IsCollectTG = go.FindChildByName("IsCollectTG").GetComponent<Toggle>();
            IsCollectTG.onValueChanged.AddListener((f) => { GetFavoriteScene(f); });


            roomNameType = go.FindChildByName("roomNameType").GetComponent<Button>();
            owerNameType = go.FindChildByName("owerNameType").GetComponent<Button>();
            roomNumType = go.FindChildByName("roomNumType").GetComponent<Button>();
            FindTypeName = go.FindChildByName("FindTypeName").GetComponent<TextMeshProUGUI>();

            roomNameType.onClick.AddListener(() => SwitchFindTpye(roomNameType,Proto.GameModel.SearchSceneType.房间名));
            owerNameType.onClick.AddListener(() => SwitchFindTpye(owerNameType, Proto.GameModel.SearchSceneType.房主名));
            roomNumType.onClick.AddListener(() => SwitchFindTpye(roomNumType, Proto.GameModel.SearchSceneType.ID));


            createRoom.GetComponent<Button>().onClick.AddListener(OnClickCreateRomm);


            // Animator on the search area; SwitchFindTpye plays its FindTypeClose state after a
            // search type is picked.
            LastTypeCloseAnition = ShowSearchRoom.GetComponent<Animator>();
            nowPage = 1;
            LastTypeSearch = Proto.GameModel.SearchSceneType.房间名;
            // These Add calls set the index layout for every showbool array, so inserting or
            // reordering an entry shifts the visibility of every tab.
            ShowList.Add(ShowMaskGeneral);
            ShowList.Add(ShowMaskMy);
            ShowList.Add(ShowMaskPublic);
            ShowList.Add(BuyRoom);
            ShowList.Add(ShowSearchRoom);
            ShowList.Add(IsRoomTG.gameObject);
            ShowList.Add(IsRecentTG.gameObject);
            ShowList.Add(IsCollectTG.gameObject);
            ShowList.Add(createRoom.gameObject); 
            ShowList.Add(lockHide);
            MessageBoxRoot = go.FindChildByName("MessageBoxRoot").transform;
            YesButton = go.FindChildByName("YesButton").GetComponent<Button>();
            NoButton = go.FindChildByName("NoButton").GetComponent<Button>();
            YesButton.onClick.AddListener(OnClickYesButton);
            NoButton.onClick.AddListener(OnClickNoButton);
            Password = go.FindChildByName("PasswordRoot");
            Password.SetActive(false);
            MesssageRoot = go.FindChildByName("MesssageRoot");
            MesssageRoot.SetActive(false);
            PasswordInput = Password.FindChildByName("PasswordInput").GetComponent<TMP_InputField>();
            enter = Password.FindChildByName("enter").GetComponent<Button>();
            enter.onClick.AddListener(EnterScene);
            ClosePassword = Password.FindChildByName("ClosePassword").GetComponent<Button>();
            ClosePassword.onClick.AddListener(ClosePasswordRoot);
            CloseMessageRoot = MesssageRoot.FindChildByName("CloseMessageRoot").GetComponent<Button>();
            CloseMessageRoot.onClick.AddListener(CloseMessage);
        }
        //刷新当前显示的列表，不翻页
        private void RefreshCurrentList()
        {
            if(generalRoom.isOn)
            {
                ToGeneralRoomTable(true);
            }else if(publicRoom.isOn)
            {
                ToPublicRoomTable(true);
            }else if(myRoom.isOn)
            {
                ToMyRoomTable(true);
            }
        }
        /// <summary>
        /// Confirm handler of the create-room box. Creation needs more than 500 coins (exactly 500
        /// is refused) and fewer than 5 entries in the loaded scene list; a failed check is only
        /// logged. The box is hidden in every case.
        /// </summary>
        private void OnClickYesButton()
        {
            if(GameMain.Character.Data.Coin>500)
            {
                if (DataManager.SceneListData.Items.Count < 5)
                {
                    CreateSceneRequest req = new CreateSceneRequest();
                    req.Type = 10001;
                    // The name is the character name, a fixed suffix and the next ordinal: with 2
                    // loaded scenes it ends in 3.
                    req.Name = GameMain.Character.Data.Name + "的默认房间" + (DataManager.SceneListData.Items.Count + 1).ToString();
                    IntTransformData EntranceSettings = new IntTransformData();
                    EntranceSettings.Position = new IntVector3Data();
                    EntranceSettings.Position.X = 49;
                    EntranceSettings.Position.Y = 0;
                    EntranceSettings.Position.Z = 49;
                    EntranceSettings.Direction = 2;
                    req.EntranceSettings = EntranceSettings;

                    // Four blocks covering the 2x2 square at X 4-5, Z 4-5; Y keeps its default.
                    IntVector3Data PS1 = new IntVector3Data();
                    PS1.X = 4;
                    PS1.Z = 4;
                    req.Blocks.Add(PS1);
                    IntVector3Data PS2 = new IntVector3Data();
                    PS2.X = 4;
                    PS2.Z = 5;
                    req.Blocks.Add(PS2);
                    IntVector3Data PS3 = new IntVector3Data();
                    PS3.X = 5;
                    PS3.Z = 4;
                    req.Blocks.Add(PS3);
                    IntVector3Data PS4 = new IntVector3Data();
                    PS4.X = 5;
                    PS4.Z = 5;
                    req.Blocks.Add(PS4);

                    SceneComponentData SCD1 = new SceneComponentData();
                    // All three components are sent with Id and Index of -1; only Type differs
                    // between them.
                    SCD1.Id = -1;
                    SCD1.Type = 10014;
                    SCD1.Index = -1;

                    SceneComponentData SCD2 = new SceneComponentData();
                    SCD2.Id = -1;
                    SCD2.Type = 10007;
                    SCD2.Index = -1;

                    SceneComponentData SCD3 = new SceneComponentData();
                    SCD3.Id = -1;
                    SCD3.Type = 10019;
                    SCD3.Index = -1;

                    req.Components.Add(SCD1);
                    req.Components.Add(SCD2);
                    req.Components.Add(SCD3);
                    PanelManager.CreateSceneFlag = true;
                    CommandHandle.Send(ServiceMethod.CreateScene, req);
                }
                else
                {
                    Debug.Log("you have 5 rooms now!");
                }
            }
            else
            {
                Debug.Log("less than 500 coin");
            }
           
            MessageBoxRoot.gameObject.SetActive(false);
        }
        private void OnClickNoButton()
        {
            MessageBoxRoot.gameObject.SetActive(false);
        }
        /// <summary>
        /// Only opens the confirm box; the request is sent from OnClickYesButton.
        /// </summary>
        private void OnClickCreateRomm()
        {
            MessageBoxRoot.gameObject.SetActive(true);
        }
        //切换查找场景类型
        private void SwitchFindTpye(Button bt, Proto.GameModel.SearchSceneType type)
        {
            TextMeshProUGUI FindTypeNameBt = bt.gameObject.FindChildByName("Text").GetComponent<TextMeshProUGUI>();
            FindTypeName.text = FindTypeNameBt.text;
            LastTypeSearch = type;
            LastTypeCloseAnition.Play("FindTypeClose");
        }
        private void ask(int startindex,int count)
        {
            SceneListRequestData listRequest = new SceneListRequestData();
            listRequest.Count = count;
            listRequest.StartIndex = startindex;

            CommandHandle.Send(ServiceMethod.GetSceneList, listRequest);

        }
        private enum FlipTo { NextPage = 1, PrePage = 2, ThisPage = 3, };
        private void cacheOneGroupPage()
        {


            
        }
        //翻页
        private void FlipPage(FlipTo flipto)
        {
            // This also stops paging when allPage is 0 (an empty list), since nowPage 1 is then
            // above allPage.
            if (nowPage < 1 || nowPage > allPage) return;
            if (flipto == FlipTo.PrePage)
            {
                if (nowPage > 1)
                {

                    nowPage -= 1;

                }
                else { return; }

            }
            if (flipto == FlipTo.NextPage)
            {
                if (nowPage < allPage)
                {
                    nowPage += 1;
                    //预先请求下一组的数据
                    
                    if (nowPage % onePageNum == (onePageNum - 2))
                    {
                        Debug.Log("到了一组的最后两页了,需要开始缓存");
                        cacheOneGroupPage();
                    }
                }
                else { return; }

            }

            // ThisPage reaches this point with nowPage unchanged, so it just redraws the current
            // page.
            nowPageMeshPro.text = nowPage + "/" + allPage;


            //放入对象池
            foreach (RoomListItem b in items)
            {
                ObjectPool.Persistent.CacheItem("RoomListItem", b);

                b.GameObject.transform.SetParent(PanelManager.poolRoot);
            }
            items.Clear();
            // Only the general and search tabs page through the scene list; every other tab,
            // including my rooms, pages through DimensionListData.
            if (generalRoom.isOn || searchRoom.isOn)
            {
                 FlipScene(flipto);
            }
            else
            {
                
                 FlipDimension(flipto);
            }

        }
        //翻场景列表的页
        private void FlipScene(FlipTo flipto)
        {
            for (int j = 0; j < onePageNum; j++)
            {
                int index = (nowPage - 1) * onePageNum + j;
                int count = 0;
                count = DataManager.SceneListData.Items.Count;
                if (index >= 0 && index < count)
                {
                    SceneSpecData slid = null;
                    slid = DataManager.SceneListData.Items[index];
                    //从对象池拿新的对象出来
                    RoomListItem item = (RoomListItem)ObjectPool.Persistent.GetItem("RoomListItem");
                    if (item != null)
                    {
                        item.SetData(slid, null);
                        // These are separate ifs, so if more than one tab reads as on, the last
                        // match decides the parent.
                        if (generalRoom.isOn || searchRoom.isOn)
                        {
                            item.GameObject.transform.SetParent(toggleRootGe.transform, false);
                        }
                        if (myRoom.isOn)
                        {
                            item.GameObject.transform.SetParent(toggleRootMy.transform, false);
                        }
                        if (publicRoom.isOn) { item.GameObject.transform.SetParent(toggleRootPublic.transform, false); }
                        items.Add(item);
                    }
                    else
                    {
                        AddItem(slid, null);
                    }
                }
            }
        }
        //翻维度的页
        private void FlipDimension(FlipTo flipto)
        {
            for (int j = 0; j < onePageNum; j++)
            {
                int index = (nowPage - 1) * onePageNum + j;
                int count = 0;
                count = DataManager.DimensionListData.Datas.Count;
                if (index >= 0 && index < count)
                {
                    DimensionData dd = null;
                    dd = DataManager.DimensionListData.Datas[index];

                    //从对象池拿新的对象出来
                    RoomListItem item = (RoomListItem)ObjectPool.Persistent.GetItem("RoomListItem");
                    if (item != null)
                    {
                        item.SetData(null, dd);
                        item.GameObject.transform.SetParent(toggleRootPublic.transform, false);
                        items.Add(item);
                    }
                    else
                    {
                        AddItem(null, dd);
                    }
                }
            }
        }
        //查找场景
        private void SearchRoomBt()
        {
            if (!string.IsNullOrEmpty(sceneIDInput.text))
            {
                SearchSceneRequestData SSD = new SearchSceneRequestData();
                SSD.Type = LastTypeSearch;
                SSD.KeyWords = sceneIDInput.text;
                SSD.Count = 10;
                CommandHandle.Send(ServiceMethod.SearchScene, SSD);

            }


        }

        //通过有序数组显示不同的页面物体
        private void ShowDidffentTab(bool[] showbool)
        {
            for (int i = 0; i < ShowList.Count; i++)
            {
                if (ShowList[i] != null)
                {
                    ShowList[i].SetActive(showbool[i]);
                }
            }


        }
        /// <summary>
        /// Destroys the rows under the general root and shows only the search area and the lock
        /// toggles. No request is sent until SearchRoomBt runs, and the page size stays as it was.
        /// </summary>
        private void ToSearchTable(bool v)
        {
            if (v)
            {
                Extentions.DeleteAllChildren(toggleRootGe.gameObject);
                bool[] showbool = new bool[] { false, false, false, false, true, false, false, false, false, true };
                ShowDidffentTab(showbool);
            }
        }
        /// <summary>
        /// Requests up to 100 recent scenes with group 1 only when turned on. The 8-per-page size
        /// and the my-rooms layout are applied on both on and off, so when toggles switch, the last
        /// callback to run decides the layout.
        /// </summary>
        private void GetRecentScene(bool v)
        {
            if (v)
            {
                SceneListRequestData listRequest = new SceneListRequestData();
                listRequest.Count = 100;
                listRequest.StartIndex = 0;
                listRequest.Group = 1;
                CommandHandle.Send(ServiceMethod.GetRecentSceneList, listRequest);
            }




            onePageNum = 8;

            bool[] showbool = new bool[] { false, true, false, false, false,true,true,true,true, false };
            ShowDidffentTab(showbool);

        }

        /// <summary>
        /// Works like GetRecentScene but for favourites, using group 2 and GetFavoriteSceneList.
        /// </summary>
        private void GetFavoriteScene(bool v)
        {
            if (v)
            {
                SceneListRequestData listRequest = new SceneListRequestData();
                listRequest.Count = 100;
                listRequest.StartIndex = 0;
                listRequest.Group = 2;
                CommandHandle.Send(ServiceMethod.GetFavoriteSceneList, listRequest);
            }

            onePageNum = 8;

            bool[] showbool = new bool[] { false, true, false, false, false, true, true, true, true, false };
            ShowDidffentTab(showbool);
        }
        /// <summary>
        /// Requests up to 100 own scenes with group 3 when turned on, and applies the my-rooms
        /// layout at 8 rows per page.
        /// </summary>
        private void ToMyRoomTable(bool v)
        {
            if (v)
            {
                SceneListRequestData listRequest = new SceneListRequestData();
                listRequest.Count = 100;
                listRequest.StartIndex = 0;
                listRequest.Group = 3;
                CommandHandle.Send(ServiceMethod.GetMySceneList, listRequest);
            }

            onePageNum = 8;

            bool[] showbool = new bool[] { false, true, false, false, false, true, true, true, true, false };
            ShowDidffentTab(showbool);


            // If IsRoomTG was off, this fires changeAllList(true), which reloads the first active
            // tab. When that tab is my rooms, this method runs once more, and the second
            // assignment changes nothing, so it stops there.
            IsRoomTG.isOn = true;


        }
        /// <summary>
        /// Requests up to 100 scenes with group 4, uses 6 rows per page, and shows the general
        /// mask, the buy-room widget and the lock toggles.
        /// </summary>
        private void ToGeneralRoomTable(bool v)
        {
            if (v)
            {
                SceneListRequestData listRequest = new SceneListRequestData();
                listRequest.Count = 100;
                listRequest.StartIndex = 0;
                listRequest.Group = 4;
                CommandHandle.Send(ServiceMethod.GetSceneList, listRequest);
            }

            // InitializeItems and FlipPage read the page size. Changing it does not recompute
            // nowPage or allPage, which keep their values until InitializeItems or
            // InitializeItems1 runs.
            onePageNum = 6;
            bool[] showbool = new bool[] { true, false, false, true, false, false, false, false, false, true };
            ShowDidffentTab(showbool);
        }

        /// <summary>
        /// Asks for the MonsterForest dimension list and shows only the public mask, with 8 rows
        /// per page.
        /// </summary>
        private void ToPublicRoomTable(bool v)
        {
            if (v)
            {
                DimensionListRequest dimensionListRequest = new DimensionListRequest();
                dimensionListRequest.Type = DimensionType.MonsterForest;
                CommandHandle.Send(ServiceMethod.GetDimensionList, dimensionListRequest);
            }
            onePageNum = 8;
            bool[] showbool = new bool[] { false, false, true, false, false, false, false, false, false, false };
            ShowDidffentTab(showbool);
        }

        /// <summary>
        /// Handler for IsRoomTG turning on: re-runs the first active tab in the order general, my,
        /// public; turning it off does nothing.
        /// </summary>
        private void changeAllList(bool v)
        {
            if(v)
            {
                if(generalRoom.isOn)
                {
                    ToGeneralRoomTable(generalRoom.isOn);
                }else if(myRoom.isOn)
                {
                    ToMyRoomTable(myRoom.isOn);
                }
                else if(publicRoom.isOn)
                {
                    ToPublicRoomTable(publicRoom.isOn);
                }
            }
        }
        /// <summary>
        /// Setting generalRoom.isOn to true fires its onValueChanged, which loads the general tab.
        /// A Unity Toggle does not fire when its value is unchanged, so an already-on toggle gets a
        /// direct call instead. Popups are closed after each successful base.Show, and true is
        /// returned whatever base.Show gave.
        /// </summary>
        public override bool Show()
        {
            if (base.Show())
            {
                if (!generalRoom.isOn) {generalRoom.isOn = true; }
                else { ToGeneralRoomTable(true); }
                if (Password != null)
                {
                    Password.SetActive(false);
                }
                if (MessageBoxRoot != null) {MessageBoxRoot.gameObject.SetActive(false); }
                if (MesssageRoot != null) { MesssageRoot.gameObject.SetActive(false); }
            }

            return true;
        }

        public override void Hide()
        {
            base.Hide();
            
        }
        //填充页面的item
        public void InitializeItems()
        {
            int count = DataManager.SceneListData.Items.Count;

           
            nowPage = 1;
            int beishu = count % onePageNum;
            int beishu1 = count / onePageNum;
            allPage = beishu == 0 ? beishu1 : beishu1 + 1;

            items.Clear();
            Extentions.DeleteAllChildren(toggleRootGe.gameObject);
            Extentions.DeleteAllChildren(toggleRootMy.gameObject);



            // a counts every scene, skipped or not, so locked scenes hidden by islockHide still
            // use up first-page slots: with one locked scene among the first 6, only 5 rows show.
            int a = 0;
            foreach (SceneSpecData slid in DataManager.SceneListData.Items)
            {
                if (a < onePageNum)
                {
                    if(slid.EnterRule == SceneEnterRule.Lock && islockHide)
                    {
                        a++;
                        continue;
                    }
                    AddItem(slid, null);
                }
                a++;
            }
            nowPageMeshPro.text = nowPage + "/" + allPage;



        }



        /// <summary>
        /// Dimension counterpart of InitializeItems: it uses the same page-count math over
        /// DimensionListData, clears all three roots and applies no lock filter.
        /// </summary>
        public void InitializeItems1()
        {
            int count = DataManager.DimensionListData.Datas.Count;


            nowPage = 1;
            int beishu = count % onePageNum;
            int beishu1 = count / onePageNum;
            allPage = beishu == 0 ? beishu1 : beishu1 + 1;

            items.Clear();
            Extentions.DeleteAllChildren(toggleRootGe.gameObject);
            Extentions.DeleteAllChildren(toggleRootMy.gameObject);
            Extentions.DeleteAllChildren(toggleRootPublic.gameObject);
            int a = 0;
            foreach (DimensionData slid in DataManager.DimensionListData.Datas)
            {
                if (a < onePageNum)
                {
                    AddItem(null, slid);
                }
                a++;
            }
            nowPageMeshPro.text = nowPage + "/" + allPage;
        }



        //填充文字
        private void AddItem(SceneSpecData slid, DimensionData dd)
        {
            GameObject go = GameObject.Instantiate(this.itemPrefab);

            RoomListItem item = new RoomListItem(go, slid, dd);

            if (generalRoom.isOn)
            {
                go.transform.SetParent(toggleRootGe.transform, false);
            }
            else if (myRoom.isOn)
            {
                go.transform.SetParent(toggleRootMy.transform, false);
            }
            else if (searchRoom.isOn)
            {
                go.transform.SetParent(toggleRootGe.transform, false);
            }
            else if (publicRoom.isOn)
            {
                go.transform.SetParent(toggleRootPublic.transform, false);
            }
            item.GameObject.SetActive(true);
            items.Add(item);

        }


        public override void OnCloseButtonClick()
        {
            base.OnCloseButtonClick();
            //返回主界面
            PanelManager.ReturnMainPanel();
        }

        private void AddCondition()
        {


            RoomCondition rc = new RoomCondition();



            myConditions.Add(rc);
        }
        #endregion


        private List<RoomListItem> cacheItem = new List<RoomListItem>();
        /// <summary>
        /// Rows currently on screen. FlipPage returns them to the pool and clears the list before
        /// refilling, and both Initialize methods clear it before building the first page.
        /// </summary>
        private List<RoomListItem> items = new List<RoomListItem>();//场景列表
        private List<RoomListItem> itemsDisplay = new List<RoomListItem>();
        private List<RoomCondition> myConditions = new List<RoomCondition>();//条件列表
    }
}
