/*
 * Runs the shared action panel for one selected relation. The constructor finds the buttons,
 * labels and confirm-delete panel and wires each button once. A caller then sets Data and calls
 * ShowData, which writes the labels and shows the buttons that fit relationType. Each handler
 * builds a message from Data and sends it through CommandHandle.Send. Relation edits are keyed by
 * Data.Id, while attention and visits use Data.TargetID. GiveGift and LeaveMessage only log.
 */
using Proto.GameModel;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace GameModel.UI
{
    public class MoreSettingPanel
    {
        //按钮

        Button cancelAttention;
        Button leaveMessage;
        Button enterRoom;
        Button giveGift;
        Button attetion;
        /// <summary>
        /// Lives inside ConfirmDeletePanel and runs DeleteSelect, whose choice depends on the
        /// AddToBlack toggle in that same panel.
        /// </summary>
        Button confimeRemove;
        /// <summary>
        /// Only referenced for visibility in ShowData; Initializer adds no listener to it.
        /// </summary>
        Button removeFollower;
        Button removeBlackName;
        //面板
        public GameObject Root;//主体面板
        GameObject ConfirmDeletePanel; //确认删除面板
        Toggle AddToBlack;
        TextMeshProUGUI name;
        TextMeshProUGUI faction;
        /// <summary>
        /// The relation every handler acts on; FriendItem assigns it right before calling ShowData
        /// with the same value.
        /// </summary>
        public RelationData Data;

        /// <summary>
        /// Chooses the button layout in ShowData; it is not assigned anywhere in this class.
        /// </summary>
        public RelationType relationType;
        public MoreSettingPanel(GameObject go)
        {
            Root = go;
            Initializer(go);
        }

        /// <summary>
        /// Unity's AddListener does not skip duplicates, so running this more than once would make
        /// each button send its request several times per click; the constructor calls it once.
        /// </summary>
        public void Initializer(GameObject go)
        {
            //初始化引用
            removeBlackName = go.FindChildByName("removeBlackName").GetComponent<Button>();
            removeBlackName.onClick.AddListener(RemoveBlackName);

            cancelAttention = go.FindChildByName("cancelAttention").GetComponent<Button>();
            cancelAttention.onClick.AddListener(DeleteRelation);

            leaveMessage = go.FindChildByName("leaveMessage").GetComponent<Button>();
            leaveMessage.onClick.AddListener(LeaveMessage);

            enterRoom = go.FindChildByName("enterRoom").GetComponent<Button>();
            enterRoom.onClick.AddListener(TryEnterScene);

            giveGift = go.FindChildByName("giveGift").GetComponent<Button>();
            giveGift.onClick.AddListener(GiveGift);

            attetion = go.FindChildByName("attetion").GetComponent<Button>();
            attetion.onClick.AddListener(AttentionCharacter);

            removeFollower = go.FindChildByName("removeFollower").GetComponent<Button>();
            confimeRemove = go.FindChildByName("confimeRemove").GetComponent<Button>();
            confimeRemove.onClick.AddListener(DeleteSelect);

            name = go.FindChildByName("name").GetComponent<TextMeshProUGUI>();
            faction = go.FindChildByName("faction").GetComponent<TextMeshProUGUI>();

            ConfirmDeletePanel = go.FindChildByName("ConfirmDeletePanel");
            AddToBlack = ConfirmDeletePanel.FindChildByName("AddToBlack").GetComponent<Toggle>();
        }

        /// <summary>
        /// Sends the same message as DeleteRelation: group None with Data.Id, through
        /// ServiceMethod.DeleteRelation.
        /// </summary>
        private void RemoveBlackName()
        {
            //1.删除黑名单
            IDRelationGroupMessage iDRelationGroup = new IDRelationGroupMessage();
            iDRelationGroup.Group = RelationGroup.None;
            iDRelationGroup.Id = Data.Id;
            CommandHandle.Send(ServiceMethod.DeleteRelation, iDRelationGroup);
        }

        private void GiveGift()
        {
            Debug.Log("   GiveGift  ");
        }

        private void LeaveMessage()
        {
            Debug.Log("  LeaveMessage  ");
        }

        /// <summary>
        /// A checked AddToBlack sends a DeleteFollowerRequest with RemoveToBlackList set, and an
        /// unchecked one sends an IDRelationGroupMessage. Both go to ServiceMethod.DeleteFollower
        /// with Data.Id; only the message type differs.
        /// </summary>
        private void DeleteSelect()
        {
            if (AddToBlack.isOn)
            {
                AddToblackFromFollow();
            }
            else
            {
                DeleteFollower();
            }
        }

        //关注
        public void AttentionCharacter()
        {
            IDRelationGroupMessage iDRelationGroup = new IDRelationGroupMessage();
            iDRelationGroup.Group = RelationGroup.Attention;
            iDRelationGroup.Id = Data.TargetID;
            CommandHandle.Send(ServiceMethod.AttentionCharacter, iDRelationGroup);
            PanelManager.ContextPanel.IsAttentionFromPlayerInfor = false;
        }

        //取消关注（默认）
        public void DeleteRelation()
        {
            IDRelationGroupMessage iDRelationGroup = new IDRelationGroupMessage();
            iDRelationGroup.Id = Data.Id;
            iDRelationGroup.Group = RelationGroup.None;
            CommandHandle.Send(ServiceMethod.DeleteRelation, iDRelationGroup);
            Debug.Log(iDRelationGroup);
        }

        //从粉丝表单删除 
        private void DeleteFollower()
        {
            IDRelationGroupMessage iDRelationGroup = new IDRelationGroupMessage();
            iDRelationGroup.Group = RelationGroup.None;
            iDRelationGroup.Id = Data.Id;
            CommandHandle.Send(ServiceMethod.DeleteFollower, iDRelationGroup);
            Debug.Log(" 删除粉丝 send  " + iDRelationGroup);
        }

        //加入黑名单
        public void AddToBlackList()
        {
            IDRelationGroupMessage iDRelationGroup = new IDRelationGroupMessage();
            iDRelationGroup.Group = RelationGroup.BlackList;
            iDRelationGroup.Id = Data.Id;
            CommandHandle.Send(ServiceMethod.ChangeRelation, iDRelationGroup);
            Debug.Log(" BlackList send --> " + iDRelationGroup);
        }

        //添加到黑名单并删除自身
        public void AddToblackFromFollow()
        {
            DeleteFollowerRequest dfr = new DeleteFollowerRequest();
            dfr.Id = Data.Id;
            dfr.RemoveToBlackList = true;
            CommandHandle.Send(ServiceMethod.DeleteFollower, dfr);
            Debug.Log(" BlackList send --> " + dfr);
        }

        //游览  默认进入
        private void TryEnterScene()
        {
            VisitCharacterRequest v = new VisitCharacterRequest();
            v.Id = Data.TargetID;
            v.DefaultScene = true;
            Debug.Log("准备进入  " + Data.TargetName + "房间  人物ID ：+ " + Data.TargetID);
            CommandHandle.Send(ServiceMethod.VisitCharacter, v);
        }

        /// <summary>
        /// 根据数据类型展示对应面板
        /// </summary>
        /// <param name="data"></param>
        public void ShowData(RelationData data)
        {
            name.text = data.TargetName;
            // Shows TargetLv followed by a fixed text suffix.
            faction.text = data.TargetLv + "以后是 帮派名";
            // Each case sets all seven buttons, so no visibility carries over from the previous
            // relation. 关注 shows cancel, message and visit; 好友 adds the gift button; 粉丝 shows
            // message, visit, attention and removeFollower; 黑名单 shows only removeBlackName. Any
            // other value leaves the layout unchanged.
            switch (relationType)
            {
                case RelationType.关注:
                    cancelAttention.gameObject.SetActive(true);
                    leaveMessage.gameObject.SetActive(true);
                    enterRoom.gameObject.SetActive(true);
                    giveGift.gameObject.SetActive(false);
                    attetion.gameObject.SetActive(false);
                    removeFollower.gameObject.SetActive(false);
                    removeBlackName.gameObject.SetActive(false);
                    break;
                case RelationType.好友:
                    cancelAttention.gameObject.SetActive(true);
                    leaveMessage.gameObject.SetActive(true);
                    enterRoom.gameObject.SetActive(true);
                    giveGift.gameObject.SetActive(true);
                    attetion.gameObject.SetActive(false);
                    removeFollower.gameObject.SetActive(false);
                    removeBlackName.gameObject.SetActive(false);
                    break;
                case RelationType.粉丝:

                    cancelAttention.gameObject.SetActive(false);
                    leaveMessage.gameObject.SetActive(true);
                    enterRoom.gameObject.SetActive(true);
                    giveGift.gameObject.SetActive(false);
                    attetion.gameObject.SetActive(true);
                    removeFollower.gameObject.SetActive(true);
                    removeBlackName.gameObject.SetActive(false);
                    break;

                case RelationType.黑名单:

                    cancelAttention.gameObject.SetActive(false);
                    leaveMessage.gameObject.SetActive(false);
                    enterRoom.gameObject.SetActive(false);
                    giveGift.gameObject.SetActive(false);
                    attetion.gameObject.SetActive(false);
                    removeFollower.gameObject.SetActive(false);
                    removeBlackName.gameObject.SetActive(true);
                    break;
            }
        }
    }
}
