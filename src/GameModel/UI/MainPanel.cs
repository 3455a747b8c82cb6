/*
 * Builds the root HUD panel. Initialize finds each named child button in the prefab and wires it
 * to a handler that opens another panel, toggles flying, switches camera mode or sends a request.
 * It also subscribes to the character's mail and mission events so the unread-mail and
 * finished-mission badges stay current. Show and Hide carry the shared ContextPanel along with
 * this panel. The camera handlers cast the current scene to TPSScene and its camera to TPSCamera,
 * then set a status, a target and X limits, and a red Text created at runtime displays ShowDebug
 * messages.
 */
using GameModel;
using GameModel.Control;
using GameModel.Data;
using Proto.GameModel;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using System.IO;

namespace GameModel.UI
{
    public class MainPanel : PanelBase
    {
        /// <summary>
        /// Parent of the HUD elements that HideAllPanel and ShowAllPanel switch off and on
        /// together.
        /// </summary>
        public GameObject commonRoot;
        public Button FlyBt;
        public Button WalkBt;
        public Button TPScameraControl;
        public Button TPScameraControl2;
        public Scrollbar MessageScrollbar;
        public TextMeshProUGUI TopPlateText;
        public float TopPlateShowWidth = 100f;
        public Button showShopPanelBT;//展示商店场景
        public Button showStorePanelBT;//展示摆件模式
        public Button showBagPanelBT;//展示背包
        public Button ShowMailButton;
        public Button showCombinePropPanelBT;//展示合成界面
        public Button showMissionPanelButton;
        public Button showLotteryPanelBT;
        public Button ShowAnnoumcementBT;
        public Button hidepanel;
        public Button showpanel;
        public Button showFriendButton;
        public Button homeButton;
        public Button showTestButton;

        public MiniChat minichat;
        public GameObject chatRoot;
        public GameObject mailBackImg;

        public GameObject warringImage;
        public GameObject missionBackImg;
        private TextMeshProUGUI missionCountText;
        public Button TPScameraControl3;
        /// <summary>
        /// True while the scene root's AudioSource is switched off; changeBGmusic flips it on each
        /// click.
        /// </summary>
        private  bool BGmusic = false;
        private Button changeBGmusicbutton;
        private Text debugText;


        public override string BundleName
        {
            get
            {
                return "ui/mainpanel";
            }
        }

        public override string AssetName
        {
            get
            {
                return "MainPanel";
            }
        }

        public override bool MaskScene
        {
            get
            {
                return false;
            }
        }
        public override bool IsRoot
        {
            get
            {
                return true;
            }
        }

