/*
 * Wraps one cloned entry in the role list. The constructor stores the role data, looks up its type
 * data and calls Show. Show clones a level-band frame from the panel's FrameList, wires the
 * entry's buttons, requests the role icon and then runs Update. Update redraws level, card-count
 * bar, status text and fill sprite from a RoleData and sets the Change flag. changerole reads and
 * flips that flag, updates the detail view's label through PanelManager.ChangeRolePanel and sends
 * a ChangeRole request.
 */
using System;
using Game.Net;
using Proto;
using Proto.GameModel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using GameModel.Data;

namespace GameModel.UI
{
    public class RoleItem
    {
        private GameObject root;

        /// <summary>
        /// Root of the cloned entry; the panel destroys it when the role is removed.
        /// </summary>
        public GameObject GameObject { get; set; }

        public RoleData Data { get; private set; }
        public RoleTypeData TypeData { get; set; }

        private GameObject InstructionsRoot;
        private GameObject Frame;
        private Button SetCardActiveButton;
        private TextMeshProUGUI SetCardActiveName;
        private TextMeshProUGUI RoleName;
        private Image RoleIcon;
        private Toggle toggle;
        private Slider CardCountSlider;
        private TextMeshProUGUI Status;

        private GrayImage GI;
        private Image Fill;
        private TextMeshProUGUI LV;
        private Button CloseRoot;
        private Button ShowCardInformationButton;
        private Slider Exp;


        public RoleItem(GameObject go, RoleData _data)
        {
            this.GameObject = go;
            this.Data = _data;
            TypeData = DataManager.FindRoleType(_data.Type);
            Show(go);
        }

        /// <summary>
        /// Card count 30 is the threshold. Below it, the bar shows count out of 30, the icon fill
        /// is 0, the toggle is disabled and the fill is green. At 30 or more, the bar is full and
        /// the toggle enabled; Position 0 shows the green available state with Change true, any
        /// other position the yellow active state with Change false. For example, Count 12 shows
        /// "12/30" and the entry is not selectable.
        /// </summary>
        public void Update(RoleData sd)
        {
            this.Data = sd;
            LV.text = "Lv." + Data.Lv.ToString();
            int count = this.Data.Count;
            GI = RoleIcon.gameObject.AddComponent<GrayImage>();
            if (count < 30)
            {
                CardCountSlider.value = count;
                Status.text = this.Data.Count + "/" + 30;
                GI.fill = 0;
                this.toggle.enabled = false;
                ResourceLoader.Instance.LoadAssetAsyn<Sprite>("ui/fillsprite", "rategreen", (o) =>
                {
                    if (Fill != null && o != null)
                    {
                        Fill.sprite = o;
                        Fill.overrideSprite = o;
                    }
                 });
            }
            else
            {
                GI.fill = 1;
                this.toggle.enabled = true;
                CardCountSlider.value = 30;
                if (this.Data.Position == 0)
                {
                    Status.text = "可用";
                    Status.color = new Color(0, 195/256f, 0, 255);
                    // Change true means the next changerole call sends Value 1.
                    Change = true;
                    SetCardActiveName.text = "激活";
                    ResourceLoader.Instance.LoadAssetAsyn<Sprite>("ui/fillsprite", "rategreen", (o) =>
                    {
                        if (Fill != null && o != null)
                        {
                            Fill.sprite = o;
                            Fill.overrideSprite = o;
                        }
                    });
                }
                else
                {
                    Status.text = "已激活";
                    Status.color = new Color(254/256f, 117/256f, 0, 255/255f);
                    Change = false;
                    SetCardActiveName.text = "换下";
                    ResourceLoader.Instance.LoadAssetAsyn<Sprite>("ui/fillsprite", "rateyellow", (o) =>
                    {
                        if (Fill != null && o != null)
                        {
                            Fill.sprite = o;
                            Fill.overrideSprite = o;
                        }
                    });
                }
            }
        }



