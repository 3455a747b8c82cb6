/*
 * Runs the scene-object placement panel: it lists placeable items in a DelayLoadGrid, filtered by
 * furniture category, box quality or a name search, and turns tap, long-press and drag gestures
 * into selecting, moving and placing scene objects in the current TPSScene. It also shows four
 * award-key counters, each with a countdown. Initialize caches child widgets by name and
 * subscribes to character, settings and key-time events, which OnClickBackButton removes again;
 * Show registers the gesture handlers. Every scene-object add, update or remove re-runs the
 * current listing through UpdatePanel. Dragging is a small state machine in OnTouchDrag, driven by
 * startItem and the isDragingItem, isMovingObject and isDragFromSceneObject flags.
 */
using UnityEngine;
using UnityEngine.UI;
using Proto;
using System.Collections.Generic;
using GameModel.Data;
using Proto.GameModel;
using GridMap;
using GameModel.Control;
using TMPro;
using Object = UnityEngine.Object;
using UnityEngine.Rendering;

namespace GameModel.UI
{
    /// <summary>
    /// A root PanelBase panel. Its fields fall into three groups: widget references found once in
    /// Initialize, the current listing state, and the drag and selection state shared by the
    /// gesture handlers.
    /// </summary>
    public class PlacePanelPc : PanelBase
    {
        /// <summary>
        /// Chooses which listing UpdatePanel rebuilds. OnChangeFurnitureToggle sets it to true when
        /// that toggle turns on, and OnChangeBoxToggle sets it to false. Turning a toggle off
        /// leaves it unchanged.
        /// </summary>
        bool isFurPanel = true;
        /// <summary>
        /// Holds the last search text. A non-empty value makes UpdatePanel re-run the search
        /// instead of the category listing. Only ChangePart clears it, so switching to boxes and
        /// back keeps it set.
        /// </summary>
        string searchNameCache = string.Empty;
        GameObject root;

        Button backButton;
        DelayLoadGrid gridRoot;
        ScrollRect itemScroll;
        Toggle furnitureToggle, boxToggle;
        GameObject furnitureToggleChooseImage, boxToggleChooseImage;
        GameObject furnitureToggleText, furnitureToggleChooseText, boxToggleText, boxToggleChooseText;
        Button searchButton;
        Text searchInput;
        GameObject furRoot, boxRoot;

        GameObject boxPartRoot;

        /// <summary>
        /// Maps a scene-object Id to the PlaceItem built for it. Each UpdatePlaceItems call
        /// overwrites entries for the ids it lists. Entries from earlier listings are never
        /// removed.
        /// </summary>
        Dictionary<long, PlaceItem> items = new Dictionary<long, PlaceItem>();

        public override string BundleName { get { return "ui/placepanelpc"; } }

        public override string AssetName { get { return "PlacePanelPc"; } }

