using System;
using System.Collections;
using System.Collections.Generic;
using GameModel.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Proto.GameModel;
using TMPro;


namespace GameModel.UI
{
    /// <summary>
    /// Chat panel: channel tabs, send cooldown, emoji picker and a scroll lock that counts messages
    /// arriving while the user reads older ones.
    /// </summary>
    public class SpeakPanel : PanelBase
    {
        private TimerBehaviour behaviour = null;
        public bool isLocked = false;//滚动条判定解锁
        private int lockedCount = 0;
        /// <summary>
        /// Seconds of send cooldown for the current tab; each tab handler overwrites it.
        /// </summary>
        public int currentCD = 10;
        public SpeakType defaultSpeakType = SpeakType.场景;
        public Animator SpeakPanelAnimator;
        public override string BundleName
        { get { return "ui/speakpanel"; } }

        public override string AssetName
        { get { return "SpeakPanel"; } }
        
        //未读信息点击按钮
        private GameObject Message_unRead;

        private GameObject speakItemPrefab;
        private GameObject speakGridRoot;

        /// <summary>
        /// Static so the nested EmotionItem can append emoji codes; only the most recently
        /// initialized panel is reachable through it.
        /// </summary>
        private static TMP_InputField inputText;

        private Toggle allToggle;
        private Toggle worldToggle;
        private Toggle sceneToggle;
        private Toggle systemToggle;
        private Toggle familyToggle;

        public GameObject emoPreferb;
        ///EmotionPanel
        
        private int allPage;
        //表情mask遮罩
        private ScrollRect emotionMask;

        private Toggle emotionTG1;
        private Toggle emotionTG2;
        private Toggle emotionTG3;

        public Toggle emotionOpenToggle;
        public GameObject emotionPanel;

        private Button lockedButton ;
        private Button lockunButton ;

        private ScrollRect Upwhite;

        private Scrollbar proBarScroll;

        private Button sendMessageBT;

        private Button recordButton;
        private Image recordUnImage ;
        private TextMeshProUGUI recordUnTimeText ;

        private GameObject sendWait;

        private TextMeshProUGUI sendCountdown;

        private GameObject NoSpaekMessage;

        public bool sendOk = true;

        /// <summary>
        /// 综合 is never stored here: ResetSpeakItems maps it to 场景, so sending from the all tab goes
        /// to the scene channel.
        /// </summary>
        public SpeakType currentSpeakType = SpeakType.场景;
        private Toggle panelCloseToggle;

