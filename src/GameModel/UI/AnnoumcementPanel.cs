/*
 * Shows a panel with a countdown to the next online random award, the last winners' names, and a
 * button that submits a mission whose type cycle is MissionCycle.开服. Initialize wires the buttons
 * and requests activity group data. showSendCard fills the shared h, m and s fields from the
 * data's remaining seconds and starts one timer that counts them down and redraws the three
 * labels. Show looks for a matching mission, stores it in missionData for GetWings, and requests
 * the activity data again. Closing disposes the timer and returns to the main panel.
 */
using System;
using GameModel.Data;
using Proto.GameModel;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GameModel.UI
{
    public class AnnoumcementPanel : PanelBase
    {
        GameObject AnnoumcementItemRoot;
        public TextMeshProUGUI LuckPlayer;
        public TextMeshProUGUI Hour;
        public TextMeshProUGUI Minute;
        public TextMeshProUGUI Second;
        public GameObject annoumcementRoot;
        Button GetWing;
        MissionData missionData;
        TimerBehaviour time = null;
        /// <summary>
        /// Countdown state: showSendCard resets these fields and the timer callback decrements
        /// them.
        /// </summary>
        int h = 0, m = 0, s = 0;
        public override string AssetName { get { return "AnnoumcementPanel"; } }

        public override string BundleName
        {
            get { return "ui/annoumcementpanel"; }
        }
        Button CloseButton;
        Button GoMission;
        protected override void Initialize(GameObject go)
        {
            annoumcementRoot = go;
            AnnoumcementItemRoot = go.FindChildByName("AnnoumcementItemRoot");
            LuckPlayer = AnnoumcementItemRoot.FindChildByName("LuckPlayer").GetComponent<TextMeshProUGUI>();
            GetWing = annoumcementRoot.FindChildByName("GetWing").GetComponent<Button>();
            CloseButton = go.FindChildByName("Close").GetComponent<Button>();
            // The close handler AnnoumcementRoot disposes the countdown timer before returning to
            // the main panel.
            CloseButton.onClick.AddListener(AnnoumcementRoot);
            Hour = go.FindChildByName("Hour").GetComponent<TextMeshProUGUI>();
            Minute = go.FindChildByName("Minute").GetComponent<TextMeshProUGUI>();
            Second = go.FindChildByName("Second").GetComponent<TextMeshProUGUI>();
            GetWing.onClick.AddListener(GetWings);
            GoMission = go.FindChildByName("GoMission").GetComponent<Button>();
            GoMission.onClick.AddListener(GoMissionPanel);
            CommandHandle.Send(ServiceMethod.GetActivityGroup, null);
            // When a MissionCycle.开服 mission is deleted, GetWing is disabled so it cannot be
            // submitted again.
            GameMain.Character.OnDeleteMission += Character_OnDeleteMission;
        }
        void GoMissionPanel()
        {
            PanelManager.ReturnMainPanel();
            PanelManager.MissionPanel.Show();
        }
        void Character_OnDeleteMission(MissionData md)
        {
            var mttd = GameModel.Data.DataManager.FindMisssionType(md.Type);
            if (mttd.Cycle == MissionCycle.开服)
            {
                GetWing.interactable = false;
            }
        }        
        void AnnoumcementRoot()
        {
            if (time != null)
            {
                // Setting time to null lets the next showSendCard call create a new timer.
                time.Dispose();
                time = null;
            }
            PanelManager.ReturnMainPanel();
        }
        public void showSendCard(ActivityGroupData AGD)
        {
            // Example: 3725 seconds gives h = 3725 / 3600 = 1, m = 125 / 60 = 2 and s = 125 % 60 =
            // 5, shown as 01:02:05.
            int leftSencodes = AGD.OnlineRandomAwardsActivityData.NextLeftSeconds;
            h = leftSencodes / 3600;
            m = leftSencodes % 3600 / 60;
            s = leftSencodes % 3600 % 60;
            string hstr = h.ToString("00");
            string mstr = m.ToString("00");
            string sstr = s.ToString("00");
            Hour.text = hstr;
            Minute.text = mstr;
            Second.text = sstr;

            // An empty or null LastNames leaves the earlier winner text in place.
            if (!string.IsNullOrEmpty(AGD.OnlineRandomAwardsActivityData.LastNames))
                LuckPlayer.text = AGD.OnlineRandomAwardsActivityData.LastNames;

            // While a timer exists, later calls only reset h, m and s, and the running callback
            // keeps counting down from the new values.
            if (time == null)
            {
                time = TimerBehaviour.AddBehaviour((x) =>
                {
                    // Each callback borrows downward through the fields: 01:00:00 becomes
                    // 00:59:59, and 00:00:00 wraps to 23:59:59.
                    s--;
                    if (s == -1)
                    {
                        s = 59;
                        m--;
                        if (m == -1)
                        {
                            m = 59;
                            h--;
                            if (h == -1)
                            {
                                h = 23;
                            }
                        }
                    }
                    Hour.text = h.ToString("00");
                    Minute.text = m.ToString("00");
                    Second.text = s.ToString("00");
                }, 1, 0, null);
            }
        }
        /// <summary>
        /// Takes the first mission in Missions whose type cycle is MissionCycle.开服 and enables
        /// GetWing; if none matches, GetWing is disabled.
        /// </summary>
        void showSendWing()
        {
            foreach (var item in GameMain.Character.Missions)
            {
                var mttd = GameModel.Data.DataManager.FindMisssionType(item.Value.Type);
                if (mttd.Cycle == MissionCycle.开服)
                {
                    missionData = item.Value;
                    GetWing.interactable = true;
                    return;
                }
            }
            GetWing.interactable = false;
        }
        void GetWings()
        {
            // Nothing is sent until showSendWing has stored a matching mission.
            if (missionData != null)
            {
                IDMessage idm = new IDMessage();
                idm.Id = missionData.Id;
                CommandHandle.Send(ServiceMethod.SubmitMission, idm);
            }
        }
        public override bool Show()
        {
            // The refresh runs only when base.Show succeeds, but true is returned in both cases.
            if (base.Show())
            {
                showSendWing();
                CommandHandle.Send(ServiceMethod.GetActivityGroup, null);
            }
            return true;
        }
    }
}
