/*
 * Builds an overlay panel on top of the game scene and keeps the same instance across hides.
 * Initialize finds named child objects in the loaded prefab, hands each subtree to a nested
 * display helper, and then attaches tap, drag and long-press handlers. OnTap routes each tap by
 * the layer of the hit object to the scene-object, actor, player-action, player-information and
 * scene-info helpers. Those helpers show and hide one another through PanelManager.ContextPanel,
 * so they rely on that static reference being this panel. The panel also has a single timed
 * progress bar, a queue of scrolling announcements, and a header of money, HP, level and
 * experience readouts that character and scene events keep up to date. Most actions send requests
 * through CommandHandle.Send instead of changing local state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Proto.GameModel;
using UnityEngine;
using UnityEngine.UI;
using GameModel.Data;
using GameModel.Control;
using TMPro;
using UnityEngine.EventSystems;

namespace GameModel.UI {
    /// <summary>
    /// Gets its load, show and hide lifecycle from PanelBase. The overrides below name the bundle
    /// and asset of the prefab. They also report that the panel does not mask the scene, does not
    /// take focus and is not destroyed when hidden.
    /// </summary>
    public class ContextPanel : PanelBase {
        // --------------------------- ActionProgress

        private Slider actionProgress;

        /// <summary>
        /// The instantiated panel prefab, which Initialize receives and stores.
        /// </summary>
        public GameObject root;

        /// <summary>
        /// Found in Initialize together with the RawImage below it.
        /// </summary>
        public GameObject detailCameraRoot;
        public RawImage detailCameraTexture;
       //CloseAll
        public GameObject CloseAll;

        /// <summary>
        /// Callback that runs when the progress bar finishes normally. InterruptActionProgress
        /// hides the bar without running it.
        /// </summary>
        private Action actionProgressEndAction;
        /// <summary>
        /// Timer of the bar that is currently running. A non-null value means a bar is active. The
        /// reference also serves as an identity token: callbacks from an earlier timer compare
        /// against it and do nothing once a newer bar replaces it.
        /// </summary>
        private TimerBehaviour actionProgressTimerBehaviour;

        //headroot
        public HeadRootDisplay headrootDisplay;

        //promprootbox
        public PromptBoxRootDisplay promptboxrootDisplay;

        //Actor Actor点击接口
        private ActorDisplay actorDisplay;

        /// <summary>
        /// Each helper below wraps one subtree of the prefab. Initialize creates all of them before
        /// RegisterGestureEvent, so OnTap can use every one.
        /// </summary>
        private PlayerActionDisplay playeractionDisplay;

        private PlayerInformationDisplay playerInformationDisplay;

        private SceneObjectDisplay objectDisplay;

        private SceneDisplay sceneDisplay;

        /// <summary>
        /// Set to true when the information card sends an attention request. Nothing in this class
        /// sets it back to false.
        /// </summary>
        public bool IsAttentionFromPlayerInfor = false;
        //------------------------- declare end

        public override string BundleName {
            // Bundle and asset name that the base class uses to load the prefab.
            get { return "ui/contextpanel"; }
        }

        public override string AssetName {
            get { return "ContextPanel"; }
        }

        /// <summary>
        /// Returning false here and in DestroyOnHide keeps the scene unmasked. It also keeps this
        /// instance alive across hides, together with the event subscriptions its helpers made.
        /// </summary>
        public override bool MaskScene {
            get { return false; }
        }

        public override bool DestroyOnHide {
            get { return false; }
        }

        /// <summary>
        /// The base class calls this with the instantiated prefab. The lookup order matters here,
        /// because several helper constructors already read SceneManager.CurrentScene and subscribe
        /// to data events.
        /// </summary>
        protected override void Initialize(GameObject go) {
             root = go;

            Debug.Log("ContextPanel Initialize");
            actionProgress = go.FindChildByName("actionProgress", true).GetComponent<Slider>();

            CloseAll = go.FindChildByName("CloseAll", true);

             // The scene info subtree is found under CloseAll, not under the panel root. Hiding
             // CloseAll therefore hides it as well. sceneDisplay is created before objectDisplay
             // because the SceneObjectDisplay constructor hides its info card, and that calls
             // ShowSceneDisplay back through PanelManager.ContextPanel.
             sceneDisplay = new SceneDisplay(CloseAll.FindChildByName("roomInfo", true));

            //contextpanel接管对象选中退出
           objectDisplay = new SceneObjectDisplay(go.FindChildByName("sceneobjectRoot", true));

            // The player information card is created before the gesture handlers are attached, so
            // OnTap can show and hide it.
            playerInformationDisplay =new PlayerInformationDisplay(go.FindChildByName("playerInformationRoot", true));

            // ActorDisplay has no UI of its own. It only remembers the last tapped actor and when
            // it was tapped, for double-click detection.
            actorDisplay = new ActorDisplay();
            ////////////玩家动作
            playeractionDisplay = new PlayerActionDisplay(go.FindChildByName("playeractionRoot", true));

            //角色信息
            headrootDisplay = new HeadRootDisplay(go.FindChildByName("headRoot", true));

            //公告栏
            promptboxrootDisplay = new PromptBoxRootDisplay(go.FindChildByName("promptboxRoot", true));

            //gesture listen events
            RegisterGestureEvent();

            //detailCameraRoot detailCameraTexture
            detailCameraRoot = go.FindChildByName("detailCameraRoot",true);

            // The RawImage is searched under detailCameraRoot, which was found just before, and
            // not under the whole panel.
            detailCameraTexture = detailCameraRoot.FindChildByName("detailCameraTexture",true).GetComponent<RawImage>();
        }

        // 传送至场景中心
        public void SetToEnterPoint() {
            // Builds an editor scene-structure request for the current scene with a fixed entrance
            // position of X 47, Y 0, Z 45. The method only sends the request and moves nothing
            // locally.
            var request = new EditorSceneStructureRequest();
            request.Id = SceneManager.CurrentScene.Data.Id;
            request.EntranceSettings = new IntTransformData();
            var pos = new IntVector3Data();
            pos.X = 47;
            pos.Y = 0;
            pos.Z = 45;
            request.EntranceSettings.Position = pos;

            CommandHandle.Send(ServiceMethod.EditorSceneStructure, request);
        }

        /// <summary>
        /// closeAll and ShowAll switch the CloseAll container on and off. The null checks make both
        /// calls do nothing before Initialize has run.
        /// </summary>
        public void closeAll() {
            if (CloseAll != null) {
                CloseAll.SetActive(false);
            }
        }

        public void ShowAll() {
            if (CloseAll != null) {
                CloseAll.SetActive(true);
            }
        }
        // -----------------角色行为进度条
        public void ShowActionProgress(float seconds, Action endAction) {
            // Only one bar runs at a time. A call made while a timer is active is ignored
            // completely, endAction included, until HideActionProgress or InterruptActionProgress
            // clears the timer.
            if (actionProgressTimerBehaviour != null)
                return;

            actionProgress.gameObject.SetActive(true);
            actionProgress.value = 0;
            actionProgress.maxValue = seconds;
            actionProgressEndAction = endAction;

            // timer is declared before it is assigned so that both lambdas capture the variable.
            // Each lambda compares it with actionProgressTimerBehaviour. After an interrupt
            // followed by a new ShowActionProgress, ticks and completion from the old timer no
            // longer match and have no effect.
            TimerBehaviour timer = null;
            timer = TimerBehaviour.AddBehaviour
                (
                (float left) => {
                    // The timer passes the remaining time, so elapsed time is seconds minus left.
                    // For example, seconds 3 and left 1.2 set the slider to 1.8.
                    if (actionProgressTimerBehaviour == timer)
                        SetActionProgress(seconds - left);
                },
                0,
                seconds,
                () => {
                    // Completion goes through HideActionProgress, which runs endAction and frees
                    // the bar for the next ShowActionProgress.
                    if (actionProgressTimerBehaviour == timer)
                        HideActionProgress();
                });
            actionProgressTimerBehaviour = timer;
        }

        /// <summary>
        /// Public, so callers can also set the slider directly. The Slider clamps the value to its
        /// range of 0 to maxValue.
        /// </summary>
        public void SetActionProgress(float value) {
            actionProgress.value = value;
        }

        /// <summary>
        /// Normal completion path. It runs the stored endAction first, then hides the bar and
        /// clears the timer so that a new bar can start. The endAction field keeps its reference
        /// until the next ShowActionProgress replaces it.
        /// </summary>
        private void HideActionProgress() {
            if (actionProgressEndAction != null)
                actionProgressEndAction();
            actionProgress.gameObject.SetActive(false);
            actionProgressTimerBehaviour = null;
        }

        /// <summary>
        /// Cancels a running bar without running endAction. The timer object is not stopped here,
        /// but its callbacks stop acting because it no longer matches actionProgressTimerBehaviour.
        /// </summary>
        public void InterruptActionProgress() {
            actionProgress.gameObject.SetActive(false);
            actionProgressTimerBehaviour = null;
        }

        /// <summary>
        /// Reports to the panel manager that this panel does not take focus.
        /// </summary>
        public override bool Focusable {
            get { return false; }
        }

        // 监听手势事件
        public void RegisterGestureEvent() {
            // The handlers are attached to recognizer components on the application's gestures
            // object. Initialize calls this once. A second call would add every handler again, so
            // each would then run twice per gesture.
            var drag = GameApplication.Instance.gestures.GetComponent<DragRecognizer>();
            drag.OnGesture += OnTouchDrag;
            var tap = GameApplication.Instance.gestures.GetComponent<TapRecognizer>();
            tap.OnGesture += OnTap;
            var longPress = GameApplication.Instance.gestures.GetComponent<LongPressRecognizer>();
            // The 0.4 second duration is set on the shared LongPressRecognizer component, so it
            // applies to every listener of that recognizer.
            longPress.Duration = 0.4f;
            longPress.OnGesture += OnLongPress;
        }

        // 场景长按事件
        private void OnLongPress(LongPressGesture tg) {
        }
        
        // 拖拽角色操作事件
        private void OnTouchDrag(DragGesture gesture) {
        }

        // 物体点击动画
        private void OnTap(TapGesture tg) {
            // The first branch handles a tap on a hit object while the pointer is not over UI.
            // Everything else goes to the else branch, which only clears selections for empty taps
            // off the UI, so taps on UI leave all state unchanged.
            if (tg.Selection != null && !PanelManager.IsPointerOverUI()) {
                // While the place panel is shown, the scene-object selection is left as it is. The
                // actor and terrain checks below still run.
                if (!PanelManager.isPlacePanelShow) {
                    // A tap on the scene-object layer selects and highlights that object and
                    // stores the tap position for its function buttons. A tap on any other layer
                    // deselects the current object.
                    if (tg.Selection.layer == SceneManager.SceneObjectLayer) {
                        //show button here
                        objectDisplay.SelectedSceneObjectByTapOnMainPanel(tg.Selection, tg.Position);
                    }
                    else {
                        objectDisplay.UnselectSceneObject();
                    }
                }
                // Player-layer hits carry a DataWrap whose Data is cast to ActorBase. Every tapped
                // actor, the local player included, goes through SelectActor. Only actors whose ID
                // differs from the current player's open the information card.
                if (tg.Selection.layer == SceneManager.PlayerLayer) {
                    var dw = tg.Selection.GetComponent<DataWrap>();
                    var ab = (ActorBase)dw.Data;
                    actorDisplay.SelectActor(ab);

                    if (ab.ID != SceneManager.CurrentScene.CurrentPlayer.ID) {
                        // show 你点击的是其他角色信息
                        playerInformationDisplay.ShowPlayerInformation(ab);
                    }
                }
                else {
                    // Any hit that is not on the player layer hides the player action buttons and
                    // their root.
                    playeractionDisplay.UnselectSceneObject();
                }
                
                // A terrain tap closes the information card and shows the scene info again.
                // ShowSceneDisplay still keeps the scene info hidden in MonsterForest scenes.
                if (tg.Selection.layer == SceneManager.TerrainLayer) {
                        playerInformationDisplay.HidePlayerInformation();
                        ShowSceneDisplay();
                    }
            }
            else {
                // An empty tap off the UI drops the scene-object selection and the player action
                // UI. The information card stays as it is.
                if (!PanelManager.IsPointerOverUI()) {
                    objectDisplay.UnselectSceneObject();
                    playeractionDisplay.UnselectSceneObject();
                }
            }
        }

        /// <summary>
        /// Empty override, so the panel does nothing when its close button is clicked.
        /// </summary>
        public override void OnCloseButtonClick() {}

        /// <summary>
        /// 当建筑按钮和建筑详情（建筑预览）弹出时候调用。隐藏建筑按钮和建筑详情。
        /// </summary>
        public void HideSceneObjectInfoPanel() {
            // Hides only the object detail card, which also brings the scene info back. The
            // selection and its highlight shader stay as they are.
            objectDisplay.HideSceneObjectInfoPanel();
        }
        /// <summary>
        /// Also puts the selected object back on its normal shader but keeps it in
        /// selectedSceneObject. A later UnselectSceneObject still finds it and runs its own
        /// cleanup.
        /// </summary>
        public void HideSceneObjectButtonAndInfoPanel() {
            objectDisplay.HideSceneObjectInfoPanel();
            if (objectDisplay.selectedSceneObject != null)
                SceneObjectShaderTool.Instance.ChangeShaderNormal(objectDisplay.selectedSceneObject);
        }


        /// <summary>
        /// 显示头部区域按钮资金与角色头像
        /// </summary>
        public void ShowHeadRootDisplay() {
            // The null checks let both header calls run before Initialize without effect.
            if (headrootDisplay != null)
                headrootDisplay.Show();
        }
        /// <summary>
        /// 隐藏头部区域按钮资金与角色头像
        /// </summary>
        public void HideHeadRootDisplay() {
            if (headrootDisplay!=null) {
                headrootDisplay.Hide();
            }
        }

        /// <summary>
        /// 隐藏人物信息展示
        /// </summary>
        public void HideplayerInforDisplay() {
            // Needs Initialize to have run, because playerInformationDisplay has no null check
            // here.
            playerInformationDisplay.HidePlayerInformation();
        }

        /// <summary>
        /// 显示场景信息
        /// </summary>
        public void ShowSceneDisplay() {
            // Shows the scene info only when a scene is loaded and its dimension type is not
            // MonsterForest. In MonsterForest this call does nothing, so helpers can call it
            // without checking the scene type themselves.
            if (sceneDisplay != null && SceneManager.CurrentScene != null &&
                SceneManager.CurrentScene.TypeData.DimensionType != DimensionType.MonsterForest) {
                sceneDisplay.Show();
            }
        }

        /// <summary>
        /// 隐藏场景信息
        /// </summary>
        public void HideSceneDisplay() {
            // Null check so that hiding before Initialize does nothing.
            if (sceneDisplay != null) {
                sceneDisplay.Hide();
            }
        }

        /// <summary>
        /// Header strip with money texts, role and dress buttons, HP and experience fill images and
        /// level text. Money comes from character events. HP, level and experience are set on scene
        /// entry and then follow their own change events.
        /// </summary>
        public class HeadRootDisplay {
            private GameObject root;
            private TextMeshProUGUI Dollor;
            private TextMeshProUGUI Coin;
            private TextMeshProUGUI Diamond;
            private Button RoleButton;
            private Button DressButton;
            private GameObject level;
            private GameObject mainlevelback;
            private GameObject fightlevelback;
            /// <summary>
            /// Fill image whose fillAmount holds the HP ratio, from 0 to 1.
            /// </summary>
            public Image Hp;
            private Image Exp;
            private TextMeshProUGUI MyLevel;

            /// <summary>
            /// Subscribes the money handlers and OnEnterScene before the first fill. If a scene is
            /// already loaded, it fills from it at once, so the header is correct whether it is
            /// created before or after entering a scene.
            /// </summary>
            public HeadRootDisplay(GameObject go) {
                root = go;
                Dollor = root.FindChildByName("Dollor", true).GetComponent<TextMeshProUGUI>();
                Coin = root.FindChildByName("Coin", true).GetComponent<TextMeshProUGUI>();
                Diamond = root.FindChildByName("Diamond", true).GetComponent<TextMeshProUGUI>();
                RoleButton = root.FindChildByName("RoleButton", true).GetComponent<Button>();
                RoleButton.onClick.AddListener(ShowRolePanel);
                DressButton = root.FindChildByName("DressButton", true).GetComponent<Button>();
                DressButton.onClick.AddListener(ShowDressPanel);
                GameMain.Character.OnDollarChanged += ChangeDollor;
                GameMain.Character.OnCoinChanged += ChangeCoin;
                GameMain.Character.OnDiamondChanged += ChangeDiamond;
                level = root.FindChildByName("level", true);
                mainlevelback = level.FindChildByName("mainlevelback", true);
                fightlevelback = level.FindChildByName("fightlevelback", true);
                MyLevel = level.FindChildByName("MyLevel", true).GetComponent<TextMeshProUGUI>();
                Hp = root.FindChildByName("Hp", true).GetComponent<Image>();
                Exp = root.FindChildByName("Exp", true).GetComponent<Image>();
                // Fills the three money texts from the current character data. Later values arrive
                // through the handlers subscribed above.
                InitializeMoney();
                GameModel.Data.DataManager.OnEnterScene += InitializeBySceneData;
                
                if (SceneManager.CurrentScene != null) {
                    InitializeBySceneData(SceneManager.CurrentScene.Data);
					
                }
            }

            /// <summary>
            /// The level is shown as a bare number, so level 12 becomes the text 12.
            /// </summary>
            private void onLvchange(long lv) {
                Debug.Log("   onLvchange  ");
                MyLevel.text = "" + lv;
            }

            /// <summary>
            /// Reads the current scene's player instead of the data argument. When there is no
            /// player, the header stays as it was and no handlers are attached.
            /// </summary>
            private void InitializeBySceneData(SceneData data) {
                var player = SceneManager.CurrentScene.CurrentPlayer;
                if (player != null) {
                    Show();
                    // HP is cast to float before the division, so the ratio keeps its fraction.
                    // For example, HP 30 with MaxHP 120 gives a fillAmount of 0.25.
                    Hp.fillAmount = (float)
                        (player.Data.HP) /
                        (player.Data.MaxHP);
                    MyLevel.text = "" + GameMain.Character.Data.Lv;
                    // Experience is updated only when MaxExp is positive, which avoids dividing by
                    // zero. Otherwise the previous fill stays.
                    if (GameMain.Character.Data.MaxExp > 0)
                        Exp.fillAmount = (float)
                            (GameMain.Character.Data.Exp) / (GameMain.Character.Data.MaxExp);

                    //设置角色头像血条变化事件
                    GameMain.Character.OnChatacterExpChange += OnExpchanged;
                    // The HP handler is attached to this scene's player object, so each entered
                    // scene that has a player attaches to its own player.
                    player.OnHPChanged += OnHPchanged;
                    GameMain.Character.OnLvChanged += onLvchange;
                }
            }

            /// <summary>
            /// Reads the HP from the current scene's player cast to LocalActor and ignores the
            /// argument. A MaxHP of 0 or less empties the bar instead of dividing by it.
            /// </summary>
            private void OnHPchanged(int a) {
                var ls = SceneManager.CurrentScene.CurrentPlayer as LocalActor;
                if (ls.Data.MaxHP > 0) {
                    Hp.fillAmount = (float)
                        (ls.Data.HP) /
                        (ls.Data.MaxHP);
                }
                else {
                    Hp.fillAmount = 0;
                }
            }

            /// <summary>
            /// A message Value of 1 takes the ratio from the current role's data, and any other
            /// value takes it from the character data. For example, Exp 50 with MaxExp 200 fills
            /// 0.25.
            /// </summary>
            private void OnExpchanged(ChangeRoleMessage CRM) {
                var req = 0f;
                if (CRM.Value == 1) {
                    var role = GameMain.Character.currentRoleData;
                    req = (float)role.Exp / (float)role.MaxExp;
                }
                else {
                    var character = GameMain.Character.Data;
                    req = (float)character.Exp / (float)character.MaxExp;
                }
                Exp.fillAmount = req;
            }

            /// <summary>
            /// Overload that receives the ratio already computed and applies it as is.
            /// </summary>
            private void OnExpchanged(float exp, bool isRoleExpChanged) {
                Exp.fillAmount = exp;
            }

            /// <summary>
            /// Opens the role-change panel through PanelManager.
            /// </summary>
            private void ShowRolePanel() {
                PanelManager.ChangeRolePanel.Show();
            }

            /// <summary>
            /// Group 玩家 opens the avatar panel. Group 战斗角色 shows a message box whose confirm
            /// callback requests ChangeRole with the current role data's Id and Value 0, but only
            /// when currentRoleData exists. Any other group does nothing.
            /// </summary>
            private void ShowDressPanel() {
                if (SceneManager.CurrentScene != null) {
                    if (SceneManager.CurrentScene.CurrentPlayer.TypeData.Group == RoleGroup.玩家)
                        PanelManager.ChangeAvatarPanel.Show();
                    else if (SceneManager.CurrentScene.CurrentPlayer.TypeData.Group == RoleGroup.战斗角色)
                        PanelManager.MessageBox.Show("当前人物为战斗角色，需要换成普通角色！", () => {
                            if (GameMain.Character.currentRoleData != null) {
                                var idRequest = new IDIntMessage();
                                idRequest.Id = GameMain.Character.currentRoleData.Id;
                                idRequest.Value = 0;
                                CommandHandle.Send(ServiceMethod.ChangeRole, idRequest);
                            }
                        }, null);
                }
            }


            //进入游戏时候游戏资源初始化
            private void InitializeMoney() {
                // Fills the money texts once from the character data. The change handlers keep
                // them current afterwards.
                Coin.text = GameMain.Character.Data.Coin.ToString();
                Dollor.text = GameMain.Character.Data.Dollar.ToString();
                Diamond.text = GameMain.Character.Data.Diamond.ToString();
            }

            private void ChangeDollor(int money) {
                Dollor.text = money.ToString();
            }

            /// <summary>
            /// Shows only the new coin total. The changeCoin argument is not displayed.
            /// </summary>
            private void ChangeCoin(long money, int changeCoin) {
                Coin.text = money.ToString();
            }

            private void ChangeDiamond(int money) {
                Diamond.text = money.ToString();
            }

            /// <summary>
            /// Picks the level background for the dimension: MonsterForest shows the fight
            /// background and MainWorld the main one. Any other type keeps whichever background was
            /// active last. A current scene must exist.
            /// </summary>
            public void Show() {
                if (SceneManager.CurrentScene.TypeData.DimensionType ==
                    DimensionType.MonsterForest) {
                    mainlevelback.SetActive(false);
                    fightlevelback.SetActive(true);
                }
                else if (SceneManager.CurrentScene.TypeData.DimensionType ==
                         DimensionType.MainWorld) {
                    mainlevelback.SetActive(true);
                    fightlevelback.SetActive(false);
                }
                root.SetActive(true);
            }

            /// <summary>
            /// Hides the whole header root without changing any of its texts.
            /// </summary>
            public void Hide() {
                root.SetActive(false);
            }
        }

        /// <summary>
        /// 公告栏
        /// </summary>
        public class PromptBoxRootDisplay {
            /// <summary>
            /// Text element that scrolls sideways, moved one pass at a time by MoveTextHorse.
            /// </summary>
            private TextMeshProUGUI promptbox;
            private GameObject root;
            /// <summary>
            /// Other code fills this queue. Each message stays at the head until it has scrolled
            /// its Times passes, and is then dequeued.
            /// </summary>
            public Queue<RollMessageData> RollMessageList;
            /// <summary>
            /// Scroll speed in local units per second. A text 280 wide in a box 400 wide makes each
            /// pass last (280 + 400) / 68, which is 10 seconds.
            /// </summary>
            private float speed = 68f;
            private float X_offset;
            private float time;
            /// <summary>
            /// Counts passes of the current message. text sets it to 0 and each MoveTextHorse run
            /// adds one before it checks the limit.
            /// </summary>
            private int index = 0;
            /// <summary>
            /// Holds the timer of the latest pass. It is replaced on every pass.
            /// </summary>
            private TimerBehaviour signTimer;

            /// <summary>
            /// Starts hidden. The root is shown only once text finds a message in the queue.
            /// </summary>
            public PromptBoxRootDisplay(GameObject go) {
                root = go;
                promptbox = go.FindChildByName("promptbox", true).GetComponent<TextMeshProUGUI>();
                RollMessageList = new Queue<RollMessageData>();
                go.SetActive(false);
            }

            /// <summary>
            /// Message at the head of the queue. Each timer completion reads it again to get Times
            /// for the next pass.
            /// </summary>
            private RollMessageData currentRollMessage;

            /// <summary>
            /// Starts scrolling the message at the head of the queue. Peek leaves it queued until
            /// it has scrolled currentRollMessage.Times times. The pass counter is reset for each new message.
            /// </summary>
            public void text() {
                // Does nothing when the queue is empty, so callers must call text after
                // enqueueing. Every call starts a new MoveTextHorse coroutine that shares the same
                // text element and pass counter.
                if (RollMessageList.Count > 0) {
                    index = 0;
                    root.SetActive(true);
                    currentRollMessage = RollMessageList.Peek();
                    promptbox.text = currentRollMessage.Message;
                    GameApplication.Instance.StartCoroutine(MoveTextHorse(promptbox, currentRollMessage.Times));
                }
            }

            /// <summary>
            /// Runs one scroll pass. It waits until the end of the frame, counts the pass and, once
            /// the count goes past Num, moves on. For example, with Times 2, runs one and two
            /// scroll, and the third run dequeues the message.
            /// </summary>
            private IEnumerator MoveTextHorse(TextMeshProUGUI TopPlateText, int Num) {
                yield return new WaitForEndOfFrame();
                index++;
                if (index > Num) {
                    // Dequeues the finished message. It then hides the box if the queue is now
                    // empty, or calls text for the next message, which sets the counter back to 0.
                    if (RollMessageList.Count != 0)
                        RollMessageList.Dequeue();
                    if (RollMessageList.Count == 0) {
                        root.gameObject.SetActive(false);
                        yield break;
                    }
                    else {
                        text();
                        yield break;
                    }
                }

                // Each pass starts with the text at local x equal to the box width. temp keeps
                // that start position for the reset at the end of the pass.
                var newpos = new Vector3(0, 0, 0);
                X_offset = TopPlateText.rectTransform.rect.width;
                newpos.x = X_offset;
                var temp = newpos;
                TopPlateText.GetComponent<Transform>().localPosition = newpos;

                // The pass duration is the text's preferred width plus the box width, divided by
                // speed. This is how long the text takes to travel that whole distance at the
                // fixed speed.
                time = (TopPlateText.preferredWidth + TopPlateText.rectTransform.rect.width) / speed;

                var count = 0;
                signTimer =
                    TimerBehaviour.AddBehaviour(
                        (float f) => {
                            // If the text component has been destroyed, ticks stop moving it.
                            if (TopPlateText == null) {
                                return;
                            }
                            // Moves by speed times the frame's delta time on each tick and does
                            // not use the remaining time that the timer passes in.
                            newpos.x -= speed * Time.deltaTime;
                            TopPlateText.GetComponent<Transform>().localPosition = newpos;
                            count += 1;
                        },
                        0,
                        time, () => {
                            // On completion, puts the text back at its start position and starts
                            // the next pass as a new coroutine. It reads currentRollMessage.Times,
                            // which equals Num as long as the message has not changed.
                            TopPlateText.GetComponent<Transform>().localPosition = temp;
                            GameApplication.Instance.StartCoroutine(MoveTextHorse(TopPlateText, currentRollMessage.Times));
                        });
            }
        }

        /// <summary>
        /// Actor点击接口显示
        /// </summary>
        private class ActorDisplay {
            /// <summary>
            /// Last tapped actor, which SelectActor replaces on every tap.
            /// </summary>
            public ActorBase selectedActor;

            /// <summary>
            /// Game time of the previous tap, updated on every tap whether or not it counted as a
            /// double click.
            /// </summary>
            private float lastClickTime = 0f;
            // 防止双击模拟了二次点击函数调用问题修改
            public void SelectActor(ActorBase ab) {
                // A double click is two taps on the same actor ID less than 0.5 seconds apart. For
                // example, taps at 10.0 and 10.3 on one actor call OnClick twice and OnDoubleClick
                // once. A third tap at 10.6 counts as a double click again, because lastClickTime
                // moved to 10.3.
                bool isDoubleClick =
                    Time.time - lastClickTime < 0.5f &&
                    selectedActor != null &&
                    selectedActor.ID == ab.ID;
                lastClickTime = Time.time;

                selectedActor = ab;
                selectedActor.OnClick();
                if (isDoubleClick) {
                    selectedActor.OnDoubleClick();
                }
            }

            public void UnSelectActor() {
            }
        }

        /// <summary>
        /// 玩家动作
        /// </summary>
        private class PlayerActionDisplay {
            /// <summary>
            /// Root of the action UI. UnselectSceneObject hides it, and ShowPlayerActionRoot shows
            /// it.
            /// </summary>
            private GameObject root;
            /// <summary>
            /// Stored when the buttons are shown at a position.
            /// </summary>
            private Vector3 currentClickPos;

            public RectTransform playeractionButtons;
            public Button Bow;
            public Button Kiss;
            public Button Wave;

            /// <summary>
            /// Finds the three buttons under playeractionButtons, wires each to its action, and
            /// hides the group straight away.
            /// </summary>
            public PlayerActionDisplay(GameObject go) {
                root = go;
                playeractionButtons = go.FindChildByName("playeractionButtons", true).GetComponent<RectTransform>();

                Bow = playeractionButtons.gameObject.FindChildByName("Bow", true).GetComponent<Button>();
                Bow.onClick.AddListener(PlayerDoBow);

                Kiss = playeractionButtons.gameObject.FindChildByName("Kiss", true).GetComponent<Button>();
                Kiss.onClick.AddListener(PlayerDoKiss);

                Wave = playeractionButtons.gameObject.FindChildByName("Wave", true).GetComponent<Button>();
                Wave.onClick.AddListener(PlayerDoWave);

                HidePlayerActionButtons();
            }

            // 玩家动作
            public void PlayerDoBow() {
                // Works like DoAction with Bow. The completion callback resets the actor only if
                // it is still playing this motion, so a newer action started in the meantime is
                // not reset.
                var actor = SceneManager.CurrentScene.CurrentPlayer;
                var an = "Bow";
                actor.LocalAction.DoAction(
                    an,
                    () => {
                        if (actor.ActionStatus == ActionStatus.DoMotion &&
                            actor.ActionStatusData.AnimationName == an) {
                            actor.ResetAction();
                        }
                    });
                HidePlayerActionButtons();
            }

            public void PlayerDoKiss() {
                // DoAction already hides the buttons. The second hide sets the same inactive state
                // again.
                DoAction("Kiss");
                HidePlayerActionButtons();
            }

            public void PlayerDoWave() {
                DoAction("Wave");
                HidePlayerActionButtons();
            }

            /// <summary>
            /// Plays the named animation on the current player. On completion it calls ResetAction,
            /// but only if the actor is still in DoMotion with this same animation name.
            /// </summary>
            public void DoAction(string AniName) {
                var actor = SceneManager.CurrentScene.CurrentPlayer;
                actor.LocalAction.DoAction(
                    AniName,
                    () => {
                        if (actor.ActionStatus == ActionStatus.DoMotion &&
                            actor.ActionStatusData.AnimationName == AniName) {
                            actor.ResetAction();
                        }
                    });
                HidePlayerActionButtons();
            }

            /// <summary>
            /// 人和场景中物件交互的入口函数
            /// </summary>
            public void ShowPlayerActionRoot() {
                // Shows the action root. The buttons inside it are shown separately by
                // ShowPlayerActionButtons.
                root.SetActive(true);
            }


            /// <summary>
            /// Sets transform.position, which is a world-space position, and keeps the same value
            /// in currentClickPos.
            /// </summary>
            public void ShowPlayerActionButtons(Vector3 position) {
                currentClickPos = position;
                playeractionButtons.gameObject.SetActive(true);
                playeractionButtons.transform.position = position;
            }

            public void HidePlayerActionButtons() {
                playeractionButtons.gameObject.SetActive(false);
            }

            /// <summary>
            /// Hides the buttons first and then the whole root, so OnTap can clear this UI the same
            /// way it clears a scene-object selection.
            /// </summary>
            public void UnselectSceneObject() {
                HidePlayerActionButtons();
                HidePlayerActionRoot();
            }


            public void HidePlayerActionRoot() {
                root.SetActive(false);
            }
        }

        /// <summary>
        /// 玩家人物信息展示
        /// </summary>
        private class PlayerInformationDisplay {
            /// <summary>
            /// Root of the information card, switched on and off by ShowPlayerInformation and
            /// HidePlayerInformation.
            /// </summary>
            private GameObject Root;
            private GameObject Buttons;
            private Image headIcon;
            private TextMeshProUGUI name;
            private TextMeshProUGUI ID;
            private TextMeshProUGUI family;
            private Button AttentionButton;
            private Button LookAtButton;
            private Button VisitButton;

            /// <summary>
            /// Actor last passed to ShowData. The attention and visit buttons act on it, so they
            /// expect the card to have been filled first.
            /// </summary>
            private ActorBase actor = null;

            public PlayerInformationDisplay(GameObject go) {
                Root = go;
                initalize(go);
            }

            /// <summary>
            /// Finds the card's texts and buttons by name. Only AttentionButton and VisitButton get
            /// listeners here.
            /// </summary>
            public void initalize(GameObject go) {
                headIcon = go.FindChildByName("headIcon", true).GetComponent<Image>();
                name = go.FindChildByName("name", true).GetComponent<TextMeshProUGUI>();
                ID = go.FindChildByName("ID", true).GetComponent<TextMeshProUGUI>();
                family = go.FindChildByName("family", true).GetComponent<TextMeshProUGUI>();
                Buttons = go.FindChildByName("Buttons", true);
                AttentionButton = Buttons.FindChildByName("AttentionButton", true).GetComponent<Button>();
                LookAtButton = Buttons.FindChildByName("LookAtButton", true).GetComponent<Button>();
                VisitButton = Buttons.FindChildByName("VisitButton", true).GetComponent<Button>();

                AttentionButton.onClick.AddListener(AttentionCharacter);
                VisitButton.onClick.AddListener(TryEnterScene);
            }

            /// <summary>
            /// Sends an attention request with group Attention for the shown actor's ID. It then
            /// sets the panel's IsAttentionFromPlayerInfor flag, reaching the panel through
            /// PanelManager.ContextPanel.
            /// </summary>
            public void AttentionCharacter() {
#region 关注
                var idrightgroupmessage = new IDRelationGroupMessage();
                idrightgroupmessage.Group = RelationGroup.Attention;
                idrightgroupmessage.Id = actor.ID;
                CommandHandle.Send(ServiceMethod.AttentionCharacter, idrightgroupmessage);
                PanelManager.ContextPanel.IsAttentionFromPlayerInfor = true;
#endregion
            }

            /// <summary>
            /// Fills the card and shows it, then hides the object detail card and the scene info.
            /// HideSceneObjectInfoPanel shows the scene info again, so HideSceneDisplay has to come
            /// after it.
            /// </summary>
            public void ShowPlayerInformation(ActorBase ab) {
                ShowData(ab);
                Root.SetActive(true);
                Debug.Log("!!! 1");
                PanelManager.ContextPanel.HideSceneObjectInfoPanel();
                PanelManager.ContextPanel.HideSceneDisplay();
            }

            /// <summary>
            /// Copies the name from the actor's HUD label and the ID from the actor. The family
            /// text is a fixed string, and headIcon is not set here.
            /// </summary>
            public void ShowData(ActorBase ab) {
                actor = ab;
                name.text = actor.hud.name.text;
                ID.text = actor.ID.ToString();
                family.text = " 无家族 ";
            }

            /// <summary>
            /// Hides the card but keeps actor, so the next ShowData replaces it.
            /// </summary>
            public void HidePlayerInformation() {
                Root.SetActive(false);
            }

            /// <summary>
            /// Requests a visit to the shown actor with DefaultScene set to true. The card closes
            /// straight away without waiting for a reply.
            /// </summary>
            private void TryEnterScene() {
                var tryEnterRequest = new VisitCharacterRequest();
                tryEnterRequest.Id = actor.ID;
                Debug.Log(" @@@ " + tryEnterRequest.Id);
                tryEnterRequest.DefaultScene = true;
                CommandHandle.Send(ServiceMethod.VisitCharacter, tryEnterRequest);
                HidePlayerInformation();
            }
        }
        /// <summary>
        /// 场景物体信息展示
        /// </summary>
        private class SceneObjectDisplay {
            /// <summary>
            /// Set when an object is selected and cleared only by UnselectSceneObject. The function
            /// buttons and the shader reset both read it.
            /// </summary>
            public SceneObject selectedSceneObject;
            private GameObject root;
            private GameObject sceneObjectInfo;
            private TextMeshProUGUI place;
            private TextMeshProUGUI objectName;
            private TextMeshProUGUI objectDescription;
            private Image icon;
            private GameObject oneFuncRoot;
            private GameObject twoFuncRoot;

            private Button FunButton;

            private Button FunOneButton;
            private Button FunTwoButton;

            /// <summary>
            /// Tap position stored when an object is selected and passed to the function that runs.
            /// </summary>
            private Vector3 currentClickPos;

            /// <summary>
            /// The enum member names themselves become the place text. The text is chosen by the
            /// integer PlaceSceneTarget of the object's type.
            /// </summary>
            private enum PlaceSceneTargetText {
                无 = 0,
                室内 = 1,
                室外 = 2
            }

            /// <summary>
            /// The array order follows enum values 0 to 2, so index n gives the member with value
            /// n. For example, a PlaceSceneTarget of 2 shows 室外.
            /// </summary>
            private PlaceSceneTargetText[] PlaceSceneTargets = {
                PlaceSceneTargetText.无,
                PlaceSceneTargetText.室内,
                PlaceSceneTargetText.室外,
            };

            /// <summary>
            /// Finds the card's fields and the one-button and two-button layouts, wires the three
            /// buttons, and ends by hiding the card.
            /// </summary>
            public SceneObjectDisplay(GameObject go) {
                root = go;

                sceneObjectInfo = root.FindChildByName("sceneObjectInfo", true);
                place = sceneObjectInfo.FindChildByName("Place", true).GetComponent<TextMeshProUGUI>();
                objectName = sceneObjectInfo.FindChildByName("objectName", true).GetComponent<TextMeshProUGUI>();
                objectDescription = sceneObjectInfo.FindChildByName("objectDescription", true).GetComponent<TextMeshProUGUI>();
                icon = sceneObjectInfo.FindChildByName("icon", true).GetComponent<Image>();
                oneFuncRoot = sceneObjectInfo.FindChildByName("OneFuncRoot", true);
                twoFuncRoot = sceneObjectInfo.FindChildByName("TwoFuncRoot", true);
                FunButton = oneFuncRoot.FindChildByName("FunButton", true).GetComponent<Button>();
                FunButton.onClick.AddListener(OnClickFunButton);

                FunOneButton = twoFuncRoot.FindChildByName("FunOneButton", true).GetComponent<Button>();
                FunOneButton.onClick.AddListener(OnClickFunOneButton);

                FunTwoButton = twoFuncRoot.FindChildByName("FunTwoButton", true).GetComponent<Button>();
                FunTwoButton.onClick.AddListener(OnClickFunTwoButton);

                HideSceneObjectInfoPanel();
            }

            /// <summary>
            /// 隐藏场景物体详情
            /// </summary>
            public void HideSceneObjectInfoPanel() {
                // Hiding the detail card always asks for the scene info to be shown again, and
                // ShowSceneDisplay's MonsterForest check still applies.
                sceneObjectInfo.SetActive(false);
                PanelManager.ContextPanel.ShowSceneDisplay();
            }
            /// <summary>
            /// 显示场景物体详情
            /// </summary>
            public void ShowSceneObjectInfoPanel() {
                // Showing the card hides the scene info and the player card. It reaches the
                // panel's private playerInformationDisplay through PanelManager.ContextPanel,
                // which a nested class is allowed to access.
                sceneObjectInfo.SetActive(true);
                PanelManager.ContextPanel.HideSceneDisplay();
                PanelManager.ContextPanel.playerInformationDisplay.HidePlayerInformation();
            }

            /// <summary>
            /// 选择了场景上的物体
            /// </summary>
            private SceneObject SelectedSceneObject(GameObject go) {
                
                // The info texts and the card come first. selectedSceneObject is set before
                // SetAndShowFunctionButtons because that method reads it.
                var dw = go.GetComponent<DataWrap>();
                var so = (SceneObject)dw.Data;
                SetSceneObjectInfo(so);
                ShowSceneObjectInfoPanel();
                selectedSceneObject = so;
                SetAndShowFunctionButtons();

                return so;
            }

            /// <summary>
            /// 点击主面板选中场景中的物体
            /// </summary>
            public void SelectedSceneObjectByTapOnMainPanel(GameObject go, Vector3 position) {

                // Selects the object, stores the tap position for later function calls, and
                // switches the object to the jelly shader.
                var so = SelectedSceneObject(go);
                currentClickPos = position;
                SceneObjectShaderTool.Instance.ChangeShaderJelly(so);
            }
            /// <summary>
            /// 取消选中建筑
            /// </summary>
            public void UnselectSceneObject() {
                // Does nothing when no object is selected, so OnTap can call it on every tap that
                // is not on an object.
                if (selectedSceneObject != null) {
                    HideSceneObjectInfoPanel();
                    SceneObjectShaderTool.Instance.ChangeShaderNormal(selectedSceneObject);
                    selectedSceneObject = null;
                }
            }

            /// <summary>
            /// 设置选中建筑的详细信息
            /// </summary>
            /// <param name="so"></param>
            public void SetSceneObjectInfo(SceneObject so) {
                // The integer PlaceSceneTarget indexes PlaceSceneTargets, and the name of the
                // member found there becomes the place text.
                place.text = PlaceSceneTargets[(int) so.TypeData.PlaceSceneTarget].ToString();
                objectName.text = so.TypeData.Name;
                objectDescription.text = so.TypeData.Description;
                // The icon loads asynchronously, and only when a bundle name is set. The sprite is
                // assigned when loading finishes. Without a bundle name the previous sprite stays.
                if (!string.IsNullOrEmpty(so.TypeData.IconBundle)) {
                    ResourceLoader.Instance.LoadAssetAsyn<Sprite>(
                        so.TypeData.IconBundle,
                        so.TypeData.Icon,
                        Icon => {
                            icon.sprite = Icon;
                        },
                        0,
                        UnloadLevel.LevelPanel,
                        true);
                }
            }


            /// <summary>
            /// 显示建筑的功能按钮
            /// </summary>
            private void SetAndShowFunctionButtons() {
                // The number of click-button functions picks the layout. None hides both roots,
                // one uses FunButton, and two use FunOneButton and FunTwoButton. With three or
                // more, neither branch runs and both roots keep their previous state.
                List<SceneObjectFunction> sfs =
                    selectedSceneObject.TypeData.GetFunctions(
                        SceneObjectFunctionTrigger.点击按钮);
                if (sfs == null || sfs.Count == 0) {
                    oneFuncRoot.SetActive(false);
                    twoFuncRoot.SetActive(false);
                    return;
                }
                var count = sfs.Count;
                if (count == 1) {
                    SetFunctionButtonsText(sfs[0], FunButton);
                    oneFuncRoot.SetActive(true);
                    twoFuncRoot.SetActive(false);
                }
                else if (count == 2) {
                    SetFunctionButtonsText(sfs[0], FunOneButton);
                    SetFunctionButtonsText(sfs[1], FunTwoButton);
                    oneFuncRoot.SetActive(false);
                    twoFuncRoot.SetActive(true);
                }
            }

            /// <summary>
            /// FunButton and FunOneButton both run function 0 and FunTwoButton runs function 1,
            /// matching the layouts chosen in SetAndShowFunctionButtons.
            /// </summary>
            public void OnClickFunButton() {
                DoSceneObjectFunction(0);
            }

            public void OnClickFunOneButton() {
                DoSceneObjectFunction(0);
            }

            public void OnClickFunTwoButton() {
                DoSceneObjectFunction(1);
            }


            /// <summary>
            /// Queries the click-button functions again and runs the one at index only if it
            /// exists. It passes the current player, the selected object and the stored tap
            /// position.
            /// </summary>
            private void DoSceneObjectFunction(int index) {
                List<SceneObjectFunction> sfs =
                    selectedSceneObject.TypeData.GetFunctions(
                        SceneObjectFunctionTrigger.点击按钮);
                if (sfs != null) {
                    if (sfs.Count > index) {
                        sfs[index].Do(SceneManager.CurrentScene.CurrentPlayer, selectedSceneObject, currentClickPos);
                    }
                }
            }

            /// <summary>
            /// The button's caption is the function's display name for the selected object, written
            /// into its child named label.
            /// </summary>
            private void SetFunctionButtonsText(SceneObjectFunction sf, Button button) {
                button.gameObject.FindChildByName("label", true).GetComponent<TextMeshProUGUI>().text =
                    sf.GetShowName(selectedSceneObject);
            }
        }

        //场景信息的展示
        private class SceneDisplay {
            /// <summary>
            /// Scene info shown under CloseAll, with room texts, an actor count, and separate
            /// button sets for the owner and for visitors.
            /// </summary>
            public GameObject root;
            public TextMeshProUGUI roomID;
            public TextMeshProUGUI roomName;
            public TextMeshProUGUI roomOwner;
            private Button showSceneEdit;
            private Button GoodReputation;
            private Button SettingButton;
            private Button CanSpeakButton;
            private Button SetdefaultScene;
            public GameObject myRoomButtons;
            public GameObject OthersRoomButtons;
            public TextMeshProUGUI ActorCount;

            /// <summary>
            /// Finds the texts and buttons and wires the buttons. It subscribes to the public-data
            /// and scene-entry events, then fills from the current scene if one is loaded.
            /// </summary>
            public SceneDisplay(GameObject go) {
                root = go;
                roomID = go.FindChildByName("roomID", true).GetComponent<TextMeshProUGUI>();
                roomName = go.FindChildByName("roomName", true).GetComponent<TextMeshProUGUI>();
                roomOwner = go.FindChildByName("roomOwner", true).GetComponent<TextMeshProUGUI>();
                myRoomButtons = go.FindChildByName("MyroomButtons", true);
                OthersRoomButtons = go.FindChildByName("OthersRoomButtons", true);
                SettingButton = myRoomButtons.FindChildByName("SettingButton", true).GetComponent<Button>();
                SettingButton.onClick.AddListener(ShowSceneEditPanel);
                CanSpeakButton = myRoomButtons.FindChildByName("CanSpeakButton", true).GetComponent<Button>();
                CanSpeakButton.onClick.AddListener(SetCanSpeakScene);
                showSceneEdit = go.FindChildByName("showSceneEdit", true).GetComponent<Button>();
                showSceneEdit.onClick.AddListener(showSceneSettingPanel);
                SetdefaultScene = myRoomButtons.FindChildByName("SetdefaultScene", true).GetComponent<Button>();
                SetdefaultScene.onClick.AddListener(SetTodefaultScene);
                GoodReputation = go.FindChildByName("GoodReputation", true).GetComponent<Button>();
                GoodReputation.onClick.AddListener(FavoriteScene);

                Debug.Log("SceneDisplay------>>>>>enter");
                // These subscriptions stay for as long as the object exists, and the panel
                // instance is kept across hides.
                GameModel.Data.DataManager.ChangeScenePublic += setScenePublicData;
                GameModel.Data.DataManager.OnEnterScene += OnEnterScene;

                ActorCount = go.FindChildByName("ActorCount", true).GetComponent<TextMeshProUGUI>();
                if (SceneManager.CurrentScene != null) {
                    OnEnterScene(SceneManager.CurrentScene.Data);
                    // This replaces, rather than adds to, the scene's count callback. OnEnterScene
                    // hooks it again for each scene entered.
                    SceneManager.CurrentScene.OnSceneActorCountChange = SceneActorCountChange;
                }
            }


            /// <summary>
            /// Sends the opposite of the current CanSpeak rule, so true sends false. The local rule
            /// is not changed here, so a second click before the data updates sends the same value
            /// again.
            /// </summary>
            private void SetCanSpeakScene() {
                Debug.Log("  enter    SetCanSpeakScene");
                if (SceneManager.CurrentScene.Data.PublicRule.CanSpeak == true) {
                    var request = new IDBoolMessage();
                    request.Id = SceneManager.CurrentScene.Data.Id;
                    request.Value = false;
                    CommandHandle.Send(ServiceMethod.SetSceneSpeakable, request);
                }
                else {
                    var request = new IDBoolMessage();
                    request.Id = SceneManager.CurrentScene.Data.Id;
                    request.Value = true;
                    CommandHandle.Send(ServiceMethod.SetSceneSpeakable, request);
                }
            }

            /// <summary>
            /// Requests that the current scene become the default scene, identified by its ID only.
            /// </summary>
            private void SetTodefaultScene() {
                var request = new IDMessage();
                request.Id = SceneManager.CurrentScene.Data.Id;
                CommandHandle.Send(ServiceMethod.SetDefaultScene, request);
            }

            /// <summary>
            /// Callback that OnEnterScene assigns to the current scene's OnSceneActorCountChange.
            /// </summary>
            private void SceneActorCountChange(int count) {
                ActorCount.text = count.ToString();
            }

            /// <summary>
            /// Hides the favourite button right after sending, without waiting for a reply.
            /// OnEnterScene shows it again only for scenes that are not in FavoriteSceneList.
            /// </summary>
            private void FavoriteScene() {
                var request = new IDMessage();
                request.Id = SceneManager.CurrentScene.Data.Id;
                CommandHandle.Send(ServiceMethod.AddFavoriteScene, request);
                GoodReputation.gameObject.SetActive(false);
            }

            /// <summary>
            /// Takes only the name from the public data event. The other room texts keep their
            /// values.
            /// </summary>
            private void setScenePublicData(ScenePublicData SPD) {
                roomName.text = SPD.Name;
            }


            /// <summary>
            /// The settings button only requests the settings data for the scene ID. This class
            /// opens no panel for it.
            /// </summary>
            private void showSceneSettingPanel() {
                getSceneSettingData();
            }

            private void getSceneSettingData() {
                var idRequest = new IDMessage();
                idRequest.Id = SceneManager.CurrentScene.Data.Id;
                CommandHandle.Send(ServiceMethod.GetSceneSettingData, idRequest);
            }

            /// <summary>
            /// Editing opens only in MainWorld scenes at DimensionLevel 0, after the ground block
            /// is shown. Anywhere else the setting button does nothing.
            /// </summary>
            public void ShowSceneEditPanel() {
                if (SceneManager.CurrentScene.TypeData.DimensionType ==
                    DimensionType.MainWorld &&
                    SceneManager.CurrentScene.TypeData.DimensionLevel == 0) {
                    SceneManager.CurrentScene.ShowGroundBlock();
                    PanelManager.EditScenePanel.Show();
                }
            }

            /// <summary>
            /// Hooks the actor-count callback again for the new scene and fills the room texts. It
            /// then picks the button set: the owner gets the edit button and the own-room buttons.
            /// Anyone else gets the visitor buttons, plus the favourite button unless the scene ID
            /// is already a favourite.
            /// </summary>
            public void OnEnterScene(SceneData data) {
                SceneManager.CurrentScene.OnSceneActorCountChange = SceneActorCountChange;
                roomID.text = data.Id.ToString();
                roomName.text = data.Name;
                roomOwner.text = data.OwnerName;
                if (data.OwnerID == GameMain.Character.ID) {
                    showSceneEdit.gameObject.SetActive(true);
                    GoodReputation.gameObject.SetActive(false);
                    OthersRoomButtons.SetActive(false);
                    myRoomButtons.SetActive(true);
                }
                else {
                    showSceneEdit.gameObject.SetActive(false);
                    GoodReputation.gameObject.SetActive(true);
                    // Linear search of the favourites. Any matching ID hides the favourite button,
                    // and duplicate entries just hide it again.
                    foreach (var a in GameModel.Data.DataManager.FavoriteSceneList) {
                        if (a == data.Id) {
                            GoodReputation.gameObject.SetActive(false);
                        }
                    }
                    OthersRoomButtons.SetActive(true);
                    myRoomButtons.SetActive(false);
                }
            }


            /// <summary>
            /// Show and Hide only switch the root on and off. Callers go through ShowSceneDisplay
            /// for the MonsterForest check.
            /// </summary>
            public void Show() {
                root.SetActive(true);
            }

            public void Hide() {
                root.SetActive(false);
            }
        }
    }
}