        protected override void Initialize(GameObject Root)
        {
            SpeakPanelAnimator = Root.FindChildByName("animaRoot").GetComponent<Animator>();
            //初始化总页数
            allPage = 3;
            // Restores the tab saved in defaultSpeakType by Close.
            currentSpeakType = defaultSpeakType;
            Message_unRead = Root.FindChildByName("Message_unRead");
            Message_unReadBT = Message_unRead.GetComponent<Button>();
            Message_unReadBT.onClick.AddListener(UnlockMessage);

            //表情属性
            emotionOpenToggle = Root.FindChildByName("emotionOpenToggle").GetComponent<Toggle>();
            emotionOpenToggle.isOn = false;
            emotionTG1 = Root.FindChildByName("emotionTG1").GetComponent<Toggle>();
            emotionTG2 = Root.FindChildByName("emotionTG2").GetComponent<Toggle>();
            emotionTG3 = Root.FindChildByName("emotionTG3").GetComponent<Toggle>();

            //无法发言，时间倒计时
            NoSpaekMessage = Root.FindChildByName("NoSpaekMessage");
            NoSpaekMessage.SetActive(false);
            //录音按钮
            recordButton = Root.FindChildByName("recordButton").GetComponent<Button>();
            recordButton.onClick.AddListener(RecordTime);
            //未读信息颜色变换
            recordUnImage = Root.FindChildByName("recordUnImage").GetComponent<Image>();
            recordUnTimeText = Root.FindChildByName("recordUnTimeText").GetComponent<TextMeshProUGUI>();
            sendWait = Root.FindChildByName("sendWait");
            //滚动条
            Upwhite = Root.FindChildByName("Upwhite").GetComponent<ScrollRect>();
            Upwhite.onValueChanged.AddListener(UpwhiteLock);

            proBarScroll = Root.FindChildByName("proBar").GetComponent<Scrollbar>();

            //锁定
            lockedButton = Root.FindChildByName("locked").GetComponent<Button>();
            lockedButton.onClick.AddListener(UnlockMessage);
            lockunButton = Root.FindChildByName("lockun").GetComponent<Button>();
            lockunButton.onClick.AddListener(lockMessage);

            speakItemPrefab = Root.FindChildByName("SpeakItemPrefab");
            speakGridRoot = Root.FindChildByName("speakGridRoot");
            //发送
            sendMessageBT = Root.FindChildByName("sendMessageBT").GetComponent<Button>();
            sendMessageBT.onClick.AddListener(TrySpeak);

            sendCountdown = Root.FindChildByName("sendCountdown").GetComponent<TextMeshProUGUI>();
            
            
            emotionPanel = Root.FindChildByName("emotionPanel");
            emoPreferb = Root.FindChildByName("emoPreferb");

            inputText = Root.FindChildByName("inputText").GetComponent<TMP_InputField>();
            inputText.gameObject.SetActive(true);

            allToggle = Root.FindChildByName("allToggle").GetComponent<Toggle>();
            allToggle.onValueChanged.AddListener(OnAllToggle);

            worldToggle = Root.FindChildByName("worldToggle").GetComponent<Toggle>();
            worldToggle.onValueChanged.AddListener(OnWorldToggle);

            sceneToggle = Root.FindChildByName("sceneToggle").GetComponent<Toggle>();
            sceneToggle.onValueChanged.AddListener(OnSceneToggle);

            systemToggle = Root.FindChildByName("systemToggle").GetComponent<Toggle>();
            systemToggle.onValueChanged.AddListener(OnSystemToggle);

            familyToggle = Root.FindChildByName("familyToggle").GetComponent<Toggle>();
            familyToggle.onValueChanged.AddListener(OnfamilyToggle);

            emotionMask = Root.FindChildByName("emotionMask").GetComponent<ScrollRect>();
            UIEventTriggerListener.Get(emotionMask.gameObject).SetEventHandle(EnumTouchEventType.OnDragEnd,
                OnEmotionDragEnd);
            UIEventTriggerListener.Get(emotionMask.gameObject).SetEventHandle(EnumTouchEventType.OnDragStart,
                OnEmotionDragStart);

            panelCloseToggle = Root.FindChildByName("panelCloseToggle").GetComponent<Toggle>();
            panelCloseToggle.onValueChanged.AddListener(TryClosePanel);

            IconTypeRoot = Root.FindChildByName("IconTypeRoot");

            hornButton  = Root.FindChildByName("hornButton").GetComponent<Button>();
            hornButton.onClick.AddListener(showHUDList);

            InitializeEmotions();

            // Must run after all toggles are found, because it sets their isOn and fires their
            // handlers.
            resetTpggle();

            // Paired with the unsubscribe in Close; a panel initialized twice without closing
            // would receive each message twice.
            DataManager.OnSpeak += Speak;
            // A countdown timer created before this panel was built keeps the wait overlay
            // visible.
            if (behaviour != null)
            {
                sendWait.SetActive(true);
            }

            
            
        }

        public void resetTpggle()
        {
            // Loads with the stored cooldown, but the toggle set below fires its own handler,
            // which reloads the list and replaces currentCD with that tab's fixed value.
            ResetSpeakItems(currentSpeakType, currentCD);
            if(currentSpeakType!=SpeakType.场景)
            {
                // Clears the scene tab first, which is presumably the prefab's default, so its
                // handler does not reload with the wrong channel.
                sceneToggle.isOn = false;
            }
            switch (currentSpeakType)
            {
                case SpeakType.场景:
                    sceneToggle.isOn = true;
                    break;
                case SpeakType.综合:
                    allToggle.isOn = true;
                    break;
                case SpeakType.世界:
                    worldToggle.isOn = true;
                    break;
                case SpeakType.系统:
                    systemToggle.isOn = true;
                    break;
                case SpeakType.家族:
                    familyToggle.isOn = true;
                    break;
            }
        }


        private List<SpeakItem> items = new List<SpeakItem>();
        private List<EmotionItem> emoList = new List<EmotionItem>();
        private int MaxEmotionNum = 90;

        public void RegisterGestureEvent()
        {
            TapRecognizer tr = GameApplication.Instance.gestures.GetComponent<TapRecognizer>();
            tr.OnGesture += OnTap;
        }

        public void RemoveGestureEvent()
        {
            TapRecognizer tr = GameApplication.Instance.gestures.GetComponent<TapRecognizer>();
            tr.OnGesture -= OnTap;
        }

