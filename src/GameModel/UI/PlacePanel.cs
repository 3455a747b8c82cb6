/*
 * Runs the furniture arrangement screen in Unity. It fills a DelayLoadGrid with placeable items
 * from DataManager, either by furniture category, by box quality or by a name search. It then lets
 * the user drag an item from that list into the scene, or tap an object already placed, and nudge,
 * rotate, confirm or pick it up through the TPSScene grids. Placement progress is held in two
 * shared fields on the scene: Scene.curPlaceSceneObjectControllType (None, FromUI,
 * FromTempSceneObject, FromClickSceneObject) and Scene.curPlaceSceneObjectStatus (Normal, Placing,
 * WeiTiao), which every handler reads before acting. Initialize subscribes the data and settings
 * events, Show adds the gesture handlers, and OnClickBackButton removes both sets. The panel also
 * shows four award-key slots, each with a per-second countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Proto.GameModel;
using GameModel.Data;
using GameModel.Control;
using GameModel.UI;
using GridMap;
using System;
using UnityEngine.Events;
using TMPro;

namespace GameModel.UI
{
    /// <summary>
    /// 布置界面，可以控制对象的摆放。
    /// </summary>
    public class PlacePanel : PanelBase
    {

        GameObject root;
        Button backButton;
        DelayLoadGrid gridRoot;
        ScrollRect itemScroll;
        Toggle furnitureToggle, boxToggle;
        GameObject furnitureToggleChooseImage, boxToggleChooseImage;
        GameObject furnitureToggleText, furnitureToggleChooseText, boxToggleText, boxToggleChooseText;
        Button searchButton;
        Text searchInput;
        GameObject furRoot;
        GameObject boxRoot;
        GameObject boxPartRoot;
        /// <summary>
        /// An empty string means no search is active. UpdatePanel checks this to decide whether to
        /// rerun the search after scene data changes, and ChangePart clears it whenever a category
        /// toggle fires.
        /// </summary>
        string searchNameCache = string.Empty;//缓存搜索关键字
        public Animator showHideAnimator;
        GameObject selectedMask;
        /// <summary>
        /// Written only by OnChangeFurnitureToggle (true) and OnChangeBoxToggle (false).
        /// UpdatePanel reads it to pick which list to rebuild.
        /// </summary>
        bool isFurPanel = true;//此值用做猜测，如果家具面板是展开的时候此值为true，如果分类面板是展开的时候此值为false
        GameObject furniturePartList;
        /// <summary>
        /// Every Toggle under furniturePartList. Each toggle's GameObject name is parsed as the
        /// category index passed to ChangePart.
        /// </summary>
        Toggle[] allPart;
        Toggle FirstFurniturePartToggle;
        //六个钥匙界面新增相关
        GameObject keyOneRoot, keyTwoRoot, keyThreeRoot, keyFourRoot;
        /// <summary>
        /// One countdown per key slot, indexed 0 to 3 like the key text lists. CreateTimer fills a
        /// slot only while it is null, so a slot's timer is created once and then reused.
        /// </summary>
        TimerBehaviour[] times = new TimerBehaviour[4];
        TextMeshProUGUI keyOneCountText, keyTwoCountText, keyThreeCountText, keyFourCountText;
        TextMeshProUGUI keyOneHourText, keyTwoHourText, keyThreeHourText, keyFourHourText;
        TextMeshProUGUI keyOneMinuteText, keyTwoMinuteText, keyThreeMinuteText, keyFourMinuteText;
        TextMeshProUGUI keyOneSecondText, keyTwoSecondText, keyThreeSecondText, keyFourSecondText;
        TextMeshProUGUI keyOneTopText, keyTwoTopText, keyThreeTopText, keyFourTopText;
        GameObject keyOneTime, keyTwoTime, keyThreeTime, keyFourTime;

        /// <summary>
        /// The furniture list currently shown, either all parts or one category.
        /// OnClickSearchButton filters this dictionary, not the box dictionary.
        /// </summary>
        Dictionary<long, SceneObjectData> curSceneObjectPartDict;
        /// <summary>
        /// The box list currently shown, either all boxes or one quality level.
        /// </summary>
        Dictionary<long, SceneObjectData> curSceneObjectBoxDataDict;
        /// <summary>
        /// PlaceItem wrappers keyed by SceneObjectData.Id. UpdatePlaceItems overwrites entries with
        /// the same id, and nothing in this class removes them.
        /// </summary>
        Dictionary<long, PlaceItem> items = new Dictionary<long, PlaceItem>();
        /// <summary>
        /// Rebuilt on every search with the matching data, in dictionary enumeration order.
        /// </summary>
        List<SceneObjectData> SearchSceneObjectPartList;
        List<TextMeshProUGUI> keyCountList;
        List<TextMeshProUGUI> keyHourList;
        List<TextMeshProUGUI> keyMinuteList;
        List<TextMeshProUGUI> keySecondList;
        List<TextMeshProUGUI> keyTopList;
        List<GameObject> keyTimeList;
        GameObject boxTogglesRoot;
        /// <summary>
        /// Every Toggle under boxPartRoot. Each one's name is parsed as the quality index passed to
        /// ChangeBox.
        /// </summary>
        Toggle[] boxToggles;
        Toggle FirstBoxToggle;

        /// <summary>
        /// Per-slot countdown state as hours, minutes and seconds. ShowKeysTime seeds these values
        /// and the timer callbacks in CreateTimer count them down.
        /// </summary>
        int[] h = new int[4];
        int[] m = new int[4];
        int[] s = new int[4];
        /// <summary>
        /// Key counts from the last ShowKeysTime call, one per slot.
        /// </summary>
        int[] curKeysCount = new int[4];

        RectTransform sceneobjectButtons;
        Button sureButton;
        Button pickUpButton;
        Button rotateButton;
        Button upMoveButton;
        Button downMoveButton;
        Button leftMoveButton;
        Button rightMoveButton;

        /// <summary>
        /// Replaced by a new list on each UpdatePlaceItems call before it is handed to gridRoot.
        /// </summary>
        List<DelayLoadGrid.GridItem> gridItems;
        /// <summary>
        /// Category index of the last furniture sub-toggle that fired. It stays 0 until ChangePart
        /// first runs, and UpdatePanel treats 0 as "reload the whole furniture list".
        /// </summary>
        int curFurIndex;
        Toggle curFurToggle;
        /// <summary>
        /// Quality index of the last box sub-toggle that fired. As with curFurIndex, 0 sends
        /// UpdatePanel back to OnChangeBoxToggle.
        /// </summary>
        int curBoxIndex;
        Toggle curBoxToggle;

        /// <summary>
        /// Counts quarter turns without wrapping. It is seeded from an object's GlobalDirection or
        /// reset to 0, and each rotate click adds one to it.
        /// </summary>
        int rotateCount;
        /// <summary>
        /// Derived as rotateCount % 4 before each use. For example, rotateCount 5 gives count 1, an
        /// odd value, so the selection box swaps length and width.
        /// </summary>
        public int count;//rotateCount的值负责循环增加所以使用count的值去计算实际转了几个90度的动画

        //拖动屏幕到相应距离后开启拖动模式
        public float LongPassTimer = 0.2f;
        /// <summary>
        /// Horizontal drag distance that turns a drag on a list item into a placement. With 30, a
        /// drag that moves (10, 80) only scrolls the list, while one that moves (40, 5) starts
        /// placing the item.
        /// </summary>
        float DragDistanceX = 30f;

        /// <summary>
        /// The list item taken from the DataWrap under the finger when a drag starts over the UI.
        /// OverEndDragItem sets it back to null, and the list-placement paths dereference it
        /// without a check.
        /// </summary>
        PlaceItem startItem;

        /// <summary>
        /// True while a list item or its temporary clone is being dragged in the scene. OnTouchDrag
        /// clears it when the gesture ends off the UI.
        /// </summary>
        bool isDragingItem = false;
        /// <summary>
        /// True while an already-placed object, selected by tap, is being dragged.
        /// </summary>
        bool isMovingObject = false;

        /// <summary>
        /// The clone loaded asynchronously in StartDragItemFromUI. It stays null until the load
        /// callback runs, which DragItemMovingFromUI checks for.
        /// </summary>
        GameObject tempGameObject;

        /// <summary>
        /// Set when a new drag begins on tempGameObject, so the temporary clone can be picked up
        /// again after a list drag.
        /// </summary>
        bool isDragFromTempObject = false;
        /// <summary>
        /// Set when a drag begins on the renderer of the tapped scene object while in the
        /// FromClickSceneObject path.
        /// </summary>
        bool isDragFromTempSceneObject = false;

        WallObject thisSelectableWall = null;//当前鼠标摆放的墙壁对象
        /// <summary>
        /// Kept so OverEndDragItem and SendPlaceWallSceneObjectMessageToServer can delete the
        /// temporary clone from the last wall grid it was attached to.
        /// </summary>
        WallObject lastSelectWall = null;//上一次选中的墙壁对象

        /// <summary>
        /// Asset bundle and asset name of the panel prefab. IsRoot returns true for this panel.
        /// </summary>
        public override string BundleName
        {
            get { return "ui/placepanel"; }
        }

        public override string AssetName
        {
            get { return "PlacePanel"; }
        }

        public override bool IsRoot
        {
            get { return true; }
        }

        #region 面板响应的回调函数
        /// <summary>
        /// Runs the setup in a fixed order: subscribe to data and settings events, look up and wire
        /// every child control, build the four-slot key lists, then set the initial state.
        /// ShowKeysTime is subscribed before the final GetAwardsKeys request is sent.
        /// </summary>
        protected override void Initialize(GameObject go)
        {
            root = go;
            GameMain.Character.OnAddSceneObject += Character_OnAddSceneObject;
            GameMain.Character.OnUpdateSceneObject += Character_OnUpdateSceneObject;
            GameMain.Character.OnRemoveSceneObject += Character_OnRemoveSceneObject;
            PanelManager.SettingPanel.OnDragDistanceXChanged += ChangedragDistanceX;
            PanelManager.SettingPanel.OnSetLongPassTimeChanged += SetLongPassTime;
            DataManager.updateKeysTime += ShowKeysTime;
            SceneManager.RotateSceneObject += SetSelectedCoordinate;

            backButton = go.FindChildByName("closeButton", true).GetComponent<Button>();
            backButton.onClick.AddListener(OnClickBackButton);

            sceneobjectButtons = go.FindChildByName("sceneobjectButtons", true).GetComponent<RectTransform>();
            sureButton = sceneobjectButtons.gameObject.FindChildByName("sureButton", true).GetComponent<Button>();
            sureButton.onClick.AddListener(OnClickSureButton);
            pickUpButton = sceneobjectButtons.gameObject.FindChildByName("pickUpButton", true).GetComponent<Button>();
            pickUpButton.onClick.AddListener(PickUpObject);
            rotateButton = sceneobjectButtons.gameObject.FindChildByName("rotateButton", true).GetComponent<Button>();
            rotateButton.onClick.AddListener(OnClickRotateButton);
            upMoveButton = sceneobjectButtons.gameObject.FindChildByName("upMoveButton", true).GetComponent<Button>();
            upMoveButton.onClick.AddListener(OnClickUpMoveButton);
            downMoveButton = sceneobjectButtons.gameObject.FindChildByName("downMoveButton", true).GetComponent<Button>();
            downMoveButton.onClick.AddListener(OnClickDownMoveButton);
            leftMoveButton = sceneobjectButtons.gameObject.FindChildByName("leftMoveButton", true).GetComponent<Button>();
            leftMoveButton.onClick.AddListener(OnClickLeftMoveButton);
            rightMoveButton = sceneobjectButtons.gameObject.FindChildByName("rightMoveButton", true).GetComponent<Button>();
            rightMoveButton.onClick.AddListener(OnClickRightMoveButton);

            gridRoot = go.FindChildByName("gridRoot", true).GetComponent<DelayLoadGrid>();
            // 删除编辑面板中原本存在的摆设物件
            gridRoot.gameObject.DeleteAllChildren();
            itemScroll = go.FindChildByName("itemScroll", true).GetComponent<ScrollRect>();
            furnitureToggle = go.FindChildByName("furnitureToggle", true).GetComponent<Toggle>();
            boxToggle = go.FindChildByName("boxToggle", true).GetComponent<Toggle>();
            // The isOn argument is ignored. Each handler reads the toggle's own isOn, so the same
            // handler runs on both switching on and switching off.
            furnitureToggle.onValueChanged.AddListener((isOn) => { OnChangeFurnitureToggle(); });
            boxToggle.onValueChanged.AddListener((isOn) => { OnChangeBoxToggle(); });
            furnitureToggleChooseImage = furnitureToggle.gameObject.FindChildByName("chooseImage", true);
            boxToggleChooseImage = boxToggle.gameObject.FindChildByName("chooseImage", true);
            furnitureToggleText = furnitureToggle.gameObject.FindChildByName("text", true);
            furnitureToggleChooseText = furnitureToggle.gameObject.FindChildByName("textChoose", true);
            boxToggleText = boxToggle.gameObject.FindChildByName("text", true);
            boxToggleChooseText = boxToggle.gameObject.FindChildByName("textChoose", true);


            showHideAnimator = go.FindChildByName("animlayout", true).GetComponent<Animator>();
            selectedMask = go.FindChildByName("selectedMask", true);
            searchButton = go.FindChildByName("searchButton", true).GetComponent<Button>();
            searchButton.onClick.AddListener(OnClickSearchButton);
            searchInput = go.FindChildByName("inputText", true).GetComponent<Text>();
            furRoot = go.FindChildByName("furRoot", true);
            boxRoot = go.FindChildByName("boxRoot", true);
            boxPartRoot = go.FindChildByName("boxPartRoot", true);
            furniturePartList = go.FindChildByName("furniturePartList", true);
            // The toggle named "3" is the default furniture category that OnChangeFurnitureToggle
            // switches on.
            FirstFurniturePartToggle = furniturePartList.FindChildByName("3", true).GetComponent<Toggle>();
            allPart = furniturePartList.GetComponentsInChildren<Toggle>();
            foreach (Toggle part in allPart)
            {
                // Each lambda captures its own loop variable, so every toggle reports its own name
                // and instance. A toggle whose name is not an integer makes int.Parse throw a
                // FormatException when it changes.
                part.onValueChanged.AddListener((isOn) => { ChangePart(int.Parse(part.name), part); });
            }

            // The same GameObject as boxPartRoot, looked up a second time by name.
            boxTogglesRoot = go.FindChildByName("boxPartRoot", true);
            boxToggles = boxTogglesRoot.GetComponentsInChildren<Toggle>();
            // The toggle named "1" is the default quality that OnChangeBoxToggle switches on.
            FirstBoxToggle = boxTogglesRoot.FindChildByName("1", true).GetComponent<Toggle>();
            foreach (Toggle box in boxToggles)
            {
                box.onValueChanged.AddListener((isOn) => { ChangeBox(int.Parse(box.name), box); });
            }

            //六个钥匙界面新增相关
            keyOneRoot = go.FindChildByName("keyLevelOne", true);
            keyTwoRoot = go.FindChildByName("keyLevelTwo", true);
            keyThreeRoot = go.FindChildByName("keyLevelThree", true);
            keyFourRoot = go.FindChildByName("keyLevelFour", true);

            // The six lists built below are all indexed 0 to 3 in the order keyLevelOne to
            // keyLevelFour. ShowKeysTime and CreateTimer use the position of each entry in
            // AwardsKeyListData.Datas as that index.
            keyCountList = new List<TextMeshProUGUI>();
            keyOneCountText = keyOneRoot.FindChildByName("keyCountText", true).GetComponent<TextMeshProUGUI>();
            keyTwoCountText = keyTwoRoot.FindChildByName("keyCountText", true).GetComponent<TextMeshProUGUI>();
            keyThreeCountText = keyThreeRoot.FindChildByName("keyCountText", true).GetComponent<TextMeshProUGUI>();
            keyFourCountText = keyFourRoot.FindChildByName("keyCountText", true).GetComponent<TextMeshProUGUI>();
            keyCountList.Add(keyOneCountText);
            keyCountList.Add(keyTwoCountText);
            keyCountList.Add(keyThreeCountText);
            keyCountList.Add(keyFourCountText);

            keyHourList = new List<TextMeshProUGUI>();
            keyOneHourText = keyOneRoot.FindChildByName("hour", true).GetComponent<TextMeshProUGUI>();
            keyTwoHourText = keyTwoRoot.FindChildByName("hour", true).GetComponent<TextMeshProUGUI>();
            keyThreeHourText = keyThreeRoot.FindChildByName("hour", true).GetComponent<TextMeshProUGUI>();
            keyFourHourText = keyFourRoot.FindChildByName("hour", true).GetComponent<TextMeshProUGUI>();
            keyHourList.Add(keyOneHourText);
            keyHourList.Add(keyTwoHourText);
            keyHourList.Add(keyThreeHourText);
            keyHourList.Add(keyFourHourText);

            keyMinuteList = new List<TextMeshProUGUI>();
            keyOneMinuteText = keyOneRoot.FindChildByName("minute", true).GetComponent<TextMeshProUGUI>();
            keyTwoMinuteText = keyTwoRoot.FindChildByName("minute", true).GetComponent<TextMeshProUGUI>();
            keyThreeMinuteText = keyThreeRoot.FindChildByName("minute", true).GetComponent<TextMeshProUGUI>();
            keyFourMinuteText = keyFourRoot.FindChildByName("minute", true).GetComponent<TextMeshProUGUI>();
            keyMinuteList.Add(keyOneMinuteText);
            keyMinuteList.Add(keyTwoMinuteText);
            keyMinuteList.Add(keyThreeMinuteText);
            keyMinuteList.Add(keyFourMinuteText);

            keySecondList = new List<TextMeshProUGUI>();
            keyOneSecondText = keyOneRoot.FindChildByName("second", true).GetComponent<TextMeshProUGUI>();
            keyTwoSecondText = keyTwoRoot.FindChildByName("second", true).GetComponent<TextMeshProUGUI>();
            keyThreeSecondText = keyThreeRoot.FindChildByName("second", true).GetComponent<TextMeshProUGUI>();
            keyFourSecondText = keyFourRoot.FindChildByName("second", true).GetComponent<TextMeshProUGUI>();
            keySecondList.Add(keyOneSecondText);
            keySecondList.Add(keyTwoSecondText);
            keySecondList.Add(keyThreeSecondText);
            keySecondList.Add(keyFourSecondText);

            keyTopList = new List<TextMeshProUGUI>();
            keyOneTopText = keyOneRoot.FindChildByName("topText", true).GetComponent<TextMeshProUGUI>();
            keyTwoTopText = keyTwoRoot.FindChildByName("topText", true).GetComponent<TextMeshProUGUI>();
            keyThreeTopText = keyThreeRoot.FindChildByName("topText", true).GetComponent<TextMeshProUGUI>();
            keyFourTopText = keyFourRoot.FindChildByName("topText", true).GetComponent<TextMeshProUGUI>();
            keyTopList.Add(keyOneTopText);
            keyTopList.Add(keyTwoTopText);
            keyTopList.Add(keyThreeTopText);
            keyTopList.Add(keyFourTopText);

            keyTimeList = new List<GameObject>();
            keyOneTime = keyOneRoot.FindChildByName("time", true);
            keyTwoTime = keyTwoRoot.FindChildByName("time", true);
            keyThreeTime = keyThreeRoot.FindChildByName("time", true);
            keyFourTime = keyFourRoot.FindChildByName("time", true);
            keyTimeList.Add(keyOneTime);
            keyTimeList.Add(keyTwoTime);
            keyTimeList.Add(keyThreeTime);
            keyTimeList.Add(keyFourTime);

            // Starts with the adjust buttons hidden and the furniture tab's contents loaded.
            HideSceneObjectButtonsPanel();
            OnChangeFurnitureToggle();
            // Asks the server for key data. ShowKeysTime, subscribed above, fills the key slots.
            CommandHandle.Send(ServiceMethod.GetAwardsKeys, null);
        }

        public void HideSceneObjectButtonsPanel()
        {
            sceneobjectButtons.gameObject.SetActive(false);
        }

        /// <summary>
        /// Rotation is hidden for wall-mounted list items. When startItem is null, as in the
        /// tap-to-select path, the rotate button keeps whatever state the caller set.
        /// </summary>
        public void ShowSceneObjectButtonsPanel()
        {
            sceneobjectButtons.gameObject.SetActive(true);

            if (startItem != null)
            {
                if (startItem.TypeData.PlaceTarget == PlaceTarget.Wall)
                    rotateButton.gameObject.SetActive(false);
                else
                {
                    rotateButton.gameObject.SetActive(true);
                }
            }

        }

        //家具toggle变化时触发
        void OnChangeFurnitureToggle()
        {

            if (furnitureToggle.isOn)
            {
                isFurPanel = true;

                furnitureToggleChooseImage.SetActive(true);
                furnitureToggleText.SetActive(false);
                furnitureToggleChooseText.SetActive(true);
                furRoot.SetActive(true);
                furniturePartList.SetActive(true);
                FirstFurniturePartToggle.isOn = true;
                Toggle toggle = FirstFurniturePartToggle;
                if (toggle.isOn)
                {
                    toggle.gameObject.FindChildByName("image", true).SetActive(false);
                    toggle.gameObject.FindChildByName("imageChoose", true).SetActive(true);
                    // Loads every furniture part rather than only the selected category. A null
                    // result hides the existing grid cells instead of rebuilding them.
                    curSceneObjectPartDict = GameModel.Data.DataManager.GetAllSceneObjectParts();
                    UnityEngine.Debug.Log(curSceneObjectPartDict.Count+"<<<<<<<<<<<<<!");
                    if (curSceneObjectPartDict == null)
                    {
                        HidePlaceItems();
                    }
                    else
                        UpdatePlaceItems(curSceneObjectPartDict);
                }
                else
                {
                    toggle.gameObject.FindChildByName("image", true).SetActive(true);
                    toggle.gameObject.FindChildByName("imageChoose", true).SetActive(false);
                }

            }
            else
            {
                furnitureToggleChooseImage.SetActive(false);
                furnitureToggleText.SetActive(true);
                furnitureToggleChooseText.SetActive(false);
                furRoot.SetActive(false);
                furniturePartList.SetActive(false);
                
            }

        }

        //分类toggle变化时触发
        void OnChangeBoxToggle()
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
                Toggle toggle = FirstBoxToggle;
                if (toggle.isOn)
                {
                    toggle.gameObject.FindChildByName("image", true).SetActive(false);
                    toggle.gameObject.FindChildByName("imageChoose", true).SetActive(true);
                    curSceneObjectBoxDataDict = GameModel.Data.DataManager.GetAllsceneObjectBoxs();
                    if (curSceneObjectBoxDataDict == null)
                    {
                        HidePlaceItems();
                    }
                    else
                        UpdatePlaceItems(curSceneObjectBoxDataDict);
                }
                else
                {
                    toggle.gameObject.FindChildByName("image", true).SetActive(true);
                    toggle.gameObject.FindChildByName("imageChoose", true).SetActive(false);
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

        //当家具toggle变化时，进一步，toggle的子集变化时触发
        void ChangePart(int index, Toggle go)
        {
            searchNameCache = string.Empty;
            curFurIndex = index;
            curFurToggle = go;
            if (go.isOn)
            {
                go.gameObject.FindChildByName("image", true).SetActive(false);
                go.gameObject.FindChildByName("imageChoose", true).SetActive(true);
                curSceneObjectPartDict = GameModel.Data.DataManager.GetCurSceneObjectDataByCategory(index);
                if (curSceneObjectPartDict == null)
                {
                    HidePlaceItems();
                }
                else
                    UpdatePlaceItems(curSceneObjectPartDict);
            }
            else
            {
                go.gameObject.FindChildByName("image", true).SetActive(true);
                go.gameObject.FindChildByName("imageChoose", true).SetActive(false);
            }
        }

        //当分类toggle变化时，进一步toggle的子集变化时触发
        void ChangeBox(int index, Toggle go)
        {
            curBoxIndex = index;
            curBoxToggle = go;
            if (go.isOn)
            {
                go.gameObject.FindChildByName("image", true).SetActive(false);
                go.gameObject.FindChildByName("imageChoose", true).SetActive(true);
                curSceneObjectBoxDataDict = GameModel.Data.DataManager.GetCurSceneObjectBoxDataByQuality(index);
                if (curSceneObjectBoxDataDict == null) 
                {
                    HidePlaceItems();
                }
                else
                    UpdatePlaceItems(curSceneObjectBoxDataDict);
            }
            else
            {
                go.gameObject.FindChildByName("image", true).SetActive(true);
                go.gameObject.FindChildByName("imageChoose", true).SetActive(false);
            }
        }


        /// <summary>
        /// Filters the current furniture list by whether each item's type name contains the input
        /// text. String.Contains is ordinal and case-sensitive, and empty input matches every item.
        /// The input is cached so UpdatePanel can rerun the same search after scene changes.
        /// </summary>
        void OnClickSearchButton()
        {
            searchNameCache = searchInput.text;
            SearchSceneObjectPartList = new List<SceneObjectData>();
            Dictionary<long, SceneObjectData> searchDict = new Dictionary<long, SceneObjectData>();
            if (curSceneObjectPartDict != null)
            {
                foreach (SceneObjectData data in curSceneObjectPartDict.Values)
                {
                    // FindSceneObjectType is dereferenced directly, so every item in the list
                    // needs a registered type.
                    if (DataManager.FindSceneObjectType(data.Type).Name.Contains(searchInput.text))
                    {
                        SearchSceneObjectPartList.Add(data);
                        // The grid receives this id-keyed dictionary. The list built alongside it
                        // holds the same matches.
                        searchDict[data.Id] = data;
                    }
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
        /// Deactivates the existing grid cells instead of destroying them. The items dictionary and
        /// gridItems keep their contents.
        /// </summary>
        void HidePlaceItems()
        {
            for (int i = 0; i < gridRoot.transform.childCount; i++)
            {
                gridRoot.transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Builds one GridItem per data entry, named "item" plus the data id, and wraps each in a
        /// PlaceItem tied to that GridItem. The whole list is then handed to the grid in one call;
        /// an empty dictionary gives the grid an empty list.
        /// </summary>
        void UpdatePlaceItems(Dictionary<long, SceneObjectData> dict)
        {
            gridItems = new List<DelayLoadGrid.GridItem>();
            foreach (SceneObjectData data in dict.Values)
            {
                DelayLoadGrid.GridItem gridItem = new DelayLoadGrid.GridItem();
                gridItems.Add(gridItem);
                gridItem.Name = "item" + data.Id;
                PlaceItem item = new PlaceItem(gridItem, data);
                items[data.Id] = item;
            }
            gridRoot.InitializeItems(gridItems);
        }

        /// <summary>
        /// For each key entry, shows either the countdown or the top text depending on whether the
        /// count has reached the type's MaxFreeCount. It then seeds the countdown fields and labels
        /// and, once all slots are filled, makes sure each slot has a timer. Entries are matched to
        /// slots by position, so more than four entries would overrun the four-slot arrays.
        /// </summary>
        public void ShowKeysTime(AwardsKeyListData akd)
        {
            // This local count hides the rotation field of the same name within this method.
            int count = akd.Datas.Count;
            for (int i = 0; i < count; i++)
            {
                curKeysCount[i] = akd.Datas[i].Count;
                AwardsKeyTypeData aktd = DataManager.FindAwardsKeyType(akd.Datas[i].Type);
                // At or above MaxFreeCount the countdown is hidden. For example, with a maximum of
                // 3, a count of 3 shows the top text, while a count of 2 shows the timer.
                if (curKeysCount[i] >= aktd.MaxFreeCount)
                {
                    keyTimeList[i].SetActive(false);
                    keyTopList[i].gameObject.SetActive(true);
                }
                else
                {
                    keyTimeList[i].SetActive(true);
                    keyTopList[i].gameObject.SetActive(false);
                }
                // Only the Hour, Minute and Second of the converted value are kept, and the date
                // part is dropped. A value at 01:02:03 shows "01", "02", "03" and counts down from
                // there.
                DateTime time = akd.Datas[i].NextFreeTime.ConvertFromTimestamp();
                h[i] = time.Hour;
                m[i] = time.Minute;
                s[i] = time.Second;
                string hString = time.Hour.ToString("00");
                string mString = time.Minute.ToString("00");
                string sString = time.Second.ToString("00");

                keyHourList[i].text = hString;
                keyMinuteList[i].text = mString;
                keySecondList[i].text = sString;
                keyCountList[i].text = "x" + akd.Datas[i].Count;
            }
            // Timers are created in a separate loop after every slot's h, m and s is set. An
            // existing timer simply continues from the newly written values.
            for (int i = 0; i < count; i++)
            {
                CreateTimer(i);
            }
        }

        //创建倒计时
        public void CreateTimer(int index)
        {
            if (times[index] == null)
            {
                times[index] = TimerBehaviour.AddBehaviour((float f) =>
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
                    // Comparing the formatted texts is the same as testing that h, m and s are all
                    // zero. At that tick a fresh key list is requested, and the next tick wraps
                    // the display to 23:59:59.
                    if (keyHourList[index].text == "00" && keyMinuteList[index].text == "00" && keySecondList[index].text == "00")
                    {
                        CommandHandle.Send(ServiceMethod.GetAwardsKeys, null);
                    }
                }, 1f, 0f);
            }
        }

        /// <summary>
        /// Add, update and remove events all trigger the same rebuild. The changed object itself is
        /// not inspected.
        /// </summary>
        void Character_OnUpdateSceneObject(Proto.GameModel.SceneObjectData obj)
        {
            UpdatePanel();
        }

        void Character_OnRemoveSceneObject(SceneObjectData obj)
        {
            UpdatePanel();
        }

        void Character_OnAddSceneObject(SceneObjectData obj)
        {
            UpdatePanel();
        }

        /// <summary>
        /// Rebuilds whichever list the user last viewed. Example: on the furniture tab with no
        /// search and curFurIndex 5, it calls ChangePart(5, curFurToggle). With a cached search it
        /// reruns OnClickSearchButton, which reads the current input text.
        /// </summary>
        void UpdatePanel()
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

        //退出面板时候清理此面板
        public override void OnCloseButtonClick()
        {
            base.OnCloseButtonClick();
            PanelManager.CurrentPlaceSceneObjectStatus = PanelManager.PlaceSceneObjectStatus.Normal;
            ((TPSScene)SceneManager.CurrentScene).camera.ResetQuaterion();
            PanelManager.ContextPanel.ShowHeadRootDisplay();
            PanelManager.ContextPanel.HideSceneObjectButtonAndInfoPanel();
            HideSceneObjectButtonsPanel();
            PanelManager.ReturnMainPanel();
        }

        /// <summary>
        /// Gestures are registered only when the base Show succeeds. The isPlacePanelShow flag set
        /// here is what OnTap checks.
        /// </summary>
        public override bool Show()
        {
            bool isSuccess = base.Show();
            if (isSuccess)
            {
                PanelManager.isPlacePanelShow = true;
                RegisterGestureEvent();
            }
            return isSuccess;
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
        /// First cancels any placement in progress while the control type still tells which path is
        /// active. A tapped object goes back to its old position, and a list item or its temporary
        /// clone is discarded through PickUpObject. It then removes every subscription made in
        /// Initialize and Show.
        /// </summary>
        void OnClickBackButton()
        {
            if (Scene.curPlaceSceneObjectControllType == TPSScene.PlaceSceneObjectControllType.FromClickSceneObject)
            {
                Scene.selectedSceneObject.PutBackOldPosition();
                OverEndDragSceneObject();
            }
            else if (Scene.curPlaceSceneObjectControllType == TPSScene.PlaceSceneObjectControllType.FromUI || Scene.curPlaceSceneObjectControllType == TPSScene.PlaceSceneObjectControllType.FromTempSceneObject)
            {
                PickUpObject();
            }
            UnRegisterGestureEvent();
            GameMain.Character.OnAddSceneObject -= Character_OnAddSceneObject;
            GameMain.Character.OnUpdateSceneObject -= Character_OnUpdateSceneObject;
            GameMain.Character.OnRemoveSceneObject -= Character_OnRemoveSceneObject;
            PanelManager.SettingPanel.OnDragDistanceXChanged -= ChangedragDistanceX;
            PanelManager.SettingPanel.OnSetLongPassTimeChanged -= SetLongPassTime;
            DataManager.updateKeysTime -= ShowKeysTime;
            PanelManager.isPlacePanelShow = false;
            SceneManager.RotateSceneObject -= SetSelectedCoordinate;
        }

        /// <summary>
        /// Called from the settings panel. The new duration reaches the recognizer only on the next
        /// RegisterGestureEvent.
        /// </summary>
        public void SetLongPassTime(float f)
        {
            LongPassTimer = f;
        }

        /// <summary>
        /// Called from the settings panel. The new value is used immediately by the threshold check
        /// in OnTouchDrag.
        /// </summary>
        public void ChangedragDistanceX(float f)
        {
            DragDistanceX = f;
        }
        #endregion
        #region 手势相关事件
        //注册手势相关事件，拖动物体及拖动与长按
        public void RegisterGestureEvent()
        {
            //移动
            LongPressRecognizer lpr = GameApplication.Instance.gestures.GetComponent<LongPressRecognizer>();
            lpr.Duration = LongPassTimer;
            lpr.OnGesture += OnLongPress;

            DragRecognizer dr = GameApplication.Instance.gestures.GetComponent<DragRecognizer>();
            dr.OnGesture += OnTouchDrag;

            TapRecognizer tr = GameApplication.Instance.gestures.GetComponent<TapRecognizer>();
            tr.OnGesture += OnTap;
        }

        //取消手势相关事件
        public void UnRegisterGestureEvent()
        {
            DragRecognizer dr = GameApplication.Instance.gestures.GetComponent<DragRecognizer>();
            dr.OnGesture -= OnTouchDrag;

            LongPressRecognizer lpr = GameApplication.Instance.gestures.GetComponent<LongPressRecognizer>();
            // Sets Duration to a fixed 0.4f rather than to the value it held before
            // RegisterGestureEvent.
            lpr.Duration = 0.4f;
            lpr.OnGesture -= OnLongPress;

            TapRecognizer tr = GameApplication.Instance.gestures.GetComponent<TapRecognizer>();
            tr.OnGesture -= OnTap;
        }

        //针对墙壁对象的是否可以移动的判定，在行进中要排除所有同墙壁的物体
        void SetAllWallObjectWeiTiaoFlag(bool flag)
        {
            foreach (WallObject item in Scene.GetWallObjects().Values)
            {
                item.Grid.WeiTiaoFlag = flag;
            }
        }
        #endregion

        #region 放置相关私有函数

        //重置相关标识符状态
        void ResetFlag()
        {
            Scene.curPlaceSceneObjectControllType = TPSScene.PlaceSceneObjectControllType.None;
            Scene.curPlaceSceneObjectStatus = TPSScene.PlaceSceneObjectStatus.Normal;
            Scene.GroundGrid.WeiTiaoFlag = false;
            foreach (WallObject item in Scene.GetWallObjects().Values)
            {
                item.Grid.WeiTiaoFlag = false;
            }
        }

        //结束拖动场景物件处理:1
        void OverEndDragSceneObject()
        {
            ResetFlag();
            HideSceneObjectButtonsPanel();
            showHideAnimator.Play("show");
            if (Scene.selectedSceneObject.TypeData.PlaceTarget == PlaceTarget.Ground)
            {
                SceneObjectShaderTool.Instance.ChangeShaderNormal(Scene.selectedSceneObject);
                Scene.selectedSceneObject.ignoreOnGrid = false;
                foreach (GameModel.Data.SceneObject so in Scene.selectedSceneObject.Children.Values)
                {
                    so.ignoreOnGrid = false;
                }
                Scene.HideGroundGrid();
            }
            else if (Scene.selectedSceneObject.TypeData.PlaceTarget == PlaceTarget.Wall)
            {
                Scene.HideWallGrid();
            }
            Scene.selectedSceneObject = null;
        }
        //结束拖动ItemList中的Item
        public void OverEndDragItem()
        {
            ResetFlag();
            HideSceneObjectButtonsPanel();

            showHideAnimator.Play("show");
            if (startItem.TypeData.PlaceTarget == PlaceTarget.Ground)
            {
                Scene.HideGroundGrid();
                Scene.GroundGrid.DeleteTempObject();
            }
            else if (startItem.TypeData.PlaceTarget == PlaceTarget.Wall)
            {
                Scene.HideWallGrid();
                if (lastSelectWall != null)
                {
                    lastSelectWall.Grid.DeleteTempObject();
                }
            }
            tempGameObject = null;
            startItem = null;
        }

        //选中放置
        SceneObject SelectedSceneObject(GameObject go)
        {
            DataWrap dw = go.GetComponent<DataWrap>();
            if (dw != null)
            {
                SceneObject sceneObject = (SceneObject)dw.Data;
                Scene.selectedSceneObject = sceneObject;
                return sceneObject;
            }
            else
                return null;
        }
        //获取渲染高度，子集向上查找，直到基座留空
        IntVector3 GetSelectHeight(SceneObject so, int x, int z)
        {
            IntVector3 v3 = so.GetGlobalCoordinate(x, z);
            IntVector3 newv3;
            if (so.Parent == null) //判断是否有父集，如果没有那么自己就是基座
            {
                newv3 = new IntVector3(v3.x, -1, v3.z);
            }
            else
            {
                newv3 = new IntVector3(v3.x, so.Parent.GlobalHeight - 1, v3.z);
            }
            return newv3;
        }

        //拖拽编辑界面摆设物体开始
        public void SelectedSceneObjectByTapOnEditPanel(GameObject go, UnityEngine.Vector3 position)
        {

            if (Scene.curPlaceSceneObjectStatus == TPSScene.PlaceSceneObjectStatus.Normal)
            {
                SceneObject so = SelectedSceneObject(go);
                if (so != null)
                {
                    Scene.curPlaceSceneObjectControllType = TPSScene.PlaceSceneObjectControllType.FromClickSceneObject;
                    ShowSceneObjectButtonsPanel();
                    showHideAnimator.Play("hide");
                    if (so.TypeData.PlaceTarget == PlaceTarget.Ground)
                    {
                        Scene.GroundGrid.moveable = true;
                        Scene.GroundGrid.WeiTiaoFlag = true;
                        rotateButton.gameObject.SetActive(true);
                        // Runs before the status becomes WeiTiao, so SetSelectedCoordinate both
                        // sizes and positions the selection box. In WeiTiao it would only resize.
                        SetSelectedCoordinate();
                        SceneObjectShaderTool.Instance.ChangeShaderRim(so);
                        // Seeding from the current direction lets rotate clicks continue from the
                        // object's orientation. Direction 3 gives count 3, and one click makes
                        // rotateCount 4, so count becomes 0.
                        rotateCount = (int)so.GlobalDirection;
                        count = rotateCount % 4;
                        Scene.GroundGrid.RotateLocationObject(count);
                        so.StartTryMove();//物体 内部标识符，主要是墙
                    }
                    else if (so.TypeData.PlaceTarget == PlaceTarget.Wall)
                    {
                        // Wall objects are adjusted on their parent wall's grid, sized to the
                        // object's length by height.
                        SetAllWallObjectWeiTiaoFlag(true);
                        rotateButton.gameObject.SetActive(false);
                        ((GameModel.Data.WallPlaceObject)so).thisSelectableWall = (WallObject)so.Parent;
                        ((WallObject)so.Parent).Grid.SetSelectedCoordinate(so.GetGlobalCoordinate(0, 0));
                        thisSelectableWall = (WallObject)so.Parent;
                        thisSelectableWall.Grid.SetSelectSize((int)so.TypeData.Length, (int)so.TypeData.Height);
                        thisSelectableWall.Grid.AddLocationChild(so.Root.gameObject, new UnityEngine.Vector3(0, 0, 0));
                        Scene.ShowWallGrid();
                        // The ground grid is marked unavailable while a wall object is being
                        // adjusted.
                        Scene.GroundGrid.spaceAvailable = false;
                    }
                    Scene.curPlaceSceneObjectStatus = TPSScene.PlaceSceneObjectStatus.WeiTiao;
                }
            }
        }

        //根据场景物体设置选择框大小及位置
        void SetSelectedCoordinate()
        {
            SceneObject selectedSceneObject = Scene.selectedSceneObject;
            if (selectedSceneObject != null)
            {
                Scene.GroundGrid.SetSelectSize((int)selectedSceneObject.GlobalLength, (int)selectedSceneObject.GlobalWidth);
                if (Scene.curPlaceSceneObjectStatus == TPSScene.PlaceSceneObjectStatus.WeiTiao)
                {

                }
                else
                {
                    if (selectedSceneObject.GlobalDirection == 0)
                    {
                        Scene.GroundGrid.SetSelectedCoordinate(GetSelectHeight(selectedSceneObject, 0, 0));
                    }
                    else if (selectedSceneObject.GlobalDirection == 1)
                    {
                        Scene.GroundGrid.SetSelectedCoordinate(GetSelectHeight(selectedSceneObject, selectedSceneObject.TypeData.Length - 1, 0));
                    }
                    else if (selectedSceneObject.GlobalDirection == 2)
                    {
                        // Example: Length 3, Width 2 and direction 2 anchor at local cell (2,1).
                        Scene.GroundGrid.SetSelectedCoordinate(GetSelectHeight(selectedSceneObject, selectedSceneObject.TypeData.Length - 1, selectedSceneObject.TypeData.Width - 1));
                    }
                    else if (selectedSceneObject.GlobalDirection == 3)
                    {
                        Scene.GroundGrid.SetSelectedCoordinate(GetSelectHeight(selectedSceneObject, 0, selectedSceneObject.TypeData.Width - 1));
                    }
                }
            }
        }

        //旋转更改选择框大小
        public void RotateStartItemOrTempSceneObject()
        {
            count = rotateCount % 4;
            if (count == 0 || count == 2)
            {
                Scene.GroundGrid.SetSelectSize((int)startItem.TypeData.Length, (int)startItem.TypeData.Width);
            }
            else if (count == 1 || count == 3)
            {
                Scene.GroundGrid.SetSelectSize((int)startItem.TypeData.Width, (int)startItem.TypeData.Length);
            }
        }

        //摆放中的物体旋转更改选择框大小
        public void RotateFromSceneObject()
        {
            count = rotateCount % 4;
            UnityEngine.Debug.Log("count: " + count);
            if (count == 0 || count == 2)
            {
                Scene.GroundGrid.SetSelectSize((int)Scene.selectedSceneObject.TypeData.Length, (int)Scene.selectedSceneObject.TypeData.Width);
            }
            else if (count == 1 || count == 3)
            {
                Scene.GroundGrid.SetSelectSize((int)Scene.selectedSceneObject.TypeData.Width, (int)Scene.selectedSceneObject.TypeData.Length);
            }
        }

        /// <summary>
        /// The four arrow handlers follow one pattern. In the tap path they move the selected
        /// object's parent wall grid or the ground grid. In the list path, with startItem set, they
        /// move the grid of the wall under selection or the ground grid. In any other state they do
        /// nothing.
        /// </summary>
        void OnClickUpMoveButton()
        {
            if (Scene.curPlaceSceneObjectControllType == TPSScene.PlaceSceneObjectControllType.FromClickSceneObject)
            {//从家具选中直接摆放的移动
                if (Scene.selectedSceneObject != null)
                {
                    if (Scene.selectedSceneObject.TypeData.PlaceTarget == PlaceTarget.Wall)
                    {
                        ((WallObject)Scene.selectedSceneObject.Parent).Grid.UpMove();
                    }
                    else if (Scene.selectedSceneObject.TypeData.PlaceTarget == PlaceTarget.Ground)
                    {
                        Scene.GroundGrid.UpMove();
                    }
                }
            }
            else if ((Scene.curPlaceSceneObjectControllType == TPSScene.PlaceSceneObjectControllType.FromUI || Scene.curPlaceSceneObjectControllType == TPSScene.PlaceSceneObjectControllType.FromTempSceneObject) && startItem != null)
            {//拖动物体放置时候的移动
                if (startItem.TypeData.PlaceTarget == PlaceTarget.Wall)
                {
                    Scene.GetSelectedWallObject().Grid.UpMove();
                }
                else if (startItem.TypeData.PlaceTarget == PlaceTarget.Ground)
                {
                    Scene.GroundGrid.UpMove();
                }
            }
        }
        /// <summary>
        /// Same dispatch as OnClickUpMoveButton, moving one step down.
        /// </summary>
        void OnClickDownMoveButton()
        {
            if (Scene.curPlaceSceneObjectControllType == TPSScene.PlaceSceneObjectControllType.FromClickSceneObject)
            {//从家具选中直接摆放的移动
                if (Scene.selectedSceneObject != null)
                {
                    if (Scene.selectedSceneObject.TypeData.PlaceTarget == PlaceTarget.Wall)
                    {
                        ((WallObject)Scene.selectedSceneObject.Parent).Grid.DownMove();
                    }
                    else if (Scene.selectedSceneObject.TypeData.PlaceTarget == PlaceTarget.Ground)
                    {
                        Scene.GroundGrid.DownMove();
                    }
                }
            }
            else if ((Scene.curPlaceSceneObjectControllType == TPSScene.PlaceSceneObjectControllType.FromUI || Scene.curPlaceSceneObjectControllType == TPSScene.PlaceSceneObjectControllType.FromTempSceneObject) && startItem != null)
            {//拖动物体放置时候的移动
                if (startItem.TypeData.PlaceTarget == PlaceTarget.Wall)
                {
                    Scene.GetSelectedWallObject().Grid.DownMove();
                }
                else if (startItem.TypeData.PlaceTarget == PlaceTarget.Ground)
                {
                    Scene.GroundGrid.DownMove();
                }
            }
        }
        /// <summary>
        /// Same dispatch as OnClickUpMoveButton, moving one step left.
        /// </summary>
        void OnClickLeftMoveButton()
        {
            if (Scene.curPlaceSceneObjectControllType == TPSScene.PlaceSceneObjectControllType.FromClickSceneObject)
            {//从家具选中直接摆放的移动
                if (Scene.selectedSceneObject != null)
                {
                    if (Scene.selectedSceneObject.TypeData.PlaceTarget == PlaceTarget.Wall)
                    {
                        ((WallObject)Scene.selectedSceneObject.Parent).Grid.LeftMove();
                    }
                    else if (Scene.selectedSceneObject.TypeData.PlaceTarget == PlaceTarget.Ground)
                    {
                        Scene.GroundGrid.LeftMove();
                    }
                }
            }
            else if ((Scene.curPlaceSceneObjectControllType == TPSScene.PlaceSceneObjectControllType.FromUI || Scene.curPlaceSceneObjectControllType == TPSScene.PlaceSceneObjectControllType.FromTempSceneObject) && startItem != null)
            {//拖动物体放置时候的移动
                if (startItem.TypeData.PlaceTarget == PlaceTarget.Wall)
                {
                    Scene.GetSelectedWallObject().Grid.LeftMove();
                }
                else if (startItem.TypeData.PlaceTarget == PlaceTarget.Ground)
                {
                    Scene.GroundGrid.LeftMove();
                }
            }
        }
        /// <summary>
        /// Same dispatch as OnClickUpMoveButton, moving one step right.
        /// </summary>
        void OnClickRightMoveButton()
        {
            if (Scene.curPlaceSceneObjectControllType == TPSScene.PlaceSceneObjectControllType.FromClickSceneObject)
            {//从家具选中直接摆放的移动
                if (Scene.selectedSceneObject != null)
                {
                    if (Scene.selectedSceneObject.TypeData.PlaceTarget == PlaceTarget.Wall)
                    {
                        ((WallObject)Scene.selectedSceneObject.Parent).Grid.RightMove();
                    }
                    else if (Scene.selectedSceneObject.TypeData.PlaceTarget == PlaceTarget.Ground)
                    {
                        Scene.GroundGrid.RightMove();
                    }
                }
            }
            else if ((Scene.curPlaceSceneObjectControllType == TPSScene.PlaceSceneObjectControllType.FromUI || Scene.curPlaceSceneObjectControllType == TPSScene.PlaceSceneObjectControllType.FromTempSceneObject) && startItem != null)
            {//拖动物体放置时候的移动
                if (startItem.TypeData.PlaceTarget == PlaceTarget.Wall)
                {
                    Scene.GetSelectedWallObject().Grid.RightMove();
                }
                else if (startItem.TypeData.PlaceTarget == PlaceTarget.Ground)
                {
                    Scene.GroundGrid.RightMove();
                }
            }
        }

        /// <summary>
        /// In the tap path, the move is sent only when the target grid reports both its selection
        /// and its space as available. Otherwise it only logs and stays in adjustment. Any other
        /// control type, None included, hands startItem to the scene's send methods, so startItem
        /// must be non-null there.
        /// </summary>
        void OnClickSureButton()
        {
            if (Scene.curPlaceSceneObjectControllType == TPSScene.PlaceSceneObjectControllType.FromClickSceneObject)
            {
                if (Scene.selectedSceneObject.TypeData.PlaceTarget == PlaceTarget.Ground)
                {
                    if (Scene.GroundGrid.SelectedAvailable && Scene.GroundGrid.SpaceAvailable)
                    {
                        Scene.selectedSceneObject.RequestMoveObject();
                        // The drag is ended before the ground grid's location rotation is reset.
                        OverEndDragSceneObject();
                        Scene.GroundGrid.ResetLocationObjectRotate();
                    }
                    else
                    {
                        UnityEngine.Debug.Log("Can't Place~~~~~~~~~~~~~~");
                    }
                }
                else if (Scene.selectedSceneObject.TypeData.PlaceTarget == PlaceTarget.Wall)
                {
                    // Wall placement also needs a wall chosen during the tap or drag.
                    if (thisSelectableWall != null && thisSelectableWall.Grid.spaceAvailable && thisSelectableWall.Grid.selectedAvailable)
                    {
                        Scene.selectedSceneObject.RequestMoveObject();
                        OverEndDragSceneObject();
                    }
                    else
                    {
                        UnityEngine.Debug.Log("Can't Place~~~~~~~~~~~~~~");
                    }
                }
            }
            else
            {
                if (startItem.TypeData.PlaceTarget == PlaceTarget.Ground)
                    Scene.SendPlaceGroundSceneObjectMessageToServer(startItem);
                else if (startItem.TypeData.PlaceTarget == PlaceTarget.Wall)
                    Scene.SendPlaceWallSceneObjectMessageToServer(startItem);
            }
        }

        /// <summary>
        /// In the tap path, an object is picked up only if it has no height or is on top of its
        /// stack; otherwise a message box appears. The pickup request carries the object's id, and
        /// Scene.selectedSceneObject is not cleared here. In the list path, the temporary clone is
        /// discarded locally with no server call.
        /// </summary>
        void PickUpObject()
        {
            if (Scene.curPlaceSceneObjectControllType == TPSScene.PlaceSceneObjectControllType.FromClickSceneObject)
            {
                if (Scene.selectedSceneObject != null)
                {
                    if (Scene.selectedSceneObject.TypeData.Height <= 0 || Scene.IsOnTop(Scene.selectedSceneObject))
                    {
                        ResetFlag();
                        HideSceneObjectButtonsPanel();
                        showHideAnimator.Play("show");
                        if (Scene.selectedSceneObject.TypeData.PlaceTarget == PlaceTarget.Ground)
                        {
                            SceneObjectShaderTool.Instance.ChangeShaderNormal(Scene.selectedSceneObject);
                            Scene.HideGroundGrid();
                        }
                        else if (Scene.selectedSceneObject.TypeData.PlaceTarget == PlaceTarget.Wall)
                        {
                            Scene.HideWallGrid();
                        }
                        // Scene.selectedSceneObject is still valid here because ResetFlag leaves
                        // the selection untouched.
                        CommandHandle.Send(Proto.GameModel.ServiceMethod.PickUpSceneObject, new IDMessage { Id = Scene.selectedSceneObject.Data.Id });
                    }
                    else
                    {
                        GameApplication.Instance.ShowMessageBox("不在最上层!", null, null);
                    }


                }
            }
            else if (Scene.curPlaceSceneObjectControllType == TPSScene.PlaceSceneObjectControllType.FromUI || Scene.curPlaceSceneObjectControllType == TPSScene.PlaceSceneObjectControllType.FromTempSceneObject)
            {
                OverEndDragItem();
            }
        }

        /// <summary>
        /// In the tap path on the Windows editor or player, unless PlacePanelDebugFlag is set,
        /// rotation is sent to the server. Elsewhere it rotates locally, but only if every stacked
        /// child still fits. RotateFromSceneObject must run before RotateLocationObject so that
        /// count holds the new quarter turn. The list path rotates without the fit check.
        /// </summary>
        void OnClickRotateButton()
        {
            if (Scene.curPlaceSceneObjectControllType == TPSScene.PlaceSceneObjectControllType.FromClickSceneObject)
            {
                if ((Application.platform == UnityEngine.RuntimePlatform.WindowsEditor || Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer) && !PanelManager.PlacePanelDebugFlag)
                {
                    Scene.SendRotateSceneObjectMessageToServer();
                }
                else
                {
                    if (CheckMoveAble(Scene.selectedSceneObject))
                    {
                        rotateCount = rotateCount + 1;
                        RotateFromSceneObject();
                        Scene.GroundGrid.RotateLocationObject(count);
                    }
                    else
                    {
                        UnityEngine.Debug.Log("can not rotate!");
                    }
                }
            }
            else if (Scene.curPlaceSceneObjectControllType == TPSScene.PlaceSceneObjectControllType.FromUI || Scene.curPlaceSceneObjectControllType == TPSScene.PlaceSceneObjectControllType.FromTempSceneObject)
            {
                rotateCount = rotateCount + 1;
                RotateStartItemOrTempSceneObject();
                Scene.GroundGrid.RotateLocationObject(count);
            }
        }
        #endregion
        #region 手势事件
        /// <summary>
        /// Ignored while the panel is hidden or the pointer is over UI. Only a hit on the
        /// scene-object layer starts selection.
        /// </summary>
        void OnTap(TapGesture tg)
        {
            //判断是否为点击场景物体
            if (PanelManager.isPlacePanelShow && !PanelManager.IsPointerOverUI())
            {
                if (tg.Selection != null)
                {
                    if (tg.Selection.layer == SceneManager.SceneObjectLayer)
                    {
                        SelectedSceneObjectByTapOnEditPanel(tg.Selection, tg.Position);
                    }
                }
            }
        }

        /// <summary>
        /// While held over a list item that has a DataWrap, the mask is moved under that item with
        /// its local layout kept and then shown. A long press anywhere off the UI hides it.
        /// </summary>
        void OnLongPress(LongPressGesture tg)
        {
            //长按显示遮罩
            if (PanelManager.IsPointerOverUI())
            {
                DataWrap dw = PanelManager.GetDataWrap();
                if (dw != null)
                {
                    selectedMask.transform.SetParent(dw.transform, false);
                    selectedMask.SetActive(true);
                }
            }
            else
            {
                selectedMask.SetActive(false);
            }
        }
        /// <summary>
        /// Handles every drag phase. On Started it works out the source: a list item, the temporary
        /// clone, or the tapped object. On each phase it checks the thresholds that begin a drag,
        /// then forwards movement. On Ended off the UI it finishes whichever drag is active. When
        /// the gesture ends over UI, this handler leaves the drag flags as they are.
        /// </summary>
        void OnTouchDrag(DragGesture gesture)
        {
            //拖动界面List中的Item
            if (gesture.State == GestureRecognitionState.Started)
            {
                if (PanelManager.IsPointerOverUI())
                {
                    DataWrap dw = PanelManager.GetDataWrap();
                    if (dw != null)
                    {
                        PanelManager.DragFromUI = true;
                        startItem = (PlaceItem)dw.Data;
                        // More than 15 units of vertical movement at the start reads as list
                        // scrolling, so the long-press mask is dropped.
                        if (Mathf.Abs(gesture.TotalMove.y) > 15)
                        {
                            selectedMask.SetActive(false);
                        }
                    }
                }
                else
                {
                    if (gesture.Selection != null)
                    {
                        //拖动界面Grid中放置中的临时场景物体
                        if (gesture.Selection == tempGameObject)
                        {
                            isDragFromTempObject = true;
                            Scene.curPlaceSceneObjectControllType = TPSScene.PlaceSceneObjectControllType.FromTempSceneObject;
                            // Dragging the clone leaves adjustment mode for its grid so the grid
                            // follows the finger again. startItem must still be set from the
                            // earlier list drag.
                            if (startItem.TypeData.PlaceTarget == PlaceTarget.Ground)
                            {
                                Scene.GroundGrid.WeiTiaoFlag = false;
                            }
                            else if (startItem.TypeData.PlaceTarget == PlaceTarget.Wall)
                            {
                                foreach (WallObject item in Scene.GetWallObjects().Values)
                                {
                                    item.Grid.WeiTiaoFlag = false;
                                }
                            }
                        }
                    }
                    // The selected object is dereferenced only after the control type confirms the
                    // tap path, where it was set.
                    if (gesture.Selection != null && Scene.curPlaceSceneObjectControllType == TPSScene.PlaceSceneObjectControllType.FromClickSceneObject && gesture.Selection == Scene.selectedSceneObject.RendererObject)
                    {
                        isDragFromTempSceneObject = true;
                        Scene.GroundGrid.WeiTiaoFlag = false;
                        foreach (WallObject item in Scene.GetWallObjects().Values)
                        {
                            item.Grid.WeiTiaoFlag = false;
                        }
                    }
                }

            }
            // The list drag starts only once, from Normal status, when the horizontal travel
            // passes DragDistanceX. It then resets rotation for the fresh item before loading its
            // clone.
            if (Scene.curPlaceSceneObjectStatus == TPSScene.PlaceSceneObjectStatus.Normal && !isDragingItem && startItem != null && Mathf.Abs(gesture.TotalMove.x) > DragDistanceX)
            {
                Scene.curPlaceSceneObjectControllType = TPSScene.PlaceSceneObjectControllType.FromUI;
                Scene.curPlaceSceneObjectStatus = TPSScene.PlaceSceneObjectStatus.Placing;
                isDragingItem = true;
                rotateCount = 0;
                count = 0;
                Scene.GroundGrid.ResetLocationObjectRotate();
                StartDragItemFromUI(startItem.TypeData.PlaceTarget);
            }

            //从临时Grid中拖动物体
            if (isDragFromTempObject)
            {
                if (Scene.curPlaceSceneObjectControllType == TPSScene.PlaceSceneObjectControllType.FromTempSceneObject)
                {
                    // Leaving WeiTiao for Placing makes this block run once per drag of the clone.
                    if (Scene.curPlaceSceneObjectStatus == TPSScene.PlaceSceneObjectStatus.WeiTiao)
                    {
                        if (startItem != null)
                        {
                            Scene.curPlaceSceneObjectStatus = TPSScene.PlaceSceneObjectStatus.Placing;
                            isDragingItem = true;
                            StartDragItemFromTempObject(startItem.TypeData.PlaceTarget);
                        }
                    }
                }
            }

            //从点击的场景物体中触发的物体拖动
            if (isDragFromTempSceneObject && !isMovingObject)
            {
                if (Scene.selectedSceneObject != null && Scene.curPlaceSceneObjectControllType == TPSScene.PlaceSceneObjectControllType.FromClickSceneObject && Scene.curPlaceSceneObjectStatus == TPSScene.PlaceSceneObjectStatus.WeiTiao)
                {
                    // An already-placed object starts moving after 20 units of travel on either
                    // axis, unless it is mid-interaction.
                    if ((Mathf.Abs(gesture.TotalMove.x) > 20 || Mathf.Abs(gesture.TotalMove.y) > 20) && !Scene.selectedSceneObject.IsInteractioning)
                    {
                        Scene.curPlaceSceneObjectStatus = TPSScene.PlaceSceneObjectStatus.Placing;
                        isMovingObject = true;
                        StartDragItemOnClickSceneObject();
                    }
                }
            }

            if (isDragingItem)
            {
                // Called on every phase while dragging; only wall targets do work in
                // DragItemMovingFromUI.
                DragItemMovingFromUI(startItem.TypeData.PlaceTarget, gesture.Position, gesture.DeltaMove.x);
            }

            if (isMovingObject)
            {
                DragItemMoveOnClickSceneObject(gesture.Position, gesture.DeltaMove.x);
            }


            if (gesture.State == GestureRecognitionState.Ended)
            {
                if (!PanelManager.IsPointerOverUI())
                {
                    PanelManager.DragFromUI = false;
                    if (isDragingItem)
                    {
                        isDragingItem = false;
                        isDragFromTempObject = false;
                        EndDragItemFromUI(startItem.TypeData.PlaceTarget);
                    }
                    if (isMovingObject)
                    {
                        isMovingObject = false;
                        isDragFromTempSceneObject = false;
                        EndDragItemOnClickSceneObject();
                    }
                }
            }
        }
        #endregion

        //直接点击摆放的物体开始拖动
        #region 直接摆放场景物体的拖动事件
        void StartDragItemOnClickSceneObject()
        {

            showHideAnimator.Play("hide");
            if (CheckMoveAble(Scene.selectedSceneObject))
            {
                if (Application.platform == UnityEngine.RuntimePlatform.Android)
                {
                    SceneManager.SetDetailCameraCameraTarget(Scene.selectedSceneObject.Root.gameObject);
                    SceneManager.SetDetailCameraPostionWithTPScamera();
                    PanelManager.ContextPanel.detailCameraRoot.SetActive(true);
                }
                if (Scene.selectedSceneObject.TypeData.PlaceTarget == PlaceTarget.Wall)
                {
                    // The wall grid is shown only for a scene with DimensionType MainWorld and
                    // DimensionLevel 0.
                    if (Scene.TypeData.DimensionType == DimensionType.MainWorld && Scene.TypeData.DimensionLevel == 0)
                    {
                        Scene.ShowWallGrid();
                        // Blocks ground placement while a wall object is moving.
                        Scene.GroundGrid.spaceAvailable = false;
                        ((PlayerDefineScene)Scene).ResetGroundBlockWallMaterial(Scene.selectedSceneObject);
                    }
                }
            }
            else
            {
                UnityEngine.Debug.Log("StartDragItem error!!!");
            }
        }
        /// <summary>
        /// On each move, reparents the selected object to the wall currently under selection, which
        /// may be null, and lets the object follow the drag. Both happen only while all stacked
        /// children still fit.
        /// </summary>
        public void DragItemMoveOnClickSceneObject(Vector2 dragPosition, float deltaX)
        {
            if (Scene.selectedSceneObject != null)
            {
                if (CheckMoveAble(Scene.selectedSceneObject))
                {
                    thisSelectableWall = Scene.GetSelectedWallObject();
                    Scene.selectedSceneObject.Parent = thisSelectableWall;
                    Scene.selectedSceneObject.DragMoving();
                }
            }
        }
        /// <summary>
        /// Hides the Android detail camera, turns WeiTiaoFlag back on for every grid, and returns
        /// to WeiTiao so the arrow, sure and pickup buttons act on the object again.
        /// </summary>
        public void EndDragItemOnClickSceneObject()
        {
            if (Scene.selectedSceneObject != null)
            {
                if (CheckMoveAble(Scene.selectedSceneObject))
                {
                    if (Application.platform == UnityEngine.RuntimePlatform.Android)
                    {
                        SceneManager.HideDetailCamera();
                        PanelManager.ContextPanel.detailCameraRoot.SetActive(false);
                    }
                }
            }

            Scene.GroundGrid.WeiTiaoFlag = true;
            foreach (WallObject item in Scene.GetWallObjects().Values)
            {
                item.Grid.WeiTiaoFlag = true;
            }
            Scene.curPlaceSceneObjectStatus = TPSScene.PlaceSceneObjectStatus.WeiTiao;
        }

        //移动场景物件前检查是否可移动
        public bool CheckMoveAble(SceneObject parent)
        {
            bool flag = true;
            foreach (SceneObject child in parent.Children.Values)
            {
                flag = child.IsEmbody(parent);
                if (!flag)
                    return false;
                // A failure found below this level also returns false at once.
                if (!CheckMoveAble(child))
                    return false;
            }
            return flag;
        }
        #endregion
        #region ItemList拖动事件
        //从ItemList拖动物体开始
        void StartDragItemFromUI(PlaceTarget placeTarget)
        {
            itemScroll.vertical = false;
            showHideAnimator.Play("hide");
            ResourceLoader.Instance.LoadCloneAsyn(startItem.TypeData.PrefabBundle, startItem.TypeData.Prefab, (GameObject go) =>
            {
                go.transform.position = Vector3.zero;
                tempGameObject = go;
                if (go != null)
                {
                    if (Application.platform == UnityEngine.RuntimePlatform.Android)
                    {
                        SceneManager.SetDetailCameraCameraTarget(go);
                        SceneManager.SetDetailCameraPostionWithTPScamera();
                        PanelManager.ContextPanel.detailCameraRoot.SetActive(true);
                    }
                }
                if (placeTarget == PlaceTarget.Ground)
                {
                    Scene.GroundGrid.moveable = true;
                    Scene.ShowGroundGrid((int)startItem.TypeData.Length, (int)startItem.TypeData.Width);
                    Scene.GroundGrid.AddLocationChild(tempGameObject, new Vector3(0, Scene.GroundGrid.size, 0), false);
                }
                else if (placeTarget == PlaceTarget.Wall)
                {
                    Scene.ShowWallGrid();
                    Scene.GroundGrid.spaceAvailable = false;
                }
            }, 1, UnloadLevel.AfterFinishPlace, true);
        }

        //从临时Grid中拖动物体开始
        void StartDragItemFromTempObject(PlaceTarget placeTarget)
        {
            if (placeTarget == PlaceTarget.Ground)
            {
                Scene.ShowGroundGrid((int)startItem.TypeData.Length, (int)startItem.TypeData.Width);
                RotateStartItemOrTempSceneObject();
                Scene.GroundGrid.AddLocationChild(tempGameObject, new Vector3(0, Scene.GroundGrid.size, 0), true);
            }
            else if (placeTarget == PlaceTarget.Wall)
            {
                Scene.ShowWallGrid();
                Scene.GroundGrid.spaceAvailable = false;
            }
        }

        /// <summary>
        /// Wall items only. On each move, once the clone exists, it takes the wall under selection,
        /// sizes that wall's box to the item's length by height, and attaches the clone there. That
        /// wall is remembered in lastSelectWall so the clone can be deleted from it later.
        /// </summary>
        void DragItemMovingFromUI(PlaceTarget placeTarget, Vector2 dragPosition, float deltaX)
        {
            if (startItem != null)
            {
                if (placeTarget == PlaceTarget.Wall)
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
        /// Unlocks list scrolling and enters adjustment for the item's target grid, showing the
        /// adjust buttons. Both platform branches perform the same steps.
        /// </summary>
        void EndDragItemFromUI(PlaceTarget targetType)
        {
            itemScroll.vertical = true;
            if (Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer || Application.platform == UnityEngine.RuntimePlatform.WindowsEditor)
            {
                if (targetType == PlaceTarget.Ground)
                {
                    Scene.GroundGrid.WeiTiaoFlag = true;
                    Scene.curPlaceSceneObjectStatus = TPSScene.PlaceSceneObjectStatus.WeiTiao;
                    ShowSceneObjectButtonsPanel();
                }
                else if (targetType == PlaceTarget.Wall)
                {
                    foreach (WallObject item in Scene.GetWallObjects().Values)
                    {
                        item.Grid.WeiTiaoFlag = true;
                    }
                    Scene.curPlaceSceneObjectStatus = TPSScene.PlaceSceneObjectStatus.WeiTiao;
                    ShowSceneObjectButtonsPanel();
                }
            }
            else
            {
                if (targetType == PlaceTarget.Ground)
                {
                    Scene.GroundGrid.WeiTiaoFlag = true;
                    Scene.curPlaceSceneObjectStatus = TPSScene.PlaceSceneObjectStatus.WeiTiao;
                    ShowSceneObjectButtonsPanel();
                }
                else if (targetType == PlaceTarget.Wall)
                {
                    foreach (WallObject item in Scene.GetWallObjects().Values)
                    {
                        item.Grid.WeiTiaoFlag = true;
                    }
                    Scene.curPlaceSceneObjectStatus = TPSScene.PlaceSceneObjectStatus.WeiTiao;
                    ShowSceneObjectButtonsPanel();
                }
            }
        }

        /// <summary>
        /// Needs lastSelectWall to be set. The temporary clone is deleted from that wall before the
        /// place request is sent and the wall grid is hidden.
        /// </summary>
        void SendPlaceWallSceneObjectMessageToServer()
        {
            lastSelectWall.Grid.DeleteTempObject();
            Scene.SendPlaceWallSceneObjectMessageToServer(startItem);
            Scene.HideWallGrid();
        }

        /// <summary>
        /// Casts the current scene to TPSScene on every access, so every use in this panel expects
        /// that scene type to be active.
        /// </summary>
        TPSScene Scene
        {
            get
            {
                return (TPSScene)GameModel.SceneManager.CurrentScene;
            }
        }

        #endregion
    }
}