        /// <summary>
        /// Always true, so the panel reports itself as a root panel to the PanelBase machinery.
        /// </summary>
        public override bool IsRoot
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Every widget is looked up by child name, so renaming a child in the prefab breaks the
        /// lookup at load time. The steps run in order: event subscriptions, widget lookups, hiding
        /// the object buttons, building the default furniture listing, then requesting key data.
        /// </summary>
        protected override void Initialize(GameObject go)
        {
            root = go;

            // add listen

            GameMain.Character.OnAddSceneObject += Character_OnAddSceneObject; ;
            // Adding, updating and removing a scene object all lead to UpdatePanel.
            // OnClickBackButton removes these handlers again.
            GameMain.Character.OnUpdateSceneObject += Character_OnUpdateSceneObject;
            GameMain.Character.OnRemoveSceneObject += Character_OnRemoveSceneObject;

            // These settings only update LongPassTimer and DragDistanceX. The long-press duration
            // is copied into the recognizer only in RegisterGestureEvent, so a change made while
            // the panel is shown takes effect at the next Show.
            PanelManager.SettingPanel.OnDragDistanceXChanged += ChangedragDistanceX;
            PanelManager.SettingPanel.OnSetLongPassTimeChanged += SetLongPassTime;

            // ShowKeysTime receives the reply to the GetAwardsKeys request sent at the end of this
            // method. The countdown timers also send that request again when they reach zero.
            DataManager.updateKeysTime += ShowKeysTime;

            backButton = go.FindChildByName("closeButton").GetComponent<Button>();
            backButton.onClick.AddListener(OnClickBackButton);

            sceneobjectButtons = go.FindChildByName("sceneobjectButtons").GetComponent<RectTransform>();
            pickUpButton = sceneobjectButtons.gameObject.FindChildByName("pickUpButton").GetComponent<Button>();
            pickUpButton.onClick.AddListener(PickUpObject);
            rotateButton = sceneobjectButtons.gameObject.FindChildByName("rotateButton").GetComponent<Button>();
            rotateButton.onClick.AddListener(OnClickRotateButton);

            gridRoot = go.FindChildByName("gridRoot").GetComponent<DelayLoadGrid>();
            // Clears whatever children the prefab contains, so the grid starts empty before the
            // first InitializeItems call.
            gridRoot.gameObject.DeleteAllChildren();
            itemScroll = go.FindChildByName("itemScroll").GetComponent<ScrollRect>();

            furnitureToggle = go.FindChildByName("furnitureToggle").GetComponent<Toggle>();
            boxToggle = go.FindChildByName("boxToggle").GetComponent<Toggle>();
            furnitureToggleChooseImage = furnitureToggle.gameObject.FindChildByName("chooseImage");
            boxToggleChooseImage = boxToggle.gameObject.FindChildByName("chooseImage");
            furnitureToggleText = furnitureToggle.gameObject.FindChildByName("text");
            furnitureToggleChooseText = furnitureToggle.gameObject.FindChildByName("textChoose");
            boxToggleText = boxToggle.gameObject.FindChildByName("text");
            boxToggleChooseText = boxToggle.gameObject.FindChildByName("textChoose");
            // The bool argument is ignored. Each handler reads the toggle's isOn itself and
            // branches on it.
            furnitureToggle.onValueChanged.AddListener((bool isOn) => OnChangeFurnitureToggle());
            boxToggle.onValueChanged.AddListener((bool isOn) => OnChangeBoxToggle());

            showHideAnimator = go.FindChildByName("animlayout").GetComponent<Animator>();
            selectedMask = go.FindChildByName("selectedMask");
            // search
            searchButton = go.FindChildByName("searchButton").GetComponent<Button>();
            searchButton.onClick.AddListener(OnClickSearchButton);
            searchInput = go.FindChildByName("inputText").GetComponent<Text>();

            furRoot = go.FindChildByName("furRoot");
            boxRoot = go.FindChildByName("boxRoot");

            boxPartRoot = go.FindChildByName("boxPartRoot");

            furniturePartList = go.FindChildByName("furniturePartList");
            // The part toggle named "3" is the default category. OnChangeFurnitureToggle forces it
            // on.
            FirstFurniturePartToggle = furniturePartList.FindChildByName("3").GetComponent<Toggle>();
            allPart = furniturePartList.GetComponentsInChildren<Toggle>();
            foreach (var part in allPart)
            {
                // Each part toggle's GameObject name is parsed as its category index. A
                // non-numeric name throws FormatException when that toggle changes, not here.
                part.onValueChanged.AddListener((bool isOn) => ChangePart(int.Parse(part.name), part));
            }
            boxTogglesRoot = go.FindChildByName("boxPartRoot");
            boxToggles = boxTogglesRoot.GetComponentsInChildren<Toggle>();
            // The box toggle named "1" is the default quality. OnChangeBoxToggle forces it on.
            // Like the part toggles, each box toggle's name is parsed as an int, here its quality.
            FirstBoxToggle = boxTogglesRoot.FindChildByName("1").GetComponent<Toggle>();
            foreach (var box in boxToggles)
            {
                box.onValueChanged.AddListener((bool isOn) => ChangeBox(int.Parse(box.name), box));
            }
            // key
            keyOneRoot = go.FindChildByName("keyLevelOne");
            keyTwoRoot = go.FindChildByName("keyLevelTwo");
            keyThreeRoot = go.FindChildByName("keyLevelThree");
            keyFourRoot = go.FindChildByName("keyLevelFour");
            // The four key levels map to list indices 0 to 3, in the order One, Two, Three, Four.
            // ShowKeysTime addresses them with the same index i it uses for akd.Datas, so data
            // entry i is shown in level i+1's widgets.
            keyCountList = new List<TextMeshProUGUI>();
            keyOneCountText = keyOneRoot.FindChildByName("keyCountText").GetComponent<TextMeshProUGUI>();
            keyTwoCountText = keyTwoRoot.FindChildByName("keyCountText").GetComponent<TextMeshProUGUI>();
            keyThreeCountText = keyThreeRoot.FindChildByName("keyCountText").GetComponent<TextMeshProUGUI>();
            keyFourCountText = keyFourRoot.FindChildByName("keyCountText").GetComponent<TextMeshProUGUI>();
            keyCountList.Add(keyOneCountText);
            keyCountList.Add(keyTwoCountText);
            keyCountList.Add(keyThreeCountText);
            keyCountList.Add(keyFourCountText);
            keyHourList = new List<TextMeshProUGUI>();
            keyOneHourText = keyOneRoot.FindChildByName("hour").GetComponent<TextMeshProUGUI>();
            keyTwoHourText = keyTwoRoot.FindChildByName("hour").GetComponent<TextMeshProUGUI>();
            keyThreeHourText = keyThreeRoot.FindChildByName("hour").GetComponent<TextMeshProUGUI>();
            keyFourHourText = keyFourRoot.FindChildByName("hour").GetComponent<TextMeshProUGUI>();
            keyHourList.Add(keyOneHourText);
            keyHourList.Add(keyTwoHourText);
            keyHourList.Add(keyThreeHourText);
            keyHourList.Add(keyFourHourText);
            keyMinuteList = new List<TextMeshProUGUI>();
            keyOneMinuteText = keyOneRoot.FindChildByName("minute").GetComponent<TextMeshProUGUI>();
            keyTwoMinuteText = keyTwoRoot.FindChildByName("minute").GetComponent<TextMeshProUGUI>();
            keyThreeMinuteText = keyThreeRoot.FindChildByName("minute").GetComponent<TextMeshProUGUI>();
            keyFourMinuteText = keyFourRoot.FindChildByName("minute").GetComponent<TextMeshProUGUI>();
            keyMinuteList.Add(keyOneMinuteText);
            keyMinuteList.Add(keyTwoMinuteText);
            keyMinuteList.Add(keyThreeMinuteText);
            keyMinuteList.Add(keyFourMinuteText);
            keySecondList = new List<TextMeshProUGUI>();
            keyOneSecondText = keyOneRoot.FindChildByName("second").GetComponent<TextMeshProUGUI>();
            keyTwoSecondText = keyTwoRoot.FindChildByName("second").GetComponent<TextMeshProUGUI>();
            keyThreeSecondText = keyThreeRoot.FindChildByName("second").GetComponent<TextMeshProUGUI>();
            keyFourSecondText = keyFourRoot.FindChildByName("second").GetComponent<TextMeshProUGUI>();
            keySecondList.Add(keyOneSecondText);
            keySecondList.Add(keyTwoSecondText);
            keySecondList.Add(keyThreeSecondText);
            keySecondList.Add(keyFourSecondText);
            keyTopList = new List<TextMeshProUGUI>();
            keyOneTopText = keyOneRoot.FindChildByName("topText").GetComponent<TextMeshProUGUI>();
            keyTwoTopText = keyTwoRoot.FindChildByName("topText").GetComponent<TextMeshProUGUI>();
            keyThreeTopText = keyThreeRoot.FindChildByName("topText").GetComponent<TextMeshProUGUI>();
            keyFourTopText = keyFourRoot.FindChildByName("topText").GetComponent<TextMeshProUGUI>();
            keyTopList.Add(keyOneTopText);
            keyTopList.Add(keyTwoTopText);
            keyTopList.Add(keyThreeTopText);
            keyTopList.Add(keyFourTopText);
            keyTimeList = new List<GameObject>();
            keyOneTime = keyOneRoot.FindChildByName("time");
            keyTwoTime = keyTwoRoot.FindChildByName("time");
            keyThreeTime = keyThreeRoot.FindChildByName("time");
            keyFourTime = keyFourRoot.FindChildByName("time");
            keyTimeList.Add(keyOneTime);
            keyTimeList.Add(keyTwoTime);
            keyTimeList.Add(keyThreeTime);
            keyTimeList.Add(keyFourTime);


            // The object buttons start hidden. The furniture listing is built only if
            // furnitureToggle is already on; otherwise this call just turns off the furniture
            // visuals.
            HideSceneObjectButtonsPanel();

            OnChangeFurnitureToggle();

            CommandHandle.Send(ServiceMethod.GetAwardsKeys, null);

        }

