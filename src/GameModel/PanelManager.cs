/*
 * Static hub for the interface layer. It keeps a stack whose top panel holds focus, one lazily
 * created instance per panel type, a shared buffer of pointer raycast hits, and a name-keyed
 * GameObject pool parked under an inactive root. Initialize must run after GameMain has built
 * UI2DRoot and UI3DRoot; it starts the font and sprite loads, creates the message box, builds the
 * pool roots and hooks the tap sound. IsPointerOverUI refills the raycast buffer. GetDataWrap,
 * IsOverObject and IsOverButton only read that buffer, so they reflect the most recent
 * IsPointerOverUI call.
 */
using UnityEngine;
using System.Collections;
using GameModel.UI;
using System.Collections.Generic;
using UnityEngine.UI;
using CLRSharp;
using Proto.GameModel;
using GameModel.Control;
using GameModel.Data;
using TMPro;
using UnityEngine.EventSystems;

namespace GameModel
{
    public static class PanelManager
    {
        /// <summary>
        /// Set by GameMain.Start to the full-screen panel root under UI2DRoot.
        /// </summary>
        public static RectTransform transform;

        /// <summary>
        /// The top of the stack is the panel treated as current and given focus.
        /// </summary>
        private static Stack<PanelBase> panelStack = new Stack<PanelBase>();

        /// <summary>
        /// Null until the asynchronous font load in Initialize completes.
        /// </summary>
        public static TMP_FontAsset Font = null;

        public static bool UIControlLocked = false;
        public static bool CreateSceneFlag = false;
        public static bool PlacePanelDebugFlag = true;

        public static Proto.GameModel.SyntheticGameData syntheticGameData = null;

        public static PanelType PanelInputType = PanelType.签名;

        public enum PanelType
        {
            签名,
            快聊
        }

        /// <summary>
        /// No duplicate check: pushing the same panel twice leaves two entries that must each be
        /// popped.
        /// </summary>
        public static void AddToStack(PanelBase p)
        {
            panelStack.Push(p);
        }

        /// <summary>
        /// Pops only the top entry without calling Hide on it, then focuses the new top. Does
        /// nothing on an empty stack.
        /// </summary>
        public static void CloseCurrent()
        {
            if (panelStack.Count > 0)
            {
                panelStack.Pop();
                FocusStackFirst();
            }
        }

        public static void FocusStackFirst()
        {
            if (panelStack.Count > 0)
            {
                panelStack.Peek().Focus();
            }
        }

        /// <summary>
        /// Pops and hides panels from the top down until the stack is empty.
        /// </summary>
        public static void CloseAll()
        {
            while (panelStack.Count > 0)
            {
                PanelBase p = panelStack.Pop();
                p.Hide();
            }
        }

        public static bool HaveCurrent
        {
            get
            {
                return panelStack.Count > 0;
            }
        }

