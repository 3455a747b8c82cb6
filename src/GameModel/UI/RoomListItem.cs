/*
 * Binds one room-list entry to a prefab instance. The constructor finds the name, id and
 * player-count labels and the three status buttons under "enterState", wires the entry's own
 * button to TryEnterScene, and fills everything through SetData. SetData accepts a SceneSpecData
 * or a DimensionData, and scene data wins when both are given. EnterScene then shows status
 * buttons according to the scene's EnterRule. A click either requests entry to the scene, opens
 * the password input or message root on SceneListPanel, or, when no scene data is set, sends an
 * EnterDimension command.
 */
using UnityEngine;
using UnityEngine.UI;
using GameModel.Data;
using Proto;
using Proto.GameModel;
using GameModel.UI;
using TMPro;
namespace GameModel.UI
{
    class RoomListItem
    {
        public enum RoomState
        {
            None,
            Locked,
            Password,
            VipLevel,
            Level
        }
        public GameObject GameObject;

        public SceneSpecData SceneSpecData
        {
            get; set;
        }
        public DimensionData DimensionData
        {
            get; set;
        }

        Button button;
        public TextMeshProUGUI sceneName;
        public TextMeshProUGUI sceneID;
        public TextMeshProUGUI playerCount;

        /// <summary>
        /// Set to None in the constructor and not changed anywhere in this class.
        /// </summary>
        public RoomState roomstate;
        public GameObject enterState;
        public Button lockButton;
        public Button conditionButton;
        public Button passWorldButton;
        public Button Button
        {
            get
            {
                return button;
            }
        }
        public RoomListItem(GameObject go, SceneSpecData ssd, DimensionData dd)
        {
            GameObject = go;
            roomstate = RoomState.None;
            // The root GameObject must carry a Button. Its click listener is added here once, so
            // refreshing the entry through SetData does not stack listeners.
            button = go.GetComponent<Button>();
            //正常
            sceneName = go.FindChildByName("sceneName").GetComponent<TextMeshProUGUI>();
            sceneID = go.FindChildByName("sceneID").GetComponent<TextMeshProUGUI>();
            playerCount = go.FindChildByName("playerCount").GetComponent<TextMeshProUGUI>();
            //异常
            button.onClick.AddListener(TryEnterScene);
            // The three status buttons are children of enterState rather than of the root, so they
            // are looked up relative to it.
            enterState = go.FindChildByName("enterState");
            lockButton = enterState.FindChildByName("lockButton").GetComponent<Button>();
            conditionButton = enterState.FindChildByName("conditionButton").GetComponent<Button>();
            passWorldButton = enterState.FindChildByName("passWorldButton").GetComponent<Button>();
            SetData(ssd, dd);
        }
        /// <summary>
        /// Both references are replaced on every call, so passing a null ssd switches later clicks
        /// to the dimension path. When both are null, the labels keep their previous text.
        /// </summary>
        public void SetData(SceneSpecData ssd, DimensionData dd)
        {
            SceneSpecData = ssd;
            DimensionData = dd;
            if (ssd != null)
            {
                sceneName.text = ssd.Name;
                sceneID.text = ssd.Id.ToString();
                playerCount.text = ssd.PlayerCount.ToString();
            }
            else if (dd != null)
            {
                sceneName.text = dd.Name;
                sceneID.text = dd.Id.ToString();
                // Dimension rows always show "0" players.
                playerCount.text = "0";
            }
            EnterScene();
        }
        /// <summary>
        /// Only toggles status buttons and sends nothing. Lock activates lockButton, Password
        /// activates passWorldButton, None deactivates all three, and any other rule activates
        /// conditionButton. Without scene data nothing changes.
        /// </summary>
        private void EnterScene()
        {
            
            if (SceneSpecData != null)
            {
                if (SceneSpecData.EnterRule == SceneEnterRule.Lock)
                {
                    lockButton.gameObject.SetActive(true);
                }
                else if (SceneSpecData.EnterRule == SceneEnterRule.Password)
                {
                    passWorldButton.gameObject.SetActive(true);
                }
                else if (SceneSpecData.EnterRule == SceneEnterRule.None)
                {
                    lockButton.gameObject.SetActive(false);
                    passWorldButton.gameObject.SetActive(false);
                    conditionButton.gameObject.SetActive(false);
                }
                else
                {
                    conditionButton.gameObject.SetActive(true);
                }
            }
        }
        private void TryEnterScene()
        {
            if (SceneSpecData != null)
            {
                Debug.Log("   Data.EnterRule   " + SceneSpecData.EnterRule);
                // The scene's owner enters directly whatever the rule is. For anyone else, Lock or
                // any other non-password rule falls through to the message branch.
                if (SceneSpecData.EnterRule == SceneEnterRule.None || SceneSpecData.OwnerID == GameMain.Character.Data.Id)
                {
                    EnterSceneRequestData req = new EnterSceneRequestData();
                    req.Id = SceneSpecData.Id;
                    SceneManager.RequestEnterScene(req);
                }
                else if (SceneSpecData.EnterRule == SceneEnterRule.Password)
                {
                    PanelManager.SceneListPanel.Password.SetActive(true);
                    // The scene is handed to SceneListPanel.SSD alongside opening the password
                    // input; no request is sent from this branch.
                    PanelManager.SceneListPanel.SSD = SceneSpecData;
                }
                else
                {
                    PanelManager.SceneListPanel.MesssageRoot.SetActive(true);
                   
                }

            }
            else
            {
                // Reached only when SceneSpecData is null, so DimensionData must be set here.
                var req = new EnterDimensionRequest { Id = DimensionData.Id };
                CommandHandle.Send(ServiceMethod.EnterDimension, req);
            }
        }
      
    }

    class RoomCondition
    {
        string name
        {
            get; set;
        }
        int value
        {
            get; set;
        }
    }
}