        #region 转动按钮
        /// <summary>
        /// Hides the pick-up and rotate buttons. The selection and the scene state stay as they
        /// are.
        /// </summary>
        public void HideSceneObjectButtonsPanel()
        {
            sceneobjectButtons.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows the buttons. Wall items from the list get no rotate button. When startItem is
        /// null, the rotate button keeps whatever state it had, which
        /// SelectedSceneObjectByTapOnEditPanel sets for tapped objects.
        /// </summary>
        public void ShowSceneObjectButtonsPanel()
        {
            sceneobjectButtons.gameObject.SetActive(true);
            if (startItem != null)
            {
                if (startItem.TypeData.PlaceTarget == Proto.GameModel.PlaceTarget.Wall)
                    rotateButton.gameObject.SetActive(false);
                else
                    rotateButton.gameObject.SetActive(true);
            }
        }
        #endregion

        /// <summary>
        /// Also called by UpdatePanel while curFurIndex is 0. When on, it shows the furniture
        /// widgets and lists every scene-object part. When off, it only hides widgets and leaves
        /// the grid and isFurPanel as they were.
        /// </summary>
        private void OnChangeFurnitureToggle()
        {
            Debug.Log("###########    OnChangeFurnitureToggle " + furnitureToggle.isOn);
            if (furnitureToggle.isOn)
            {
                isFurPanel = true;

                furnitureToggleChooseImage.SetActive(true);
                furnitureToggleText.SetActive(false);

                furnitureToggleChooseText.SetActive(true);

                furRoot.SetActive(true);

                furniturePartList.SetActive(true);
                // Setting isOn raises onValueChanged if the value changes. In that case
                // ChangePart(3, ...) runs first and lists category 3, then the block below
                // replaces the grid with all parts. ChangePart also sets curFurIndex to 3, which
                // changes what later UpdatePanel calls rebuild.
                FirstFurniturePartToggle.isOn = true;
                var go = FirstFurniturePartToggle;
                if (go.isOn)
                {
                    go.gameObject.FindChildByName("image").SetActive(false);
                    go.gameObject.FindChildByName("imageChoose").SetActive(true);
                    // The result becomes the base dictionary that OnClickSearchButton filters. A
                    // null result hides the grid items instead of listing them.
                    curSceneObjectPartDict = DataManager.GetAllSceneObjectParts();
                    Debug.Log(curSceneObjectPartDict.Count + "<<<<<<<<<<<<<!");
                    if (curSceneObjectPartDict == null)
                    {
                        HidePlaceItems();
                    }
                    else
                        UpdatePlaceItems(curSceneObjectPartDict);
                }
                else
                {
                    go.gameObject.FindChildByName("image").SetActive(true);
                    go.gameObject.FindChildByName("imageChoose").SetActive(false);
                }
            }
            else
            {
                // Only the furniture visuals are switched off here. The grid keeps its items until
                // the box handler rebuilds it.
                furnitureToggleChooseImage.SetActive(false);
                furnitureToggleText.SetActive(true);

                furnitureToggleChooseText.SetActive(false);


                furRoot.SetActive(false);

                furniturePartList.SetActive(false);
            }
        }

        /// <summary>
        /// Mirrors OnChangeFurnitureToggle for boxes. Forcing the default box toggle on can first
        /// run ChangeBox(1, ...), and then the full box list returned by GetAllsceneObjectBoxs
        /// replaces the grid.
        /// </summary>
        private void OnChangeBoxToggle()
        {
            if (boxToggle.isOn)
            {
                isFurPanel = false;

                boxToggleChooseImage.SetActive(true);
                boxToggleText.SetActive(false);

                boxToggleChooseText.SetActive(true);

                boxRoot.SetActive(true);

                boxPartRoot.SetActive(true);
                FirstBoxToggle.isOn = true;
                var go = FirstBoxToggle;
                if (go.isOn)
                {
                    go.gameObject.FindChildByName("image").SetActive(false);
                    go.gameObject.FindChildByName("imageChoose").SetActive(true);
                    curSceneObjectBoxDataDict = DataManager.GetAllsceneObjectBoxs();
                    if (curSceneObjectBoxDataDict == null)
                    {
                        HidePlaceItems();
                    }
                    else
                        UpdatePlaceItems(curSceneObjectBoxDataDict);
                }
                else
                {
                    go.gameObject.FindChildByName("image").SetActive(true);
                    go.gameObject.FindChildByName("imageChoose").SetActive(false);
                }
            }
            else
            {
                boxToggleChooseImage.SetActive(false);
                boxToggleText.SetActive(true);
                
                boxToggleChooseText.SetActive(false);

                boxRoot.SetActive(false);

                boxPartRoot.SetActive(false);
            }
        }

        /// <summary>
        /// Stays 0 until a part toggle fires, and UpdatePanel reads 0 as "rebuild through
        /// OnChangeFurnitureToggle". Once any part toggle has fired, including the forced default
        /// "3", UpdatePanel rebuilds through ChangePart with the stored index and toggle.
        /// </summary>
        int curFurIndex;
        Toggle curFurToggle;
        /// <summary>
        /// Runs for both on and off changes. A toggle turning off also records its index and
        /// toggle, so curFurIndex and curFurToggle belong to whichever toggle fired last. Clearing
        /// searchNameCache makes UpdatePanel stop re-running the search.
        /// </summary>
        private void ChangePart(int index, Toggle go)
        {
            searchNameCache = string.Empty;
            curFurIndex = index;
            curFurToggle = go;
            // 控制 toggle 的显示
            if (go.isOn)
            {
                go.gameObject.FindChildByName("image").SetActive(false);
                go.gameObject.FindChildByName("imageChoose").SetActive(true);
                // Replaces the base dictionary that searches filter. Category 5, for example,
                // lists only the parts that DataManager returns for 5, and null hides the grid
                // items.
                curSceneObjectPartDict = DataManager.GetCurSceneObjectDataByCategory(index);
                if (curSceneObjectPartDict == null)
                {
                    HidePlaceItems();
                }
                else
                    UpdatePlaceItems(curSceneObjectPartDict);
            }
            else
            {
                go.gameObject.FindChildByName("image").SetActive(true);
                go.gameObject.FindChildByName("imageChoose").SetActive(false);
            }
        }
        int curBoxIndex;
        Toggle curBoxToggle;

        /// <summary>
        /// Box counterpart of ChangePart. It does not touch searchNameCache, because UpdatePanel
        /// never re-runs a search for boxes.
        /// </summary>
        private void ChangeBox(int index, Toggle go)
        {
            curBoxIndex = index;
            curBoxToggle = go;
            if (go.isOn)
            {
                go.gameObject.FindChildByName("image").SetActive(false);
                go.gameObject.FindChildByName("imageChoose").SetActive(true);
                curSceneObjectBoxDataDict = DataManager.GetCurSceneObjectBoxDataByQuality(index);
                if (curSceneObjectBoxDataDict == null)
                {
                    HidePlaceItems();
                }
                else
                    UpdatePlaceItems(curSceneObjectBoxDataDict);
            }
            else
            {
                go.gameObject.FindChildByName("image").SetActive(true);
                go.gameObject.FindChildByName("imageChoose").SetActive(false);
            }
        }

        /// <summary>
        /// Filters the current furniture dictionary (all parts, or one category) by whether the
        /// type's Name contains the input text. string.Contains is ordinal and case-sensitive, and
        /// empty text matches every item. The results go into a new dictionary, so
        /// curSceneObjectPartDict stays unfiltered for the next search. When UpdatePanel re-runs
        /// this method, it reads the input's current text, not searchNameCache.
        /// </summary>
        private void OnClickSearchButton()
        {
            searchNameCache = searchInput.text;
            SearchSceneObjectPartList = new List<SceneObjectData>();
            var searchDict = new Dictionary<long, SceneObjectData>();
            if (curSceneObjectPartDict != null)
            foreach (var item in curSceneObjectPartDict.Values)
            {
                // Throws if FindSceneObjectType returns null for an item's Type, because Name is
                // read directly.
                if (DataManager.FindSceneObjectType(item.Type).Name.Contains(searchInput.text))
                {
                    SearchSceneObjectPartList.Add(item);
                    searchDict[item.Id] = item;
                }
            }
            if (curSceneObjectPartDict == null)
            {
                HidePlaceItems();
            }
            else
                UpdatePlaceItems(searchDict);
        }

        /// <summary>
        /// Only deactivates the grid's existing children. gridItems and items are left as they are,
        /// and the next UpdatePlaceItems call supplies a fresh list.
        /// </summary>
        private void HidePlaceItems()
        {
            for (int i = 0; i < gridRoot.transform.childCount; i++)
            {
                gridRoot.transform.GetChild(i).gameObject.SetActive(false);
            }

        }

        Dictionary<long, SceneObjectData> curSceneObjectPartDict;
        Dictionary<long, SceneObjectData> curSceneObjectBoxDataDict;
        List<SceneObjectData> SearchSceneObjectPartList;
        List<DelayLoadGrid.GridItem> gridItems;
        /// <summary>
        /// Builds one GridItem per entry, named "item" plus the Id (Id 42 gives "item42"), wraps it
        /// in a PlaceItem and records that in items. The whole list then goes to gridRoot in a
        /// single InitializeItems call. Grid order follows the dictionary's enumeration order, and
        /// an empty dictionary passes an empty list rather than hiding the items.
        /// </summary>
        private void UpdatePlaceItems(Dictionary<long, SceneObjectData> dict)
        {
            gridItems = new List<DelayLoadGrid.GridItem>();
            foreach (var p in dict.Values)
            {
                var item = new DelayLoadGrid.GridItem();
                gridItems.Add(item);
                item.Name = "item" + p.Id;
                var go = new PlaceItem(item, p);
                items[p.Id] = go;
            }
            gridRoot.InitializeItems(gridItems);
        }
        /// <summary>
        /// Per-key state, four slots each: current count, countdown hours, minutes and seconds, and
        /// one repeating timer. akd.Datas may therefore hold at most four entries.
        /// </summary>
        List<int> curKeysCount = new List<int> { 0, 0, 0, 0 };
        List<TextMeshProUGUI> keyCountList;
        List<TextMeshProUGUI> keyHourList;
        List<TextMeshProUGUI> keyMinuteList;
        List<TextMeshProUGUI> keySecondList;
        List<TextMeshProUGUI> keyTopList;
        List<GameObject> keyTimeList;
        int[] h = new int[4];
        int[] m = new int[4];
        int[] s = new int[4];
        TimerBehaviour[] times = new TimerBehaviour[4];
        /// <summary>
        /// For each key entry i, it chooses between the countdown and the top text, then loads the
        /// countdown and count texts. Timers are started only after every slot is filled, so each
        /// timer begins from the fresh h, m and s values.
        /// </summary>
        public void ShowKeysTime(AwardsKeyListData akd)
        {
            int count = akd.Datas.Count;
            for (int i = 0; i < count; i++)
            {
                curKeysCount[i] = akd.Datas[i].Count;
                var cfg = DataManager.FindAwardsKeyType(akd.Datas[i].Type);
                // A count at or above the type's MaxFreeCount shows the top text instead of the
                // countdown. With MaxFreeCount 3, a count of 3 hides the countdown and a count of
                // 2 shows it. Throws if FindAwardsKeyType returns null.
                if (curKeysCount[i] >= cfg.MaxFreeCount)
                {
                    keyTimeList[i].SetActive(false);
                    keyTopList[i].gameObject.SetActive(true);
                }
                else
                {
                    keyTimeList[i].SetActive(true);
                    keyTopList[i].gameObject.SetActive(false);
                }

                // Only the hour, minute and second fields of the converted NextFreeTime are used,
                // as the starting countdown value. A converted time of 01:02:03 sets h, m and s to
                // 1, 2 and 3 and shows "01", "02", "03".
                var time = akd.Datas[i].NextFreeTime.ConvertFromTimestamp();
                h[i] = time.Hour;
                m[i] = time.Minute;
                s[i] = time.Second;
                string hour = time.Hour.ToString("00");
                string minute = time.Minute.ToString("00");
                string second = time.Second.ToString("00");
                keyHourList[i].text = hour;
                keyMinuteList[i].text = minute;
                keySecondList[i].text = second;
                // The count is shown prefixed with "x", so a count of 5 reads "x5".
                keyCountList[i].text = "x" + akd.Datas[i].Count;
            }
            // CreateTimer adds a timer only once per index. Later ShowKeysTime calls just reset h,
            // m and s, and the existing timer keeps counting down from the new values.
            for (int i = 0; i < count; i++)
            {
                CreateTimer(i);
            }
        }

        /// <summary>
        /// Each tick subtracts one second and borrows through minutes and hours. For example,
        /// 01:00:00 becomes 00:59:59, and 00:00:00 wraps to 23:59:59. The callback's float argument
        /// is ignored. The index is captured, so each timer only touches its own slot.
        /// </summary>
        public void CreateTimer(int index)
        {
            if (times[index] == null)
            {
                times[index] = TimerBehaviour.AddBehaviour((f) =>
                {
                    s[index]--;
                    if (s[index] == -1)
                    {
                        s[index] = 59;
                        m[index]--;
                        if (m[index] == -1)
                        {
                            m[index] = 59;
                            h[index]--;
                            if (h[index] == -1)
                            {
                                h[index] = 23;
                                
                            }
                        }
                    }
                    keyHourList[index].text = h[index].ToString("00");
                    keyMinuteList[index].text = m[index].ToString("00");
                    keySecondList[index].text = s[index].ToString("00");
                    // The check compares the formatted texts. On the tick that shows 00:00:00, key
                    // data is requested again, and the reply resets this slot through
                    // ShowKeysTime.
                    if (keyHourList[index].text == "00" && keyMinuteList[index].text == "00" && keySecondList[index].text == "00")
                    {
                        CommandHandle.Send(ServiceMethod.GetAwardsKeys, null);
                    }
                }, 1);
            }

        }

        /// <summary>
        /// Any scene-object change rebuilds the current listing. The object itself is not used.
        /// </summary>
        private void Character_OnUpdateSceneObject(SceneObjectData obj)
        {
            UpdatePanel();
        }

        private void Character_OnRemoveSceneObject(SceneObjectData obj)
        {
            UpdatePanel();
        }

        private void Character_OnAddSceneObject(SceneObjectData obj)
        {
            UpdatePanel();
        }

        /// <summary>
        /// Rebuilds whatever is showing. For furniture, an active search is re-run first; otherwise
        /// it rebuilds the stored category, or the full list when curFurIndex is still 0. Boxes use
        /// the same rule with curBoxIndex.
        /// </summary>
        private void UpdatePanel()
        {
            if (isFurPanel)
            {
                if (searchNameCache == string.Empty)
                {
                    if (curFurIndex == 0)
                    {
                        OnChangeFurnitureToggle();
                    }
                    else
                    {
                        ChangePart(curFurIndex, curFurToggle);
                    }
                }
                else
                    OnClickSearchButton();
            }
            else
            {
                if (curBoxIndex == 0)
                {
                    OnChangeBoxToggle();
                }
                else
                {
                    ChangeBox(curBoxIndex, curBoxToggle);
                }
            }
        }

        /// <summary>
        /// Returns the game to normal: it resets the place status, the camera rotation and the
        /// context panel, then goes back to the main panel. The cast throws InvalidCastException if
        /// the current scene is not a TPSScene. Event and gesture handlers are removed by
        /// OnClickBackButton, not here.
        /// </summary>
        public override void OnCloseButtonClick()
        {
            base.OnCloseButtonClick();

            PanelManager.CurrentPlaceSceneObjectStatus = PanelManager.PlaceSceneObjectStatus.Normal;
            ((TPSScene) SceneManager.CurrentScene).camera.ResetQuaterion();
            PanelManager.ContextPanel.ShowHeadRootDisplay();
            PanelManager.ContextPanel.HideSceneObjectButtonAndInfoPanel();
			HideSceneObjectButtonsPanel();
            PanelManager.ReturnMainPanel();
        }

        /// <summary>
        /// Gestures are registered only when the base Show succeeds. isPlacePanelShow is the flag
        /// OnTap checks before selecting objects.
        /// </summary>
        public override bool Show()
        {
            bool showed = base.Show();
            if (showed)
            {
                PanelManager.isPlacePanelShow = true;
                RegisterGestureEvent();
            }
            return showed;
        }

        public override void Focus()
        {
            base.Focus();
        }

        public override void LostFocus()
        {
            base.LostFocus();
        }

        /// <summary>
        /// Removes the handlers added in Initialize and RegisterGestureEvent and clears
        /// isPlacePanelShow. It does not call OnCloseButtonClick. Show re-registers only the
        /// gestures, so the character, settings and key-time handlers come back only if Initialize
        /// runs again.
        /// </summary>
        private void OnClickBackButton()
        {
            UnRegisterGestureEvent();
            GameMain.Character.OnAddSceneObject -= Character_OnAddSceneObject; ;
            GameMain.Character.OnUpdateSceneObject -= Character_OnUpdateSceneObject;
            GameMain.Character.OnRemoveSceneObject -= Character_OnRemoveSceneObject;

            PanelManager.SettingPanel.OnDragDistanceXChanged -= ChangedragDistanceX;
            PanelManager.SettingPanel.OnSetLongPassTimeChanged -= SetLongPassTime;

            DataManager.updateKeysTime -= ShowKeysTime;
            PanelManager.isPlacePanelShow = false;


        }

        /// <summary>
        /// LongPassTimer is the long-press duration applied while the panel is shown. DragDistanceX
        /// is the horizontal travel, in gesture units, that turns a drag from the list into a
        /// placement drag.
        /// </summary>
        public float LongPassTimer = 0.2f;
        float DragDistanceX = 30;
        public void SetLongPassTime(float f)
        {
            LongPassTimer = f;
        }
        public void ChangedragDistanceX(float f)
        {
            DragDistanceX = f;
        }

        #region gesture event handle
        /// <summary>
        /// Adds the handlers and sets the long-press duration to LongPassTimer. Calling this twice
        /// without UnRegisterGestureEvent adds each handler twice, because C# events keep duplicate
        /// subscriptions.
        /// </summary>
        public void RegisterGestureEvent()
        {
            LongPressRecognizer recognizer = GameApplication.Instance.gestures.GetComponent<LongPressRecognizer>();
            recognizer.Duration = LongPassTimer;
            recognizer.OnGesture += OnLongPress;

            DragRecognizer dragrecognizer = GameApplication.Instance.gestures.GetComponent<DragRecognizer>();
            dragrecognizer.OnGesture += OnTouchDrag;

            TapRecognizer tapRecognizer = GameApplication.Instance.gestures.GetComponent<TapRecognizer>();
            tapRecognizer.OnGesture += OnTap;
        }

        public void UnRegisterGestureEvent()
        {
            DragRecognizer dragrecognizer = GameApplication.Instance.gestures.GetComponent<DragRecognizer>();
            dragrecognizer.OnGesture -= OnTouchDrag;

            LongPressRecognizer recognizer = GameApplication.Instance.gestures.GetComponent<LongPressRecognizer>();
            // Sets the long-press duration back to 0.4 seconds for use outside this panel.
            recognizer.Duration = 0.4f;
            recognizer.OnGesture -= OnLongPress;

            TapRecognizer tapRecognizer = GameApplication.Instance.gestures.GetComponent<TapRecognizer>();
            tapRecognizer.OnGesture -= OnTap;
        }
        #endregion
        /// <summary>
        /// isDragingItem marks a drag that places a new item from the list. isMovingObject marks a
        /// drag that moves an already placed, selected object. isDragFromSceneObject marks a drag
        /// that started over "moveButtonRoot" and has not yet passed its threshold.
        /// </summary>
        bool isDragingItem = false;
        bool isMovingObject = false;
        bool isDragFromSceneObject = false;

        /// <summary>
        /// Requires Scene.selectedSceneObject to be non-null, and clears it at the end. Only ground
        /// objects get their shader reset, their ignoreOnGrid cleared on themselves and their
        /// direct children, and their ground preview removed.
        /// </summary>
        private void OverEndDragSceneObject()
        {
            HideSceneObjectButtonsPanel();
            showHideAnimator.Play("show");
            if (Scene.selectedSceneObject.TypeData.PlaceTarget == Proto.GameModel.PlaceTarget.Ground)
            {
                SceneObjectShaderTool.Instance.ChangeShaderNormal(Scene.selectedSceneObject);
                Scene.selectedSceneObject.ignoreOnGrid = false;
                foreach (SceneObject child in Scene.selectedSceneObject.Children.Values)
                    child.ignoreOnGrid = false;
                Scene.HideGroundGrid();
                this.Scene.GroundGrid.DeleteTempObject();
            }
            else if (Scene.selectedSceneObject.TypeData.PlaceTarget == Proto.GameModel.PlaceTarget.Wall)
            {
                Scene.HideWallGrid();
            }
            Scene.selectedSceneObject = null;
        }

        /// <summary>
        /// thisSelectableWall is the wall under the pointer at the latest drag step, and may be
        /// null. lastSelectWall is the last wall that received the preview, kept so the preview can
        /// be deleted later.
        /// </summary>
        WallObject thisSelectableWall = null;

        WallObject lastSelectWall = null;
        /// <summary>
        /// Tears down the placement preview: the ground grid and its temp object, or the wall grid
        /// and the preview on the last wall. startItem must still be set, so OnTouchDrag calls this
        /// before clearing it.
        /// </summary>
        public void OverEndDragItem()
        {
            HideSceneObjectButtonsPanel();
            showHideAnimator.Play("show");
            if (startItem.TypeData.PlaceTarget == Proto.GameModel.PlaceTarget.Ground)
            {
                Scene.HideGroundGrid();
                Scene.GroundGrid.DeleteTempObject();
            }
            else if (startItem.TypeData.PlaceTarget == Proto.GameModel.PlaceTarget.Wall)
            {
                Scene.HideWallGrid();
                if (lastSelectWall != null)
                {
                    lastSelectWall.Grid.DeleteTempObject();
                }
            }
        }

        /// <summary>
        /// The Data of the object's DataWrap must be a SceneObject, or the cast throws. As a side
        /// effect it becomes Scene.selectedSceneObject. Without a DataWrap, the method returns null
        /// and leaves the selection unchanged.
        /// </summary>
        private SceneObject SelectedSceneObject(GameObject go)
        {
            var wrap = go.GetComponent<DataWrap>();
            if (wrap != null)
            {
                SceneObject so = (SceneObject)wrap.Data;
                Scene.selectedSceneObject = so;
                return so;
            }
            else
                return null;
        }

        /// <summary>
        /// 为拾取函数准备专用的拾取
        /// </summary>
        /// <param name="go"></param>
        /// <param name="position"></param>
        public void SelectedSceneObjectByTapOnEditPanel(GameObject go, Vector3 position)
        {
            var so = SelectedSceneObject(go);
            if (so != null)
            {
                ShowSceneObjectButtonsPanel();
                // The buttons go to the tap position with y negated. A tap at (100, 200) places
                // them at (100, -200, z).
                sceneobjectButtons.localPosition = new Vector3(position.x, -position.y, position.z);
                // The "hide" animation plays whenever the object buttons appear. The paths that
                // hide the buttons play "show" instead.
                showHideAnimator.Play("hide");
                if (so.TypeData.PlaceTarget == Proto.GameModel.PlaceTarget.Ground)
                {
                    rotateButton.gameObject.SetActive(true);
                    SceneObjectShaderTool.Instance.ChangeShaderRim(so);
                }
				else if (so.TypeData.PlaceTarget == Proto.GameModel.PlaceTarget.Wall)
				{
					rotateButton.gameObject.SetActive(false);
				}
            }
        }

        /// <summary>
        /// Acts on the selected scene object through the scene's server request. The panel itself
        /// changes nothing else.
        /// </summary>
        void PickUpObject()
        {
            HideSceneObjectButtonsPanel();
            showHideAnimator.Play("show");
            Scene.SendPickUpSceneObjectMessageToServer();
        }

        void OnClickRotateButton()
        {
            HideSceneObjectButtonsPanel();
            showHideAnimator.Play("show");
            Scene.SendRotateSceneObjectMessageToServer();
        }

		/// <summary>
		/// Selects only when the panel is shown, the pointer is not over UI and the tapped object
		/// is on the scene-object layer. Taps elsewhere keep the current selection.
		/// </summary>
		private void OnTap(TapGesture tg)
		{
			if (PanelManager.isPlacePanelShow && !PanelManager.IsPointerOverUI())
			{
				if (tg.Selection != null && tg.Selection.layer == SceneManager.SceneObjectLayer)
				{
					Debug.Log("tg.Position: " + tg.Position);
					SelectedSceneObjectByTapOnEditPanel(tg.Selection, tg.Position);
				}
			}
		}

		/// <summary>
		/// Over a list item with a DataWrap, the mask is re-parented under that item, keeping its
		/// local transform (worldPositionStays false), and shown. Over UI without a DataWrap the
		/// mask stays as it is. Off the UI it is hidden.
		/// </summary>
		private void OnLongPress(LongPressGesture tg)
        {
            if (PanelManager.IsPointerOverUI())
            {
                DataWrap wrap = PanelManager.GetDataWrap();
                if (wrap != null)
                {
                    selectedMask.transform.SetParent(wrap.transform, false);
                    selectedMask.SetActive(true);
                }
            }
            else
            {
                selectedMask.SetActive(false);
            }
        }

        PlaceItem startItem;
        Toggle[] allPart;
        GameObject furniturePartList;

        GameObject boxTogglesRoot;
        Toggle[] boxToggles;
        Toggle FirstFurniturePartToggle, FirstBoxToggle;


        RectTransform sceneobjectButtons;
        Button pickUpButton, rotateButton;
        public Animator showHideAnimator;
        GameObject selectedMask;
        GameObject keyOneRoot, keyTwoRoot, keyThreeRoot, keyFourRoot;
        TextMeshProUGUI keyOneCountText, keyTwoCountText, keyThreeCountText, keyFourCountText, keyOneHourText,
            keyTwoHourText, keyThreeHourText, keyFourHourText, keyOneMinuteText, keyTwoMinuteText,
            keyThreeMinuteText, keyFourMinuteText, keyOneSecondText, keyTwoSecondText, keyThreeSecondText,
            keyFourSecondText, keyOneTopText, keyTwoTopText, keyThreeTopText, keyFourTopText;
        GameObject keyOneTime, keyTwoTime, keyThreeTime, keyFourTime;
        /// <summary>
        /// Runs on every drag update. The start phase records where the drag began. The threshold
        /// checks then decide whether a list drag or an object move begins. Moves are forwarded
        /// each step, and the end phase finishes or cancels them.
        /// </summary>
        private void OnTouchDrag(DragGesture gesture)
        {
            if (gesture.State == GestureRecognitionState.Started)
            {
                if (PanelManager.IsPointerOverUI())
                {
                    DataWrap wrap = PanelManager.GetDataWrap();
                    if (wrap != null)
                    {
                        PanelManager.DragFromUI = true;
                        startItem = (PlaceItem)wrap.Data;
                        // A vertical travel over 15 at the start hides the long-press mask, so a
                        // scroll gesture does not leave an item highlighted.
                        if (Mathf.Abs(gesture.TotalMove.y) > 15f)
                        {
                            selectedMask.SetActive(false);
                        }
                    }
                    if (PanelManager.IsOverObject("moveButtonRoot"))
                    {
                        PanelManager.DragFromUI = true;
                        isDragFromSceneObject = true;
                    }
                }
            }
            // A list drag becomes a placement only past the horizontal threshold. With the default
            // of 30, a TotalMove.x of 31 starts it and 25 does not, so mostly vertical drags stay
            // scrolls.
            if (!isDragingItem && startItem != null && Mathf.Abs(gesture.TotalMove.x) > DragDistanceX)
            {
                isDragingItem = true;
                StartDragItemFromUI(startItem.TypeData.PlaceTarget);
            }

            // Moving a placed object starts once either axis passes 20, provided an object is
            // selected and not interacting. Clearing isDragFromSceneObject makes this a one-time
            // start.
            if (isDragFromSceneObject && !isMovingObject && Scene.selectedSceneObject != null && (Mathf.Abs(gesture.TotalMove.x) > 20 || Mathf.Abs(gesture.TotalMove.y) > 20) && !Scene.selectedSceneObject.IsInteractioning)
            {

                isMovingObject = true;
                isDragFromSceneObject = false;
                StartDragItemOnClickSceneObject();
            }

            if (isDragingItem)
            {
                DragItemMovingFromUI(startItem.TypeData.PlaceTarget, gesture.Position, gesture.DeltaMove.x);
            }

            if (isMovingObject)
            {
                DragItemMoveOnClickSceneObject(gesture.Position, gesture.DeltaMove.x);
            }

            // Ends released outside the UI complete the drag. Releasing over the panel cancels a
            // drag from the list and ends an object move. startItem is cleared on every end.
            if (gesture.State == GestureRecognitionState.Ended)
            {
                if (!PanelManager.IsPointerOverUI())
                {
                    PanelManager.DragFromUI = false;
                    if (isDragingItem)
                    {
                        isDragingItem = false;
                        EndDragItemFromUI(startItem.TypeData.PlaceTarget);
                        startItem = null;
                    }
                    if (isMovingObject)
                    {
                        isMovingObject = false;
                        EndDragItemOnClickSceneObject();
                    }
                }
                else
                {
                    // Released over the panel: a list drag is cancelled. Scrolling is re-enabled
                    // and the preview is torn down by OnOverEndDragItem without sending a place
                    // request. An object move is still ended, the same way as outside the UI.
                    PanelManager.DragFromUI = false;
                    if (isDragingItem)
                    {
                        isDragingItem = false;
                        itemScroll.vertical = true;
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            SceneManager.HideDetailCamera();
                            PanelManager.ContextPanel.detailCameraRoot.SetActive(false);
                        }
                        OverEndDragItem();
                    }
                    if (isMovingObject)
                    {
                        isMovingObject = false;
                        EndDragItemOnClickSceneObject();
                    }
                }
                startItem = null;
            }
        }

