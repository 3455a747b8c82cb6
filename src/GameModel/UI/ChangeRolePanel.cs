/*
 * Drives the role-selection screen. Initialize finds child widgets by name and fills the coin,
 * dollar and diamond labels. It subscribes to the character's currency and role events, starts
 * loading a persistent scene object that holds a camera and an avatar anchor, and builds one
 * RoleItem per owned role. The items dictionary, keyed by role id, is what the update and remove
 * handlers consult, while an added role triggers a full rebuild. A RoleItem's info button calls
 * back into ShowCardInformation, which swaps the role list for a detail view; CloseCardInformation
 * swaps back and rebuilds, and Hide tears down what Initialize created or subscribed.
 */
using System.Collections.Generic;
using UnityEngine;
using Proto.GameModel;
using Game.Net;
using Proto;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using DG.Tweening;
using GameModel.Data;

namespace GameModel.UI
{
    public class ChangeRolePanel : PanelBase
    {
        /// <summary>
        /// Maps role id to its list entry; InitializeItems clears and refills it, so entries only
        /// live until the next rebuild.
        /// </summary>
        private Dictionary<long, RoleItem> items = new Dictionary<long, RoleItem>();
        public override string BundleName
        {
            get { return "ui/changerolepanel"; }
        }

        public override string AssetName
        {
            get { return "ChangeRolePanel"; }
        }

        public override bool IsRoot
        {
            get
            {
                return true;
            }
        }

        public override bool HideSceneCamera
        {
            get
            {
                return false;
            }
        }

        private GameObject RoleList;
        /// <summary>
        /// Template cloned once per role by InitializeItems; its name matches the RoleItem type,
        /// and C# resolves each use from context, as the type in declarations and new and as this
        /// field elsewhere.
        /// </summary>
        private GameObject RoleItem;

        public Button GoMainPanel;
        private GameObject MoneyRoot;
        private GameObject FrameRoot;
        private GameObject CardFrameRoot;
        private TextMeshProUGUI Coin;
        private TextMeshProUGUI Dollar;
        private TextMeshProUGUI Diamond;
        /// <summary>
        /// RoleItem.Show reads this array through PanelManager.ChangeRolePanel, so it must be
        /// filled before any RoleItem is built; Initialize assigns it before calling
        /// InitializeItems.
        /// </summary>
        public Toggle[] FrameList;
        /// <summary>
        /// Indexed by level band (Lv/10) in ShowCardInformation to pick the frame shown in the
        /// detail view.
        /// </summary>
        public Toggle[] CardFrameList;
        private GameObject RoleBack;
        private GameObject CardInformationRoot;
        private GameObject CardRoot;
        private GameObject CardFrame;
        private RawImage CardRenderTexture;
        private Button ChangeStatas;

        private GameObject tempRoleRoot;
        private GameObject avatarPoint;

        private Button CloseInformationButton;

        private TextMeshProUGUI HP;
        private TextMeshProUGUI Attack;
        private TextMeshProUGUI Defense;
        private TextMeshProUGUI CardIntroduce;

        public TextMeshProUGUI StatasText;

        private TextMeshProUGUI SlillIntroduce;
        private Toggle Skill1;
        private Toggle Skill2;
        private Toggle Skill3;

        /// <summary>
        /// Taken from the detail view's RawImage once the scene object has loaded; the loaded
        /// Camera renders into it so the avatar appears on the card.
        /// </summary>
        private RenderTexture RT;
        private Camera Camera;