        /// <summary>
        /// Finds the entry's widgets, builds its frame, wires the instruction buttons and loads the
        /// icon, then calls Update, which needs all of them.
        /// </summary>
        public void Show(GameObject go)
        {
            root = go;
            Fill = go.FindChildByName("Fill").GetComponent<Image>();
            // Presets Change for the player role type checked here; Update overwrites it once
            // Count reaches 30.
            if(SceneManager.CurrentScene.CurrentPlayer.Data.RoleType== 10001)
            {
                this.Change = true;
            }
            Frame = go.FindChildByName("Frame");
            Frame.DeleteAllChildren();
            Toggle frame = null;
            // With 30 or more cards the frame follows the level band (Lv 15 gives index 1); below
            // 30 it is always index 3.
            if(this.Data.Count >= 30)
            {
                frame = PanelManager.ChangeRolePanel.FrameList[this.Data.Lv / 10];
            }
            else
            {
                frame = PanelManager.ChangeRolePanel.FrameList[3];
            }
            // The clone goes under Frame, whose old children were cleared above, so each entry
            // holds one frame.
            toggle = GameObject.Instantiate(frame.gameObject).GetComponent<Toggle>();
            toggle.transform.SetParent(Frame.transform, false);
            toggle.transform.localPosition = Vector3.zero;
            RoleIcon = go.FindChildByName("RoleIcon").GetComponent<Image>();
            RoleName = toggle.gameObject.FindChildByName("RoleName").GetComponent<TextMeshProUGUI>();
            LV =toggle.gameObject.FindChildByName("LV").GetComponent<TextMeshProUGUI>();
            Exp = toggle.gameObject.FindChildByName("Exp").GetComponent<Slider>();
            Exp.maxValue = 200;
            Exp.value = Data.Exp;
            CardCountSlider = go.FindChildByName("CardCountSlider").GetComponent<Slider>();
            InstructionsRoot = toggle.gameObject.FindChildByName("InstructionsRoot");
            InstructionsRoot.SetActive(false);
            SetCardActiveButton = InstructionsRoot.FindChildByName("SetCardActiveButton").GetComponent<Button>();
            SetCardActiveButton.onClick.AddListener(changerole);
            ShowCardInformationButton = InstructionsRoot.FindChildByName("ShowCardInformationButton").GetComponent<Button>();
            ShowCardInformationButton.onClick.AddListener(ShowCardInformation);
            SetCardActiveName = SetCardActiveButton.gameObject.FindChildByName("SetCardActiveName").GetComponent<TextMeshProUGUI>();
            Status= CardCountSlider.gameObject.FindChildByName("Status").GetComponent<TextMeshProUGUI>();
            CloseRoot = InstructionsRoot.FindChildByName("CloseRoot").GetComponent<Button>();
            CloseRoot.onClick.AddListener(CloseInstructionsRoot);
            string icon = null;
            if (SceneManager.CurrentScene.CurrentPlayer.AvatarTypeData.Gender == Proto.GameModel.Gender.男)
            {
                icon = TypeData.MaleIcon;
            }
            else
            {
                icon = TypeData.FemaleIcon;
            }
            // The icon loads asynchronously; the null checks skip the assignment if the image is
            // already gone or the sprite failed to load.
            ResourceLoader.Instance.LoadAssetAsyn<Sprite>(TypeData.IconBundle, icon, (o) =>
            {
                if (RoleIcon != null && o != null)
                {
                    RoleIcon.sprite = o;
                    RoleIcon.overrideSprite = o;
                }
            });
            RoleName.text = TypeData.Name;
            Update(this.Data);
        }

        private void CloseInstructionsRoot()
        {
            toggle.isOn = false;
            InstructionsRoot.SetActive(false);
        }

        private void ShowCardInformation()
        {
            PanelManager.ChangeRolePanel.ShowCardInformation(this);
        }
        /// <summary>
        /// True when the next changerole call sends Value 1, false when it sends Value 0.
        /// </summary>
        bool Change = false;
        /// <summary>
        /// Flips the local state at once, without waiting for a reply. Change true sends Value 1,
        /// sets the panel's label and a yellow fill; Change false sends Value 0 and a green fill.
        /// It then closes the instruction area and sends ChangeRole with the role id.
        /// </summary>
        public void changerole()
        {
            Proto.GameModel.IDIntMessage message = new Proto.GameModel.IDIntMessage();
            message.Id = Data.Id;
            if (Change)
            {
                message.Value = 1;
                Change = false;
                // Writes the panel's shared StatasText, whether or not the detail view is open.
                PanelManager.ChangeRolePanel.StatasText.text = "换下";
                ResourceLoader.Instance.LoadAssetAsyn<Sprite>("ui/fillsprite", "rateyellow", (o) =>
                {
                    if (Fill != null && o != null)
                    {
                        Fill.sprite = o;
                        Fill.overrideSprite = o;
                    }
                 });
            }
            else
            {
                message.Value = 0;
                Change = true;
                PanelManager.ChangeRolePanel.StatasText.text = "激活";
                ResourceLoader.Instance.LoadAssetAsyn<Sprite>("ui/fillsprite", "rategreen", (o) =>
                {
                    if (Fill != null && o != null)
                    {
                        Fill.sprite = o;
                        Fill.overrideSprite = o;
                    }
                 });
            }

            toggle.isOn = false;
            InstructionsRoot.SetActive(false);
            CommandHandle.Send(Proto.GameModel.ServiceMethod.ChangeRole, message);

        }
    }
}