        /// <summary>
        /// Starts moving the selected object only if every descendant passes CheckMoveAble. On
        /// Android, the detail camera follows the object. Wall objects in the main world at
        /// dimension level 0 also show the wall grid and block ground space, and the cast to
        /// PlayerDefineScene throws if the scene is another type.
        /// </summary>
        private void StartDragItemOnClickSceneObject()
        {

            HideSceneObjectButtonsPanel();
            showHideAnimator.Play("hide");
            if (CheckMoveAble(Scene.selectedSceneObject))
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    SceneManager.SetDetailCameraCameraTarget(Scene.selectedSceneObject.Root.gameObject);
                    SceneManager.SetDetailCameraPostionWithTPScamera();
                    PanelManager.ContextPanel.detailCameraRoot.SetActive(true);
                }
                Scene.selectedSceneObject.StartTryMove();

                if (Scene.selectedSceneObject.TypeData.PlaceTarget == Proto.GameModel.PlaceTarget.Wall && Scene.TypeData.DimensionType == DimensionType.MainWorld && Scene.TypeData.DimensionLevel == 0)
                {
                    Scene.ShowWallGrid();
                    Scene.GroundGrid.spaceAvailable = false;
                    ((PlayerDefineScene)Scene).ResetGroundBlockWallMaterial(Scene.selectedSceneObject);
                }

            }
            else
            {
                Debug.Log("StartDragItem error!!!");
            }
        }

        /// <summary>
        /// Each step re-parents the selected object to the wall currently under the pointer, which
        /// may be null, and then calls DragMoving. The same move check as at the start gates each
        /// step.
        /// </summary>
        public void DragItemMoveOnClickSceneObject(Vector2 dragPosition, float deltaX)
        {
            if (Scene.selectedSceneObject != null && CheckMoveAble(Scene.selectedSceneObject))
            {
                thisSelectableWall = Scene.GetSelectedWallObject();
                Scene.selectedSceneObject.Parent = thisSelectableWall;
                Scene.selectedSceneObject.DragMoving();


            }
        }

        /// <summary>
        /// Ends the move and changes the shader: ground objects switch to the jelly shader and
        /// others to the normal one. Nothing happens when no object is selected or the move check
        /// fails.
        /// </summary>
        public void EndDragItemOnClickSceneObject()
        {
            if (Scene.selectedSceneObject != null && CheckMoveAble(Scene.selectedSceneObject))
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    SceneManager.HideDetailCamera();
                    PanelManager.ContextPanel.detailCameraRoot.SetActive(false);
                }
                Scene.selectedSceneObject.EndTryMove();
                if (Scene.selectedSceneObject.TypeData.PlaceTarget == Proto.GameModel.PlaceTarget.Ground)
                    SceneObjectShaderTool.Instance.ChangeShaderJelly(Scene.selectedSceneObject);
                else
                    SceneObjectShaderTool.Instance.ChangeShaderNormal(Scene.selectedSceneObject);
            }
        }

        /// <summary>
        /// Walks the child tree depth-first. It returns true only if each descendant IsEmbody its
        /// direct parent, and true when there are no children. For A with child B, and B with child
        /// C, it checks B.IsEmbody(A) and then C.IsEmbody(B).
        /// </summary>
        private bool CheckMoveAble(SceneObject parent)
        {
            bool isAble = true;
            foreach (SceneObject child in parent.Children.Values)
            {
                isAble = child.IsEmbody(parent);
                if (!isAble) return false;
                if (!CheckMoveAble(child)) return false;
            }
            return isAble;
        }

        GameObject tempGameObject;

        /// <summary>
        /// Starts a placement drag. It stops list scrolling and loads the item's prefab
        /// asynchronously as the preview. Early drag steps may run before the load callback assigns
        /// tempGameObject, so DragItemMovingFromUI checks it for null.
        /// </summary>
        private void StartDragItemFromUI(Proto.GameModel.PlaceTarget placeTarget)
        {

            itemScroll.vertical = false;
            showHideAnimator.Play("hide");

            ResourceLoader.Instance.LoadCloneAsyn(startItem.TypeData.PrefabBundle, startItem.TypeData.Prefab, (go) =>
            {
                //传进来的时候人物在什么位置，这里最好是统一到0，0，0，但是需要考虑如何影响wallObjet上的位置，因为最终instantiate本身是需要position的
                go.transform.position = Vector3.zero;
                tempGameObject = go;
                if (go != null && Application.platform == RuntimePlatform.Android)
                {
                    SceneManager.SetDetailCameraCameraTarget(go);
                    SceneManager.SetDetailCameraPostionWithTPScamera();
                    PanelManager.ContextPanel.detailCameraRoot.SetActive(true);
                }
                if (placeTarget == Proto.GameModel.PlaceTarget.Ground)
                {
                    // Ground previews size the ground grid from the type's Length and Width,
                    // truncated to int. The preview is then added at a height of GroundGrid.size.
                    // Wall previews are attached to a wall only while dragging.
                    Scene.ShowGroundGrid((int)startItem.TypeData.Length, (int)startItem.TypeData.Width);
                    Scene.GroundGrid.AddLocationChild(tempGameObject, new Vector3(0, Scene.GroundGrid.size, 0), false);
                }
                else if (placeTarget == Proto.GameModel.PlaceTarget.Wall)
                {
                    Scene.ShowWallGrid();
                    Scene.GroundGrid.spaceAvailable = false;
                }
            }, 1, UnloadLevel.UnloadAllLoadedObjects, true);
        }

        /// <summary>
        /// Only wall items are handled here. Each step attaches the preview to the wall under the
        /// pointer, with a selection size of Length by Height. Ground items do nothing in this
        /// method, and nothing happens while the wall or preview is null.
        /// </summary>
        private void DragItemMovingFromUI(Proto.GameModel.PlaceTarget placeTarget, Vector2 dragPosition, float deltaX)
        {

            if (startItem != null)
            {
                if (placeTarget == Proto.GameModel.PlaceTarget.Wall)
                {
                    thisSelectableWall = Scene.GetSelectedWallObject();
                    if (thisSelectableWall != null && tempGameObject != null)
                    {
                        lastSelectWall = thisSelectableWall;
                        thisSelectableWall.Grid.SetSelectSize((int)startItem.TypeData.Length, (int)startItem.TypeData.Height);
                        thisSelectableWall.Grid.AddLocationChild(tempGameObject, new Vector3(0, 0, 0));
                    }
                }
            }
        }

        /// <summary>
        /// On the Windows player and editor, the drop sends the place request at once and tears
        /// down the preview. On other platforms it switches the ground grid, or every wall grid,
        /// into WeiTiao mode and shows the object buttons, without sending a place request.
        /// </summary>
        private void EndDragItemFromUI(Proto.GameModel.PlaceTarget targetType)
        {
            itemScroll.vertical = true;
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                if (targetType == Proto.GameModel.PlaceTarget.Ground)
                {
                    Scene.SendPlaceGroundSceneObjectMessageToServer(startItem);
                }
                else if (targetType == Proto.GameModel.PlaceTarget.Wall)
                {
                    SendPlaceWallSceneObjectMessageToServer();
                }
                if (tempGameObject != null && Application.platform == RuntimePlatform.Android)
                {
                    SceneManager.HideDetailCamera();
                    PanelManager.ContextPanel.detailCameraRoot.SetActive(false);
                    Object.Destroy(tempGameObject);
                }
                OverEndDragItem();
            }
            else
            {
                if (targetType == Proto.GameModel.PlaceTarget.Ground)
                {
                    this.Scene.GroundGrid.WeiTiaoFlag = true;
                    Scene.curPlaceSceneObjectStatus = TPSScene.PlaceSceneObjectStatus.WeiTiao;
                    ShowSceneObjectButtonsPanel();
                }
                else if (targetType == Proto.GameModel.PlaceTarget.Wall)
                {
                    foreach (var wallObjectGrid in Scene.GetWallObjects().Values)
                    {
                        wallObjectGrid.Grid.WeiTiaoFlag = true;
                    }
                    Scene.curPlaceSceneObjectStatus = TPSScene.PlaceSceneObjectStatus.WeiTiao;
                    ShowSceneObjectButtonsPanel();
                }
            }
        }

        /// <summary>
        /// Reads startItem, so it must run before OnTouchDrag clears startItem at the end of the
        /// drag.
        /// </summary>
        private void SendPlaceWallSceneObjectMessageToServer()
        {
            // The temporary preview on the last hovered wall is removed before the place request
            // goes out. This is skipped when no wall was hovered, so lastSelectWall is not set.
            if (lastSelectWall != null)
                lastSelectWall.Grid.DeleteTempObject();
            Scene.SendPlaceWallSceneObjectMessageToServer(startItem);
            Scene.HideWallGrid();
        }

        /// <summary>
        /// Returns null when the current scene is not a TPSScene, because of the as cast. Every
        /// member access on Scene then throws NullReferenceException.
        /// </summary>
        private TPSScene Scene
        {
            get { return SceneManager.CurrentScene as TPSScene; }
        }
    }
}