        /// <summary>
        /// Type data of the role whose details are open; changeSlill reads its skill lists.
        /// </summary>
        private RoleTypeData RTD;
        /// <summary>
        /// The frame clone in the detail view, destroyed before a new one is made so only one sits
        /// under CardFrame at a time.
        /// </summary>
        private Toggle cardFrameCopy;
        protected override void Initialize(GameObject go)
        {
            RoleList = go.FindChildByName("RoleList");
            RoleItem = go.FindChildByName("RoleItem");

            GoMainPanel = go.FindChildByName("GoMainPanel").GetComponent<Button>();

            MoneyRoot = go.FindChildByName("MoneyRoot");
            Coin = MoneyRoot.FindChildByName("Coin").GetComponent<TextMeshProUGUI>();
            // Labels start at the current values; later changes arrive through the handlers
            // subscribed below.
            Coin.text = GameMain.Character.Data.Coin.ToString();

            Dollar = MoneyRoot.FindChildByName("Dollar").GetComponent<TextMeshProUGUI>();
            Dollar.text = GameMain.Character.Data.Dollar.ToString();

            Diamond = MoneyRoot.FindChildByName("Diamond").GetComponent<TextMeshProUGUI>();
            Diamond.text = GameMain.Character.Data.Diamond.ToString();

            GameMain.Character.OnCoinChanged += OnCoinChanged;
            GameMain.Character.OnDollarChanged += OnDollarChanged;
            GameMain.Character.OnDiamondChanged += OnDiamondChanged;
            GoMainPanel.onClick.AddListener(GoMain);

            // Clears whatever children the RoleList prefab holds before any entries are built.
            RoleList.DeleteAllChildren();

            FrameRoot = go.FindChildByName("FrameRoot");
            // Array order follows the hierarchy under FrameRoot, which is the order RoleItem.Show
            // indexes into.
            FrameList = FrameRoot.GetComponentsInChildren<Toggle>();

            GameMain.Character.OnAddRole += Character_OnAddRole;
            GameMain.Character.OnUpdateRole += Character_OnUpdateRole;
            GameMain.Character.OnRemoveRole += Character_OnRemoveRole;

            RoleBack = go.FindChildByName("RoleBack");
            // Starts in list view: the role list is shown and the detail view hidden.
            RoleBack.SetActive(true);

            CardInformationRoot = go.FindChildByName("CardInformationRoot");
            CardInformationRoot.SetActive(false);

            CloseInformationButton = CardInformationRoot.FindChildByName("CloseInformationButton").GetComponent<Button>();
            CloseInformationButton.onClick.AddListener(CloseCardInformation);

            CardRoot = CardInformationRoot.FindChildByName("CardRoot");
            CardFrame = CardRoot.FindChildByName("CardFrame");
            CardRenderTexture = CardRoot.FindChildByName("CardRenderTexture").GetComponent<RawImage>();
            CardFrameRoot = CardInformationRoot.FindChildByName("CardFrameRoot");
            CardFrameList = CardFrameRoot.GetComponentsInChildren<Toggle>();
            ChangeStatas = CardInformationRoot.FindChildByName("ChangeStatas").GetComponent<Button>();
            StatasText = ChangeStatas.gameObject.FindChildByName("StatasText").GetComponent<TextMeshProUGUI>();
            HP = CardInformationRoot.FindChildByName("HP").GetComponent<TextMeshProUGUI>();
            Attack = CardInformationRoot.FindChildByName("Attack").GetComponent<TextMeshProUGUI>();
            Defense = CardInformationRoot.FindChildByName("Defense").GetComponent<TextMeshProUGUI>();
            CardIntroduce = CardInformationRoot.FindChildByName("CardIntroduce").GetComponent<TextMeshProUGUI>();

            Skill1 = CardInformationRoot.FindChildByName("Skill1").GetComponent<Toggle>();
            Skill2 = CardInformationRoot.FindChildByName("Skill2").GetComponent<Toggle>();
            Skill3 = CardInformationRoot.FindChildByName("Skill3").GetComponent<Toggle>();
            SlillIntroduce = CardInformationRoot.FindChildByName("SlillIntroduce").GetComponent<TextMeshProUGUI>();

            // Loaded asynchronously, so avatarPoint, Camera and RT are only set once this callback
            // runs, and ShowCardInformation relies on avatarPoint. DontDestroyOnLoad keeps the
            // object across scene loads, which is why Hide destroys it explicitly.
            ResourceLoader.Instance.LoadCloneAsyn(BundleName, "tempRoleRoot", (gameobj) =>
            {
                tempRoleRoot = gameobj;
                GameObject.DontDestroyOnLoad(gameobj);
                gameobj.transform.SetParent(GameMain.UISceneRoot.transform, false);
                avatarPoint = gameobj.FindChildByName("avatarPoint");
                Camera = gameobj.FindChildByName("Camera").GetComponent<Camera>();
                // Points the camera at the texture already assigned to the RawImage, so whatever
                // the camera sees is drawn on the card.
                RT = (RenderTexture)CardRenderTexture.texture;
                Camera.targetTexture = RT;
            }, 1, UnloadLevel.Never, true);
            // Runs after FrameList is assigned, because each RoleItem reads it while building.
            InitializeItems(GameMain.Character.Roles);
        }