        public override bool DestroyOnHide
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Every lookup assumes the named child exists; if one returns null, the chained
        /// GetComponent call throws and the wiring after it never runs.
        /// </summary>
        protected override void Initialize(GameObject go)
        {
            Button btn;
            hidepanel = go.FindChildByName("hidepanel").GetComponent<Button>();
            hidepanel.onClick.AddListener(HideAllPanel);
            showpanel = go.FindChildByName("showpanel").GetComponent<Button>();
            showpanel.onClick.AddListener(ShowAllPanel);
            showLotteryPanelBT = go.FindChildByName("showLotteryPanel").GetComponent<Button>();
            showLotteryPanelBT.onClick.AddListener(ShowLotteryPanel);
            ShowAnnoumcementBT = go.FindChildByName("ShowAnnoumcementBT").GetComponent<Button>();
            ShowAnnoumcementBT.onClick.AddListener(ShowAnnoumcement);
            showMissionPanelButton = go.FindChildByName("showMissionPanelButton").GetComponent<Button>();
            showMissionPanelButton.onClick.AddListener(ShowMissionPanel);
            showFriendButton = go.FindChildByName("showFriendButton").GetComponent<Button>();
            showFriendButton.onClick.AddListener(showFriend);
            MessageScrollbar = go.FindChildByName("MessageScrollbar").GetComponent<Scrollbar>();
            // These three badge objects are searched under the mission button, not the panel root,
            // so they must stay its children.
            warringImage = showMissionPanelButton.gameObject.FindChildByName("warringImage");
            missionBackImg = showMissionPanelButton.gameObject.FindChildByName("missionBackImg");
            missionCountText = showMissionPanelButton.gameObject.FindChildByName("missionCountText").GetComponent<TextMeshProUGUI>();
            commonRoot = go.FindChildByName("commonRoot");
            btn = go.FindChildByName("showSceneList").GetComponent<Button>();
            btn.onClick.AddListener(GetSceneList);
            btn = go.FindChildByName("showPlacePanel").GetComponent<Button>();
            btn.onClick.AddListener(ShowPlacePanel);
            homeButton = go.FindChildByName("homeButton").GetComponent<Button>();
            homeButton.onClick.AddListener(GoHome);
            TPScameraControl = go.FindChildByName("TPScameraControl").GetComponent<Button>();
            TPScameraControl.onClick.AddListener(TPScameraChanged2);

            TPScameraControl2 = go.FindChildByName("TPScameraControl2").GetComponent<Button>();
            TPScameraControl2.onClick.AddListener(OnClickDreamCityCameraButton);
            CreateDebugText();


            FlyBt = go.FindChildByName("FlyBt").GetComponent<Button>();
            FlyBt.onClick.AddListener(FlyAway);
            // FlyBt is only ever switched on here, and only when a current scene, player and
            // avatar all exist, the scene's public rule allows flying and the avatar has an
            // EquipPart.翅膀 entry; otherwise it keeps the state the prefab gives it.
            if (SceneManager.CurrentScene != null && SceneManager.CurrentScene.CurrentPlayer != null && SceneManager.CurrentScene.CurrentPlayer.Avatar!=null && SceneManager.CurrentScene.Data.PublicRule.CanFly)
            {
                AvatarBase avatar = SceneManager.CurrentScene.CurrentPlayer.Avatar;
                if (avatar.EquipPartDatas.ContainsKey(EquipPart.翅膀))
                {
                    FlyBt.gameObject.SetActive(true);
                }

            }

            WalkBt = go.FindChildByName("WalkBt").GetComponent<Button>();
            // WalkBt shares FlyAway with FlyBt, so either button toggles the same DataManager.Fly
            // flag.
            WalkBt.onClick.AddListener(FlyAway);
            showBagPanelBT = go.FindChildByName("showBagPanel").GetComponent<Button>();
            showBagPanelBT.onClick.AddListener(showBagPanel);
            showShopPanelBT = go.FindChildByName("showShopPanel").GetComponent<Button>();
            showShopPanelBT.onClick.AddListener(ShowShopPanel);
            showStorePanelBT = go.FindChildByName("ShopPanel").GetComponent<Button>();
            showStorePanelBT.onClick.AddListener(ShowStorePanel);
            ShowMailButton = go.FindChildByName("ShowMailButton").GetComponent<Button>();
            ShowMailButton.onClick.AddListener(ShowMailPanel);
            mailBackImg = go.FindChildByName("mailBackImg");
            showTestButton = go.FindChildByName("showTestButton").GetComponent<Button>();
            // An AdminType below 5, such as 4, hides the test button, but its listener is still
            // attached; 5 or more leaves it as the prefab sets it.
            if (GameMain.Character.Data.AdminType < 5)
                showTestButton.gameObject.SetActive(false);
            showTestButton.onClick.AddListener(ShowTestPanel);
            showCombinePropPanelBT = go.FindChildByName("showCombinePropPanel").GetComponent<Button>();

            showCombinePropPanelBT.onClick.AddListener(ShowCombinePropPanel);
            chatRoot = go.FindChildByName("chatRoot");
            minichat = new MiniChat(chatRoot);
            // The badges are counted once before subscribing; afterwards each mail or mission
            // event triggers a full recount rather than an incremental update.
            CheckMailsCount();
            CheckMissinosCount();
            GameMain.Character.OnNewMail += MailsChange;
            GameMain.Character.OnReadMail += MailsChange;
            GameMain.Character.OnDeleteMail += MailsChange;
            GameMain.Character.OnNewMission += MissionChange;
            GameMain.Character.OnDeleteMission += MissionChange;
            GameMain.Character.OnUpdateMission += MissionChange;
            TPScameraControl3 = go.FindChildByName("TPScameraControl3").GetComponent<Button>();
            TPScameraControl3.onClick.AddListener(TPScameraChanged);
            changeBGmusicbutton = go.FindChildByName("changeBGmusicbutton").GetComponent<Button>();
            changeBGmusicbutton.onClick.AddListener(changeBGmusic);
        }
        private void showFriend()
        {
            PanelManager.FriendPanel.Show();
        }
        /// <summary>
        /// The mail passed in is ignored; every change leads to a recount of all mails.
        /// </summary>
        private void MailsChange(MailData obj)
        {
            CheckMailsCount();
        }

        public void changeBGmusic()
        {
            if (SceneManager.CurrentScene != null)
            {
                // Toggles by enabling or disabling the AudioSource component on the scene root;
                // with no current scene the click does nothing and BGmusic keeps its value.
                AudioSource audio = SceneManager.CurrentScene.Root.gameObject.GetComponent<AudioSource>();
                if (BGmusic)
                {
                    audio.enabled = true;
                    BGmusic = false;

                }
                else
                {
                    audio.enabled = false;
                    BGmusic = true;
                }
            }
        }


