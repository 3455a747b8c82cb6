/*
 * Lets the player set up a new character: a nickname, a gender toggle, a skin colour swatch and a
 * random beginner outfit, with a live 3D preview. Initialize groups every beginner equipment type
 * by gender and part. It then loads a separate avatar root asynchronously, and that root's camera
 * renders into the panel's RawImage. Each redraw follows RandEquips, then SpecialHandling, then
 * AddEquips, then CreateAvatar: currentEquips holds the drawn ids and partDataCache holds the
 * render data built from them. TryCreate sends the name, gender, skin index and currentEquips ids
 * to the server, and Hide destroys the preview root.
 */
using Proto.GameModel;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameModel.Control;
using GameModel.Data;

namespace GameModel.UI
{
    public class NewCharacterPanel : PanelBase
    {
        private InputField nickName;
        private Button createButton;
        private Toggle maleToggle;
        private Toggle femaleToggle;
        private Button randomName;
        private Transform SkinColorList;
        private Transform avatarPoint;
        private GameObject skinSelectItemRoot;

        /// <summary>
        /// Holds the swatch index last picked in SelectColor and is sent by TryCreate; it stays 1
        /// until a swatch toggle turns on.
        /// </summary>
        private int skinColor = 1;

        //创建一个字典保存全部新手的女装
        private Dictionary<EquipPart, List<long>> allNewFemaleEquips = new Dictionary<EquipPart, List<long>>();
        //创建一个字典保存全部新手的男装
        private Dictionary<EquipPart, List<long>> allNewMaleEquips = new Dictionary<EquipPart, List<long>>();
        //创建一个字典保存当前换装相关数据
        private Dictionary<EquipPart, long> currentEquips = new Dictionary<EquipPart, long>();
        /// <summary>
        /// A single shared generator, so successive outfit draws continue one random sequence.
        /// </summary>
        private System.Random r = new System.Random();
        /// <summary>
        /// Rebuilt by AddEquips from currentEquips and handed to DisplayAvatar.Load as the parts to
        /// render.
        /// </summary>
        public Dictionary<EquipPart, EquipPartData> partDataCache = new Dictionary<EquipPart, EquipPartData>();
        private List<long> TempEquips = new List<long>();


        //换装按钮
        private Button Changeclothes;

        //模型显示和图片
        private GameObject TempAvatarRoot;
        private RawImage newCharater;
        public override string BundleName
        {
            get { return "ui/newcharacterpanel"; }
        }

        public override string AssetName
        {
            get { return "NewCharacterPanel"; }
        }

        public override bool IsRoot
        {
            get { return true; }
        }