        /// <summary>
        /// Shared handler for all three skill toggles. It ignores the off event; on the on event it
        /// checks Skill1, then Skill2, otherwise Skill3, and shows the description of the first
        /// skill id in that tier of RTD. For example, turning Skill2 on while Skill1 is off shows
        /// SecondSkills[0].
        /// </summary>
        private void changeSlill(bool b)
        {
            if (b)
            {
                if (Skill1.isOn)
                {
                    var skill = DataManager.FindSkillType(RTD.FirstSkills[0]);
                    changeSlillIntroduce(skill);
                }
                else if (Skill2.isOn)
                {
                    var skill = DataManager.FindSkillType(RTD.SecondSkills[0]);
                    changeSlillIntroduce(skill);
                }
                else
                {
                    var skill = DataManager.FindSkillType(RTD.ThirdSkills[0]);
                    changeSlillIntroduce(skill);
                }
            }
        }

        private void changeSlillIntroduce(SkillTypeData skill)
        {
            SlillIntroduce.text = skill.Description;
        }

        /// <summary>
        /// Fills the detail view for one role. A skill toggle is enabled only when its tier has
        /// skills. ChangeStatas is wired to the item's changerole, the level-band frame is cloned,
        /// stats are written, and the avatar for the player's gender is loaded under avatarPoint
        /// for the camera to render.
        /// </summary>
        public void ShowCardInformation(RoleItem roleitem)
        {

            RTD = roleitem.TypeData;

            if (roleitem.TypeData.FirstSkills.Count > 0)
            {
                Skill1.interactable = true;
                Skill1.onValueChanged.AddListener(changeSlill);
                // Only the first tier shows a description straight away, based on Skill1's current
                // state; the other tiers wait for a toggle event.
                changeSlill(Skill1.isOn);
            }
            else
            {
                Skill1.interactable = false;
            }
            if (roleitem.TypeData.SecondSkills.Count > 0)
            {
                Skill2.interactable = true;
                Skill2.onValueChanged.AddListener(changeSlill);
            }
            else
            {
                Skill2.interactable = false;
            }
            if (roleitem.TypeData.ThirdSkills.Count > 0)
            {
                Skill3.interactable = true;
                Skill3.onValueChanged.AddListener(changeSlill);
            }
            else
            {
                Skill3.interactable = false;
            }

            RoleBack.SetActive(false);
            CardInformationRoot.SetActive(true);

            // Same split as RoleItem.Update: Position 0 gets one button label, any other position
            // gets the other.
            if (roleitem.Data.Position == 0)
            {
                StatasText.text = "激活";
            }
            else
            {
                StatasText.text = "换下";
            }
            // CloseCardInformation removes this listener with RemoveAllListeners.
            ChangeStatas.onClick.AddListener(roleitem.changerole);

            // Frame chosen by level band, e.g. Lv 7 gives index 0 and Lv 25 gives index 2; Lv/10
            // must stay below CardFrameList.Length.
            var frame = CardFrameList[roleitem.Data.Lv/10];

            if (cardFrameCopy != null)
                GameObject.Destroy(cardFrameCopy.gameObject);
            Toggle nt = GameObject.Instantiate(frame.gameObject).GetComponent<Toggle>();
            cardFrameCopy = nt;
            // Disabling the Toggle component keeps the copy for display only, so it does not react
            // as a toggle.
            nt.enabled = false;
            nt.transform.SetParent(CardFrame.transform, false);
            nt.transform.localPosition = Vector3.zero;
            TextMeshProUGUI RoleName = nt.gameObject.FindChildByName("RoleName").GetComponent<TextMeshProUGUI>();
            RoleName.text = roleitem.TypeData.Name;
            TextMeshProUGUI LV = nt.gameObject.FindChildByName("LV").GetComponent<TextMeshProUGUI>();
            LV.text = "Lv." + roleitem.Data.Lv;
            Slider Exp = nt.gameObject.FindChildByName("Exp").GetComponent<Slider>();
            // Fixed 200-point scale for the experience bar, the same as in RoleItem.Show.
            Exp.maxValue = 200;
            Exp.value = roleitem.Data.Exp;

            HP.text = roleitem.Data.MaxHP.ToString();
            Attack.text = roleitem.Data.Attack.ToString();
            Defense.text = roleitem.Data.Defense.ToString();
            CardIntroduce.text = roleitem.TypeData.Description;
            AvatarTypeData avatartype = null;
            // The current player's gender picks the male or female avatar of the role type.
            if (SceneManager.CurrentScene.CurrentPlayer.AvatarTypeData.Gender == Proto.GameModel.Gender.男)
            {
                avatartype = DataManager.FindAvatarTypeData(roleitem.TypeData.MaleAvatar);
            }
            else
            {
                avatartype = DataManager.FindAvatarTypeData(roleitem.TypeData.FemaleAvatar);
            }

            // If no avatar type is found, the previously shown avatar is left in place.
            if (avatartype != null)
            {
                // Removes the previously shown avatar before the new one is requested.
                avatarPoint.DeleteAllChildren();
                ResourceLoader.Instance.LoadCloneAsyn(avatartype.PrefabBundle, avatartype.Prefab, (gameobj) =>
                {
                    var ani = gameobj.GetComponent<Animator>();
                    // The animator controller loads separately and is assigned whenever it
                    // arrives, which may be after the model is already parented.
                    ResourceLoader.Instance.LoadAssetAsyn<RuntimeAnimatorController>(avatartype.AnimatorBundle, avatartype.AnimatorController,
                        (controller) =>
                        {
                            ani.runtimeAnimatorController = controller;
                        }, 0, UnloadLevel.Never, true);
                    gameobj.transform.SetParent(avatarPoint.transform, false);

                }, 0, UnloadLevel.Never, true);
            }


        }