        private void MissionChange(MissionData obj)
        {
            CheckMissinosCount();
        }
        /// <summary>
        /// Counts missions whose CompleteValue has reached NeedValue, skipping any whose type has
        /// Cycle MissionCycle.开服; missions at 5/5, 3/5 and 7/5 give 2 unless one of the finished
        /// ones has that cycle. A type missing from DataManager is logged and not counted. The
        /// badge image shows only for a count above zero.
        /// </summary>
        public void CheckMissinosCount()
        {
            int missionCount = 0;
            Dictionary<long, MissionData> missions = GameMain.Character.Missions;
            foreach (KeyValuePair<long, MissionData> mission in missions)
            {
                if (mission.Value.CompleteValue >= mission.Value.NeedValue)
                {
                    MissionTypeData typedata = DataManager.FindMisssionType(mission.Value.Type);
                    if (typedata != null)
                    {
                        if (typedata.Cycle != MissionCycle.开服)
                            missionCount++;
                    }
                    else
                    {
                        Debug.LogError("找不到  miss 类型");
                    }
                }
            }
            missionCountText.text = missionCount + "";
            if (missionCount > 0)
                missionBackImg.SetActive(true);
            else
                missionBackImg.SetActive(false);
        }
        /// <summary>
        /// Counts mails with status NEW. At zero the badge is hidden and the button's text is left
        /// unchanged; otherwise the first TextMeshProUGUI under ShowMailButton gets the count.
        /// </summary>
        public void CheckMailsCount()
        {
            int MailCount = 0;
            Dictionary<long, MailData> Mails = GameMain.Character.Mails;
            foreach (KeyValuePair<long, MailData> mail in Mails)
            {
                if (mail.Value.Status == MailStatus.NEW)
                {
                    MailCount++;
                }
            }
            if (MailCount == 0)
            {
                mailBackImg.SetActive(false);
            }
            else
            {
                mailBackImg.SetActive(true);
                ShowMailButton.GetComponentInChildren<TextMeshProUGUI>().text = MailCount + "";
            }
        }

        /// <summary>
        /// Concatenates the Name of every avatar, bullet, equip, scene object, shop item and wall
        /// type, in that order and with no separator, and writes the result to characterInGame.txt
        /// under Application.dataPath; FileMode.Create replaces any existing file.
        /// </summary>
        public void showCharacter()
        {
            List<string> chrInSceneList = new List<string>();

            foreach (KeyValuePair<long, AvatarTypeData> chr in DataManager.AvatarTypes)
            {
                chrInSceneList.Add(chr.Value.Name);
            }
            foreach (KeyValuePair<long, BulletTypeData> chr in DataManager.BulletTypeDatas)
            {
                chrInSceneList.Add(chr.Value.Name);
            }
            foreach (KeyValuePair<long, EquipTypeData> chr in DataManager.EquipTypeDatas)
            {
                chrInSceneList.Add(chr.Value.Name);
            }
            foreach (KeyValuePair<long, SceneObjectTypeData> chr in DataManager.SceneObjectTypeDatas)
            {
                chrInSceneList.Add(chr.Value.Name);
            }
            foreach (KeyValuePair<long, ShopItemTypeData> chr in DataManager.ShopItemTypes)
            {
                chrInSceneList.Add(chr.Value.Name);
            }
            foreach (KeyValuePair<long, SceneComponentTypeData> chr in DataManager.WallTypeDatas)
            {
                chrInSceneList.Add(chr.Value.Name);
            }
            string output = "";
            foreach (String names in chrInSceneList)
            {
                output += names;
            }
            string path = Application.dataPath + "/characterInGame.txt";

            Debug.Log(path);
            FileStream fs = new FileStream(path, FileMode.Create);

            StreamWriter sw = new StreamWriter(fs);
            //开始写入
            sw.Write(output);
            //清空缓冲区
            sw.Flush();
            sw.Close();
        }


        /// <summary>
        /// Besides showing itself, this brings up the ContextPanel with its scene display and all
        /// sections, turns homeButton back on and reattaches minichat to chatRoot before refreshing
        /// its items.
        /// </summary>
        public override bool Show()
        {
            base.Show();
            PanelManager.ContextPanel.Show();
            PanelManager.ContextPanel.ShowSceneDisplay();
            PanelManager.ContextPanel.ShowAll();
            if (homeButton != null)
            {
                homeButton.enabled = true;
            }
            if (minichat != null)
            {
                minichat.ChangeRootTo(chatRoot);
                minichat.initItemShow();
            }
            return true;
        }