        /// <summary>
        /// Closes the emoji box only when the tap hit a scene object and not UI.
        /// </summary>
        private void OnTap(TapGesture tg)
        {
            if (tg.Selection != null)
            {
                var hit = PanelManager.IsPointerOverUI();
                //场景中对象响应
                if (!hit)
                {
                    //无他对象响应
                    if ((UnityEngine.Object) tg.Selection != null)
                    {
                        CloseeEmotionBox();
                    }
                }
            }
        }

        public void showHUDList()
        {
            Debug.Log(DataManager.GetStringByKeyAndTextType("tip001", TextType.Chinese));
            Debug.Log(DataManager.GetStringByKeyAndTextType("tip001", TextType.English));
        }

        public override bool Show()
        {
            if (base.Show())
            {
                // Only on a fresh show; turning this toggle off later schedules the close in
                // TryClosePanel.
                panelCloseToggle.isOn = true;
            }
            // Registered on every Show while Close removes it once, so two Shows without a Close
            // leave OnTap subscribed twice.
            RegisterGestureEvent();
            return true;
        }

        public override void Close()
        {
            base.Close();
            // Pooled items are not returned to the pool here, only forgotten by this list.
            items.Clear();

            // Remembers the last channel so the next Initialize opens on it.
            defaultSpeakType = currentSpeakType;
        }

        public override void Hide()
        {
            DataManager.OnSpeak -= Speak;
            RemoveGestureEvent();
            base.Hide();
        }

        private void TryClosePanel(bool v)
        {
            if(v==false)
            {
                // The 0.5 s delay gives the closing animation time to run before the panel is
                // closed.
                TimerBehaviour.AddBehaviour(null, 0.5f,0.5f, () =>
                {
                    OnCloseButtonClick();
                });
            }
        }

        public void OnEmotionDragStart(GameObject listener, object args, params object[] _params)
        {
            float v = emotionMask.horizontalNormalizedPosition;
        }

        /// <summary>
        /// Snaps the emoji strip to the nearest lower page; with allPage 3, pro_p is 33, so a
        /// position of 0.70 gives p 70 and page 2, then snaps back to 0.666.
        /// </summary>
        public void OnEmotionDragEnd(GameObject listener, object args, params object[] _params)
        {
            float pro = emotionMask.horizontalNormalizedPosition;
            // Position 1.0 gives page 3, which matches no toggle and snaps to 0.999.
            int p = (int) ((pro * 100f));

            int pro_p = 100 / allPage;

            int page = p / pro_p;

            if (page == 0)
            {
                emotionTG1.isOn = true;
            }

            if (page == 1)
            {
                emotionTG2.isOn = true;
            }

            if (page == 2)
            {
                emotionTG3.isOn = true;
            }

            pro = page * 0.333f;
            emotionMask.horizontalNormalizedPosition = pro;
        }

        /// <summary>
        /// 录音倒计时
        /// </summary>
        private void RecordTime()
        {
            sendOk = false;
            LUyingtime = currentCD;
            sendCountdown.text = LUyingtime.ToString();
            sendWait.SetActive(true);

            // Ticks once per second for LUyingtime + 2 seconds, enough for the countdown ticks
            // plus the tick that re-enables sending; a cd of 3 counts 3, 2, 1, 0 and unblocks on
            // the fifth tick.
            behaviour = TimerBehaviour.AddBehaviour(f => { TestLuying(behaviour); }, 1f, LUyingtime + 2);
        }

        public void CloseeEmotionBox()
        {
            if (emotionOpenToggle != null)
            {
                if (emotionOpenToggle.isOn == true)
                {
                    SpeakPanelAnimator.Play("emotionClose");
                    emotionOpenToggle.isOn = false;
                }
            }
        }


        /// <summary>
        /// Each tick lowers the counter by one; once it reaches 0 the next tick hides the overlay
        /// and re-enables sending.
        /// </summary>
        private void TestLuying( TimerBehaviour behaviour)
        {
            if (LUyingtime>0)
            {
                LUyingtime--;
                if ( sendCountdown != null)
                {
                    sendCountdown.text = LUyingtime.ToString();
                }
                Debug.Log(" 倒计时 ： " + LUyingtime+ sendCountdown);
            }
            else
            {
                if (sendWait != null)
                {
                    sendWait.SetActive(false);
                }
                sendOk = true;
            }
        }


