/*
 * Runs the small chat box on the main panel. The constructor subscribes MainSpeak to
 * DataManager.OnSpeak and then finds buttons and roots under the given object, keeping the chat
 * root, message prefab and grid root in static fields that MessageItem reads. Each incoming
 * SpeakData becomes a MessageItem, reused from ObjectPool.Persistent or built from the prefab,
 * coloured with rich text, sized a frame later by a coroutine and kept in a capped list. On
 * Android, typed text comes back through GetTheSpeakText.
 */
using System.Collections;
using System.Collections.Generic;
using Proto.GameModel;
using UnityEngine;
using UnityEngine.UI;
using GameModel.Data;
using TMPro;
using GameModel;

namespace GameModel.UI
{
    public class MiniChat
    {
        /// <summary>
        /// Static so MessageItem, a nested class with no reference to its owner, can reach the
        /// IconTypeRoot under it; initMinichat and ChangeRootTo overwrite it.
        /// </summary>
        public static GameObject chatRoot;
        public GameObject IconTypeRoot;

        //所有消息预设
        public static GameObject MainMessagePrefab;
        //所有消息的包含物
        public static GameObject MainShowGridRoot;

        public Button QuickMessageBt;

        public Button ShowSpeakPanelBT;

        public Button ShowSignPanelBT;
        /// <summary>
        /// Shown messages, oldest first; MainSpeak caps the count and RemoveMessItem moves the
        /// oldest to the pool.
        /// </summary>
        List<MessageItem> messItem = new List<MessageItem>();
        /// <summary>
        /// Wraps one message row; pooled instances keep their components and field values and are
        /// refilled by SetData.
        /// </summary>
        class MessageItem
        {
            TextMeshProUGUI messageText;
            GameObject IconTypeRoot;
            TextMeshProUGUI IconText;
            UnityEngine.UI.Image IconType;
            float preferWidth;
            public GameObject GameObject { get; set; }
            public SpeakData Data { get; private set; }
            string showMessage2 = "";
            public MessageItem(GameObject go, SpeakData data)
            {
                GameObject = go;
                messageText = go.FindChildByName("proText", true).GetComponent<TextMeshProUGUI>();
                // Read from the static chatRoot when the item is built, so initMinichat must run
                // before the first message; later ChangeRootTo calls do not update items already
                // made.
                IconTypeRoot = MiniChat.chatRoot.FindChildByName("IconTypeRoot", true);
                IconType = go.FindChildByName("IconType", true).GetComponent<UnityEngine.UI.Image>();
                IconText = IconType.gameObject.GetComponentInChildren<TextMeshProUGUI>();
                SetData(data);
            }
            /// <summary>
            /// 消息的具体内容显示
            /// </summary>
            /// <param name="data"></param>
            public void SetData(SpeakData data)
            {
                // The four ifs are independent; each known type builds the name prefix plus the
                // message in its colour, while the system type drops the name.
                SpeakType spT = data.Type;
				var name = "<#74ddff>[" + data.Character.Name + "]:</color>";//对方聊天名字
                if (spT == SpeakType.世界)   //世界聊天框
                {
                    showMessage2 = name+ data.Message;
                }
                if (spT == SpeakType.场景)   //当前聊天框
                {
                    showMessage2 = name + "<#ffa059>" + data.Message + "</color>";
                }
                if (spT == SpeakType.家族)  //家族聊天框
                {
                    showMessage2 = name + "<#57e45a>" + data.Message + "</color>";
                }
                if (spT == SpeakType.系统)  //系统消息
                {
                    showMessage2 = "<#ff6c6c>" + data.Message + "</color>";
                }
                messageText.text = showMessage2;
                messageText.enableWordWrapping = false;//   将messageText的属性改为单行状态
                messageText.OverflowMode = TextOverflowModes.Overflow;

                this.Data = data;
                // MessageItem is not a MonoBehaviour, so the coroutine is hosted on the
                // application instance.
                GameApplication.Instance.StartCoroutine(GetPreferLine(data));
                messageText.enableWordWrapping = true;
                messageText.OverflowMode = TextOverflowModes.Truncate;
            }
            public IEnumerator GetPreferLine(SpeakData data) 
            {
                yield return new WaitForEndOfFrame();
                preferWidth = messageText.preferredWidth;
                Debug.Log("mian panel preferWidth:" + preferWidth);
                //根据messageText.preferredWidth的值确定messageText当前单行下的宽高（不超过最大容纳宽）
                if (preferWidth <= 273)
                {
                    GameObject.GetComponent<LayoutElement>().minHeight = 26;
                }
                if (273 < preferWidth && preferWidth <= 556)
                {
                    GameObject.GetComponent<LayoutElement>().minHeight = 40;
                }
                if (556 < preferWidth)
                {
                    GameObject.GetComponent<LayoutElement>().minHeight = 55;
                }
                Debug.Log(data.Type + "   <<<  @@@  >>> ");
                // The badge sprite is copied from a named template image under IconTypeRoot and
                // the label is the enum member's name; a type with no case keeps the previous
                // sprite and label.
                switch (data.Type)
                {
                    case SpeakType.场景:
                        IconType.sprite = IconTypeRoot.FindChildByName("IconCurrent", true).GetComponent<UnityEngine.UI.Image>().sprite;
                        IconText.text = data.Type.ToString();
                        break;
                    case SpeakType.世界:
                        IconType.sprite = IconTypeRoot.FindChildByName("IconWorld", true).GetComponent<UnityEngine.UI.Image>().sprite;
                        IconText.text = data.Type.ToString();
                        break;
                    case SpeakType.系统:
                        IconType.sprite = IconTypeRoot.FindChildByName("IconSystem", true).GetComponent<UnityEngine.UI.Image>().sprite;
                        IconText.text = data.Type.ToString();
                        break;
                    case SpeakType.家族:
                        IconType.sprite = IconTypeRoot.FindChildByName("IconFamily", true).GetComponent<UnityEngine.UI.Image>().sprite;
                        IconText.text = data.Type.ToString();
                        break;
                }
            }
        }
        public MiniChat(GameObject go)
        {
            DataManager.OnSpeak += MainSpeak;
            initMinichat(go);
        }
        /// <summary>
        /// 找到场景下句柄
        /// </summary>
        /// <param name="go"></param>
        public void initMinichat(GameObject go)
        {
            chatRoot = go;
            MainMessagePrefab = go.FindChildByName("MainMessagePrefab", true);
            MainShowGridRoot = go.FindChildByName("MainShowGridRoot", true);
            QuickMessageBt = go.FindChildByName("QuickMessageBt", true).GetComponent<UnityEngine.UI.Button>();
            QuickMessageBt.onClick.AddListener(() => QuickMessage(0));
            ShowSpeakPanelBT = go.FindChildByName("ShowSpeakPanelBT", true).GetComponent<UnityEngine.UI.Button>();
            ShowSpeakPanelBT.onClick.AddListener(OpenSpeakPanel);
            IconTypeRoot = go.FindChildByName("IconTypeRoot", true);
            ShowSignPanelBT = go.FindChildByName("ShowSignPanelBT", true).GetComponent<UnityEngine.UI.Button>();
            ShowSignPanelBT.onClick.AddListener(SignInputPanelShow);
            // Only on Android is typed text fed back to GetTheSpeakText.
            if (Application.platform == RuntimePlatform.Android)
            {
                GameApplication.Instance.GetSpeak += GetTheSpeakText;
            }
			DataManager.OnEnterScene += (data) => OnEnterScene(data);
        }
		public void OnEnterScene(SceneData data) {
			// Rules come from SceneManager.CurrentScene, not the data argument; with no PublicRule
			// both buttons are shown, otherwise each follows its CanSpeak or CanShowSign flag.
			if (SceneManager.CurrentScene.Data.PublicRule != null && !SceneManager.CurrentScene.Data.PublicRule.CanSpeak) {
				//血瞳聊天按钮禁用。
				ShowSpeakPanelBT.gameObject.SetActive(false);
			} else {
				ShowSpeakPanelBT.gameObject.SetActive(true);
			}
			if (SceneManager.CurrentScene.Data.PublicRule != null && !SceneManager.CurrentScene.Data.PublicRule.CanShowSign) {
				//签名禁用
				ShowSignPanelBT.gameObject.SetActive(false);
			} else {
				ShowSignPanelBT.gameObject.SetActive(true);
			}
		}
        /// <summary>
        /// 切换主面板的小聊天框的位置到对应节点
        /// </summary>
        /// <param name="root"></param>
        public void ChangeRootTo(GameObject root)
        {
            // Only the static root changes; MainShowGridRoot and the icon roots of existing items
            // stay as they were.
            chatRoot = root;
        }
        /// <summary>
        /// 玩家签名面板
        /// </summary>
        void SignInputPanelShow()
        {
            PanelManager.PanelInputType = PanelManager.PanelType.签名;
            PanelManager.SimpleInputPanel.Show();
        }
        /// <summary>
        /// 面板上消息的显示
        /// </summary>
        /// <param name="sd"></param>
        public void MainSpeak(SpeakData sd)
        {
            // Keeps at most maxSpeakCache rows: with a cap of 50, the 51st message first pools the
            // row at index 0, leaving 50 after the add.
            if (messItem.Count >= DataManager.maxSpeakCache)
            {
                RemoveMessItem(0);
            }
            // The pool key matches RemoveMessItem, so recycled rows come back here; a reused row
            // is refilled and moved back under the grid root, while a new one is filled by its
            // constructor.
            MessageItem Msitem = (MessageItem)ObjectPool.Persistent.GetItem("messItem");
            if (Msitem == null)
            {
                GameObject go = GameObject.Instantiate(MainMessagePrefab);  //放置消息文本框预设
                go.SetActive(true);
                go.transform.SetParent(MainShowGridRoot.transform, false);     //消息文本框父节点MainShowGridRoot
                Msitem = new MessageItem(go, sd);      
            }
            else
            {
                Msitem.SetData(sd);
                Msitem.GameObject.transform.SetParent(MainShowGridRoot.transform, false);
            }
            messItem.Add(Msitem);
        }
        /// <summary>
        /// 初始化主面板上消息的显示
        /// </summary>
        public void initItemShow()
        {
            if (messItem.Count <= 0)
            {
                return;
            }
            foreach (var item in messItem)
            {
                item.GameObject.transform.SetParent(MainShowGridRoot.transform, false);
            }
        }
        void RemoveMessItem(int index)
        {
            MessageItem it = messItem[index];
            // The MessageItem wrapper, not the GameObject, is what gets pooled; the GameObject is
            // parked under poolRoot so it leaves the visible grid.
            ObjectPool.Persistent.CacheItem("messItem", it);
            it.GameObject.transform.SetParent(PanelManager.poolRoot);
            messItem.RemoveAt(index);
        }
        /// <summary>
        /// The last character tags the text: '0' sends the rest as a scene speak request, '2' shows
        /// it as the signature on the main panel. For "hi0" the message is "hi"; "0" alone leaves
        /// an empty message and nothing is sent.
        /// </summary>
        void GetTheSpeakText(string text)
        {
            //获取世界聊天的信息
            if (text[text.Length - 1] == '0')
            {
                SpeakRequest sr = new SpeakRequest();
                sr.Type = SpeakType.场景;
                sr.Message = text.Substring(0, (text.Length - 1));
                //当输入信息为空时，返回
                if (string.IsNullOrEmpty(sr.Message))
                {
                    return;
                }
                CommandHandle.SendToSceneService(SceneServiceMethod.Speak, sr);
            }
            if (text[text.Length-1]=='2')
            {
                //如果是签名
                //用来显示签名的文本
                var tt= text.Substring(0, (text.Length - 1));
                PanelManager.MainPanel.TopPlateText.text = tt;
            }
        }
        public void QuickMessage(int a)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidInputTool.Input(a, "");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                IphoneInputTool.Input(a, "");
            }
        }

        private void OpenSpeakPanel()
        {
            Debug.Log("  on speak panel");
            PanelManager.SpeakPanel.Show();
        }

    }
}
