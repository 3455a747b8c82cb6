/*
 * A debug panel that builds a grid of code-made test buttons and wires prefab controls for raw
 * socket commands, mail, roll messages and scene entrance placement. Initialize looks up each
 * named child once, fills addPropGrid with scene-object entries, and indexes newbie equipment by
 * gender so that AddOneAvatar can later spawn random avatars from those tables. The four Add*
 * buttons rebuild the same DelayLoadGrid with a different catalogue. Each entry class hooks the
 * grid item's create, show and hide callbacks, borrows a pooled GameObject, loads its icon
 * asynchronously and sends an "AddProp id count" text command on click. InputBox keeps one
 * MailData whose award list grows across clicks until a system mail is sent.
 */
using System.Collections.Generic;
using GameModel.Control;
using GameModel.Data;
using GridMap;
using Proto.GameModel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using System;

namespace GameModel.UI
{
    public class TestPanel : PanelBase
    {
        List<UnityEngine.Animator> AllAvatarAni = new List<UnityEngine.Animator>();
        System.Random r = new System.Random();
        /// <summary>
        /// Bundle path and asset name that identify this panel's prefab for PanelBase.
        /// </summary>
        public override string BundleName { get { return "ui/commonpanel"; } }
        public override string AssetName { get { return "TestPanel"; } }

        public override bool HideSceneCamera { get { return true; } }

        /// <summary>
        /// Parent of the buttons made by AddTestButton; its GridLayoutGroup places them, so
        /// AddTestButton sets a size but never a position.
        /// </summary>
        GridLayoutGroup grid;

        /// <summary>
        /// One list view shared by all four catalogues; each Initialize* call replaces its whole
        /// item list through InitializeItems.
        /// </summary>
        DelayLoadGrid addPropGrid;

        Button commandButton;
        Button Addfurniture;
        Button Addclothing;

        Button AddRole;

        Button AddItem;
        /// <summary>
        /// Its text goes to the main socket exactly as typed, through TrySendCommand.
        /// </summary>
        TMP_InputField commandInput;

        GameObject SendMailPanel;
        /// <summary>
        /// Wraps SendMailPanel; built once in Initialize and reused every time the panel is shown.
        /// </summary>
        InputBox ipbox;

        GameObject SendRollMessageRoot;
        InputField RollMessage;
        Button Send;
        Button CloseRoll;
        /// <summary>
        /// Read with int.Parse as RollMessageData.Times, so it must hold a plain integer.
        /// </summary>
        InputField Count;

        protected override void Initialize(GameObject go)
        {
            grid = go.FindChildByName("testGrid", true).GetComponent<GridLayoutGroup>();
            addPropGrid = go.FindChildByName("addPropGrid", true).GetComponent<DelayLoadGrid>();
            // Must come after the grid lookup, because AddTestButton parents each new button under
            // grid.transform and would throw on a null grid.
            AddTestButtons();

            commandButton = go.FindChildByName("commandButton", true).GetComponent<Button>();

            Addfurniture = go.FindChildByName("Addfurniture", true).GetComponent<Button>();
            Addfurniture.onClick.AddListener(AddFurniture);

            Addclothing = go.FindChildByName("Addclothing", true).GetComponent<Button>();
            Addclothing.onClick.AddListener(AddClothing);
            AddRole = go.FindChildByName("AddRole", true).GetComponent<Button>();
            AddRole.onClick.AddListener(AddRoleList);
            AddItem = go.FindChildByName("AddItem", true).GetComponent<Button>();
            AddItem.onClick.AddListener(AddItemList);
            commandInput = go.FindChildByName("commandInput", true).GetComponent<TMP_InputField>();
            commandButton.onClick.AddListener(TrySendCommand);

            SendMailPanel = go.FindChildByName("SendMailPanel", true);
            // The panel stays hidden until ShowSendMailPanel opens it; InputBox still binds all
            // its fields now, against the inactive panel.
            SendMailPanel.SetActive(false);
            ipbox = new InputBox(SendMailPanel);

            // Shows the scene-object catalogue by default; the Addfurniture button runs the same
            // call again.
            InitializeAddProp();

            // Its active state is left as the prefab sets it; ShowRollMessage and CloseRollMessage
            // toggle it afterwards.
            SendRollMessageRoot = go.FindChildByName("SendRollMessageRoot", true);

            RollMessage = SendRollMessageRoot.FindChildByName("RollMessage", true).GetComponent<InputField>();
            Send = SendRollMessageRoot.FindChildByName("Send", true).GetComponent<Button>();
            Send.onClick.AddListener(SendRollMessage);
            CloseRoll = SendRollMessageRoot.FindChildByName("Close", true).GetComponent<Button>();
            CloseRoll.onClick.AddListener(CloseRollMessage);
            Count = SendRollMessageRoot.FindChildByName("Count", true).GetComponent<InputField>();

            // Fills allNewFemaleEquips and allNewMaleEquips, which RandomEquips indexes, so it
            // must have run before AddOneAvatar is clicked.
            AddAllEquips();
        }

        /// <summary>
        /// Binds the mail form inside SendMailPanel and owns one MailData: the two award buttons
        /// append to maildata.Award, and SendMail chooses system or personal delivery from the
        /// Input1 text.
        /// </summary>
        public class InputBox
        {
            public GameObject root;
            public InputField Input1;
            public InputField Input2;
            public InputField Input3;
            public InputField currencyInput;
            public InputField typeInput;
            public InputField valueInput;

            public InputField coin_gold;

            public InputField coin_sliver;

            public InputField coni_diamond;

            public InputField Prop;
            public Button SendMailBT;
            public Button AddPropertyAwardButton;
            public Button AddObjectAwardButton;
            public Button CloseButton;
            public Image imgView;
            public Dropdown currencySelect; 
            public Dropdown typeSelect;
            /// <summary>
            /// Reused for every send. Awards stay in the list across clicks until SendSystemMail
            /// clears them, and the personal path neither reads nor clears them.
            /// </summary>
            public MailData maildata = new MailData();