        private void UpwhiteLock(Vector2 ff)
        {
            // Lock state only changes while the pointer is over a chat item, so layout-driven
            // scroll changes do not lock the list.
            if (PanelManager.IsOverObject("SpeakItem")) 
            {
                // Scrollbar value 0 is the newest end; anything else means the user scrolled back
                // to older messages.
                if (proBarScroll.value != 0f) 
                {
                    lockMessage();
                }
                else
                {
                    UnlockMessage();
                }
            }
        }

        private void lockMessage()
        {
            isLocked = true;
            lockedButton.gameObject.SetActive(true);
            lockunButton.gameObject.SetActive(false);
            Debug.Log("locked");
        }
        /// <summary>
        /// Also clears the unread badge and counter and scrolls back to the newest message.
        /// </summary>
        private void UnlockMessage()
        {
            isLocked = false;
            lockedButton.gameObject.SetActive(false);
            lockunButton.gameObject.SetActive(true);
            Debug.Log("unlocked");
            Message_unRead.SetActive(false);
            lockedCount = 0;
            GameApplication.Instance.StartCoroutine(test());
        }

        private void OnAllToggle(bool c)
        {
            if (c)
            {
                ResetSpeakItems(SpeakType.综合, 5);
            }
        }

        private void OnSceneToggle(bool arg0)
        {
            if (arg0)
                ResetSpeakItems(SpeakType.场景, 3);
        }

        private void OnWorldToggle(bool arg0)
        {
            if (arg0)
                ResetSpeakItems(SpeakType.世界, 10);
        }

        private void OnSystemToggle(bool arg0)
        {
            if (arg0)
            {
                // The system channel has no cooldown and cannot be sent to, so the wait overlay
                // stays up to cover the input while this tab is on.
                ResetSpeakItems(SpeakType.系统, 0);
                sendWait.SetActive(true);
            }
            else
            {
                sendWait.SetActive(false);
            }
        }

        private void OnfamilyToggle(bool arg0)
        {
            if (arg0)
                ResetSpeakItems(SpeakType.家族, 5);
        }

        /// <summary>
        /// 重新排列内容
        /// </summary>
        /// <param name="ty"></param>
        /// <param name="cd"></param>
        public void ResetSpeakItems(SpeakType ty, int cd)
        {
            // Hidden while items are rebuilt, so the layout is not recomputed once per added
            // message.
            speakGridRoot.SetActive(false);

            var c = items.Count;
            // Removes from the front count times, so every item goes back to the pool.
            for (int i = 0; i < c; i++)
            {
                RemoveItem(0);
            }

            foreach (SpeakData item in DataManager.speakDatas)
            {
                if (ty == SpeakType.综合)
                {
                    Speak(item);
                }
                else
                {
                    if (ty == item.Type)
                    {
                        Speak(item);
                    }
                }
            }
            if (ty == SpeakType.综合)
            {
                currentSpeakType = SpeakType.场景;
            }
            else
            {
                currentSpeakType = ty;
            }
            currentCD = cd;
            speakGridRoot.SetActive(true);
            // Each tab switch resets the lock and scrolls to the bottom.
            UnlockMessage();
        }

        private void RemoveItem(int index)
        {
            SpeakItem speak = items[index];

            // Cached before reparenting, so the pool holds it while it sits under the shared pool
            // root.
            ObjectPool.Persistent.CacheItem(SPEACKITEM, speak);

            speak.GameObject.transform.SetParent(PanelManager.poolRoot);

            items.RemoveAt(index);
        }

        private const string SPEACKITEM = "speakItem";

        /// <summary>
        /// 发言数据
        /// </summary>
        /// <param name="sd"></param>
        public void Speak(SpeakData sd)
        {
            // Drops the oldest item so the visible list never exceeds DataManager.maxSpeakCache.
            if (items.Count >= DataManager.maxSpeakCache)
            {
                RemoveItem(0);
            }

            var item = ObjectPool.Persistent.GetItem(SPEACKITEM) as SpeakItem;

            if (item == null)
            {
                // The pool was empty, so a new item is built from the hidden template and
                // activated.
                var go = GameObject.Instantiate(speakItemPrefab);
                go.name = "SpeakItem";
                go.SetActive(true);
                go.transform.SetParent(speakGridRoot.transform, false);

                item = new SpeakItem(go, sd);
            }
            else
            {
                item.SetData(sd);
                item.GameObject.transform.SetParent(speakGridRoot.transform, false);
            }

            items.Add(item);

            GameApplication.Instance.StartCoroutine(test());
            //***********判断滚动条解锁**************
            if (isLocked)
            {
                lockedCount++;
            }

            if (lockedCount > 0)
            {
                Message_unRead.SetActive(true);
                var text = Message_unRead.FindChildByName("Text").GetComponent<TextMeshProUGUI>();
                text.text = "未读消息" + lockedCount + "条";
            }
        }