        /// <summary>
        /// Rebuilding the list makes changes made from the detail view visible before the list is
        /// shown again.
        /// </summary>
        private void CloseCardInformation()
        {
            ChangeStatas.onClick.RemoveAllListeners();
            InitializeItems(GameMain.Character.Roles);
            RoleBack.SetActive(true);
            CardInformationRoot.SetActive(false);

        }

        private void OnCoinChanged(long coin, int add)
        {
            Coin.text = coin.ToString();
        }
        private void OnDollarChanged(int dollar)
        {
            Dollar.text = dollar.ToString();
        }
        private void OnDiamondChanged(int diamond)
        {
            Diamond.text = diamond.ToString();
        }



        /// <summary>
        /// Updates the entry in place; ids with no entry are ignored.
        /// </summary>
        private void Character_OnUpdateRole(RoleData obj)
        {
            if (items.ContainsKey(obj.Id))
            {
                items[obj.Id].Update(obj);
            }
        }

        /// <summary>
        /// Destroys the entry's object and drops its key so later updates for that id are ignored.
        /// </summary>
        private void Character_OnRemoveRole(RoleData obj)
        {
            if (items.ContainsKey(obj.Id))
            {
                GameObject.Destroy(items[obj.Id].GameObject);
                items.Remove(obj.Id);
                Debug.Log("Character_OnRemoveRole " + obj.Id);
            }
        }

        /// <summary>
        /// Rebuilds the whole list rather than inserting one entry.
        /// </summary>
        private void Character_OnAddRole(RoleData obj)
        {
            InitializeItems(GameMain.Character.Roles);
        }

        /// <summary>
        /// Clears the dictionary and the list's children, then clones the template once per role.
        /// Each clone is named "item" plus the id and keyed by the dictionary key. The update and
        /// remove handlers look entries up by RoleData.Id, so each key must equal its role's Id.
        /// </summary>
        public void InitializeItems(Dictionary<long, RoleData> sods)
        {
            items.Clear();
            RoleList.DeleteAllChildren();

            foreach (var sod in sods)
            {
                GameObject SerializationItem = GameObject.Instantiate(RoleItem);
                SerializationItem.name = "item" + sod.Value.Id;
                RoleItem heroitem = new RoleItem(SerializationItem, sod.Value);
                items.Add(sod.Key, heroitem);
                SerializationItem.transform.SetParent(RoleList.transform, false);
            }
        }
        public void GoMain()
        {
            PanelManager.ReturnMainPanel();
        }

        /// <summary>
        /// Destroys the persistent scene object and the render texture before base.Hide. It then
        /// removes all six handlers added in Initialize so no character event reaches this panel
        /// after it hides.
        /// </summary>
        public override void Hide()
        {
            if (tempRoleRoot != null)
                GameObject.Destroy(tempRoleRoot);
            if (RT != null)
                GameObject.DestroyImmediate(RT, true);
            base.Hide();
            GameMain.Character.OnAddRole -= Character_OnAddRole;
            GameMain.Character.OnUpdateRole -= Character_OnUpdateRole;
            GameMain.Character.OnRemoveRole -= Character_OnRemoveRole;

            GameMain.Character.OnCoinChanged -= OnCoinChanged;
            GameMain.Character.OnDollarChanged -= OnDollarChanged;
            GameMain.Character.OnDiamondChanged -= OnDiamondChanged;
        }
    }
}