            public InputBox(GameObject go)
            {
                root = go;
                currencyInput = go.FindChildByName("currencyInput", true).GetComponent<InputField>();
                typeInput = go.FindChildByName("typeInput", true).GetComponent<InputField>();
                valueInput = go.FindChildByName("valueInput", true).GetComponent<InputField>();
                typeSelect = go.FindChildByName("typeSelect", true).GetComponent<Dropdown>();
                currencySelect = go.FindChildByName("currencySelect", true).GetComponent<Dropdown>();

                AddPropertyAwardButton = go.FindChildByName("AddPropertyAwardButton", true).GetComponent<Button>();
                AddPropertyAwardButton.onClick.AddListener(AddPropertyAward);
                AddObjectAwardButton = go.FindChildByName("AddObjectAwardButton", true).GetComponent<Button>();
                AddObjectAwardButton.onClick.AddListener(AddObjectAward);
                CloseButton = go.FindChildByName("CloseButton", true).GetComponent<Button>();
                CloseButton.onClick.AddListener(ClsoeSendMailPanel);

                Input1 = go.FindChildByName("Input1", true).GetComponent<InputField>();
                // Prefilled with the current character ID, so by default SendMail takes the
                // personal path addressed to that character; clearing the field switches to system
                // mail.
                Input1.text = GameMain.Character.ID.ToString();
                Input2 = go.FindChildByName("Input2", true).GetComponent<InputField>();
                Input3 = go.FindChildByName("Input3", true).GetComponent<InputField>();

                SendMailBT = go.FindChildByName("SendMailBT", true).GetComponent<Button>();
                SendMailBT.onClick.AddListener(SendMail);
            }

            private void ClsoeSendMailPanel()
            {
                root.SetActive(false);
            }

            private void AddPropertyAward()
            {
                AwardSpecData asd = new AwardSpecData();
                // The award name is the dropdown's visible caption text. Convert.ToInt32 throws
                // FormatException on empty or non-numeric text, and then nothing is added.
                asd.Name = currencySelect.captionText.text;
                asd.Value = Convert.ToInt32(currencyInput.text);
                maildata.Award.Add(asd);
            }

            private void AddObjectAward()
            {
                AwardSpecData asd = new AwardSpecData();
                // An object award carries Type and Value and leaves Name unset. For example,
                // typeInput "1001" and valueInput "5" add an award with Type 1001 and Value 5.
                asd.Type = Convert.ToInt32(typeInput.text);
                asd.Value =Convert.ToInt32(valueInput.text);
                maildata.Award.Add(asd);
            }

            /// <summary>
            /// An empty Input1 sends one system mail with the accumulated awards. Otherwise the
            /// text is parsed as a long target ID, and a non-zero ID makes SendPersonalMail run ten
            /// times in a row. "0" sends nothing, and non-numeric text throws from Convert.ToInt64
            /// before any send.
            /// </summary>
            public void SendMail()
            {
                var input = Input1.text;

                //系统 
                if (string.IsNullOrEmpty(input))
                {
                    SendSystemMail();
                }
                else
                {
                    //个人
                     long id = Convert.ToInt64(input);
                    if (id != 0)
                    {
                        for(int i = 0; i <10; i++)
                        {
                            // Each of the ten calls builds and sends its own request with the same
                            // title and content; the first call already hides the panel.
                            SendPersonalMail(id);
                        }                       
                    }
                }
            }

            private void SendSystemMail()
            {
                // The dropdown index is cast straight to MailType, so the dropdown options must
                // follow the numeric values of MailType in order.
                maildata.Type = (MailType)typeSelect.value;
                maildata.Title = Input2.text;     

                maildata.Content = Input3.text;

                UnityEngine.Debug.Log(" System  ");
                UnityEngine.Debug.Log(">-send----Award.Count" + maildata.Award.Count);
                // The award list is cleared only after CommandHandle.Send has been called with it,
                // so the next system mail starts with an empty award list.
                CommandHandle.Send(ServiceMethod.SendSystemMail, maildata);
                maildata.Award.Clear();


                root.SetActive(false);
            }
            /// <summary>
            /// Builds a fresh SendMailRequestData holding only target, title and content; the value
            /// written to maildata.Type is not part of this request, and no awards are attached.
            /// </summary>
            public void SendPersonalMail(long id)
            {
                maildata.Type = (MailType)typeSelect.value;
                SendMailRequestData smrd = new SendMailRequestData();
                smrd.TargetID = id;
                smrd.Title = Input2.text;
                smrd.Content = Input3.text;
                CommandHandle.Send(ServiceMethod.SendMail, smrd);

                root.SetActive(false);

            }
        }



        /// <summary>
        /// The four catalogue handlers below all refill the single addPropGrid, so the last one
        /// clicked decides what the list shows.
        /// </summary>
        public void AddFurniture()
        {
            InitializeAddProp();
        }

        public void AddClothing()
        {
            InitializeAddEquip();
        }

        public void AddRoleList()
        {
            InitializeAddRole();
        }

        public void AddItemList()
        {
            InitializeAddItem();
        }

        /// <summary>
        /// Sends the field's text verbatim over the main socket, the same channel the grid entries
        /// use for their "AddProp id count" strings. Empty text is skipped, but text made of
        /// whitespace is still sent.
        /// </summary>
        void TrySendCommand()
        {
            if (!string.IsNullOrEmpty(commandInput.text))
            {
                GameApplication.Instance.MainSocketClient.Send(commandInput.text);
            }
        }

        /// <summary>
        /// Each call appends one button under grid, so the order here is the order in which the
        /// buttons appear in the layout.
        /// </summary>
        public void AddTestButtons()
        {
            AddTestButton("Login", GoToLogin);
            AddTestButton("Speak", TestSpeak);
            AddTestButton("Setting", ShowSetting);
            AddTestButton("AddAvatar", AddOneAvatar);
            AddTestButton("AddFurniture", AddOneFurniture);
            AddTestButton("SendMail", ShowSendMailPanel);
            AddTestButton("ShowChangeEquipColorPanel", ShowChangeEquipColorPanel);
            AddTestButton("SendRollMessage", ShowRollMessage);
            AddTestButton("ReadMail", ReadMail);
            AddTestButton("setEnterPoint", setEnterPosition);
        }