        public static PanelBase CurrentPanel
        {
            // Returns null rather than throwing when no panel is stacked.
            get { if (panelStack.Count > 0) { return panelStack.Peek(); } else return null; }
        }
        /// <summary>
        /// LoadingPanel events are registered only inside the font callback, so they exist only
        /// once the font has arrived. PassingMask is initialized when the common sprite asset is
        /// loaded. The message box is created only if missing. Each call still builds new pool
        /// roots and a new audio source, and adds another OnTap handler.
        /// </summary>
        public static void Initialize()
        {
            //拿到自定义文字字体。
            ResourceLoader.Instance.LoadAssetAsyn<TMP_FontAsset>("ui/font", "round SDF", (f) =>
            {
                Font = f;
                LoadingPanel.RegisterEvent();
            });

            //自动加载
            ResourceLoader.Instance.RegisterAsset<GameObject>("ui/commonsprite", (g) => PassingMask.Initialize());

            if (_messageBox == null)
            {
                _messageBox = new UI.MessageBox();
            }

            // Both pool roots are inactive, so anything parented under them is hidden without
            // being disabled itself.
            poolRoot = new GameObject("poolRoot").transform;
            poolRoot.SetParent(GameMain.UI2DRoot.transform, false);
            poolRoot.gameObject.SetActive(false);

            pool3DRoot = new GameObject("pool3DRoot").transform;
            pool3DRoot.SetParent(GameMain.UI3DRoot.transform, false);
            pool3DRoot.gameObject.SetActive(false);

            //响应鼠标轻点声音。
            TapRecognizer tg = GameApplication.Instance.gestures.GetComponent<TapRecognizer>();
            tg.OnGesture += OnTap;

            uiAudioSource = GameMain.UI2DRoot.gameObject.AddComponent<AudioSource>();

         
            // The click clip is loaded synchronously, so it is set before Initialize returns.
            uiAudioSource.clip = ResourceLoader.Instance.LoadAsset<AudioClip>("ui/AudioClip", "click001");

        }

     
        /// <summary>
        /// The order matters. IsPointerOverUI refills raycastResults, and the &amp;&amp; only then
        /// lets IsOverButton read the fresh topmost hit. The click plays only when that hit carries
        /// a Button or Toggle.
        /// </summary>
        private static void OnTap(TapGesture tg)
        {
            if (IsPointerOverUI() && IsOverButton())
            {
                uiAudioSource.Play();
            }
        }





        #region Items

        private static UI.MessageBox _messageBox;

        /// <summary>
        /// Unlike the other accessors this one never creates an instance, so it returns null until
        /// Initialize has run.
        /// </summary>
        public static UI.MessageBox MessageBox
        {
            get
            {
                return _messageBox;
            }
        }

        private static PromptMessage _PromptMessage;

        /// <summary>
        /// Each panel accessor below follows the same pattern: the first read constructs the panel,
        /// and later reads return that same instance.
        /// </summary>
        public static PromptMessage PromptMessage
        {
            get
            {
                if (_PromptMessage == null)
                {
                    _PromptMessage = new UI.PromptMessage();
                }
                return _PromptMessage;
            }
        }

        private static LotteryPanel _lotterypanel;

        public static LotteryPanel LotteryPanel
        {
            get
            {
                if (_lotterypanel == null)
                {
                    _lotterypanel = new UI.LotteryPanel();
                }
                return _lotterypanel;
            }
        }

        private static AnnoumcementPanel _annoumcementpanel;

        public static AnnoumcementPanel AnnoumcementPanel
        {
            get
            {
                if (_annoumcementpanel == null)
                {
                    _annoumcementpanel = new UI.AnnoumcementPanel();
                }
                return _annoumcementpanel;
            }
        }

        private static LoginPanel _loginPanel;

        public static LoginPanel LoginPanel
        {
 
            get
            {

                if (_loginPanel == null)
                    {
                    _loginPanel = new UI.LoginPanel();
                    }
                return _loginPanel;
            }
        }

        private static MailPanel _mailPanel;

        public static MailPanel MailPanel
        {
            get
            {
                if (_mailPanel == null)
                {
                    _mailPanel = new UI.MailPanel();
                }
                return _mailPanel;
            }
        }
        private static FriendPanel _friendpanel;

        public static FriendPanel FriendPanel
        {

            get
            {
                if (_friendpanel == null)
                {
                    _friendpanel = new UI.FriendPanel();
                }
                return _friendpanel;

            }
        }

        /// <summary>
        /// This backing field is public. Setting it to null makes the next read of
        /// NewCharacterPanel construct a fresh panel. The same holds for the other public backing
        /// fields below.
        /// </summary>
        public static NewCharacterPanel _newCharacterPanel;

        public static NewCharacterPanel NewCharacterPanel
        {
            get
            {
                if (_newCharacterPanel == null)
                {
                    _newCharacterPanel = new UI.NewCharacterPanel();
                }
                return _newCharacterPanel;
            }
        }


        private static MainPanel _mainPanel;

