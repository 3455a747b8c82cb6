/*
 * Drives the friend search panel, which has a name-or-ID search box, a refresh button and three
 * fixed recommendation slots. The constructor locates the children, wires the buttons and
 * dropdown, wraps each slot in a RecommendItem and subscribes to
 * GameMain.Character.OnRecommendFriend. Search and refresh only send requests through
 * CommandHandle.Send. The slots are rewritten when the event fires, from the character's
 * RecommendFriends collection. Each slot's attention button sends an attention request for the
 * character that slot shows.
 */
using Proto.GameModel;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
namespace GameModel.UI
{
    public class FriendSearchPanel
    {
        GameObject Root;
        GameObject friend1;
        GameObject friend2;
        GameObject friend3;

        TMP_InputField input;
        Dropdown SearchType;

        Button searchButton;
        Button RefreshCommendButton;

        public FriendSearchPanel(GameObject go)
        {
            Root = go;
            Initialize(go);
        }
        /// <summary>
        /// Three slot wrappers in the order friend1, friend2, friend3; ShowRecommedFriend indexes
        /// them 0 to 2 directly, so all three must be added.
        /// </summary>
        List<RecommendItem> friendItem = new List<RecommendItem>();

        private void Initialize(GameObject go)
        {
            searchButton = go.FindChildByName("searchButton").GetComponent<Button>();
            searchButton.onClick.AddListener(SearchCharacter);
            input = go.FindChildByName("input").GetComponent<TMP_InputField>();
            SearchType = go.FindChildByName("SearchType").GetComponent<Dropdown>();

            SearchType.onValueChanged.AddListener(SetInputType);
            friend1 = go.FindChildByName("friend1");
            friend2 = go.FindChildByName("friend2");
            friend3 = go.FindChildByName("friend3");

            RefreshCommendButton = go.FindChildByName("RefreshCommend").GetComponent<Button>();
            RefreshCommendButton.onClick.AddListener(RefreshFriend);

            // After this subscription the slots are rewritten whenever the character raises
            // OnRecommendFriend; nothing in this class unsubscribes.
            GameMain.Character.OnRecommendFriend += ShowRecommedFriend;
            friendItem.Add(new RecommendItem(friend1));
            friendItem.Add(new RecommendItem(friend2));
            friendItem.Add(new RecommendItem(friend3));
        }

        /// <summary>
        /// Dropdown index 0 switches to free-text name entry and index 1 to decimal-number ID
        /// entry, matching the mapping in SearchCharacter. Any index clears the text, so input
        /// typed for one mode is not submitted in the other.
        /// </summary>
        private void SetInputType(int arg0)
        {
            if (arg0 == 0)
            {
                input.contentType = TMP_InputField.ContentType.Standard;
                input.placeholder.GetComponent<TextMeshProUGUI>().text = "请输入玩家名字";
            }
            if (arg0 == 1)
            {
                input.contentType = TMP_InputField.ContentType.DecimalNumber;
                input.placeholder.GetComponent<TextMeshProUGUI>().text = "请输入玩家ID";
            }
            input.text = "";
        }

        //推荐添加好友
        public void ShowRecommedFriend(CharacterSpecDataList obj)
        {
            // Clearing every csd first is what lets the second loop hide the slots that get no
            // character this time.
            friendItem[0].csd = null;
            friendItem[1].csd = null;
            friendItem[2].csd = null;

            //3个 ，把玩家数据填充

            List<CharacterSpecData> d = new List<CharacterSpecData>();
            // Slot order follows the collection's enumeration order. With two entries, slots 0 and
            // 1 are filled, the loop breaks at i = 2 and slot 2 keeps csd null, so it is hidden.
            // Entries beyond the third are ignored.
            foreach (var item in GameMain.Character.RecommendFriends)
            {
                d.Add(item.Value);
            }
            int Dvalue = d.Count;
            for (int i = 0; i <= 2; i++)
            {
                if (i <= Dvalue - 1)
                {
                    friendItem[i].csd = d[i];
                    friendItem[i].ShowData(d[i]);
                }
                else
                {
                    break;
                }
            }
            for (int i = 0; i <= 2; i++)
            {
                if (friendItem[i].csd == null)
                {
                    friendItem[i].root.SetActive(false);
                }
                else
                {
                    friendItem[i].root.SetActive(true);
                }
            }
        }
        /// <summary>
        /// Wraps one recommendation slot, and csd holds the character whose Id the attention button
        /// sends. The two-argument constructor stores the data without calling ShowData.
        /// </summary>
        public class RecommendItem
        {
            public GameObject root;
            Image headImg;
            TextMeshProUGUI name;
            Button lookDetial;
            Button atrtentionButton;
            public CharacterSpecData csd;
            public RecommendItem(GameObject go, CharacterSpecData characterData)
            {
                root = go;
                csd = characterData;
                Initialize(go);
            }