        /// <summary>
        /// Snaps the current player's world position to a ground-grid cell and sends it as the
        /// entrance position of the current scene. The current scene must be a TPSScene, because
        /// the as-cast yields null otherwise and reading GroundGrid then throws.
        /// </summary>
        private void setEnterPosition()
        {
            Debug.Log("1");
            EditorSceneStructureRequest req = new EditorSceneStructureRequest();
            req.Id = SceneManager.CurrentScene.Data.Id;
            req.EntranceSettings = new IntTransformData();
            IntVector3Data pos = new IntVector3Data();
            Vector3 unityPos = SceneManager.CurrentScene.CurrentPlayer.Transform.position;
            // Turns the Unity world position into an integer grid coordinate; only its x and z are
            // kept below.
            IntVector3 localPos = (SceneManager.CurrentScene as TPSScene).GroundGrid.GetCoordinate(unityPos, 1, 1);

            pos.X= localPos.x;
            // Y is forced to 0, so only the horizontal cell is stored as the entrance position.
            pos.Y = 0;
            pos.Z = localPos.z;
            
            req.EntranceSettings.Position = pos;
            Debug.Log("4  "+pos+"<<< >>"+localPos);
            CommandHandle.Send(ServiceMethod.EditorSceneStructure, req);
        }

        /// <summary>
        /// Random.Range(int, int) excludes its upper bound, so i runs from 1 to 99, and i &gt; 50
        /// holds for 49 of those 99 values. Each mail in the mail panel's dictionary is therefore
        /// marked read with a chance of about one half.
        /// </summary>
        void ReadMail()
        {
            foreach(var item in PanelManager.MailPanel.mailDictionary)
            {
                var i = UnityEngine.Random.Range(1,100);
                if (i > 50)
                {
                    item.Value.ReadMail(true);
                }             
            }
        }

        private void ShowSendMailPanel()
        {
            SendMailPanel.SetActive(true);
            // Input1 is refilled with the current character ID each time the panel opens,
            // overwriting what was typed, so a system mail needs Input1 cleared after opening.
            ipbox.Input1.text  = GameMain.Character.ID.ToString();
        }

        public void ShowRollMessage()
        {
            if (SendRollMessageRoot != null)
            {
                SendRollMessageRoot.SetActive(true);
            }
        }

        public void CloseRollMessage()
        {
            if (SendRollMessageRoot != null)
            {
                SendRollMessageRoot.SetActive(false);
            }
        }

        /// <summary>
        /// Both fields must be non-empty. Count goes through int.Parse, which throws on text such
        /// as "abc" before anything is sent; "3" gives Times 3. The fields are cleared only after
        /// the send call returns.
        /// </summary>
        void SendRollMessage()
        {
            if(!string.IsNullOrEmpty(RollMessage.text)&& !string.IsNullOrEmpty(Count.text))
            {
                RollMessageData req = new RollMessageData();
                req.Message = RollMessage.text;
                req.Times = int.Parse(Count.text) ;
                CommandHandle.Send(ServiceMethod.SendRollMessage,req);
                RollMessage.text = "";
                Count.text = "";
            }
        }

        /// <summary>
        /// Spawns 50 avatars; each iteration picks a new gender, builds its outfit and creates the
        /// avatar through RandomEquips.
        /// </summary>
        public void AddOneAvatar()
        {
             for (int i = 0; i < 50; i++)
             {
                 RandomEquips();
             }
        }