        public static MainPanel MainPanel
        {
            get
            {
                if (_mainPanel == null)
                {
                    _mainPanel = new UI.MainPanel();
                }
                return _mainPanel;
            }
        }

        private static ContextPanel _contextPanel;

        public static ContextPanel ContextPanel
        {
            get

            {
                if (_contextPanel == null)
                {
                    _contextPanel = new UI.ContextPanel();
                }
                return _contextPanel;
            }
        }

        private static UI.FightMainPanel _fightmainpanel;

        public static UI.FightMainPanel FightMainPanel
        {
            get
            {

                if (_fightmainpanel == null)
                {
                    _fightmainpanel = new UI.FightMainPanel();
                }
                return _fightmainpanel;
            }
        }

        /// <summary>
        /// A null scene or a MainWorld scene shows MainPanel, and a MonsterForest scene shows
        /// FightMainPanel. Any other dimension type shows nothing.
        /// </summary>
        public static void ReturnMainPanel()
        {
            if (SceneManager.CurrentScene == null || SceneManager.CurrentScene.TypeData.DimensionType == DimensionType.MainWorld)
            {
                PanelManager.MainPanel.Show();
            }
            else if (SceneManager.CurrentScene.TypeData.DimensionType == DimensionType.MonsterForest)
            {
                PanelManager.FightMainPanel.Show(); 
            }
        }

        private static SpeakPanel _speakPanel;

        public static SpeakPanel SpeakPanel
        {
            get
            {

                if (_speakPanel == null)
                {
                    _speakPanel = new UI.SpeakPanel();
                }
                return _speakPanel;
            }
        }

        private static TestPanel _testPanel;

        public static TestPanel TestPanel
        {
            get
            {
                if (_testPanel == null)
                {

                    _testPanel = new UI.TestPanel();
                }
                return _testPanel;
            }
        }
        static LoadingPanel _loadingPanel;

        public static LoadingPanel LoadingPanel
        {
            get
            {

                if (_loadingPanel == null)
                {
                    _loadingPanel = new UI.LoadingPanel();
                }
                return _loadingPanel;
            }
        }
        public static Transform poolRoot;
        public static Transform pool3DRoot;
        static SceneListPanel _sceneListPanel;
        public static SceneListPanel SceneListPanel
        {
            get
            {
                if (_sceneListPanel == null)
                {
                    _sceneListPanel = new UI.SceneListPanel();
                }
                return _sceneListPanel;
            }
        }
        /// <summary>
        /// Reads the backing field directly, so asking whether the list is showing never constructs
        /// the panel.
        /// </summary>
        public static bool IsSceneListPanelShowing
        {
            get
            {
                return _sceneListPanel != null && _sceneListPanel.IsActive;
            }
        }
        static BagPanel _bagPanel;
        public static BagPanel BagPanel
        {
            get
            {
                if (_bagPanel == null)
                {
                    _bagPanel = new BagPanel();
                }
                return _bagPanel;
            }
        }
        public static PlacePanel _placePanel;
        public static PlacePanel PlacePanel
        {
            get
            {
                if (_placePanel == null)
                {
                    _placePanel = new PlacePanel();
                }
                return _placePanel;
            }
        }
        public static PlacePanelPc _placePanelPc;

        public static PlacePanelPc PlacePanelPc
        {
            get
            {
                if (_placePanelPc == null)
                {
                    _placePanelPc = new PlacePanelPc();
                }
                return _placePanelPc;
            }
        }

        static ShopPanel _ShopPanel;
        public static ShopPanel ShopPanel
        {
            get
            {
                if (_ShopPanel == null)
                {
                    _ShopPanel = new ShopPanel();
                }
                return _ShopPanel;
            }
        }
        static FurnitureStorePanel _FurnitureStorePanel;
        public static FurnitureStorePanel FurnitureStorePanel
        {
            get
            {
                if (_FurnitureStorePanel == null)
                {
                    _FurnitureStorePanel = new FurnitureStorePanel();
                }
                return _FurnitureStorePanel;
            }
        }