            public RecommendItem(GameObject go)
            {
                root = go;
                Initialize(go);
            }
            /// <summary>
            /// Adds the click listeners, so it is meant to run once per slot, as each constructor
            /// does.
            /// </summary>
            public void Initialize(GameObject go)
            {
                headImg = go.FindChildByName("headImg").GetComponent<Image>();
                name = go.FindChildByName("name").GetComponentInChildren<TextMeshProUGUI>();

                lookDetial = go.FindChildByName("lookDetial").GetComponent<Button>();
                lookDetial.onClick.AddListener(ShowDetial);

                atrtentionButton = go.FindChildByName("atrtentionButton").GetComponent<Button>();
                atrtentionButton.onClick.AddListener(atrtentionFrined);
            }

            /// <summary>
            /// Re-enables the attention button that atrtentionFrined disables, so a new character
            /// in this slot can be followed again. Only the name is written; headImg is left as it
            /// is.
            /// </summary>
            public void ShowData(CharacterSpecData csd)
            {
                name.text = csd.Name;
                atrtentionButton.enabled = true;
            }

            /// <summary>
            /// Sends an attention request for csd.Id, then disables the button to stop repeat sends
            /// until the next ShowData.
            /// </summary>
            private void atrtentionFrined()
            {
                //关注添加好友
                long ID = csd.Id;
                IDRelationGroupMessage iDRelationGroup = new IDRelationGroupMessage();
                iDRelationGroup.Group = RelationGroup.Attention;
                iDRelationGroup.Id = ID;
                CommandHandle.Send(ServiceMethod.AttentionCharacter, iDRelationGroup);
                Debug.Log(" Attention send  " + iDRelationGroup);
                atrtentionButton.enabled = false;
            }

            private void ShowDetial()
            {
                //显示好友详细
                Debug.Log("打开 详细面板  ！！");
            }
        }

        /// <summary>
        /// Only sends the reset request; the slots change when OnRecommendFriend fires, not here.
        /// </summary>
        public void RefreshFriend()
        {
            SearchCharacterRequest req = new SearchCharacterRequest();
            req.Type = Proto.GameModel.SearchCharacterType.推荐;
            CommandHandle.Send(ServiceMethod.ResetRecommendCharacter, req);
        }

        private void GetRecommendFriend()
        {
            SearchCharacterRequest req = new SearchCharacterRequest();
            req.Type = Proto.GameModel.SearchCharacterType.推荐;
            CommandHandle.Send(ServiceMethod.SearchCharacter, req);
            Debug.Log(" 推荐" + req);
        }

        /// <summary>
        /// Uses the same index mapping as SetInputType; for any other dropdown index, Type keeps
        /// the request's default.
        /// </summary>
        public void SearchCharacter()
        {
            //搜索玩家，图片
            SearchCharacterRequest searchData = new SearchCharacterRequest();
            if (SearchType.value == 0)
            {
                searchData.Type = Proto.GameModel.SearchCharacterType.名字;
            }
            if (SearchType.value == 1)
            {
                searchData.Type = Proto.GameModel.SearchCharacterType.ID;
            }
            // Keywords are read before the field is cleared; swapping these two lines would send
            // an empty search.
            searchData.KeyWords = input.text;
            input.text = "";
            CommandHandle.Send(ServiceMethod.SearchCharacter, searchData);
            Debug.Log(" 搜索   " + searchData.Type + "   " + searchData);
        }
    }
}
