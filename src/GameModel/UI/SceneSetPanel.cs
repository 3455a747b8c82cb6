/*
 * Edits the current scene's settings: name, password, entry rule, level and player limits, VIP
 * bounds, friend-only, and two on/off sliders. Show starts InitializeData on GameApplication's
 * coroutine runner, and after a yield it copies DataManager.SceneSettingData into the controls.
 * Clamping properties keep each minimum at or below its maximum and under fixed ceilings (Player
 * 99, Lv 20, Vip 12), and most of them rewrite their input field on every store.
 * SaveSceneSettingData reads the fields back through those same properties and sends an
 * EditorSceneSetting request for SceneManager.CurrentScene.
 */
using Proto;
using Proto.GameModel;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace GameModel.UI
{
    public class SceneSetPanel:PanelBase
    {
        /// <summary>
        /// Player, Lv and Vip are the ceilings the Max setters clamp to. The ReturnMaxPlayer and
        /// ReturnLv buttons restore the player and level ceilings.
        /// </summary>
        int Player = 99;
        private int maxplayernum = 99;
        private int minlvnum = 0;
        int Lv = 20;
        private int maxlvnum = 20;
        int Vip = 12;
        private int minvipnum = 0;
        private int maxvipnum = 12;
        TMP_InputField SceneNameSet;
        TMP_InputField PassWordSet;
        TMP_InputField MaxPlayer;
        TMP_InputField MaxLv;
        TMP_InputField MinLv;
        Toggle Publice;
        Toggle Lock;
        Toggle PassWord ;
        Toggle FriendOnly;
        Toggle VipOnly;
        Button SaveSetting;
        Button ReturnMaxPlayerNum;
        Button ReturnLvNum;
        Slider CanShowSign;
        Slider CanFly;
        public override string AssetName
        {
            get
            {
                return "SceneSetPanel";
            }
        }
        public override string BundleName
        {
            get
            {
                return "ui/scenesetpanel";
            }
        }
        /// <summary>
        /// Clamps to 0..Player and writes the result back into the MaxPlayer field, so typing 150
        /// and saving shows 99, and -3 becomes 0.
        /// </summary>
        int MaxPlayerNum
        {
            get
            {
                return maxplayernum;
            }
            set
            {
                if (value > Player)
                {
                    maxplayernum = Player;
                }
                else if (value < 0)
                {
                    maxplayernum = 0;
                }
                else
                {
                    maxplayernum = value;
                }
                MaxPlayer.text = maxplayernum.ToString();
            }
        }
        /// <summary>
        /// Clamps between MinLvNum and Lv, then rewrites MaxLv. For example, with MinLvNum 5, a
        /// value of 3 stores 5 and a value of 30 stores 20.
        /// </summary>
        int MaxLvNum
        {
            get
            {
                return maxlvnum;
            }
            set
            {
                if (value > Lv)
                {
                        maxlvnum = Lv;
                }
                else if (value < MinLvNum)
                {
                    maxlvnum = MinLvNum;
                }
                else
                {
                    maxlvnum = value;
                }
                MaxLv.text = maxlvnum.ToString();
            }
        }
        /// <summary>
        /// Clamps between 0 and the current MaxLvNum, so the order of assignment matters. With
        /// MaxLvNum at 10, setting 15 stores 10 even if a larger maximum is assigned right after.
        /// </summary>
        int MinLvNum
        {
            get
            {
                return minlvnum;
            }
            set
            {
                if (value > MaxLvNum)
                {
                    minlvnum = MaxLvNum;
                }
                else if (value < 0)
                {
                    minlvnum = 0;
                }
                else
                {
                    minlvnum = value;
                }
                MinLv.text = minlvnum.ToString();
            }
        }
        /// <summary>
        /// Uses the same clamp against MaxVIPNum, but instead of writing a text field it drives the
        /// VipOnly toggle. Any minimum above 0 turns the toggle on, and 0 turns it off.
        /// </summary>
        int MinVIPNum
        {
            get
            {
                return minvipnum;
            }
            set
            {
                if (value > MaxVIPNum)
                {
                    minvipnum = MaxVIPNum;
                }
                else if (value < 0)
                {
                    minvipnum = 0;
                }
                else
                {
                    minvipnum = value;
                }
                if (minvipnum > 0)
                {
                    VipOnly.isOn = true;
                }
                else
                {
                    VipOnly.isOn = false;
                }
            }
        }
        /// <summary>
        /// Clamps between MinVIPNum and Vip. It has no input field to update.
        /// </summary>
        int MaxVIPNum
        {
            get
            {
                return maxvipnum;
            }
            set
            {
                if (value > Vip)
                {
                    maxvipnum = Vip;
                }
                else if (value < MinVIPNum)
                {
                    maxvipnum = MinVIPNum;
                }
                else
                {
                    maxvipnum = value;
                }
            }
        }
        /// <summary>
        /// Only caches controls and wires the three buttons. Values arrive later from
        /// InitializeData once the panel is shown.
        /// </summary>
        protected override void Initialize(GameObject go)
        {
            SceneNameSet = go.FindChildByName("SceneNameSet").GetComponent<TMP_InputField>();
            PassWordSet = go.FindChildByName("PassWordSet").GetComponent<TMP_InputField>();
            MaxPlayer = go.FindChildByName("MaxPlayer").GetComponent<TMP_InputField>();
            MaxLv = go.FindChildByName("MaxLv").GetComponent<TMP_InputField>();
            MinLv = go.FindChildByName("MinLv").GetComponent<TMP_InputField>();
            Publice = go.FindChildByName("Publice").GetComponent<Toggle>();
            Lock = go.FindChildByName("Lock").GetComponent<Toggle>();
            PassWord = go.FindChildByName("PassWord").GetComponent<Toggle>();
            FriendOnly = go.FindChildByName("FriendOnly").GetComponent<Toggle>();
            VipOnly = go.FindChildByName("VipOnly").GetComponent<Toggle>();
            SaveSetting = go.FindChildByName("SaveSet").GetComponent<Button>();
            SaveSetting.onClick.AddListener(SaveSceneSettingData);
            ReturnMaxPlayerNum = go.FindChildByName("ReturnMaxPlayerNum").GetComponent<Button>();
            ReturnMaxPlayerNum.onClick.AddListener(ReturnMaxPlayer);
            ReturnLvNum = go.FindChildByName("ReturnLvNum").GetComponent<Button>();
            ReturnLvNum.onClick.AddListener(ReturnLv);
            CanShowSign = go.FindChildByName("CanShowSign").GetComponent<Slider>();
            CanFly = go.FindChildByName("CanFly").GetComponent<Slider>();
        }
        private void ReturnMaxPlayer()
        {
            MaxPlayerNum = Player;
        }
        private void ReturnLv()
        {
            // Zeroing the minimum and then setting the maximum to Lv leaves the full 0..Lv range.
            MinLvNum = 0;
            MaxLvNum = Lv;
        }
        private void SaveSceneSettingData()
        {
            EditorSceneSettingRequest request = new EditorSceneSettingRequest();
            request.Id = SceneManager.CurrentScene.Data.Id;
            // Lock takes precedence over PassWord if both are on. With neither on the rule is
            // None, so the Publice toggle itself is never read.
            if (Lock.isOn)
            {
                request.EnterRule = SceneEnterRule.Lock;
            }
            else if (PassWord.isOn)
            {
                request.EnterRule = SceneEnterRule.Password;
            }
            else
            {
                request.EnterRule = SceneEnterRule.None;
            }
            int maxLvText, minLvText, maxPlayerText;
            // Both level fields must parse, otherwise the stored levels stay as they are. The
            // minimum is zeroed first so the new maximum is clamped only against Lv, and then the
            // minimum is clamped against that new maximum. For example, fields of 15 and 18 store
            // max 15 and min 15.
            if (int.TryParse(MaxLv.text, out maxLvText) && int.TryParse(MinLv.text, out minLvText))
            {
                MinLvNum = 0;
                MaxLvNum = maxLvText;
                MinLvNum = minLvText;
            }
            // Unparsable text leaves MaxPlayerNum unchanged, but the value still goes into the
            // request below.
            if (int.TryParse(MaxPlayer.text, out maxPlayerText))
            {
                MaxPlayerNum = maxPlayerText;
            }
            // The byte casts keep the values intact because every property here has been clamped
            // to at most 99.
            request.MaxLv = (byte)MaxLvNum;
            request.MinLv = (byte)MinLvNum;
            request.MaxVIP = (byte)MaxVIPNum;
            request.MinVIP = (byte)MinVIPNum;
            request.MaxPlayer = (byte)MaxPlayerNum;
            // The password text is sent whatever entry rule was chosen.
            request.Password = PassWordSet.text;
            request.Name = SceneNameSet.text;
            if (FriendOnly.isOn)
            {
                request.RelationGroup = RelationGroup.Friend;
            }
            else
            {
                request.RelationGroup = RelationGroup.None;
            }
            // Each slider counts as on only when its value is exactly 1.
            if (CanShowSign.value == 1)
            {
                request.CanShowSign = true;
            }
            else
            {
                request.CanShowSign = false;
            }
            if (CanFly.value == 1)
            {
                request.CanFly = true;
            }
            else
            {
                request.CanFly = false;
            }
            CommandHandle.Send(ServiceMethod.EditorSceneSetting, request);
        }
        /// <summary>
        /// Loads saved settings into the controls after one frame wait. Each minimum is reset to 0,
        /// the maximum is set, and then the minimum is clamped against the new max.
        /// </summary>
        IEnumerator InitializeData()
        {
            // The settings object is read before the yield.
            var ssd = GameModel.Data.DataManager.SceneSettingData;
            // Lets the rest of the load run after Show has returned.
            yield return new WaitForSeconds(0f);
            SceneNameSet.text = ssd.Name;
            if (!string.IsNullOrEmpty(ssd.Password))
            {
                PassWordSet.text = ssd.Password;
            }
            // Toggles are only switched on here, never off. A rule outside these three changes
            // none of them.
            if (ssd.EnterRule == SceneEnterRule.None)
            {
                Publice.isOn = true;
            }
            else if (ssd.EnterRule == SceneEnterRule.Lock)
            {
                Lock.isOn = true;
            }
            else if (ssd.EnterRule == SceneEnterRule.Password)
            {
                PassWord.isOn = true;
            }
            if (ssd.RelationGroup == RelationGroup.Friend)
            {
                FriendOnly.isOn = true;
            }
            // For example, with saved MinVIP 3 and MaxVIP 8, the steps give min 0, max 8, min 3.
            // Without the reset, an old minimum of 10 would lift the new maximum to 10.
            MinVIPNum = 0;
            MaxVIPNum = ssd.MaxVIP;
            MinVIPNum = ssd.MinVIP;
            MinLvNum = 0;
            MaxLvNum = ssd.MaxLv;
            MinLvNum = ssd.MinLv;
            // Stored through the clamp, so a saved value above 99 loads as 99.
            MaxPlayerNum = ssd.MaxPlayer;
            if(ssd.CanFly)
            {
                CanFly.value = 1f;
            }
            else
            {
                CanFly.value = 0f;
            }
            if(ssd.CanShowSign)
            {
                CanShowSign.value = 1f;
            }
            else
            {
                CanShowSign.value = 0f;
            }
        }
        
        /// <summary>
        /// Returns true even when base.Show returns false, and in that case InitializeData is not
        /// started.
        /// </summary>
        public override bool Show()
        {
            if(base.Show())
            {
                
                GameApplication.Instance.StartCoroutine(InitializeData());
            }
            return true;
        }
        
    }
}