        static MissionPanel _missiopanel;
        public static MissionPanel MissionPanel
        {
            get
            {
                if (_missiopanel == null)
                {
                    _missiopanel = new MissionPanel();
                }
                return _missiopanel;
            }
        }

        static SceneSetPanel _scenesetpanel;
        public static SceneSetPanel SceneSetPanel
        {
            get
            {
                if (_scenesetpanel == null)
                {
                    _scenesetpanel = new SceneSetPanel();
                }
                return _scenesetpanel;
            }
        }

        static SettingPanel _settingPanel;
        public static SettingPanel SettingPanel
        {
            get
            {
                if (_settingPanel == null)
                {
                    _settingPanel = new SettingPanel();
                }
                return _settingPanel;
            }
        }

        static ChangeAvatarPanel _changeavatarPanel;
        public static ChangeAvatarPanel ChangeAvatarPanel
        {
            get
            {
                if (_changeavatarPanel == null)
                {
                    _changeavatarPanel = new ChangeAvatarPanel();
                }
                return _changeavatarPanel;
            }
        }

        static ChangeRolePanel _changerolepanel;
        public static ChangeRolePanel ChangeRolePanel
        {
            get
            {
                if (_changerolepanel == null)
                {
                    _changerolepanel = new ChangeRolePanel();
                }
                return _changerolepanel;
            }
        }

        static ChangeEquipColorPanel _changeEquipColorPanel;
        public static ChangeEquipColorPanel ChangeEquipColorPanel
        {
            get
            {
                if (_changeEquipColorPanel == null)
                {
                    _changeEquipColorPanel = new ChangeEquipColorPanel();
                }
                return _changeEquipColorPanel;
            }
        }

        static CombinePropPanel _combineproppanel;
        public static CombinePropPanel CombinePropPanel
        {
            get
            {
                if (_combineproppanel == null)
                {
                    _combineproppanel = new CombinePropPanel();
                }
                return _combineproppanel;
            }
        }

        static SynthesisPanel _synthesispanel;
        public static SynthesisPanel SynthesisPanel
        {
            get
            {
                if (_synthesispanel == null)
                {
                    _synthesispanel = new SynthesisPanel();
                }
                return _synthesispanel;
            }
        }

        static SyntheticMapPanel _syntheticmappanel;
        public static SyntheticMapPanel SyntheticMapPanel
        {
            get
            {
                if (_syntheticmappanel == null)
                {
                    _syntheticmappanel = new SyntheticMapPanel();
                }
                return _syntheticmappanel;
            }
        }

        static StochasticSynthesisPanel _stochasticsynthesispanel;
        public static StochasticSynthesisPanel StochasticSynthesisPanel
        {
            get
            {
                if (_stochasticsynthesispanel == null)
                {
                    _stochasticsynthesispanel = new StochasticSynthesisPanel();
                }
                return _stochasticsynthesispanel;
            }
        }

        static FurnitureSmeltPanel _furnituresmeltpanel;
        public static FurnitureSmeltPanel FurnitureSmeltPanel
        {
            get
            {
                if (_furnituresmeltpanel == null)
                {
                    _furnituresmeltpanel = new FurnitureSmeltPanel();
                }
                return _furnituresmeltpanel;
            }
        }

        public static SimpleInputPanel _SimpleInputPanel;

        public static SimpleInputPanel SimpleInputPanel
        {
            get
            {
                if (_SimpleInputPanel == null)
                {
                    _SimpleInputPanel = new SimpleInputPanel();
                }
                
                return _SimpleInputPanel;
            }
        }
        #endregion



        public static EditScenePanel _editScenePanel;

        public static EditScenePanel EditScenePanel
        {
            get
            {
                if (_editScenePanel == null)
                {
                    _editScenePanel = new EditScenePanel();
                }

                return _editScenePanel;
            }
        }