        protected override void Initialize(GameObject go)
        {
            nickName = transform.gameObject.FindChildByName("nickName", true).GetComponent<InputField>();
            nickName.text = RandomName.NewName(2);
            createButton = transform.gameObject.FindChildByName("createButton", true).GetComponent<Button>();
            createButton.onClick.AddListener(TryCreate);
            maleToggle = go.FindChildByName("male", true).GetComponent<Toggle>();
            // Both toggles call changeGender, which ignores false, so only the toggle that turns
            // on triggers a redraw.
            maleToggle.onValueChanged.AddListener( (bool value)=>changeGender(value));
            femaleToggle = go.FindChildByName("female", true).GetComponent<Toggle>();
            // Set before this toggle's listener is attached, so it starts no redraw; the first
            // outfit is drawn in the load callback instead.
            femaleToggle.isOn = true;
            femaleToggle.onValueChanged.AddListener((bool value) => changeGender(value));
            randomName = transform.gameObject.FindChildByName("RandomName", true).GetComponent<Button>();
            randomName.onClick.AddListener(ChangeName);
            SkinColorList = go.FindChildByName("SkinColorList", true).transform;
            skinSelectItemRoot = go.FindChildByName("skinSelectItemRoot", true);
            newCharater = go.FindChildByName("newCharater", true).GetComponent<RawImage>();

            //将全部数据保存一份下次去找
            AddAllEquips();

            //获取avatarRoot
            ResourceLoader.Instance.LoadCloneAsyn("ui/newcharacterpanel", "NewcharaCterAvatarRoot", (gameobj) =>
            {
                // avatarPoint is only assigned here and CreateAvatar needs it, so the skin
                // swatches and the first outfit are created inside this callback.
                TempAvatarRoot = gameobj;
                // Keeps the preview root alive across scene loads; Hide destroys it explicitly.
                UnityEngine.Object.DontDestroyOnLoad(gameobj);
                TempAvatarRoot.transform.SetParent(GameMain.UISceneRoot.transform, false);
                avatarPoint = TempAvatarRoot.FindChildByName("avatarPoint", true).transform;
                var cm = TempAvatarRoot.FindChildByName("Camera", true).GetComponent<Camera>();
                // The RawImage's texture must be a RenderTexture, because the preview camera draws
                // the avatar into it.
                cm.targetTexture = (RenderTexture)newCharater.texture;


                partDataCache = new Dictionary<EquipPart, EquipPartData>();
                InitializeSkinColor();
                RandEquips();
            });

            //换装按钮            
            Changeclothes = go.FindChildByName("Changeclothes", true).GetComponent<Button>();
            Changeclothes.onClick.AddListener(RandEquips);
        }
        //按性别分别存储全部新手装备
        private void AddAllEquips()
        {
            // Keeps only beginner-group types whose gender is female or male; all other types are
            // skipped. A part list is created the first time its part appears, so no list is ever
            // empty. For example, two beginner female tops give allNewFemaleEquips[上装] = [idA,
            // idB].
            foreach (var item in DataManager.EquipTypeDatas)
            {
                if ((item.Value.OwnerGroup == OwnerGroup.新手&&item.Value.Gender==Gender.女))
                {
                    //不是新手的不进入字典
                    if (!allNewFemaleEquips.ContainsKey(item.Value.Part))
                    {
                        allNewFemaleEquips.Add(item.Value.Part, new List<long>());
                    }
                    allNewFemaleEquips[item.Value.Part].Add(item.Value.Id);
                }
                else if((item.Value.OwnerGroup == OwnerGroup.新手&&item.Value.Gender==Gender.男))
                {
                    //不是新手的不进入字典
                    if (!allNewMaleEquips.ContainsKey(item.Value.Part))
                    {
                        allNewMaleEquips.Add(item.Value.Part, new List<long>());
                    }
                    allNewMaleEquips[item.Value.Part].Add(item.Value.Id);
                }
            }
        }
        private void changeGender(bool value)
        {
            if (value)
            {
                RandEquips();
            }
        }
        //换装函数  
        private int index;
        private string animationName;
        //创建一个string用于保存切换姿态的时候播放动画的名字
        private void RandEquips()
        {
            // Draws run only while AvatarExtension.IsCanChange is true. It is cleared at once, so
            // further clicks and gender switches do nothing until it is set back.
            if (AvatarExtension.IsCanChange)
            {
                AvatarExtension.IsCanChange = false;
                currentEquips.Clear();
                if (maleToggle.isOn)
                {
                    foreach (var equip_Item in allNewMaleEquips)
                    {
                        // r.Next(0, Count) returns 0 to Count-1, so a part with 3 candidates
                        // yields index 0, 1 or 2; Count is at least 1 because every list was
                        // created with an item.
                        index = r.Next(0, equip_Item.Value.Count);
                        currentEquips.Add(equip_Item.Key, equip_Item.Value[index]);
                    }
                    animationName = "Boy_Pose";
                }
                else
                {
                    foreach (var equip_Item in allNewFemaleEquips)
                    {
                        index = r.Next(0, equip_Item.Value.Count);
                        currentEquips.Add(equip_Item.Key, equip_Item.Value[index]);
                    }
                    animationName = "Girl_Pose";
                }
                // SpecialHandling must edit currentEquips before AddEquips copies it into
                // partDataCache, or conflicting parts would be rendered.
                SpecialHandling();
                AddEquips();
                CreateAvatar();
            }

        }
        /// <summary>
        /// Builds a fresh DisplayAvatar on avatarPoint each call, using the gender's default base
        /// model, the current partDataCache and the last pose name.
        /// </summary>
        private void CreateAvatar()
        {
            AvatarLoadStatus status = new AvatarLoadStatus();
            DisplayAvatar display = new DisplayAvatar(avatarPoint.gameObject);
            status.Avatar = display;
            string DefaultAvatar = "RoleFemaleDefault";
            if (maleToggle.isOn)
            {
                DefaultAvatar = "RoleMaleDefault";
            }
            display.Load(status, DefaultAvatar, "NewCharater", partDataCache,animationName,true);
        }
        //处理随机出来的玩家当前装备之间的冲突
        private void SpecialHandling()
        {
            //处理长短春冲突
            if (currentEquips.ContainsKey(EquipPart.上装) && currentEquips.ContainsKey(EquipPart.下装))
            {
                var tempPart = DataManager.FindEquipType(currentEquips[EquipPart.上装]);
                var tempLeg = DataManager.FindEquipType(currentEquips[EquipPart.下装]);
                // When both the drawn top and the drawn bottom carry a nonzero PartGroup, the
                // bottom is swapped for a fixed id chosen by gender, whatever was drawn.
                if (tempPart.PartGroup != 0 && tempLeg.PartGroup != 0)
                {
                    if (!maleToggle.isOn)
                    {
                        currentEquips[EquipPart.下装] = 30002;
                    }
                    else
                    {
                        currentEquips[EquipPart.下装] = 30024;
                    }
                }
            }
            //处理套装换装的问题
            if (currentEquips.ContainsKey(EquipPart.套装))
            {
                var tempEquip = DataManager.FindEquipType(currentEquips[EquipPart.套装]);
                foreach (var changePart in tempEquip.ReplaceParts)
                {
                    if (currentEquips.ContainsKey(changePart.Part))
                    {
                        // A replaced part with a nonzero Type and no Model is dropped, so the suit
                        // covers that slot. The removal also keeps the part out of the ids
                        // TryCreate sends.
                        if (changePart.Type != 0 && string.IsNullOrEmpty(changePart.Model))
                        {
                            currentEquips.Remove(changePart.Part);
                        }
                    }
                }
            }
        }