        /// <summary>
        /// Waits for the end of frame so the new layout exists before scrolling to the bottom; the
        /// second pass repeats it after a later layout change.
        /// </summary>
        IEnumerator test()
        {
            yield return new WaitForEndOfFrame();
            // The main panel's message bar always scrolls to the newest message, whatever this
            // panel's lock state.
            PanelManager.MainPanel.MessageScrollbar.value = 0f;
            if (!isLocked)
            {
                proBarScroll.value = 0f;
            }

            yield return new WaitForEndOfFrame();
            if (!isLocked)
            {
                proBarScroll.value = 0f;
            }

        }


        public void TrySpeak()
        {
            if (sendOk)
            {
                // The cooldown starts before the message is checked, so an empty input still uses
                // up the cooldown.
                LUyingtime = currentCD;
                if (LUyingtime > 0)
                {
                    RecordTime();
                }

                SpeakRequest sr = new SpeakRequest();
                sr.Type = currentSpeakType;

                sr.Message = inputText.text;
                if (!string.IsNullOrEmpty(sr.Message))
                {
                    // The system channel is read-only and never reaches the server.
                    if (sr.Type == SpeakType.系统)
                    {
                        Debug.Log("系统不可以发言  未向服务器 send ");
                        return;
                    }

                    // World chat goes to the general service; every other channel goes to the
                    // scene service.
                    if (sr.Type == SpeakType.世界)
                    {
                        CommandHandle.Send(ServiceMethod.WorldSpeak, sr);
                        return;
                    }

                    CommandHandle.SendToSceneService(SceneServiceMethod.Speak, sr);
                }
            }
            else
            {
                var text = NoSpaekMessage.FindChildByName("NoSpaekText").GetComponent<TextMeshProUGUI>();
                NoSpaekMessage.SetActive(true);
                // LUyingtime is the seconds still left on the current countdown.
                text.text = "发言冷却中,还剩余" + LUyingtime + "秒";
                GameApplication.Instance.StartCoroutine(NoSpaekTextDisplay());

            }
        }

        IEnumerator NoSpaekTextDisplay()
        {
            yield return new WaitForSeconds(3f);
            NoSpaekMessage.SetActive(false);
            yield break;

        }

        public void InitializeEmotions()
        {
            for (int i = 0; i < MaxEmotionNum; i++)
            {
                GameObject go = GameObject.Instantiate(emoPreferb);
                go.SetActive(true);
                // 90 buttons cycle through sprite ids 0 to 6, so each of the 7 emojis appears
                // several times.
                var st = new EmotionItem(go, i % 7);

                st.GameObject.transform.SetParent(emotionPanel.transform, false);

                emoList.Add(st);
            }
        }

        class SpeakItem
        {
            private TMP_FontAsset m_fontAsset;


            public GameObject GameObject { get; set; }

            public SpeakData Data { get; private set; }

            private GameObject mesage;

            private TextMeshProUGUI messageText;
            private GameObject Character_Icon ;
            private Image BoyImage;
            private Image GirlImage;

            private TextMeshProUGUI Name;

            private Image IconWhere;
            private TextMeshProUGUI IconText;


            public SpeakItem(GameObject go, SpeakData data)
            {
                GameObject = go;
                Name = go.FindChildByName("Name").GetComponent<TextMeshProUGUI>();
                messageText = go.FindChildByName("proText").GetComponent<TextMeshProUGUI>();
                mesage = go.FindChildByName("message");

                IconWhere = go.FindChildByName("IconWhere").GetComponent<Image>();
                IconText = IconWhere.gameObject.GetComponentInChildren<TextMeshProUGUI>();

                Character_Icon = go.FindChildByName("Character_Icon");
                BoyImage = Character_Icon.FindChildByName("BoyImage").GetComponent<Image>();
                GirlImage = Character_Icon.FindChildByName("GirlImage").GetComponent<Image>();
                SetData(data);
            }
            
