/*
 * Drives a scene-editing panel. On Initialize it finds its widgets, wires the buttons, sorts the
 * entries of DataManager.WallTypeDatas into wall, floor, sky and environment lists by PlaceTarget,
 * and clones one icon button per entry. A long press on a wall or floor stores that object's index
 * in a static field. A later material click applies the chosen type to that index, either locally
 * through CurrentScene.ChangeComponent when IsCreateScene is true, or by sending a
 * ChangeSceneComponent request when it is false. Two pages switch between block selection and
 * decoration, and each switch changes the wall state of the current PlayerDefineScene. Confirming
 * either sends a CreateScene request built from fixed blocks plus the scene's caches, or lets the
 * scene send its cached edits. Show and Hide pair the light-count subscription, and Focus and
 * LostFocus pair the long-press handler.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using GameModel.Data;
using Proto.GameModel;
using System.Collections.Generic;
using GameModel.Control;
using TMPro;

namespace GameModel.UI {
    /// <summary>
    /// Root panel loaded from the ui/editscenepanel bundle. Most handlers cast
    /// SceneManager.CurrentScene directly to PlayerDefineScene, so they expect that scene type to
    /// be current while the panel is open.
    /// </summary>
    public class EditScenePanel : PanelBase {
        public override string BundleName {
            get { return "ui/editscenepanel"; }
        }

        public override string AssetName {
            get { return "EditScenePanel"; }
        }

        public override bool IsRoot { get { return true; } }
        Button createButton;
        Button cancelLastButton;
        Button resetButton;
        Button decorateButton;
        Button returnButton;
        Button backButton;

        Button yesButton;//自定义的 确认创建 按钮
        Button noButton;//自定义的 取消创建 按钮

        Transform pageOneRoot;
        Transform pageTwoRoot;

        Transform InputRoot;

        //所有物件的父类，直接在里面实例化
        Transform wallItemsParent;
        Transform terrainItemsParent;
        Transform EnvironmentParent;
        Transform skyBoxItemsParent;
        /// <summary>
        /// Template cloned once per component entry. Each clone's inner DefaultItem child is
        /// renamed to the entry's Icon so the button can later be found by that name.
        /// </summary>
        GameObject defaultItem;

        InputField NameInput;//自定义的输入框
        Text sceneNameText;//显示在输入框下，显示name
        TextMeshProUGUI canLightText;


        List<SceneComponentTypeData> wallItems;
        List<SceneComponentTypeData> floorItems;
        List<SceneComponentTypeData> skyBoxItems;
        List<SceneComponentTypeData> environmentItems; //所有物件的配置表数据

        /// <summary>
        /// Recreated on every material click to hold the last chosen button, tag, bundles and
        /// material names.
        /// </summary>
        WallItem currentItem;

        //全局静态变量，当前选中的墙面和地面的索引
        public static int currentWallIndex = -1;
        /// <summary>
        /// Both indices start at -1 and are static, so a long-press selection outlives any one
        /// panel instance. If a material is clicked before any long press, -1 is passed on as the
        /// Index.
        /// </summary>
        public static int currentFloorIndex = -1;
        /// <summary>
        /// Static mode flag read by the click handlers. When true, material changes go to the local
        /// scene and the create button opens the name prompt. When false, ChangeSceneComponent
        /// requests are sent and the scene sends its cached edits.
        /// </summary>
        public static bool IsCreateScene = false;//是否是创建场景

        /// <summary>
        /// The order matters here. Widgets are looked up and listeners attached first. Then
        /// InitializeDatas builds the four lists that the Initialize*Items methods iterate. The
        /// default name and the light counter are set last.
        /// </summary>
        protected override void Initialize(GameObject go) {
            //修改字体
            TextMeshProUGUI[] textMeshs = go.GetComponentsInChildren<TextMeshProUGUI>();
            // The template ItemPrefab is a child of go, so its TextMeshPro components get the
            // shared font here, and every clone made later copies that font.
            foreach (TextMeshProUGUI textTMP in textMeshs) {
                textTMP.font = PanelManager.Font;
            }

            //游戏界面上显示的组件
            //开始创建
            createButton = go.FindChildByName("createButton").GetComponent<Button>();
            //撤销上次
            cancelLastButton = go.FindChildByName("cancelLastButton").GetComponent<Button>();
            //全部重置
            resetButton = go.FindChildByName("resetButton").GetComponent<Button>();
            //装饰屋子
            decorateButton = go.FindChildByName("decorateButton").GetComponent<Button>();
            //返回
            returnButton = go.FindChildByName("ReturnButton").GetComponent<Button>();

            //返回
            backButton = go.FindChildByName("backButton").GetComponent<Button>();



            defaultItem = go.FindChildByName("ItemPrefab").gameObject;
            wallItemsParent = go.FindChildByName("wallParent").transform;
            terrainItemsParent = go.FindChildByName("terrainParent").transform;
            skyBoxItemsParent = go.FindChildByName("skyParent").transform;
            EnvironmentParent = go.FindChildByName("EnvironmentParent").transform;

            pageOneRoot = go.FindChildByName("PageOneRoot").transform;
            pageTwoRoot = go.FindChildByName("PageTwoRoot").transform;

            //以下是自定义创建的组件
            yesButton = go.FindChildByName("YesButton").GetComponent<Button>();
            noButton = go.FindChildByName("NoButton").GetComponent<Button>();

            InputRoot = go.FindChildByName("EnterTextRoot").transform;

            //还剩余的可以镶嵌的额数量
            canLightText = go.FindChildByName("NumLabel").GetComponent<TextMeshProUGUI>();
            sceneNameText = go.FindChildByName("NameInputText").GetComponent<Text>();
            NameInput = go.FindChildByName("NameInput").GetComponent<InputField>();

            //创建按钮
            createButton.onClick.AddListener(OnClickEnterButton);
            //撤销上次按钮
            cancelLastButton.onClick.AddListener(OnClickCancelLastButton);
            //重置按钮
            resetButton.onClick.AddListener(OnClickResetButton);
            //装饰房屋按钮
            decorateButton.onClick.AddListener(OnClickDecorateButton);
            //返回按钮
            returnButton.onClick.AddListener(OnClickReturnButton);

            //返回按钮
            backButton.onClick.AddListener(OnClickBackButton);

            yesButton.onClick.AddListener(OnClickYesButton);
            noButton.onClick.AddListener(OnClickNoButton);

            // Must run before the four Initialize*Items calls, because they iterate the lists this
            // call creates.
            InitializeDatas();


            //创建墙面的组件list
            InitializeWallItems(go);
            //创建地面的组件list
            InitializeFloorItems(go);

            InitializeSkyBoxItems(go);

            InitializeEnvironmentItems(go);


            // Pre-fills the prompt with the character's name plus a fixed suffix. OnClickYesButton
            // reads the name from the sceneNameText label, not from NameInput.
            NameInput.text = GameMain.Character.Data.Name + "的默认房间";
            //可镶嵌的格子数量
            canLightText.text = PlayerDefineScene.CanLightNum + "/"+ PlayerDefineScene.AllCanLightNum;
        }

        /// <summary>
        /// Only when the current scene's DimensionType and DimensionLevel are both 0 does this cast
        /// the scene, subscribe ChangeLightNumText and call
        /// SetWallTranspencyAndBoxColiderAvaiable(true). For any other scene it just shows the
        /// panel.
        /// </summary>
        public override bool Show() {
            if (SceneManager.CurrentScene.TypeData.DimensionType == 0
               && SceneManager.CurrentScene.TypeData.DimensionLevel == 0) {
                
                ((PlayerDefineScene)SceneManager.CurrentScene).ChangeLightNum+=ChangeLightNumText;
                ((PlayerDefineScene)SceneManager.CurrentScene).SetWallTranspencyAndBoxColiderAvaiable(true);
            }

            return base.Show();
        }

        /// <summary>
        /// Uses an as-test instead of a cast, so Hide works whatever scene is current. The -=
        /// undoes the += that Show made.
        /// </summary>
        public override void Hide() {
            PlayerDefineScene playerScene = SceneManager.CurrentScene as PlayerDefineScene;
            if (playerScene != null) {
                playerScene.ChangeLightNum -= ChangeLightNumText;
            }
            base.Hide();
        }

        /// <summary>
        /// Gesture handling follows focus, not visibility. Focus adds OnLongPress and LostFocus
        /// removes it, so paired calls keep a single subscription.
        /// </summary>
        public override void Focus() {
            base.Focus();
            RegisterGestureEvent();
        }

        public override void LostFocus() {
            base.LostFocus();
            UnRegisterGestureEvent();
        }

        /// <summary>
        /// Sets Duration to 0.4 on the shared recognizer under GameApplication.Instance.gestures
        /// before subscribing. Because the recognizer is shared, the new Duration applies to every
        /// listener on it.
        /// </summary>
        public void RegisterGestureEvent() {
            LongPressRecognizer lpr = GameApplication.Instance.gestures.GetComponent<LongPressRecognizer>();
            lpr.Duration = 0.4f;
            lpr.OnGesture += OnLongPress;
        }

        /// <summary>
        /// Writes the same 0.4 Duration again and then removes the handler. Removing a handler that
        /// was never added leaves a C# event unchanged.
        /// </summary>
        public void UnRegisterGestureEvent() {
            LongPressRecognizer lpr = GameApplication.Instance.gestures.GetComponent<LongPressRecognizer>();
            lpr.Duration = 0.4f;
            lpr.OnGesture -= OnLongPress;
        }

        //每次长按，记录选中的墙壁或地板
        void OnLongPress(LongPressGesture tg) {
            // Ignores presses with no selected object and presses over UI. The selection's layer
            // decides which static index is updated, and the index is read from a CustomLayer on
            // the pressed object or its children. Presses on any other layer change nothing.
            if (tg.Selection != null && !PanelManager.IsPointerOverUI()) {
                if (tg.Selection.layer == SceneManager.WallLayer) {//如果点击了墙壁
                    currentWallIndex = tg.Selection.gameObject.GetComponentInChildren<CustomLayer>().index;

                } else if (tg.Selection.layer == SceneManager.TerrainLayer) {//如果点击了地板
                    currentFloorIndex = tg.Selection.gameObject.GetComponentInChildren<CustomLayer>().index;
                }else {

                }
            }
        }

        //剩余可以装饰宝石的数量
        void ChangeLightNumText(int num) {
            // Handler for the scene's ChangeLightNum event. For example, num 3 with AllCanLightNum
            // 10 displays 3/10.
            canLightText.text = num + "/" + PlayerDefineScene.AllCanLightNum;
        }

        /// <summary>
        /// Rebuilds all four lists from DataManager.WallTypeDatas. Wall, Sky and Environment each
        /// get their own list, and any other PlaceTarget falls into floorItems. Contains skips an
        /// entry already in its list. List order follows the dictionary's enumeration order, and
        /// that order becomes the button order.
        /// </summary>
        void InitializeDatas()
        {
                 
            wallItems = new List<SceneComponentTypeData>();
            floorItems = new List<SceneComponentTypeData>();
            skyBoxItems = new List<SceneComponentTypeData>();
            environmentItems = new List<SceneComponentTypeData>();

            foreach (KeyValuePair<long, SceneComponentTypeData> kv in DataManager.WallTypeDatas) {
                if (kv.Value.PlaceTarget == PlaceTarget.Wall) {//如果是墙壁，墙素材
                    if (!wallItems.Contains(kv.Value)) {
                        wallItems.Add(kv.Value);
                    }
                } else if (kv.Value.PlaceTarget == PlaceTarget.Sky) {
                    if (!skyBoxItems.Contains(kv.Value)) {
                        skyBoxItems.Add(kv.Value);
                    }
                }else if (kv.Value.PlaceTarget == PlaceTarget.Environment) {
                    if (!environmentItems.Contains(kv.Value)) {
                        environmentItems.Add(kv.Value);
                    }
                } else {//floor
                    if (!floorItems.Contains(kv.Value)) {
                        floorItems.Add(kv.Value);
                    }
                }
            }
        }

        /// <summary>
        /// For each wall entry, clones the template under wallItemsParent and then binds the clone
        /// with tag wall. SetParent keeps the world transform by default, so localScale is reset to
        /// one afterwards.
        /// </summary>
        void InitializeWallItems(GameObject go)
        {
            

            //实例化对应数量的Button
            foreach (SceneComponentTypeData info in wallItems)
            {
                GameObject item = GameObject.Instantiate(defaultItem);
                item.name = info.Icon + "Prefab";
                // This rename is what lets InitializeSetMatrialByTag find the button with
                // go.FindChildByName(iconName). Two entries with the same Icon would give two
                // children the same name, and the lookup could not tell them apart.
                item.FindChildByName("DefaultItem").name = info.Icon;
                item.transform.SetParent(wallItemsParent);
                item.transform.localScale = Vector3.one;
                item.SetActive(true);

                //挂载绑定事件
                //切换素材功能，传入对应的 tag, icon, bundle, matName
                InitializeSetMatrialByTag(go, "wall", info.Icon, info.Bundle, info.Code, info.SideBundle, info.SideCode, info.Id);
            }
        }

        /// <summary>
        /// Same steps as the wall loop, but under terrainItemsParent and with tag terrain.
        /// </summary>
        void InitializeFloorItems(GameObject go)
        {
            //实例化对应数量的Button
            foreach (SceneComponentTypeData info in floorItems)
            {
                GameObject item = GameObject.Instantiate(defaultItem);
                item.name = info.Icon + "Prefab";
                item.FindChildByName("DefaultItem").name = info.Icon;
                item.transform.SetParent(terrainItemsParent);
                item.transform.localScale = Vector3.one;
                item.SetActive(true);

                //挂载绑定事件
                //切换素材功能，传入对应的 tag, icon, bundle, matName
                InitializeSetMatrialByTag(go, "terrain", info.Icon, info.Bundle, info.Code, info.SideBundle, info.SideCode, info.Id);
            }
        }

        /// <summary>
        /// Same steps under EnvironmentParent with tag environment. ChangeMatrial treats every tag
        /// other than wall like floor, so these buttons target currentFloorIndex.
        /// </summary>
        void InitializeEnvironmentItems(GameObject go)
        {
            //实例化对应数量的Button
            foreach (SceneComponentTypeData info in environmentItems)
            {
                GameObject item = GameObject.Instantiate(defaultItem);
                item.name = info.Icon + "Prefab";
                item.FindChildByName("DefaultItem").name = info.Icon;
                item.transform.SetParent(EnvironmentParent);
                item.transform.localScale = Vector3.one;
                item.SetActive(true);

                //挂载绑定事件
                //切换素材功能，传入对应的 tag, icon, bundle, matName
                InitializeSetMatrialByTag(go, "environment", info.Icon, info.Bundle, info.Code, info.SideBundle, info.SideCode, info.Id);
            }
        }

        /// <summary>
        /// Same cloning steps under skyBoxItemsParent. Binding goes through
        /// InitializeSetMatrialSkyBox, which takes no tag and no side material.
        /// </summary>
        void InitializeSkyBoxItems(GameObject go)
        {

            //实例化对应数量的Button
            foreach (SceneComponentTypeData info in skyBoxItems)
            {
                GameObject item = GameObject.Instantiate(defaultItem);
                item.name = info.Icon + "Prefab";
                item.FindChildByName("DefaultItem").name = info.Icon;
                item.transform.SetParent(skyBoxItemsParent);
                item.transform.localScale = Vector3.one;
                item.SetActive(true);

                //挂载绑定事件
                //切换素材功能，传入对应的 icon, bundle, matName
                InitializeSetMatrialSkyBox(go, info.Icon, info.Bundle, info.Code, info.Id);
            }
        }


        /// <summary>
        /// Finds the renamed button, starts an asynchronous icon load from ui/scenecomponenticon
        /// and wires the click. The sprite arrives later in the callback, so the button works
        /// before its icon appears. This variant passes UnloadLevel.Destroy, while the tagged one
        /// passes UnloadLevel.UnLoad.
        /// </summary>
        void InitializeSetMatrialSkyBox(GameObject go, string iconName, string bundle, string matName,long id) {
            Button button = go.FindChildByName(iconName).GetComponent<Button>();
            //加载对应素材的icon
            ResourceLoader.Instance.LoadAssetAsyn<Sprite>("ui/scenecomponenticon", iconName, (o) => {
                Image image = button.GetComponent<Image>();
                image.sprite = o;
            }, resLoadLevel: UnloadLevel.Destroy);

            //绑定事件
            button.onClick.AddListener(() => ChangeMatrialSkyBox(button, bundle, matName, id));
        }

        /// <summary>
        /// Each call creates its own lambda capturing button, tag, bundle names and id, so every
        /// button applies its own entry.
        /// </summary>
        void InitializeSetMatrialByTag(GameObject go, string tag, string iconName, string bundle, string matName, string sideBundle, string matSideName, long id) {
            Button button = go.FindChildByName(iconName).GetComponent<Button>();
            //加载对应素材的icon
            ResourceLoader.Instance.LoadAssetAsyn<Sprite>("ui/scenecomponenticon", iconName, (o)=> {
                Image image = button.GetComponent<Image>();
                image.sprite = o;
            },resLoadLevel:UnloadLevel.UnLoad);

            //绑定事件
            button.onClick.AddListener(() => ChangeMatrial(button, tag, bundle, matName, sideBundle, matSideName, id));
        }

        /// <summary>
        /// Sky changes always use Index -1 and never read the long-press indices. In create mode, a
        /// SceneComponentData with Id -1 goes to CurrentScene.ChangeComponent with true. Otherwise,
        /// a request with Index -1 and Type id is sent.
        /// </summary>
        public void ChangeMatrialSkyBox(Button button, string bundle, string name,long id) {
            currentItem = new WallItem();

            currentItem.Button = button;
            currentItem.Bundle = bundle;
            currentItem.MatName = name;
            currentItem.Tag = "SkyBox";


            if (IsCreateScene) {
                SceneComponentData componentData = new SceneComponentData();
                componentData.Index = -1;
                componentData.Type = id;
                componentData.Id = -1;
                SceneManager.CurrentScene.ChangeComponent(componentData, true);
            } else {
                ChangeSceneComponentRequest request = new ChangeSceneComponentRequest();
                request.Index = -1;
                request.Type = id;
                CommandHandle.Send(ServiceMethod.ChangeSceneComponent, request);
            }
        }

        /// <summary>
        /// The Index is read at click time: currentWallIndex for tag wall and currentFloorIndex for
        /// any other tag, so the latest long press decides the target. For example, after a long
        /// press on a wall whose CustomLayer index is 7, a wall button sends Index 7.
        /// </summary>
        public void ChangeMatrial(Button button, string tag, string bundle, string name, string sideBundle, string sideName, long id) {
            currentItem = new WallItem();
            currentItem.Button = button;
            currentItem.Tag = tag;
            currentItem.MatName = name;
            currentItem.MatSideName = sideName;
            currentItem.Bundle = bundle;
            currentItem.SideBundle = sideBundle;

            if (IsCreateScene) {
                SceneComponentData componentData = new SceneComponentData();
                componentData.Type = id;
                componentData.Id = -1;

                if (tag == "wall") {
                    componentData.Index = currentWallIndex;
                } else {
                    componentData.Index = currentFloorIndex;
                }
                SceneManager.CurrentScene.ChangeComponent(componentData, true);
            } else {
                ChangeSceneComponentRequest request = new ChangeSceneComponentRequest();
                if (tag == "wall")
                        request.Index = currentWallIndex;
                else
                        request.Index = currentFloorIndex;
                request.Type = id;

                CommandHandle.Send(ServiceMethod.ChangeSceneComponent, request);
            }
        }

        /// <summary>
        /// Builds the CreateScene request with the name from sceneNameText, a fixed Type, and a
        /// fixed entrance position and Direction. It then adds four fixed blocks and every cached
        /// ground block and component of the PlayerDefineScene. The request is complete before
        /// Close, the wall reset and the send.
        /// </summary>
        void OnClickYesButton() {
            InputRoot.gameObject.SetActive(false);

            //发送请求，创建场景
            CreateSceneRequest request = new CreateSceneRequest();
            request.Type = 10001;
            request.Name = sceneNameText.text;
            IntTransformData transformData = new IntTransformData();
            transformData.Position = new IntVector3Data();
            transformData.Position.X = 49;
            transformData.Position.Y = 0;
            transformData.Position.Z = 49;
            transformData.Direction = 2;
            request.EntranceSettings = transformData;

            //依次添加2*2共4格的 block数据
            IntVector3Data blockData = new IntVector3Data();
            // The fixed blocks are X,Z pairs (4,4), (4,5), (5,4) and (5,5), with Y left at its
            // default. Cached blocks are appended after them without any duplicate check.
            blockData.X = 4; blockData.Z = 4;
            request.Blocks.Add(blockData);
            IntVector3Data blockData1 = new IntVector3Data();
            blockData1.X = 4; blockData1.Z = 5;
            request.Blocks.Add(blockData1);
            IntVector3Data blockData2 = new IntVector3Data();
            blockData2.X = 5; blockData2.Z = 4;
            request.Blocks.Add(blockData2);
            IntVector3Data blockData3 = new IntVector3Data();
            blockData3.X = 5; blockData3.Z = 5;
            request.Blocks.Add(blockData3);

            //添加点击的格子
            foreach(IntVector3Data IntVector3DataItem in ((PlayerDefineScene)SceneManager.CurrentScene).groundBlocksCache) {
                request.Blocks.Add(IntVector3DataItem);
            }

            //添加墙壁和地面组件参数
            foreach (SceneComponentData data in ((PlayerDefineScene)SceneManager.CurrentScene).sceneComponentDataCache) {
                request.Components.Add(data);
            }

            Close();

            ((PlayerDefineScene)SceneManager.CurrentScene).SetWallTranspencyAndBoxColiderAvaiable(false);

            CommandHandle.Send(ServiceMethod.CreateScene, request);
        }

        /// <summary>
        /// Only hides the name prompt. Nothing is sent and the scene's cached edits stay as they
        /// are.
        /// </summary>
        void OnClickNoButton() {
            InputRoot.gameObject.SetActive(false);
        }

        //创建按钮
        void OnClickEnterButton() {
            // In create mode this only opens the name prompt, and the send happens later in
            // OnClickYesButton. In edit mode it sends the cached edits through
            // SendMessageToServer, returns to the main panel, unlights the ground blocks, turns
            // the wall state off and closes.
            if (IsCreateScene) {
                InputRoot.gameObject.SetActive(true);
            } else {
                
                //自定义场景的 发送服务器请求
                //缓存过的 blocks 和 wallComponents 和 groundComponents 发送服务器
                ((PlayerDefineScene)SceneManager.CurrentScene).SendMessageToServer();
                //点击按钮后，发送请求，返回MainPanel
                PanelManager.ReturnMainPanel();

                //灯 灭
                ((PlayerDefineScene)SceneManager.CurrentScene).UnLightAllGroundBlock();
                ((PlayerDefineScene)SceneManager.CurrentScene).SetWallTranspencyAndBoxColiderAvaiable(false);

                Close();
            }
        }
        
        //撤销最后一步
        void OnClickCancelLastButton()
        {
            ((PlayerDefineScene)SceneManager.CurrentScene).DeleteLastGroundBLock();
        }
        //重置按钮
        void OnClickResetButton()
        {
            ((PlayerDefineScene)SceneManager.CurrentScene).ResetAllSelectGroundBlocks();
        }
        //装饰房屋按钮
        void OnClickDecorateButton()
        {
            //创建模式下 装饰，墙壁变透明，或者isTrigger
            ((PlayerDefineScene)SceneManager.CurrentScene).SetWallTranspencyAndBoxColiderAvaiable(false);


            // Page two is shown after SetWallTranspencyAndBoxColiderAvaiable(false).
            // OnClickReturnButton reverses both the wall state and the page.
            pageOneRoot.gameObject.SetActive(false);
            pageTwoRoot.gameObject.SetActive(true);
        }

        /// <summary>
        /// Mirror of OnClickDecorateButton: calls SetWallTranspencyAndBoxColiderAvaiable(true) and
        /// shows page one again.
        /// </summary>
        void OnClickReturnButton()
        {
            //创建模式下 装饰，墙壁变透明，或者isTrigger
            ((PlayerDefineScene)SceneManager.CurrentScene).SetWallTranspencyAndBoxColiderAvaiable(true);


            pageTwoRoot.gameObject.SetActive(false);
            pageOneRoot.gameObject.SetActive(true);
        }

        //返回按钮
        void OnClickBackButton()
        {
            // In create mode this only logs and leaves the panel open. In edit mode it first
            // resets the selected ground blocks through OnClickResetButton, then leaves the same
            // way as the confirm path but sends nothing.
            if (IsCreateScene) {
                Debug.Log("BackBack!!!");
            } else {
                //初始化
                OnClickResetButton();


                //返回
                PanelManager.ReturnMainPanel();

              
                //灯 灭
                ((PlayerDefineScene)SceneManager.CurrentScene).UnLightAllGroundBlock();
                //墙体碰撞解除
                ((PlayerDefineScene)SceneManager.CurrentScene).SetWallTranspencyAndBoxColiderAvaiable(false);

                Close();
            }

         

        }
    }

    /// <summary>
    /// Holder for a chosen material. ChangeMatrial fills Button, Tag, both bundles and both
    /// material names. ChangeMatrialSkyBox fills Button, Bundle, MatName and Tag SkyBox. Neither
    /// method sets IconName.
    /// </summary>
    public class WallItem
    {
        public UnityEngine.UI.Button Button { get; set; }

        public string Tag { get; set; }

        public string IconName { get; set; }

        public string Bundle { get; set; }
        public string SideBundle { get; set; }
        public string MatName { get; set; }
        public string MatSideName { get; set; }
    }
}