        //Avatar添加装备        
        private void AddEquips()
        {
            // Clearing first stops parts from the last draw from lingering, and stops Add from
            // throwing on a part key that is already present.
            partDataCache.Clear();
            //创建新的装备数据

            foreach (var item in currentEquips)
            {
                var typeData = DataManager.FindEquipType(item.Value);
                // TempType and DefaultType both start as the drawn id.
                partDataCache.Add(item.Key, new EquipPartData()
                {
                    TempType = typeData.Id,
                    DefaultType = typeData.Id,
                    Part = typeData.Part,
                    TypeData = typeData
                });
            }
        }

        //隐藏自己并且将生成的人物演示场景删除
        public override void Hide()
        {
            // Detaches the RenderTexture from the camera before destroying the root, then lets the
            // base class hide the panel.
            if (TempAvatarRoot != null)
            {
                var cm = TempAvatarRoot.FindChildByName("Camera", true).GetComponent<Camera>();
                cm.targetTexture = null;
                UnityEngine.Object.Destroy(TempAvatarRoot);
            }
            base.Hide();
        }
        /// <summary>
        /// Links navigation wraps: up from the create button reaches the name field, up from the
        /// name reaches the male toggle, and right from male reaches female. Focus starts on the
        /// create button.
        /// </summary>
        public override void InitializeWrap()
        {
            var CC = createButton.NewWrap();
            var Male = maleToggle.NewWrap();
            var female = femaleToggle.NewWrap();
            var name = nickName.NewWrap();

            CC.Up = name;
            name.Up = Male;
            Male.Right = female;
            currentWrap = CC;
        }

        private void TryCreate()
        {
            // An empty nickname only shows a prompt, and nothing is sent.
            if (string.IsNullOrEmpty(nickName.text))
            {
                PanelManager.MessageBox.Show("请输入昵称");
            }
            else
            {
                CreateCharacter mstNewCharacter = new CreateCharacter();
                mstNewCharacter.NickName = nickName.text;
                // Type is fixed for every new character.
                mstNewCharacter.Type = 10001;
                mstNewCharacter.SkinColor = skinColor;
                Debug.Log("cc.SkinColor:>>>>@@@@@@>>>>>>>>" + skinColor);
                mstNewCharacter.Gender = SelectedGender;
                //将关键数据赋值给协议
                foreach (var item in currentEquips)
                {
                    // Sends every id left in currentEquips after SpecialHandling, in the
                    // dictionary's enumeration order.
                    mstNewCharacter.TempEquips.Add(item.Value);
                }
                CommandHandle.Send(ServiceMethod.CreateCharacter, mstNewCharacter);
            }
        }
        private Gender SelectedGender
        {
            // Gender is read from the male toggle alone; any other state counts as female.
            get { return maleToggle.isOn ? Gender.男 : Gender.女; }
        }
        private void InitializeSkinColor()
        {
            // Swatches are built once, when the preview loads, from the colours for the gender
            // selected at that moment. Each swatch is a new copy of skinSelectItemRoot.
            var colors = AvatarExtension.GetColors(SelectedGender);
            for (int i = 0; i < colors.Count; i++)
            {
                var item = UnityEngine.Object.Instantiate(skinSelectItemRoot);
                var select = item.FindChildByName("skinSelectItem", true);
                var toggle = select.GetComponent<Toggle>();
                var img = select.GetComponent<Image>();
                img.color = colors[i].Color;
                item.transform.SetParent(SkinColorList, false);
                // Copying i into a local gives each lambda its own value; for example, the third
                // swatch always reports 2 instead of the loop's final count.
                int index = i;
                UnityEngine.Events.UnityAction<bool> call = (s) => {
                    if (s)
                    {
                        Debug.Log("------>>>>>aaa>" + index);
                        SelectColor(index);
                    }
                };
                toggle.onValueChanged.AddListener(call);
            }
        }
        private void SelectColor(int index)
        {
            // The index is stored both here and in AvatarExtension.SkinColorIndex. CreateAvatar
            // then re-renders the current outfit without drawing a new one.
            skinColor = index;
            AvatarExtension.SkinColorIndex = index;
            Debug.Log("----->>" + AvatarExtension.SkinColorIndex);
            CreateAvatar();
        }
        private void ChangeName()
        {
            // Draws a new name, passing the selected gender enum cast to int.
            nickName.text = RandomName.NewName((int)SelectedGender);
        }
        public override void OnCloseButtonClick()
        {
            // Closing returns the player to the login panel.
            PanelManager.LoginPanel.Show();
        }
    }
}
