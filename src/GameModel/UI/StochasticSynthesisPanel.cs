/*
 * Runs the random-synthesis screen, with an energy gauge, a countdown to the next play, play
 * counts and four item slots that add energy. Initialize binds the controls, builds the slots from
 * the character's items and shows PanelManager.syntheticGameData if it is set. It also subscribes
 * to item updates and removals, which Hide unsubscribes. ShowGameData, setGametimes and
 * ShowSyntheticGameResult take server data and refresh the gauge, counters and Start button, while
 * StartGame and getAwards send requests back. The countdown lives in the h, m and s fields, which
 * showSendCard and a single timer callback share.
 */
using GameModel.Control;
using GameModel.Data;
using Proto.GameModel;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace GameModel.UI
{
    public class StochasticSynthesisPanel : PanelBase
    {
        private GameObject ToggleRoot;
        private Toggle[] toggleroot;

        private Image ShowEnergy;
        private TextMeshProUGUI ShowEnergyNum;

        private GameObject timeRoot;
        public TextMeshProUGUI Hour;
        public TextMeshProUGUI Minute;
        public TextMeshProUGUI Second;

        private TextMeshProUGUI OwnedPoint;
        private TextMeshProUGUI AllPoint;

        /// <summary>
        /// Holds the first ItemData found for each tracked type. InitializeItem fills it but never
        /// clears it, so an entry from an earlier call stays.
        /// </summary>
        private Dictionary<long, ItemData> aa = new Dictionary<long, ItemData>();

        private Button GoMainPanel;


        private GameObject ImageRoot;
        private Image[] imageRoot;

        private Button GenerateButton;

        public override string AssetName
        {
            get
            {
                return "StochasticSynthesisPanel";
            }
        }
        public override string BundleName
        {
            get
            {
                return "ui/stochasticsynthesispanel";
            }
        }

        /// <summary>
        /// Local copy of the remaining plays, set from server data and raised by the countdown
        /// callback.
        /// </summary>
        private int LeftTodayGameTimes = 0;
        /// <summary>
        /// Created once by showSendCard; later calls only reset h, m and s, which this timer keeps
        /// reading.
        /// </summary>
        private TimerBehaviour time = null;

        private Button StartButton;
        protected override void Initialize(GameObject go)
        {
            timeRoot = Extentions.FindChildByName(go, "timeRoot");
            ToggleRoot = Extentions.FindChildByName(go, "ToggleRoot");
            ImageRoot = Extentions.FindChildByName(go, "ImageRoot");


            // Index order follows the hierarchy, and GetComponentsInChildren also returns an Image
            // on ImageRoot itself. ChangeEnergy needs at least five entries, at indices 0 to 4.
            imageRoot = ImageRoot.GetComponentsInChildren<Image>();

            // toggleroot[i] becomes the slot for type 20018 + i in InitializeItem.
            toggleroot = ToggleRoot.GetComponentsInChildren<Toggle>();
            ShowEnergy = Extentions.FindChildByName(go, "ShowEnergy").GetComponent<Image>();
            ShowEnergyNum = Extentions.FindChildByName(go, "ShowEnergyNum").GetComponent<TextMeshProUGUI>();
            GenerateButton = Extentions.FindChildByName(go, "GenerateButton").GetComponent<Button>();
            StartButton = Extentions.FindChildByName(go, "StartButton").GetComponent<Button>();

            Hour = Extentions.FindChildByName(go, "Hour").GetComponent<TextMeshProUGUI>();
            Minute = Extentions.FindChildByName(go, "Minute").GetComponent<TextMeshProUGUI>();
            Second = Extentions.FindChildByName(go, "Second").GetComponent<TextMeshProUGUI>();

            OwnedPoint = Extentions.FindChildByName(go, "OwnedPoint").GetComponent<TextMeshProUGUI>();

            AllPoint = Extentions.FindChildByName(go, "AllPoint").GetComponent<TextMeshProUGUI>();




            GoMainPanel = Extentions.FindChildByName(go, "GoMainPanel").GetComponent<Button>();


            GoMainPanel.onClick.AddListener(GoMain);

            // Must run after toggleroot is filled above, since one slot is created per toggle.
            InitializeItem();


            // When PanelManager.syntheticGameData is null, the counters keep their prefab values
            // until ShowGameData is called.
            if (PanelManager.syntheticGameData != null)
            {
                ShowGameData(PanelManager.syntheticGameData);
            }
            GenerateButton.onClick.AddListener(getAwards);
            GameMain.Character.OnUpdateItemObject += updateitem;
            GameMain.Character.OnRemoveItemObject += removeitem;
        }
        /// <summary>
        /// Slot wrappers keyed by item type, rebuilt by InitializeItem and looked up by updateitem
        /// and removeitem.
        /// </summary>
        private Dictionary<long, StochasticSynthesisPanel.ItemDataAndTypeData> ItemDataAndTypeDataList = new Dictionary<long, ItemDataAndTypeData>();
        public override void Hide()
        {
            base.Hide();
            GameMain.Character.OnUpdateItemObject -= updateitem;
            GameMain.Character.OnRemoveItemObject -= removeitem;
        }

        public void GoMain()
        {
            // Shows the synthesis hub panel; this panel is not hidden here.
            PanelManager.SynthesisPanel.Show(); ;
        }

        public void ShowGameData(SyntheticGameData SGD)
        {
            Debug.Log("11111");
            ChangeEnergy(SGD.Energy);
            int Lefttime = SGD.NextLeftSeconds;
            Debug.Log("222");
            LeftTodayGameTimes = SGD.LeftTodayGameTimes;
            // Shows remaining over maximum plays, so 3 left of 5 reads "3/5".
            OwnedPoint.text = SGD.LeftTodayGameTimes + "/" + SGD.MaxGameTimes;
            Debug.Log("3333");
            // A nonzero NextLeftSeconds shows the countdown and hides AllPoint; zero does the
            // reverse.
            if (Lefttime != 0)
            {
                showSendCard(Lefttime);
                timeRoot.SetActive(true);
                AllPoint.gameObject.SetActive(false);
            }
            else
            {
                timeRoot.SetActive(false);
                AllPoint.gameObject.SetActive(true);
            }
            Debug.Log("44444");
            // Any earlier StartGame listener is removed first, so one click sends one start request.
            if (SGD.LeftTodayGameTimes>0)
            {
                StartButton.onClick.RemoveListener(StartGame);
                StartButton.onClick.AddListener(StartGame);
            }
            
        }

        public void setGametimes(SyntheticGameData SGD)
        {

            // Hides Start, which ShowSyntheticGameResult shows again. Unlike ShowGameData, a zero
            // NextLeftSeconds leaves the countdown visibility unchanged here.
            StartButton.gameObject.SetActive(false);
            ChangeEnergy(SGD.Energy);
            LeftTodayGameTimes = SGD.LeftTodayGameTimes;
            OwnedPoint.text = SGD.LeftTodayGameTimes + "/" + SGD.MaxGameTimes;
            if (SGD.NextLeftSeconds != 0)
            {
                timeRoot.SetActive(true);
                AllPoint.gameObject.SetActive(false);
                showSendCard(SGD.NextLeftSeconds);
            }
           
        }
        private void StartGame()
        {
            StartSyntheticGameRequest request = new StartSyntheticGameRequest();
            // Rate is always sent as 1 from this panel.
            request.Rate = 1;
            CommandHandle.Send(ServiceMethod.StartSyntheticGame, request);
        }

        public void showSendCard(long timer)
        {
            long timers = timer;
            // Splits the seconds into h, m and s: 3725 gives h = 1, m = 2, s = 5, shown as 01, 02,
            // 05.
            h = timers / 3600;
            m = (timers % 3600) / 60;
            s = (timers % 3600) % 60;
            string houers = h.ToString("00");
            string mines = m.ToString("00");
            string seconds = s.ToString("00");
            Hour.text = houers;
            Minute.text = mines;
            Second.text = seconds;



            // Only the first call creates the timer. The closure reads the fields, so later calls
            // just move its starting point.
            if (time == null)
            {
                time = TimerBehaviour.AddBehaviour((float f) =>
                {
                    // At 00:00:00 the callback returns and the display stays at zero.
                    if (h == 0 && m == 0 && s == 0)
                    {
                        return;
                    }
                    s -= 1;
                    // When the seconds wrap, one minute is taken off and s resets to 59. From
                    // 01:00:00 the next tick gives h 0, m 59, s 59.
                    if (s == -1)
                    {
                        // Each wrap also raises LeftTodayGameTimes by one while it is below 10.
                        // Once it reaches 10, the wrap hides the countdown and shows AllPoint
                        // instead.
                        if (LeftTodayGameTimes < 10)
                        {

                            LeftTodayGameTimes++;
                        }
                        else
                        {
                            timeRoot.SetActive(false);
                            AllPoint.gameObject.SetActive(true);
                        }
                        s = 59;
                        m -= 1;
                        if (m == -1)
                        {
                            m = 59;
                            h -= 1;
                            // Clamped at zero so the display never shows a negative hour.
                            if (h == -1)
                            {
                                h = 0;
                            }
                        }
                    }
                    Hour.text = h.ToString("00");
                    Minute.text = m.ToString("00");
                    Second.text = s.ToString("00");
                }, 1f, 0f, null);
            }
        }
        private void getAwards()
        {
            
            // Sent with a null payload, so the request carries no item or amount.
            CommandHandle.Send(ServiceMethod.GetSyntheticGameAwards,null);
        }

        public void ShowSyntheticGameResult(SyntheticGameResultData SGRD)
        {

            StartButton.gameObject.SetActive(true);
            // Resets the gauge to the lowest band, which also hides GenerateButton.
            ChangeEnergy(0);
        }

        public void ChangeEnergy(int energy)
        {
            Debug.Log("enter  ChangeEnergy");
            // The gauge fill is piecewise: the lowest band is scaled by 0.75, and the others map
            // to fixed steps. For example, 50 gives 0.375; 92 gives 67 + 9 = 76, so 0.76; 97 gives
            // 91, so 0.91; and 100 gives 1.0.
            float count = energy / 100f;
            Debug.Log("energy   " + energy);
            Debug.Log("imageRoot   " + imageRoot.Length);
            // Each band activates exactly one of the five images, and GenerateButton is hidden
            // only for energy from 0 to 89.
            if (0 <= energy && energy <= 89)
            {
                imageRoot[0].gameObject.SetActive(true);
                imageRoot[1].gameObject.SetActive(false);
                imageRoot[2].gameObject.SetActive(false);
                imageRoot[3].gameObject.SetActive(false);
                imageRoot[4].gameObject.SetActive(false);
                count = 0.75f * count;
                GenerateButton.gameObject.SetActive(false);
            }
            else if (90 <= energy && energy <= 95)
            {
                imageRoot[0].gameObject.SetActive(false);
                imageRoot[1].gameObject.SetActive(true);
                imageRoot[2].gameObject.SetActive(false);
                imageRoot[3].gameObject.SetActive(false);
                imageRoot[4].gameObject.SetActive(false);
                int a = 67 + 3 * (energy - 89);
                count = a / 100f;
                GenerateButton.gameObject.SetActive(true);
            }
            else if (96 <= energy && energy <= 98)
            {
                imageRoot[0].gameObject.SetActive(false);
                imageRoot[1].gameObject.SetActive(false);
                imageRoot[2].gameObject.SetActive(true);
                imageRoot[3].gameObject.SetActive(false);
                imageRoot[4].gameObject.SetActive(false);
                int a = 85 + 3 * (energy - 95);
                count = a / 100f;
                GenerateButton.gameObject.SetActive(true);
            }
            else if (99 <= energy && energy <= 100)
            {
                imageRoot[0].gameObject.SetActive(false);
                imageRoot[1].gameObject.SetActive(false);
                imageRoot[2].gameObject.SetActive(false);
                imageRoot[3].gameObject.SetActive(true);
                imageRoot[4].gameObject.SetActive(false);
                int a = 94 + 3 * (energy - 98);
                count = a / 100f;
                GenerateButton.gameObject.SetActive(true);
            }
            else
            {
                // Values below 0 or above 100 land here, keep count at energy / 100 and show the
                // fifth image.
                imageRoot[0].gameObject.SetActive(false);
                imageRoot[1].gameObject.SetActive(false);
                imageRoot[2].gameObject.SetActive(false);
                imageRoot[3].gameObject.SetActive(false);
                imageRoot[4].gameObject.SetActive(true);
                GenerateButton.gameObject.SetActive(true);
            }
            ShowEnergy.fillAmount = count;
            ShowEnergyNum.text = energy.ToString();
        }

        void updateitem(ItemData data)
        {
            // Only types present in ItemDataAndTypeDataList react; other items are ignored.
            if (ItemDataAndTypeDataList.ContainsKey(data.Type))
            {
                ItemDataAndTypeDataList[data.Type].Updata(data);
            }
        }
        void removeitem(ItemData data)
        {
            if (ItemDataAndTypeDataList.ContainsKey(data.Type))
            {
                // A removed item turns the slot back to its empty state, with count 0/1.
                ItemDataAndTypeDataList[data.Type].Updata(null);
            }
        }

        void InitializeItem()
        {
            ItemDataAndTypeDataList.Clear();
            foreach (var item in GameMain.Character.ItemObjects)
            {
                // Only these four consecutive type ids are collected, and the loop below builds
                // one slot per toggle for types from 20018 upward.
                if (item.Value.Type == 20018 || item.Value.Type == 20019 || item.Value.Type == 20020 || item.Value.Type == 20021)
                {
                    if (!aa.ContainsKey(item.Value.Type))
                    {
                        aa.Add(item.Value.Type, item.Value);
                    }
                }
            }



            for (int i = 0; i < toggleroot.Length; i++)
            {
                int itemtype = 20018 + i;
                if (aa.ContainsKey(itemtype))
                {
                    ItemTypeData dataa = DataManager.FindItemType(itemtype);
                    // itemtype - 20018 equals i, so the slot uses toggle i. A type with no owned
                    // item still gets a slot, with null data.
                    ItemDataAndTypeData itmeda = new ItemDataAndTypeData(toggleroot[itemtype - 20018].gameObject, aa[itemtype], dataa);
                    ItemDataAndTypeDataList.Add(itemtype, itmeda);
                }
                else
                {
                    ItemTypeData dataa = DataManager.FindItemType(itemtype);
                    ItemDataAndTypeData itmeda = new ItemDataAndTypeData(toggleroot[itemtype - 20018].gameObject, null, dataa);
                    ItemDataAndTypeDataList.Add(itemtype, itmeda);
                }
            }
        }

        private void StochasticSynthesisGame()
        {
        }

        /// <summary>
        /// Countdown state shared by showSendCard and the timer closure.
        /// </summary>
        long h = 0;
        long m = 0;
        long s = 0;

        /// <summary>
        /// Wraps one toggle slot: it loads the icon and quality sprites asynchronously, shows the
        /// name, owned count and energy range, and lets the item be used to add energy.
        /// </summary>
        private class ItemDataAndTypeData
        {
            private ItemData Data { get; set; }
            private ItemTypeData TypeData { get; set; }

            private GameObject Item;

            private Toggle toggle;

            private Image Quality;
            private Image Icon;
            private TextMeshProUGUI name;
            private TextMeshProUGUI count;
            private TextMeshProUGUI energy;
            private Button button;

            /// <param name="_data">物品数据</param>
            /// <param name="_typedata">物品类型表数据</param>

            public ItemDataAndTypeData(GameObject _item, ItemData _data, ItemTypeData _typedata)
            {
                Item = _item;
                Data = _data;
                TypeData = _typedata;
                toggle = Item.GetComponent<Toggle>();

                Quality = Extentions.FindChildByName(Item, "Quality").GetComponent<Image>();
                Icon = Extentions.FindChildByName(Item, "Icon").GetComponent<Image>();
                // Sprites arrive asynchronously, so the icon and frame may appear after the text.
                ResourceLoader.Instance.LoadAssetAsyn(TypeData.IconBundle, TypeData.Icon, (s) => { Icon.sprite = s; Icon.overrideSprite = s; }, 0, UnloadLevel.AsScene, true);
                // The quality sprite name is built from the quality's integer value, so quality 3
                // loads SyntheticQuality3.
                ResourceLoader.Instance.LoadAssetAsyn("ui/commonsprite", "SyntheticQuality" + (int)TypeData.Quality, (s) => { Quality.sprite = s; Quality.overrideSprite = s; }, 0, UnloadLevel.AsScene, true);

                name = Extentions.FindChildByName(Item, "name").GetComponent<TextMeshProUGUI>();
                count = Extentions.FindChildByName(Item, "count").GetComponent<TextMeshProUGUI>();
                energy = Extentions.FindChildByName(Item, "energy").GetComponent<TextMeshProUGUI>();
                button = Extentions.FindChildByName(Item, "button").GetComponent<Button>();



                name.text = TypeData.Name;

                Updata(_data);
            }

            public void Updata(ItemData _data)
            {
                Data = _data;
                // Listeners are cleared first, so repeated Updata calls do not stack handlers.
                button.onClick.RemoveAllListeners();
                toggle.onValueChanged.RemoveAllListeners();

                // The type's first function is cast to SyntheticEnergy, and its range is shown as
                // Min-Max, for example 5-10.
                var syntheticEnergy = (SyntheticEnergy)TypeData.Functions[0];
                energy.text = syntheticEnergy.Min + "-" + syntheticEnergy.Max;

                if (Data != null)
                {
                    count.text = Data.Count + "/" + 1;
                    // The button is wired, but its visibility is left to the toggle handler, which
                    // shows it only while the toggle is on.
                    button.onClick.AddListener(AddEnergy);
                    toggle.onValueChanged.AddListener((b) => { changeItem(b); });

                }
                else
                {
                    count.text = 0 + "/" + 1;
                    // With no item the button is hidden, and the toggle has no listener, so it
                    // stays hidden.
                    button.gameObject.SetActive(false);
                }
                
            }
            private void changeItem(bool b)
            {
                if (b==true)
                {
                    button.gameObject.SetActive(true);
                }
                else
                {
                    button.gameObject.SetActive(false);
                }
            }
            private void AddEnergy()
            {
                ItemFunction function = TypeData.Functions[0];
                // Uses the held item through the type's first function, passing null as the second
                // argument.
                function.Use(Data, null);

            }




        }
    }
	}