        /// <summary>
        /// Disables every animator collected in AllAvatarAni; with an empty list it does nothing.
        /// </summary>
        public void closeAllAvatarAni()
        {
            if (AllAvatarAni.Count> 0)
            {
                foreach (var item in AllAvatarAni)
                {
                    item.enabled = false;
                }
            }
        }
        /// <summary>
        /// Places a new empty GameObject at random x and z in [-11, 3] on the ground plane and
        /// loads a DisplayAvatar onto it, using the partDataCache and rid that RandomEquips set
        /// just before. rid 0 selects "RoleMaleDefault" with "Boy_Pose", and any other value the
        /// female pair. Resources.UnloadUnusedAssets runs after each spawn, so the 50 spawns of
        /// AddOneAvatar start 50 unload passes.
        /// </summary>
        public void TryCreateAvatar()
        {
            float a= UnityEngine.Random.Range(-11f, 3f);
            float b = UnityEngine.Random.Range(-11f, 3f);
            AvatarLoadStatus avatarLoadStatus = new AvatarLoadStatus();
            GameObject go = new GameObject() ;
            go.transform.position = new UnityEngine.Vector3(a,0, b);
            DisplayAvatar avatar = new DisplayAvatar(go);
            var defaulttype = "RoleFemaleDefault";
            var animationName = "Girl_Pose";
            if (rid == 0)
            {
                defaulttype = "RoleMaleDefault";
                animationName = "Boy_Pose";
            }
                
            avatar.Load(avatarLoadStatus, defaulttype, "NewCharater", partDataCache, animationName, false);
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Rebuilt by AddEquips for each avatar and handed to avatar.Load; the next RandomEquips
        /// call clears it again.
        /// </summary>
        public Dictionary<EquipPart,GameModel.Control.EquipPartData> partDataCache = new Dictionary<EquipPart, GameModel.Control.EquipPartData>();

        /// <summary>
        /// Equipment type IDs of newbie equipment, listed per part and split by gender; filled once
        /// by AddAllEquips.
        /// </summary>
        Dictionary<EquipPart, List<long>> allNewFemaleEquips = new Dictionary<EquipPart, List<long>>();
        Dictionary<EquipPart, List<long>> allNewMaleEquips = new Dictionary<EquipPart, List<long>>();
        /// <summary>
        /// The outfit being put together for the next avatar, one equipment type ID per part.
        /// </summary>
        Dictionary<EquipPart, long> currentEquips = new Dictionary<EquipPart, long>();

        /// <summary>
        /// 0 or 1, chosen for each avatar in RandomEquips and read again by SpecialHandling and
        /// TryCreateAvatar; 0 selects the male tables.
        /// </summary>
        int rid;
        /// <summary>
        /// Takes the first listed ID for each part of the chosen gender, so every avatar of one
        /// gender gets the same outfit and only the gender is random; Random.Range(0, 2) yields 0
        /// or 1. The steps must run in this order: SpecialHandling edits currentEquips, AddEquips
        /// turns it into partDataCache, and TryCreateAvatar uses that cache.
        /// </summary>
        void RandomEquips()
        {
            currentEquips.Clear();          
            rid = UnityEngine.Random.Range(0,2);
            if (rid == 0)
            {
                foreach (var key in allNewMaleEquips)
                {

                    // Each list holds at least one ID, because AddAllEquips creates a list only
                    // while adding an ID to it.
                    currentEquips.Add(key.Key, key.Value[0]);

                }
            }
            else
            {
                foreach (var key in allNewFemaleEquips)
                {

                    currentEquips.Add(key.Key, key.Value[0]);
                }
            }
            SpecialHandling();
            AddEquips();
            TryCreateAvatar();
        }

        /// <summary>
        /// Each ID in currentEquips is looked up with DataManager.FindEquipType and recorded with
        /// that same ID as both temp and default type. Every ID must resolve, since a null type
        /// data would throw when its Id is read.
        /// </summary>
        private void AddEquips()
        {
            partDataCache.Clear();
            foreach (var part in currentEquips)
            {
                EquipTypeData typeData = DataManager.FindEquipType(part.Value);
                partDataCache.Add(part.Key, new GameModel.Control.EquipPartData()
                {
                    TempType = typeData.Id,
                    DefaultType = typeData.Id,
                    Part = typeData.Part,
                    TypeData = typeData,
                });
            }
        }

        /// <summary>
        /// When 上装 and 下装 are both set and both types have a non-zero PartGroup, 下装 is replaced by
        /// a fixed ID: 30002 when rid is 1, 30024 when rid is 0. After that, if a 套装 is present,
        /// each of its ReplaceParts with a non-zero Type and an empty Model removes that part from
        /// the outfit, so AddEquips never loads it.
        /// </summary>
        private void SpecialHandling()
        {
            if (currentEquips.ContainsKey(EquipPart.上装) && currentEquips.ContainsKey(EquipPart.下装))
            {
                var shang = DataManager.FindEquipType(currentEquips[EquipPart.上装]);
                var xia = DataManager.FindEquipType(currentEquips[EquipPart.下装]);

                if (shang.PartGroup != 0 && xia.PartGroup != 0)
                {
                    if (rid != 0)
                    {
                        currentEquips[EquipPart.下装] = 30002;
                    }
                    else
                    {
                        currentEquips[EquipPart.下装] = 30024;
                    }
                }
            }

            //如果有套装 去掉套装里面的替换部位
            if (currentEquips.ContainsKey(EquipPart.套装))
            {
                var suit = DataManager.FindEquipType(currentEquips[EquipPart.套装]);
                foreach (var replacePart in suit.ReplaceParts)
                {
                    if (currentEquips.ContainsKey(replacePart.Part))
                    {
                        if (replacePart.Type != 0 && string.IsNullOrEmpty(replacePart.Model))
                        {
                            currentEquips.Remove(replacePart.Part);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sorts each equipment type with OwnerGroup.新手 into the female or male table by Gender and
        /// creates a part's list on first use; types of any other gender, such as Gender.无, are
        /// left out. A second run would append every ID again, leaving duplicates in the lists.
        /// </summary>
        void AddAllEquips()
        {
            foreach(var item in DataManager.EquipTypeDatas)
            {
                if (item.Value.OwnerGroup == OwnerGroup.新手 && item.Value.Gender == Gender.女)
                {
                    if (!allNewFemaleEquips.ContainsKey(item.Value.Part))
                    {
                        allNewFemaleEquips.Add(item.Value.Part, new List<long>());
                    }
                    allNewFemaleEquips[item.Value.Part].Add(item.Value.Id);

                }else if (item.Value.OwnerGroup == OwnerGroup.新手 && item.Value.Gender == Gender.男)
                {
                    if (!allNewMaleEquips.ContainsKey(item.Value.Part))
                    {
                        allNewMaleEquips.Add(item.Value.Part, new List<long>());
                    }
                    allNewMaleEquips[item.Value.Part].Add(item.Value.Id);
                }
            }
        }


        public void AddOneFurniture()
        {
        }

        public void ShowSetting()
        {
            PanelManager.SettingPanel.Show();
        }

        public void ShowChangeEquipColorPanel()
        {
            PanelManager.ChangeEquipColorPanel.Show();
        }

        /// <summary>
        /// Builds a 100×50 black button in code, adds a red TextMeshPro label with the same text as
        /// a child, parents it under grid without keeping its world position, and hooks a as the
        /// click handler. PanelManager.Font is read when the button is made.
        /// </summary>
        public void AddTestButton(string bn, UnityAction a)
        {
            GameObject go = new GameObject(bn);
            var image = go.AddComponent<Image>();
            image.color = Color.black;
            var button = go.AddComponent<Button>();
            button.targetGraphic = image;
            image.rectTransform.sizeDelta = new Vector2(100, 50);
            GameObject textgo = new GameObject("text");
            TextMeshProUGUI text = textgo.AddComponent<TextMeshProUGUI>();
            text.text = bn;
            text.font = PanelManager.Font;
            text.fontSize = 20;
            text.color = Color.red;
            text.enableWordWrapping = true;
            text.transform.SetParent(image.transform, false);
            image.rectTransform.SetParent(grid.transform, false);
            button.onClick.AddListener(a);
        }

        /// <summary>
        /// Logs a timestamp before and after building and walking a list of 100 ints.
        /// Time.timeSinceLevelLoad holds the value for the current frame, so both lines print the
        /// same time.
        /// </summary>
        public void TestListForeach()
        {
            Debug.Log("begin TestListForeach " + Time.timeSinceLevelLoad);
            List<int> ints = new List<int>();
            for (int i = 0; i < 100; i++)
            {
                ints.Add(i);
            }

            foreach (var i in ints)
            {
            }
            Debug.Log("end TestListForeach " + Time.timeSinceLevelLoad);
        }

        /// <summary>
        /// Spawns 100 cubes, each with a RotateBehaviour. Random.Range(0, 60) - 30 gives an integer
        /// speed from -30 to 29, and each position axis is an integer from -50 to 49.
        /// </summary>
        public void TestRotate()
        {
            for (int i = 0; i < 100; i++)
            {
                var r = (RotateBehaviour)BehaviourManager.AddGameCompoent(GameObject.CreatePrimitive(PrimitiveType.Cube), new RotateBehaviour());
                r.speed = UnityEngine.Random.Range(0, 60) - 30;
                r.Transform.position = new UnityEngine.Vector3(
                    UnityEngine.Random.Range(-50, 50),
                    UnityEngine.Random.Range(-50, 50),
                    UnityEngine.Random.Range(-50, 50));
            }
        }

        public void GoToLogin()
        {
            PanelManager.LoginPanel.Show();
        }

        /// <summary>
        /// Only scene-object types with a non-empty Icon get an entry, named "item" plus the key.
        /// The SceneObjectItem is not kept in a variable; it stays reachable through the delegates
        /// it assigns to the grid item, and the other three catalogue builders rely on the same
        /// thing.
        /// </summary>
        public void InitializeAddProp()
        {
            List<DelayLoadGrid.GridItem> items = new List<DelayLoadGrid.GridItem>();
            foreach (var data in DataManager.SceneObjectTypeDatas)
            {
                if (!string.IsNullOrEmpty(data.Value.Icon))
                {
                    DelayLoadGrid.GridItem item = new DelayLoadGrid.GridItem();
                    items.Add(item);
                    item.Name = "item" + data.Key;
                    SceneObjectItem si = new SceneObjectItem(item, data.Value);
                }
            }
            addPropGrid.InitializeItems(items);
        }

        /// <summary>
        /// Lists newbie equipment whose Gender equals the current character's gender, cast from
        /// Data.Gender, or is Gender.无.
        /// </summary>
        public void InitializeAddEquip()
        {
            List<DelayLoadGrid.GridItem> items = new List<DelayLoadGrid.GridItem>();
            foreach (var data in DataManager.EquipTypeDatas)
            {
                if (data.Value.OwnerGroup == OwnerGroup.新手 && (data.Value.Gender == (Gender)GameMain.Character.Data.Gender || data.Value.Gender == Gender.无))
                {
                    DelayLoadGrid.GridItem item = new DelayLoadGrid.GridItem();
                    items.Add(item);
                    item.Name = "item" + data.Key;
                    EquipObjectItem ei = new EquipObjectItem(item, data.Value);
                }
            }
            addPropGrid.InitializeItems(items);
        }

        /// <summary>
        /// Lists every item type with no filter, so each one gets an entry.
        /// </summary>
        public void InitializeAddItem()
        {
            List<DelayLoadGrid.GridItem> items = new List<DelayLoadGrid.GridItem>();
            foreach (var data in DataManager.ItemTypeDatas)
            {
                    DelayLoadGrid.GridItem item = new DelayLoadGrid.GridItem();
                    items.Add(item);
                    item.Name = "item" + data.Key;
                    BagObjectItem ei = new BagObjectItem(item, data.Value);
            }
            addPropGrid.InitializeItems(items);
        }

        /// <summary>
        /// Lists only role types whose Group is RoleGroup.战斗角色.
        /// </summary>
        public void InitializeAddRole()
        {
            List<DelayLoadGrid.GridItem> items = new List<DelayLoadGrid.GridItem>();
            foreach (var data in DataManager.RoleTypeDatas)
            {
                if (data.Value.Group == RoleGroup.战斗角色)
                {
                    DelayLoadGrid.GridItem item = new DelayLoadGrid.GridItem();
                    items.Add(item);
                    item.Name = "item" + data.Key;
                    RoleItem ri = new RoleItem(item, data.Value);
                }
            }
            addPropGrid.InitializeItems(items);
        }

        #region Create Sample Dynamic UI

        private void CreateDynamacUI()
        {
            GameObject go = new GameObject("addProp ");

            TextMeshProUGUI text = go.AddComponent<TextMeshProUGUI>();
            text.font = PanelManager.Font;
            text.fontSize = 40;
            text.color = Color.red;
            text.alignment = TextAlignmentOptions.MidlineLeft;
            text.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 300);

            GameObject iconGo = new GameObject("icon");
            Image icon = iconGo.AddComponent<Image>();
            icon.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 80);
            icon.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 80);
        }
        #endregion

        /// <summary>
        /// Sends a SpeakType.综合 chat message through CommandHandle.Speak, carrying the current
        /// character's ID with a fixed name and fixed text.
        /// </summary>
        void TestSpeak()
        {
            SpeakData data = new SpeakData();
            data.Character = new CharacterSpecData() ;
            data.Character.Id = GameMain.Character.ID;
            data.Character.Name = "tttt";
            data.Type = SpeakType.综合;
            data.Message = "hahahaha";
            CommandHandle.Speak(data);
        }

        /// <summary>
        /// Adapter between one DelayLoadGrid entry and one scene-object type. The grid calls
        /// CreateInstance for a view, Show to bind it and Hide when it leaves; Hide returns the
        /// view to the "TestSceneObjectItem" pool that CreateInstance tries first.
        /// </summary>
        class SceneObjectItem
        {
            public DelayLoadGrid.GridItem Item { get; private set; }
            public SceneObjectData Data { get; private set; }
            public SceneObjectTypeData TypeData { get; set; }

            GameObject Root = null;

            public Image icon;
            public TextMeshProUGUI nametext;
            Button button;

            /// <summary>
            /// Overwritten on each Update: 1 when the type's Unit is 1, otherwise 10.
            /// </summary>
            public int addCount = 10;

            public SceneObjectItem(DelayLoadGrid.GridItem _item, SceneObjectTypeData _data)
            {
                Item = _item;
                TypeData = _data;
                _item.OnShow = Show;
                _item.OnCreateInstance = CreateInstance;
                _item.OnHide = Hide;
            }

            /// <summary>
            /// A pooled view is used when one is available; the prefab is instantiated only when
            /// the pool returns null.
            /// </summary>
            GameObject CreateInstance(GameObject prefab)
            {
                GameObject go = PanelManager.GetItemFromPool("TestSceneObjectItem");
                if (go == null)
                {
                    go = GameObject.Instantiate(prefab);
                }
                return go;
            }


            /// <summary>
            /// A plain method of a class with no base type, called only from Show. The sprite is
            /// requested asynchronously and applied only if icon is set, while the label is written
            /// at once, so a type with Unit 1 reads "刷1个" followed by its name and any other Unit
            /// reads "刷10个".
            /// </summary>
            void Update()
            {
                ResourceLoader.Instance.LoadAssetAsyn<Sprite>(
                        TypeData.IconBundle, TypeData.Icon, (o) =>
                        {
                            if(icon!=null)
                            {
                                 icon.sprite = o;
                                 icon.overrideSprite = o;
                            }
                        }, 0, UnloadLevel.InLoading, true);
                if (TypeData.Unit == 1)
                {
                    addCount = 1;
                }else
                {
                   addCount = 10;
                }

                nametext.text = "刷" + addCount + "个" + TypeData.Name;



            }

            /// <summary>
            /// The click listener is added on each Show and removed in Hide; the lambda reads
            /// TypeData.Id when clicked and sends the current addCount.
            /// </summary>
            public void Show(GameObject go)
            {
                Root = go;
                icon = go.FindChildByName("icon", true).GetComponent<Image>();
                nametext = go.FindChildByName("name", true).GetComponent<TextMeshProUGUI>();
                button = go.GetComponent<Button>();
                button.onClick.AddListener(() => TryAddProp(TypeData.Id));           
                Update();
               
            }

            /// <summary>
            /// Clears click handlers, sprite and label before pooling, so the next entry that
            /// reuses this view starts blank; Root must already have been set by Show.
            /// </summary>
            void Hide()
            {
                button.onClick.RemoveAllListeners();
                icon.sprite = null;
                nametext.text = "";
                PanelManager.CacheItemToPool("TestSceneObjectItem", Root);
            }

            /// <summary>
            /// Builds the socket command from the type ID and addCount; ID 12 with addCount 10
            /// sends "AddProp 12 10".
            /// </summary>
            public void TryAddProp(long id)
            {
                GameApplication.Instance.MainSocketClient.Send(string.Format("AddProp {0} {1}", id, addCount));
            }
        }

        /// <summary>
        /// Same adapter pattern as SceneObjectItem for role types, using the "TestRoleItem" pool
        /// and a fixed addCount of 1.
        /// </summary>
        class RoleItem
        {
            public DelayLoadGrid.GridItem Item { get; private set; }
            public RoleData Data { get; private set; }
            public RoleTypeData TypeData { get; set; }

            GameObject Root = null;

            public Image icon;
            public TextMeshProUGUI nametext;
            Button button;

            public int addCount = 1;

            public RoleItem(DelayLoadGrid.GridItem _item, RoleTypeData _data)
            {
                Item = _item;
                TypeData = _data;
                _item.OnShow = Show;
                _item.OnCreateInstance = CreateInstance;
                _item.OnHide = Hide;
            }

            GameObject CreateInstance(GameObject prefab)
            {
                GameObject go = PanelManager.GetItemFromPool("TestRoleItem");
                if (go == null)
                {
                    go = GameObject.Instantiate(prefab);
                }
                return go;
            }


            /// <summary>
            /// Chooses the icon by the current player's avatar gender. For Gender.男 it uses a fixed
            /// bundle path with MaleIcon, otherwise the type's IconBundle with FemaleIcon. The load
            /// is skipped when either string is null, and the callback ignores a null sprite.
            /// </summary>
            void Update()
            {
                
                string oneTimeBundle;
                string oneTimeName;

                if (SceneManager.CurrentScene.CurrentPlayer.AvatarTypeData.Gender == Gender.男)
                {
                    oneTimeBundle = "ui/equipicon/girl0004/girl0004_feature";
                    oneTimeName = TypeData.MaleIcon;
                    Debug.Log(oneTimeBundle+"<<<测试的物品Role>>>"+ oneTimeName);
                }
                else
                {
                    oneTimeBundle = TypeData.IconBundle;
                    oneTimeName = TypeData.FemaleIcon;
                }

                if (oneTimeBundle != null && oneTimeName != null)
                {
                    ResourceLoader.Instance.LoadAssetAsyn<Sprite>(
                   oneTimeBundle, oneTimeName, (o) =>
                   {
                       if (icon != null && o!=null)
                       {
                           icon.sprite = o;
                           icon.overrideSprite = o;
                       }
                   }, 0, UnloadLevel.InLoading, true);
                }
                

                nametext.text = "刷" + addCount + "个" + TypeData.Name;

            }

            public void Show(GameObject go)
            {
                Root = go;
                icon = go.FindChildByName("icon", true).GetComponent<Image>();
                nametext = go.FindChildByName("name", true).GetComponent<TextMeshProUGUI>();
                button = go.GetComponent<Button>();
                button.onClick.AddListener(() => TryAddProp(TypeData.Id));
                Update();

            }

            void Hide()
            {
                button.onClick.RemoveAllListeners();
                icon.sprite = null;
                nametext.text = "";
                PanelManager.CacheItemToPool("TestRoleItem", Root);
            }

            /// <summary>
            /// Sends the same AddProp command as the other entries; with addCount 1, role ID 7
            /// sends "AddProp 7 1".
            /// </summary>
            public void TryAddProp(long id)
            {
                Debug.Log("role增加物体!!");
                GameApplication.Instance.MainSocketClient.Send(string.Format("AddProp {0} {1}", id, addCount));
            }
        }

        /// <summary>
        /// Adapter for equipment types, using the "TestEquipObjectItem" pool and addCount 1; its
        /// icon is combined from three separate sprites by a shader.
        /// </summary>
        class EquipObjectItem
        {
            public DelayLoadGrid.GridItem Item { get; private set; }
            public EquipData Data { get; private set; }
            public EquipTypeData TypeData { get; set; }

            GameObject Root = null;

            public Image icon;
            public TextMeshProUGUI nametext;
            Button button;

            public int addCount = 1;

            public EquipObjectItem(DelayLoadGrid.GridItem _item, EquipTypeData _data)
            {
                Item = _item;
                TypeData = _data;
                _item.OnShow = Show;
                _item.OnCreateInstance = CreateInstance;
                _item.OnHide = Hide;
            }

            GameObject CreateInstance(GameObject prefab)
            {
                GameObject go = PanelManager.GetItemFromPool("TestEquipObjectItem");
                if (go == null)
                {
                    go = GameObject.Instantiate(prefab);
                }
                return go;
            }

            /// <summary>
            /// The icon is built from three sprites: the main sprite (_AC), then mask 1 (_BW01),
            /// then mask 2 (_BW02). The image is combined once all three sprites have arrived,
            /// whichever of them loads last.
            /// </summary>
            void Update()
            {
                // The three slots are captured by each callback below. TryCombine does nothing
                // until icon and all three slots are non-null, so whichever callback fills the
                // last slot does the combine.
                Sprite SourceTextureMain = null;
                Sprite SourceTextureClothMask01 = null;
                Sprite SourceTextureClothMask02 = null;

                System.Action TryCombine = () =>
                {
                    if (icon != null && SourceTextureMain != null && SourceTextureClothMask01 != null && SourceTextureClothMask02 != null)
                    {
                        var materialColor = UnityEngine.Color.white;
                        var maskColor = UnityEngine.Color.white;

                        // Both tint colours are white. Shader.Find looks up
                        // "Custom/CombinIconTexture" by name at runtime, and the returned Texture
                        // is cast to Texture2D for Sprite.Create.
                        Texture iconTexture = CombinTextureWithShader.CombinItem(
                            Shader.Find("Custom/CombinIconTexture"),
                            SourceTextureMain.texture,
                            SourceTextureClothMask01.texture,
                            SourceTextureClothMask02.texture,
                            materialColor, maskColor);

                        // The sprite covers the whole texture with its pivot at the centre (0.5,
                        // 0.5).
                        Sprite icons = Sprite.Create((Texture2D)iconTexture, new Rect(0f, 0f, iconTexture.width, iconTexture.height), new Vector2(0.5f, 0.5f));

                        icon.sprite = icons;
                        icon.overrideSprite = icons;
                    }
                };

                //部件图标本身
                ResourceLoader.Instance.LoadAssetAsyn<Sprite>(
                    TypeData.IconBundle, TypeData.Icon + "_AC", (sourceTextureMain) =>
                    {
                        SourceTextureMain = sourceTextureMain;
                        TryCombine();
                        // A missing _AC sprite makes the main slot fall back to the _BW01 sprite
                        // from the same bundle, not to the shared transparent default used by the
                        // two masks.
                        if (SourceTextureMain == null)
                        {
                            ResourceLoader.Instance.LoadAssetAsyn<Sprite>(
                                TypeData.IconBundle, TypeData.Icon + "_BW01", (transparentDefault) =>
                                {
                                    SourceTextureMain = transparentDefault;
                                    TryCombine();
                                }, 0, UnloadLevel.InLoading, true);
                        }

                    }
                    , 0, UnloadLevel.InLoading, true);

                //遮罩组件1
                ResourceLoader.Instance.LoadAssetAsyn<Sprite>(
                    TypeData.IconBundle, TypeData.Icon + "_BW01", (sourceTextureClothMask01) =>
                    {
                        SourceTextureClothMask01 = sourceTextureClothMask01;
                        TryCombine();
                        // A missing mask 1 falls back to "transparentDefault" from the
                        // "ui/equipicon" bundle, so the combine can still finish.
                        if (SourceTextureClothMask01 == null)
                        {
                            ResourceLoader.Instance.LoadAssetAsyn<Sprite>(
                                "ui/equipicon", "transparentDefault", (transparentDefault) =>
                                {
                                    SourceTextureClothMask01 = transparentDefault;
                                    TryCombine();
                                }, 0, UnloadLevel.InLoading, true);
                        }

                    }, 0, UnloadLevel.InLoading, true);


                //遮罩组件2
                ResourceLoader.Instance.LoadAssetAsyn<Sprite>(
                    TypeData.IconBundle, TypeData.Icon + "_BW02", (sourceTextureClothMask02) =>
                    {
                        SourceTextureClothMask02 = sourceTextureClothMask02;

                        // For mask 2, TryCombine runs only once a non-null sprite or its fallback
                        // has been stored.
                        if (SourceTextureClothMask02 == null)
                        {
                            ResourceLoader.Instance.LoadAssetAsyn<Sprite>(
                                "ui/equipicon", "transparentDefault", (transparentDefault) =>
                                {
                                    SourceTextureClothMask02 = transparentDefault;
                                    TryCombine();
                                   
                                }, 0, UnloadLevel.InLoading, true);
                        }
                        else
                        {
                            TryCombine();
                        }

                    }, 0, UnloadLevel.InLoading, true);
                // The label is set at once, before any of the three sprites has arrived.
                nametext.text = "刷" + addCount + "个" + TypeData.Name;
            }

            public void Show(GameObject go)
            {
                Root = go;
                icon = go.FindChildByName("icon", true).GetComponent<Image>();

                nametext = go.FindChildByName("name", true).GetComponent<TextMeshProUGUI>();
                button = go.GetComponent<Button>();
                button.onClick.AddListener(() => TryAddEquip(TypeData.Id));
                Update();
               
            }

            void Hide()
            {
                button.onClick.RemoveAllListeners();
                icon.sprite = null;
                nametext.text = "";
                PanelManager.CacheItemToPool("TestEquipObjectItem", Root);
            }

            /// <summary>
            /// Sends "AddProp" with the equipment type ID and addCount 1, in the same text form as
            /// the other entries.
            /// </summary>
            public void TryAddEquip(long id)
            {
                GameApplication.Instance.MainSocketClient.Send(string.Format("AddProp {0} {1}", id, addCount));
            }
        }

        /// <summary>
        /// Adapter for bag item types, using the "TestItem" pool; its icon comes straight from the
        /// type's IconBundle and Icon.
        /// </summary>
        class BagObjectItem
        {
            public DelayLoadGrid.GridItem Item { get; private set; }
            public ItemData Data { get; private set; }
            public ItemTypeData TypeData { get; set; }

            GameObject Root = null;

            public Image icon;
            public TextMeshProUGUI nametext;
            Button button;

            public int addCount = 10;

            public BagObjectItem(DelayLoadGrid.GridItem _item, ItemTypeData _data)
            {
                Item = _item;
                TypeData = _data;
                _item.OnShow = Show;
                _item.OnCreateInstance = CreateInstance;
                _item.OnHide = Hide;
            }

            GameObject CreateInstance(GameObject prefab)
            {
                GameObject go = PanelManager.GetItemFromPool("TestItem");
                if (go == null)
                {
                    go = GameObject.Instantiate(prefab);
                }
                return go;
            }


            void Update()
            {
                var IconBundle = TypeData.IconBundle;
                var Icon = TypeData.Icon;

                ResourceLoader.Instance.LoadAssetAsyn<Sprite>(
                    IconBundle, Icon, (o) =>
                    {
                        if (icon != null)
                        {
                            icon.sprite = o;
                            icon.overrideSprite = o;
                        }
                    }, 0, UnloadLevel.InLoading, true);
                
                // Reset to 10 on each Update, so any earlier change to addCount is lost when the
                // entry is shown again.
                addCount = 10;
                nametext.text = "刷" + addCount + "个" + TypeData.Name;
            }

            public void Show(GameObject go)
            {
                Root = go;
                icon = go.FindChildByName("icon", true).GetComponent<Image>();
                nametext = go.FindChildByName("name", true).GetComponent<TextMeshProUGUI>();
                button = go.GetComponent<Button>();
                button.onClick.AddListener(() => TryAddProp(TypeData.Id));
                Update();

            }

            void Hide()
            {
                button.onClick.RemoveAllListeners();
                icon.sprite = null;
                nametext.text = "";
                PanelManager.CacheItemToPool("TestItem", Root);
            }

            public void TryAddProp(long id)
            {
                GameApplication.Instance.MainSocketClient.Send(string.Format("AddProp {0} {1}", id, addCount));
            }
        }

        /// <summary>
        /// Binds one award row of a mail. It tries asd.Type as an equipment, item, shop item and
        /// scene-object type in that order, and the first match supplies bundle and icon names;
        /// equipment uses its "_AC" sprite. With no match an error is logged and the icon is left
        /// as it is.
        /// </summary>
        public class AwardItem
        {
            GameObject root;
            public Image Icon;
            public TextMeshProUGUI Name;
            public TextMeshProUGUI Value;
            public string bundleName;
            public string iconName;
            public long Type;
            public AwardItem(GameObject go,AwardSpecData asd)
            {
                root = go;
                Icon = go.FindChildByName("AccessoryImage", true).GetComponent<Image>();
                Value = go.FindChildByName("countText", true).GetComponent<TextMeshProUGUI>();
                Name = go.FindChildByName("AccessoryName", true).GetComponent<TextMeshProUGUI>();
               

                // Value and name are shown from the award itself, whether or not a matching type
                // is found below.
                Value.text = asd.Value.ToString();
                Name.text = asd.Name;
                EquipTypeData eqpType = DataManager.FindEquipType(asd.Type);

                if (eqpType == null)
                {
                    ItemTypeData item = DataManager.FindItemType(asd.Type);
                    if (item == null)
                    {
                        ShopItemTypeData shop = DataManager.FindShopItemType(asd.Type);
                        if (shop == null)
                        {
                            SceneObjectTypeData scene = DataManager.FindSceneObjectType(asd.Type);
                            if (scene == null)
                            {
                                UnityEngine.Debug.LogError("未找到此 类型物品 ：" + asd.Type);
                            }
                            else
                            {
                                bundleName = scene.IconBundle;
                                iconName = scene.Icon;
                            }
                        }
                        else
                        {
                            bundleName = shop.IconBundle;
                            iconName = shop.Icon;
                        }
                    }
                    else
                    {
                        bundleName =  item.IconBundle;
                        iconName = item.Icon;
                    }
                }
                else
                {
                    bundleName = eqpType.IconBundle;
                    iconName = eqpType.Icon + "_AC";
                }
                // The icon is loaded only when both names were found. The icon object is activated
                // only after a non-null sprite arrives, so a missing sprite leaves it in its
                // prefab state.
                if (!string.IsNullOrEmpty(bundleName) && !string.IsNullOrEmpty(iconName))
                {                    
                    ResourceLoader.Instance.LoadAssetAsyn<Sprite>(
                          bundleName, iconName, (o) =>
                          {
                              if (o != null)
                              {
                                  Icon.sprite = o;
                                  Icon.gameObject.SetActive(true);
                              }
                          }, 0, UnloadLevel.NextLoading, true);
                }              
            }
        }
    }
}
