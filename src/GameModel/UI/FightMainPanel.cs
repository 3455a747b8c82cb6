/*
 * Runs the in-battle HUD: Initialize finds the buttons by name, wires them, seeds the
 * normal-attack combo chain from the current player's role type, and subscribes to role changes so
 * the chain is rebuilt. Attack presses go to TryCommonSkill, which shares the current/next combo
 * state with UseCommonSkill and CommonSkillEnd. CommonSkillEnd is handed to Skill.Use as its
 * callback, and it either starts the queued skill or resets the combo. The panel also hosts the
 * death dialog (revive or go home), a camera-mode toggle, hide/show-all buttons and a chat box
 * borrowed from the main panel.
 */
using GameModel.Control;
using GameModel.Data;
using Proto.GameModel;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameModel.UI
{
    public class FightMainPanel : PanelBase
    {
        #region 【变量UI】
        float startTime = 0f;
        /// <summary>
        /// Combo state: current is the index of the common skill now playing, or -1 when no combo
        /// runs. next is the queued index, or 0 when nothing is queued. Index 0 is never queued
        /// because a combo always starts it directly.
        /// </summary>
        int current = -1;
        int next = 0;
        Button NormalAttack, Skill01, Skill02, Skill03, GoHome, showMissionPanelBT;
        public Button   IsJumpButton;
        Button hidepanel, showpanel;
        public MiniChat minichat;
        public GameObject chatRoot;
        GameObject AllRoot;
        Toggle ScameraControl3D;
        /// <summary>
        /// Combo chain in the order of the role type's CommonSkills ids; SkillsChange clears and
        /// refills it when the role changes.
        /// </summary>
        public List<Skill> commonSkills = new List<Skill>();
        GameObject DeadMessage;
        Button okButton, cancelButton;
        /// <summary>
        /// Skill last started by UseCommonSkill; CommonSkillEnd compares its animation with the
        /// actor's current motion to tell a finished skill from an interrupted one.
        /// </summary>
        Skill currentSkill;
        #endregion
        public override string BundleName
        { get { return "ui/fightmainpanel"; } }
        public override string AssetName
        { get { return "FightMainPanel"; } }
        public override bool MaskScene { get { return false; } }
        public override bool IsRoot { get { return true; } }
        public override bool DestroyOnHide { get { return false; } }
        protected override void Initialize(GameObject go)
        {
            AllRoot = go.FindChildByName("AllRoot");
            Debug.Log("enter----------->>>>>>>Initialize");
            NormalAttack = go.FindChildByName("NormalAttack").GetComponent<Button>();
            NormalAttack.onClick.AddListener(TryCommonSkill);
            Skill01 = go.FindChildByName("Skill01").GetComponent<Button>();
            Skill02 = go.FindChildByName("Skill02").GetComponent<Button>();
            Skill03 = go.FindChildByName("Skill03").GetComponent<Button>();
            IsJumpButton = go.FindChildByName("IsJumpButton").GetComponent<Button>();
            GoHome = go.FindChildByName("GoHome").GetComponent<Button>();
            GoHome.onClick.AddListener(ComeBackHome);
            ///切换场景兼调试
            Button showSceneList = go.FindChildByName("showSceneList").GetComponent<Button>();
            showSceneList.onClick.AddListener(GetSceneList);

            showMissionPanelBT = go.FindChildByName("showMissionPanelBT").GetComponent<Button>();
            showMissionPanelBT.onClick.AddListener(ShowMissionPanel);

            // Needs a current scene with a player at this point, because the chain is seeded from
            // that player's role type before any role-change message arrives.
            LocalActor local = SceneManager.CurrentScene.CurrentPlayer;
            foreach (long skill in local.TypeData.CommonSkills)
            {
                commonSkills.Add(new Data.Skill(skill));
            }
            #region 【主角聊天框】
            Debug.Log("enter----------->>>>>>>Initialize");
            chatRoot = go.FindChildByName("chatRoot");
            // The chat box belongs to the main panel; this panel re-roots it into its own chatRoot
            // here and again in every Show.
            minichat = PanelManager.MainPanel.minichat;
            minichat.initMinichat(chatRoot);
            #endregion

            hidepanel = go.FindChildByName("hideAll").GetComponent<Button>();
            hidepanel.onClick.AddListener(HideAllPanel);
            showpanel = go.FindChildByName("showAll").GetComponent<Button>();
            showpanel.onClick.AddListener(ShowAllPanel);
            IsJumpButton.onClick.AddListener(Jump);
            VRrayTest();
            ScameraControl3D = go.FindChildByName("ScameraControl3D").GetComponent<Toggle>();
            // The handler reads the toggle's isOn directly instead of the passed value; both hold
            // the same state.
            ScameraControl3D.onValueChanged.AddListener((value) => TPScameraChanged(ScameraControl3D));



            #region 【Roles 变化监听添加】
            GameMain.Character.OnRoleChanged += SkillsChange;
            #endregion

            #region 【死亡提示界面】
            DeadMessage = go.FindChildByName("DeadMessage");//获取物体和按钮
            okButton = DeadMessage.FindChildByName("okButton").GetComponent<Button>();
            okButton.onClick.AddListener(Resurrection);//添加监听
            cancelButton = DeadMessage.FindChildByName("cancelButton").GetComponent<Button>();
            // Cancelling the death dialog takes the same path as the GoHome button.
            cancelButton.onClick.AddListener(ComeBackHome);//添加监听
            #endregion
        }

        /// <summary>
        /// Rebuilds the chain for the role in the message. Value 1 takes the type of Roles[CRM.Id];
        /// any other value falls back to role type 10001. The list is cleared first, so if a lookup
        /// throws, the chain stays empty.
        /// </summary>
        private void SkillsChange(ChangeRoleMessage CRM)
        {
            commonSkills.Clear();
            long roleType = 10001;
            if (CRM.Value == 1)
            {
                roleType= GameMain.Character.Roles[CRM.Id].Type;
            }
            RoleTypeData data = DataManager.FindRoleType(roleType);
            foreach (long skill in data.CommonSkills)
            {
                commonSkills.Add(new Data.Skill(skill));
            }
        }

        /// <summary>
        /// 显示死亡提示
        /// </summary>
        public void ShowDeadMessage()
        {
            DeadMessage.SetActive(true);
            return;
        }

        /// <summary>
        /// 复活
        /// </summary>
        public void Resurrection()
        {
            DeadMessage.SetActive(false);
            // The dialog closes as soon as the request is sent, without waiting for the reply.
            CommandHandle.Send(ServiceMethod.BuyRevive, null);
            return;
        }

        /// <summary>
        /// The direct casts require the current scene, its player and the player's camera to be the
        /// Free types; otherwise they throw InvalidCastException. The camera is placed relative to
        /// the collider's local position and keeps the actor's yaw.
        /// </summary>
        public void TPScameraChanged(Toggle ScameraControl)
        {
            FreeScene scene = (FreeScene)SceneManager.CurrentScene;
            FreeActor actor = (FreeActor)scene.CurrentPlayer as FreeActor;
            FreeCamera camera = (FreeCamera)actor.camera as FreeCamera;
            // Toggle off selects the 3D view: offset (0,-3,-5) with 25° pitch. Toggle on uses
            // offset (16,3,4) with 33° pitch and clears is3D.
            if (!ScameraControl.isOn)
            {
                camera.SetTransform(actor.Collider.transform.localPosition + new Vector3(0, -3, -5), Quaternion.Euler(25, actor.Collider.transform.localRotation.eulerAngles.y, 0));
                camera.is3D = true;
            }
            else
            {
                camera.SetTransform(actor.Collider.transform.localPosition + new Vector3(16, 3, 4), Quaternion.Euler(33, actor.Collider.transform.localRotation.eulerAngles.y, 0));
                camera.is3D = false;
            }
        }

        /// <summary>
        /// 跳跃
        /// </summary>
        void Jump()
        {
            // Uses the same alive check as the combo, so a dead player cannot jump.
            if (CanUseSkill)
            {
                SceneManager.CurrentScene.CurrentPlayer.LocalMove.JumpUp(3f);
            }
        }
        /// <summary>
        /// 隐藏所有界面
        /// </summary>
        void HideAllPanel()
        {
            // Also hides the shared context panel, and swaps the two buttons so that only showAll
            // stays visible to undo it.
            AllRoot.SetActive(false);
            PanelManager.ContextPanel.root.SetActive(false);
            hidepanel.gameObject.SetActive(false);
            showpanel.gameObject.SetActive(true);
        }
        /// <summary>
        /// 显示所有界面
        /// </summary>
        void ShowAllPanel()
        {
            AllRoot.SetActive(true);
            PanelManager.ContextPanel.root.SetActive(true);
            hidepanel.gameObject.SetActive(true);
            showpanel.gameObject.SetActive(false);
        }


        /// <summary>
        /// 请求回家
        /// </summary>
        void ComeBackHome()
        {
            //SceneManager这个时候是旧场景 
            //请求申请进入玩家的默认场景 
            EnterSceneRequestData request = new EnterSceneRequestData();
            request.Id = GameMain.Character.DefaultSceneID;
            SceneManager.RequestEnterScene(request);

        }

        /// <summary>
        /// Runs once from Initialize. It raycasts the UI at the mouse position and logs the name of
        /// the first hit, which EventSystem sorts to the front.
        /// </summary>
        void VRrayTest()
        {
            List<UnityEngine.EventSystems.RaycastResult> result = new List<UnityEngine.EventSystems.RaycastResult>();
            UnityEngine.EventSystems.PointerEventData p = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            p.position = Input.mousePosition;
            UnityEngine.EventSystems.EventSystem.current.RaycastAll(p, result);
            if (result.Count > 0)
            {
                Debug.Log(result[0].gameObject.name);
            }
        }

        /// <summary>
        /// Trace with three skills: the first press starts skill 0 (current 0). A press during it
        /// queues next=1. On skill 1, one press queues next=2, and any further press is dropped
        /// until the end callback clears next.
        /// </summary>
        void TryCommonSkill()
        {
            if (current != 0 && next != 0)
            {
                return;
            }

            // From -1, current becomes 0 and the first skill fires. If it cannot start, the combo
            // resets to -1.
            if (current == -1)
            {
                current++;
                UseCommonSkill(0);
            }
            else
            {
                // Only one press is buffered; later presses while next is set change nothing.
                if (next == 0)
                {
                    next = current + 1;
                }
            }
        }

        /// <summary>
        /// The player may act only while HP is above zero; zero or negative HP blocks both attacks
        /// and jumps.
        /// </summary>
        bool CanUseSkill
        {
            get
            {
                var local = SceneManager.CurrentScene.CurrentPlayer;
                if (!(local.Data.HP > 0))
                    return false;
                return true;
            }
        }

        /// <summary>
        /// If the player is dead or index is past the chain end, the combo resets instead of
        /// firing.
        /// </summary>
        void UseCommonSkill(int index)
        {
            if (CanUseSkill && index < commonSkills.Count)
            {
                Skill skill = commonSkills[index];
                currentSkill = skill;
                skill.Use(CommonSkillEnd);
            }
            else
            {
                current = -1;
                next = 0;
            }
        }



        /// <summary>
        /// Runs when a combo skill ends. It promotes the queued index to current, then continues
        /// only if the actor is still playing the finished skill's animation. Any other status
        /// means the combo was interrupted and is reset.
        /// </summary>
        void CommonSkillEnd()
        {
            LocalActor actor = SceneManager.CurrentScene.CurrentPlayer;

            // This local shadows the next field, which is why the field is written as this.next
            // below.
            bool next = false;
            if (this.next != 0)
            {
                this.current = this.next;
                this.next = 0;
                next = true;
            }
            else
            {
                current = -1;
            }


            if (actor.ActionStatus == ActionStatus.DoMotion &&
                actor.ActionStatusData.AnimationName == currentSkill.TypeData.Animation)
            {
                // Example with three skills: after skill 2, a queued press makes current 3. Since
                // 3 is not below Count, the actor's action is reset and the combo ends.
                if (next && current < commonSkills.Count)
                {
                    UseCommonSkill(current);
                }
                else
                {
                    actor.ResetAction();
                    current = -1;
                    this.next = 0;
                }
            }
            else
            {
                current = -1;
                this.next = 0;
            }
        }

        void ShowMissionPanel()
        {
            PanelManager.MissionPanel.Show();
        }
        /// <summary>
        /// Returns base.Show's result after showing the context panel and moving the borrowed chat
        /// box back under this panel.
        /// </summary>
        public override bool Show()
        {
            bool r = base.Show();
            PanelManager.ContextPanel.Show();
            PanelManager.ContextPanel.ShowHeadRootDisplay();
            if (minichat != null)
            {
                minichat.ChangeRootTo(chatRoot);
                minichat.initItemShow();
            }
            return r;
        }
        public override void Hide()
        {
            base.Hide();
            // Closing the death dialog on hide keeps it from reappearing on the next Show.
            DeadMessage.SetActive(false);
        }




        #region 【临时切换场景】
        void GetSceneList()
        {
            PanelManager.SceneListPanel.Show();
        }
        #endregion


    }
}