        /// <summary>
        /// Uses only the topmost hit from the last IsPointerOverUI call. Returns null when there
        /// was no hit or that object has no DataWrap.
        /// </summary>
        public static DataWrap GetDataWrap()
        {
            if (raycastResults.Count > 0)
            {
                DataWrap dw = raycastResults[0].gameObject.GetComponent<DataWrap>();
                return dw;

            }

            return null; 
        }


        public enum PlaceSceneObjectStatus
        {
            Normal,
            Placeing
        }

        public static PlaceSceneObjectStatus CurrentPlaceSceneObjectStatus
        {
            get;
            set;
        }
        public static bool isPlacePanelShow = false;

        static bool isOverUI = false;
        public static bool DragFromUI = false;

        /// <summary>
        /// Shared hit buffer. EventSystem.RaycastAll clears it and refills it sorted, so index 0 is
        /// the topmost hit.
        /// </summary>
        static List<RaycastResult> raycastResults = new List<RaycastResult>();


        /// <summary>
        /// isOverUI is reset first, so the raycast runs on every call. It uses the mouse position
        /// and needs an active EventSystem. A call with no hits leaves the buffer empty for the
        /// readers below.
        /// </summary>
        public static bool IsPointerOverUI()
        {
            isOverUI = false;
            if (!isOverUI)
            {
                PointerEventData pointerData = new PointerEventData(EventSystem.current);
                pointerData.position = Input.mousePosition;

                EventSystem.current.RaycastAll(pointerData, raycastResults);
                if (raycastResults.Count > 0)
                {
                    isOverUI = true;
                }

            }
            return isOverUI;
        }

        /// <summary>
        /// Compares only the name of the topmost hit, so a match further down the hit list returns
        /// false.
        /// </summary>
        public static bool IsOverObject(string name)
        {
            if (raycastResults.Count > 0)
            {
                if (raycastResults[0].gameObject.name == name)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsOverButton()
        {
            if (raycastResults.Count > 0)
            {
                Button b = raycastResults[0].gameObject.GetComponent<Button>();
                Toggle t = raycastResults[0].gameObject.GetComponent<Toggle>();
                // The Toggle is tested through Unity's implicit bool conversion. Components on
                // parent objects of the hit are not considered.
                if (b != null || t)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Maps a pool name to a stack of parked objects, which are handed back last in, first out.
        /// </summary>
        public static Dictionary<string, Stack<GameObject>> itemPool = new Dictionary<string, Stack<GameObject>>();

        static AudioSource uiAudioSource;

        /// <summary>
        /// Returns null when the name is unknown or its stack is empty. A returned object is still
        /// parented under the inactive poolRoot until the caller moves it.
        /// </summary>
        public static GameObject GetItemFromPool(string name)
        {
            if (itemPool.ContainsKey(name) && itemPool[name].Count > 0)
            {
                GameObject go = itemPool[name].Pop();

                return go;
            }
            return null;
        }

        /// <summary>
        /// 缓存一个物体到UI池中。
        /// </summary>
        /// <param name="name"></param>
        /// <param name="go"></param>
        /// <returns></returns>
        public static GameObject CacheItemToPool(string name, GameObject go)
        {
            // The stack for a name is created on first use, so callers need no prior registration.
            if (!itemPool.ContainsKey(name))
            {
                itemPool[name] = new Stack<GameObject>();
            }

            Stack<GameObject> gostack = itemPool[name];

            // Reparenting under the inactive poolRoot hides the object, and the default SetParent
            // keeps its world position. The method always returns null.
            go.transform.SetParent(poolRoot);

            gostack.Push(go);
            return null;
        }

        /// <summary>
        /// Drops the whole stack for the name and returns true if it existed. The pooled objects
        /// are not destroyed and stay under poolRoot.
        /// </summary>
        public static bool CleanCacheItemByName(string name)
        {
            if (itemPool.ContainsKey(name))
            {
                itemPool[name].Clear();
                itemPool.Remove(name);
                return true;
            }
            else {
                return false; 
            }
        }



    }
}