        /// <summary>
        /// Undoes only part of Show: the ContextPanel, its scene display and its player info
        /// display are hidden, while homeButton and minichat are left as they are.
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            PanelManager.ContextPanel.Hide();
            PanelManager.ContextPanel.HideSceneDisplay();
            PanelManager.ContextPanel.HideplayerInforDisplay();
        }
        private void ShowLotteryPanel()
        {
            PanelManager.LotteryPanel.Show();

        }
        private void ShowAnnoumcement()
        {
            if (PanelManager.AnnoumcementPanel != null)
            {
                PanelManager.AnnoumcementPanel.Show();
            }

        }
        /// <summary>
        /// ShowAllPanel reverses each step here, so after either one runs exactly one of hidepanel
        /// and showpanel is visible.
        /// </summary>
        private void HideAllPanel()
        {
            commonRoot.SetActive(false);
            hidepanel.gameObject.SetActive(false);
            showpanel.gameObject.SetActive(true);
            if (PanelManager.ContextPanel.root != null)
            {
                PanelManager.ContextPanel.root.SetActive(false);
            }
        }
        private void ShowAllPanel()
        {
            commonRoot.SetActive(true);
            hidepanel.gameObject.SetActive(true);
            showpanel.gameObject.SetActive(false);
            if (PanelManager.ContextPanel.root != null)
            {
                PanelManager.ContextPanel.root.SetActive(true);
            }
        }
        private void ShowMissionPanel()
        {
            PanelManager.MissionPanel.Show();
        }
        private void ShowMailPanel()
        {
            PanelManager.MailPanel.Show();
        }
        /// <summary>
        /// DataManager.Fly flips only when the avatar has an EquipPart.翅膀 entry; the buttons and
        /// the player are then always synced to the flag. For example, Fly false with the entry
        /// present becomes true, which shows WalkBt, hides FlyBt and calls SwichFly(true). Without
        /// the entry, everything is reset to whatever Fly already holds.
        /// </summary>
        public void FlyAway()
        {
            if (SceneManager.CurrentScene.CurrentPlayer.Avatar.EquipPartDatas.ContainsKey(EquipPart.翅膀))
            {
                DataManager.Fly = !DataManager.Fly;
            }
            if (DataManager.Fly)
            {
                FlyBt.gameObject.SetActive(false);
                WalkBt.gameObject.SetActive(true);
            }
            else
            {
                FlyBt.gameObject.SetActive(true);
                WalkBt.gameObject.SetActive(false);
            }
            SceneManager.CurrentScene.CurrentPlayer.SwichFly(DataManager.Fly);
        }
        /// <summary>
        /// With no current scene, or a player in RoleGroup.玩家, the shop opens directly. For
        /// RoleGroup.战斗角色 a message box appears instead, and its callback sends a ChangeRole
        /// request with the current role's Id and Value 0; the shop is not opened in that branch.
        /// Other groups do nothing.
        /// </summary>
        public void ShowShopPanel()
        {
            if(SceneManager.CurrentScene == null || SceneManager.CurrentScene.CurrentPlayer.TypeData.Group==RoleGroup.玩家)
            {
                PanelManager.ShopPanel.Show();
            }
            else if(SceneManager.CurrentScene.CurrentPlayer.TypeData.Group==RoleGroup.战斗角色)
            {
                PanelManager.MessageBox.Show("当前人物为战斗角色，需要换成普通角色！", delegate
                {
                    if (GameMain.Character.currentRoleData != null)
                    {
                        //发送切换请求
                        IDIntMessage request = new IDIntMessage();
                        request.Id = GameMain.Character.currentRoleData.Id;
                        request.Value = 0;
                        CommandHandle.Send(ServiceMethod.ChangeRole, request);
                    }
                }, null);
            }
        }
        public void ShowStorePanel()
        {
            PanelManager.FurnitureStorePanel.Show();
        }

        public void ShowCombinePropPanel()
        {
            PanelManager.SynthesisPanel.Show();
        }