            private float preferWidth = 0f;
            public void SetData(SpeakData data)
            {
                Debug.Log(" data.Message----->>> "+data.Message );
                this.Data = data;
                Name.text = data.Character.Name;

                //先赋值，之后运行一次update使messageText刷新，再获取长度才是正确的长度
                messageText.enableWordWrapping = false;
                messageText.OverflowMode = TextOverflowModes.Overflow;
                messageText.text = data.Message;
                m_fontAsset = PanelManager.Font;
                messageText.font = m_fontAsset;

                ((MonoBehaviour)GameApplication.Instance).StartCoroutine(GetMessageLength(data));
                messageText.enableWordWrapping = true;
                messageText.OverflowMode = TextOverflowModes.Truncate;
            }

            /// <summary>
            /// Fires once when the hidden text is shown again, measures again and unsubscribes
            /// itself.
            /// </summary>
            void OnHidechange()
            {
                ((MonoBehaviour)GameApplication.Instance).StartCoroutine(GetMessageLength(Data));
                messageText.OnHidechange-=OnHidechange;
            }

            /// <summary>
            /// Sizes the bubble by text width: up to 223.7 one line at that width, up to 447.4 two
            /// full-width lines, beyond that three lines; e.g. width 300 gives 223.7 by 57 and row
            /// height 108.
            /// </summary>
            private void changePrefabWidth(SpeakData data)
            {
                if (preferWidth < 223.7)
                {
                    mesage.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(preferWidth, 35.5f);
                    GameObject.GetComponent<LayoutElement>().minHeight = 92f;
                }
                
                // A width of exactly 223.7 matches none of the three ranges and keeps the previous
                // size.
                if (223.7f < preferWidth && preferWidth <= 447.4)
                {
                    mesage.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(223.7f, 57f);
                    GameObject.GetComponent<LayoutElement>().minHeight = 108f;
                }
                
                if (447.4 < preferWidth)
                {
                    mesage.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(223.7f, 84f);
                    GameObject.GetComponent<LayoutElement>().minHeight = 158f;
                }
                Debug.Log(data.Type);

                switch (data.Type)
                {
                    case SpeakType.世界:
                        IconWhere.sprite = IconTypeRoot.FindChildByName("IconWorld").GetComponent<Image>().sprite;
                        IconText.text = SpeakType.世界.ToString();
                        break;
                
                    case SpeakType.场景:
                    // The all channel is shown with the scene icon and label.
                    case SpeakType.综合:
                        IconWhere.sprite = IconTypeRoot.FindChildByName("IconCurrent").GetComponent<Image>().sprite;
                        IconText.text = SpeakType.场景.ToString();
                        break;
                    case SpeakType.系统:
                        IconWhere.sprite = IconTypeRoot.FindChildByName("IconSystem").GetComponent<Image>().sprite;
                        IconText.text = data.Type.ToString();
                        break;
                    case SpeakType.家族:
                        IconWhere.sprite = IconTypeRoot.FindChildByName("IconFamily").GetComponent<Image>().sprite;
                        IconText.text = data.Type.ToString();
                        break;
                }

            }
            // 延迟获取消息框的长度
            public IEnumerator GetMessageLength(SpeakData data)
            {
                yield return new WaitForEndOfFrame();
                // preferredWidth plus 20.1 for the bubble padding; text "ab" measuring 30 gives
                // 50.1.
                preferWidth = messageText.preferredWidth + 20.1f;
                Debug.Log("prewidth:" + preferWidth);

                // Zero width means the text is hidden and cannot be measured yet, so measuring is
                // retried through OnHidechange.
                if (messageText.preferredWidth == 0f)
                {
                    messageText.OnHidechange += OnHidechange;
                    Debug.LogWarning(">>>隐藏 len :" + preferWidth);
                }
                changePrefabWidth(data);
            }
        }

        class EmotionItem
        {
            public GameObject GameObject;

            private Button emotionBT;

            public string Name { get; set; }
            public int Id { get; set; }

            public string Code
            {
                // TextMesh Pro sprite tag; id 3 gives "<sprite=3>", which renders the emoji
                // inline.
                get { return "<sprite=" + Id + ">"; }
            }

            public EmotionItem(GameObject go, int id)
            {
                GameObject = go;
                Id = id;
                emotionBT = GameObject.GetComponent<Button>();
                emotionBT.onClick.AddListener(insrtEmotion);

                var emotionText = go.FindChildByName("emotionText").GetComponent<TextMeshProUGUI>();
                emotionText.text = Code;
            }

            public void insrtEmotion()
            {
                // Appends at the end of the input, not at the caret.
                inputText.text += Code;
            }
        }
        public static GameObject IconTypeRoot ;
        private Button hornButton;
        private Button Message_unReadBT;
        public int LUyingtime;
    }
}