        /// <summary>
        /// Detaches the camera from the player: it targets the scene root at the scene's center
        /// position with X limits of 10 to 80. The casts throw if the current scene is not a
        /// TPSScene or its camera is not a TPSCamera.
        /// </summary>
        public void TPScameraChanged()
        {
            TPSScene scenept = ((TPSScene)SceneManager.CurrentScene);
            TPSCamera camerapt = (TPSCamera)scenept.camera;
            SceneCameraBase.CurrentCameraStatus = SceneCameraBase.SceneCameraStatus.NoFollow;
            camerapt.SetTargetParent(scenept.Root, false);
            camerapt.SetTatgetLocalPostion(SceneManager.CurrentScene.GetCenterPosition());
            camerapt.SetMinLimitX(10);
            camerapt.SetMaxLimitX(80);
        }
        /// <summary>
        /// Follow mode parents the camera target to the player's transform and keeps the same 10 to
        /// 80 limits as TPScameraChanged, but it sets no local position.
        /// </summary>
        public void TPScameraChanged2()
        {
            TPSScene scenept = ((TPSScene)SceneManager.CurrentScene);
            TPSCamera camerapt = (TPSCamera)scenept.camera;
            SceneCameraBase.CurrentCameraStatus = SceneCameraBase.SceneCameraStatus.Follow;
            camerapt.SetTargetParent(scenept.CurrentPlayer.Transform, false);
            camerapt.SetMinLimitX(10);
            camerapt.SetMaxLimitX(80);
        }
        /// <summary>
        /// Same setup as TPScameraChanged, but with status DreamCity and the wider limits of 30 to
        /// 88.
        /// </summary>
        private void OnClickDreamCityCameraButton()
        {
            TPSScene scenept = ((TPSScene)SceneManager.CurrentScene);
            TPSCamera camerapt = (TPSCamera)scenept.camera;
            SceneCameraBase.CurrentCameraStatus = SceneCameraBase.SceneCameraStatus.DreamCity;
            camerapt.SetTargetParent(scenept.Root, false);
            camerapt.SetTatgetLocalPostion(SceneManager.CurrentScene.GetCenterPosition());
            camerapt.SetMinLimitX(30);
            camerapt.SetMaxLimitX(88);
        }
        /// <summary>
        /// Creates the debug Text at runtime with an Arial OS font. It is parented with
        /// worldPositionStays false so it follows this panel's layout, and is sized 400 wide and 25
        /// high against the top edge; best fit shrinks long messages to fit.
        /// </summary>
        private void CreateDebugText()
        {
            //检测文本
            GameObject txtGO = new GameObject("debugTextObject");
            debugText = txtGO.AddComponent<Text>();
            debugText.font = Font.CreateDynamicFontFromOSFont("Arial", 40);
            debugText.fontSize = 40;
            debugText.resizeTextForBestFit = true;
            debugText.color = Color.red;
            txtGO.transform.SetParent(this.transform, false);
            debugText.alignment = TextAnchor.MiddleCenter;
            debugText.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 400);
            debugText.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 25);
        }
        /// <summary>
        /// Requires Initialize to have run first, because that is where debugText is created.
        /// </summary>
        public void ShowDebug(string msg)
        {
            debugText.text = msg;
        }
        private void showBagPanel()
        {
            PanelManager.BagPanel.Show();
        }

        /// <summary>
        /// On the Windows editor or player the PC placement panel opens, unless
        /// PanelManager.PlacePanelDebugFlag is set. On every other platform, or when the flag is
        /// set, PlacePanel opens and the place status is set to Placeing.
        /// </summary>
        private void ShowPlacePanel()
        {
            if (((Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) && !PanelManager.PlacePanelDebugFlag))
            {
                PanelManager.PlacePanelPc.Show();
            }
            else
            {
                PanelManager.PlacePanel.Show();
                PanelManager.CurrentPlaceSceneObjectStatus = PanelManager.PlaceSceneObjectStatus.Placeing;
            }
        }
        private void ShowTestPanel()
        {
            PanelManager.TestPanel.Show();
        }
        private void GoHome()
        {
            EnterSceneRequestData request = new EnterSceneRequestData();
            request.Id = GameMain.Character.DefaultSceneID;
            SceneManager.RequestEnterScene(request);
            // The home button stays disabled after one request so the scene change is not
            // requested twice; Show enables it again.
            homeButton.enabled = false;
        }
        private void GetSceneList()
        {
            PanelManager.SceneListPanel.Show();
        }
        private void ShowMessage()
        {
            GameApplication.Instance.ShowMessageBox("功能暂未开放!", null, null);
        }
        /// <summary>
        /// Sends a plain text command through SendUnMarshal on the main socket client instead of
        /// building a message object; each call asks for 10000.
        /// </summary>
        public void TryAddCoin()
        {
            GameApplication.Instance.MainSocketClient.SendUnMarshal("Add Coin 10000");
        }
        public void TryAddDollar()
        {
            GameApplication.Instance.MainSocketClient.SendUnMarshal("Add Dollar 10000");
        }
        /// <summary>
        /// Left empty, so a close click has no effect on this root panel.
        /// </summary>
        public override void OnCloseButtonClick()
        {

        }
    }
}
