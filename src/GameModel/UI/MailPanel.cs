/*
 * Shows the player's mail list and the selected mail's details, and sends read, delete and award
 * requests through CommandHandle.Send. The panel updates its view only when GameMain.Character
 * raises the matching mail events. Mails sit in a delay-loading grid and in mailDictionary, which
 * maps a mail id to a MailItem; every handler that is keyed by id looks the mail up there. Each
 * MailItem fills its grid row only when the grid shows it, and each AwardItem fills one attachment
 * slot and finds its icon in several data tables. Initialize must run before the other methods,
 * since it sets every child reference.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Proto.GameModel;
using System;
using GameModel.Data;

namespace GameModel.UI
{
    /// <summary>
    /// Panel whose view follows the mail events raised by the character. Opening a mail fills the
    /// right side and sets currentMaildata, which the extract button then uses.
    /// </summary>
    public class MailPanel : PanelBase
    {
        public override string BundleName
        {
            get
            {
                return "ui/mailpanel";

            }
        }

        public override string AssetName => "MailPanel";

        GameObject MailPrefab;
        public Button DeleteMaiBt;
        public Button ExtractBt;
        public Button ShowMailTestButton;
        /// <summary>
        /// Grid that receives the GridItem list; MailItem sets each item's OnCreateInstance and
        /// OnShow, so rows are built only when the grid asks for them.
        /// </summary>
        public DelayLoadGrid MailLoadGrid;
        public TextMeshProUGUI SenderText;
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI Context;
        public TextMeshProUGUI DateTimeText;
        GameObject ReceivedText;
        GameObject ExtractBtMask;
        GameObject arrow;

        GameObject PrefabRoot;
        GameObject AccessoryRoot;
        GameObject AccessoryPrefab;

        GameObject leftRoot;
        GameObject rightRoot;
        GameObject NoMailsImg;

        GameObject money;
        GameObject DetialContextRoot;
        GameObject ContextMask;

        /// <summary>
        /// Scroll hints that are hidden when the list is rebuilt from cache and shown again when a
        /// mail is opened.
        /// </summary>
        public GameObject up;
        public GameObject down;

        /// <summary>
        /// These images are never shown by this class; AwardItem copies their sprites as icons for
        /// the Coin, Dollar and Diamond rewards.
        /// </summary>
        public Image dollar;
        public Image diamond;
        public Image coin;

        /// <summary>
        /// Finds child objects by name, wires the buttons and subscribes to the character's mail
        /// events. It then builds the list from the character's current mails. Later methods depend
        /// on these references and throw if the names are not found.
        /// </summary>
        protected override void Initialize(GameObject go)
        {
            leftRoot = go.FindChildByName("leftRoot");
            rightRoot = go.FindChildByName("rightRoot");
            NoMailsImg = go.FindChildByName("NoMailsImg");

            up = rightRoot.FindChildByName("up");
            down = rightRoot.FindChildByName("down");

            DeleteMaiBt = go.FindChildByName("DeleteMaiBt").GetComponent<Button>();
            DeleteMaiBt.onClick.AddListener(() =>
            {
                // The argument only picks the overload that asks the server to delete every mail;
                // its value is ignored.
                DeleteNoAccessory(1);
            });

            ExtractBt = go.FindChildByName("ExtractBt").GetComponent<Button>();
            ExtractBt.onClick.AddListener(ExtractAccessory);

            ExtractBtMask = ExtractBt.gameObject.FindChildByName("ExtractBtMask");

            ShowMailTestButton = go.FindChildByName("ShowMailTestButton").GetComponent<Button>();
            ShowMailTestButton.onClick.AddListener(ShowMailInformationToLog);
            DateTimeText = go.FindChildByName("DateTimeText").GetComponent<TextMeshProUGUI>();

            AccessoryRoot = go.FindChildByName("AccessoryRoot");
            PrefabRoot = AccessoryRoot.FindChildByName("PrefabRoot");
            AccessoryPrefab = AccessoryRoot.FindChildByName("AccessoryPrefab");
            arrow = AccessoryRoot.FindChildByName("arrow");
            ReceivedText = AccessoryRoot.FindChildByName("ReceivedText");

            SenderText = go.FindChildByName("SenderText").GetComponent<TextMeshProUGUI>();
            TitleText = go.FindChildByName("TitleText").GetComponent<TextMeshProUGUI>();
            Context = go.FindChildByName("Context").GetComponent<TextMeshProUGUI>();

            MailLoadGrid = go.FindChildByName("toggleRoot").GetComponent<DelayLoadGrid>();
            // Clears any children already in the grid, so the only rows are those built from mail
            // data.
            MailLoadGrid.gameObject.DeleteAllChildren();
            MailPrefab = transform.gameObject.FindChildByName("MailPrefab");

            money = go.FindChildByName("money");
            dollar = money.FindChildByName("dollar").GetComponent<Image>();
            diamond = money.FindChildByName("diamond").GetComponent<Image>();
            coin = money.FindChildByName("coin").GetComponent<Image>();

            DetialContextRoot = go.FindChildByName("DetialContextRoot");
            ContextMask = DetialContextRoot.FindChildByName("ContextMask");

            // Each handler below finds its mail in mailDictionary by MailData.Id.
            GameMain.Character.OnReadMail += Character_OnReadmail;
            GameMain.Character.OnNewMail += Character_OnNewMail;
            GameMain.Character.OnDeleteMail += Character_OnDeleteMail;
            GameMain.Character.OnMailAward += ResponseGetMailAward;
            GameMain.Character.OnDeleteAllMail += Character_OnDeleteAllMail;


            IntiShowMail();
        }
        /// <summary>
        /// 当邮件数据刷新后执行的回调
        /// </summary>
        private void Character_OnDeleteAllMail()
        {
            IntiShowMail();
        }

        /// <summary>
        /// 点击按钮测试邮件信息
        /// </summary>
        private void ShowMailInformationToLog()
        {
            Debug.Log(GameMain.Character.Mails.Count + "GameMain ");
            Debug.Log(mailDictionary.Count + "mailDictionary ");
        }

        /// <summary>
        /// 非缓存创建邮件面板
        /// </summary>
        /// <param name="Data">读取邮件的数据</param>
        public void Character_OnReadmail(MailData Data)
        {
           
            up.SetActive(true);
            down.SetActive(true);
            var id = Data.Id;
            ShowMailContext(id);

            var awardLists = mailDictionary[id].Data.Award;
            mailDictionary[id].Data.Status = MailStatus.READ;

            InitAccsessory(awardLists);
            mailDictionary[id].MailImage.gameObject.SetActive(false);
            mailDictionary[id].MailImageOpened.gameObject.SetActive(true);
            mailDictionary[id].IsOpened = true;
            
        }





        /// <summary>
        /// 邮件数据来自于缓存
        /// </summary>
        public void InitFromCache()
        {
            if (leftRoot != null)
            {
                if (mailDictionary.Count > 0)
                {
                    leftRoot.SetActive(true);
                    rightRoot.SetActive(true);
                    NoMailsImg.SetActive(false);

                    List<DelayLoadGrid.GridItem> mailItemall = new List<DelayLoadGrid.GridItem>();
                    foreach (var kv in mailDictionary)
                    {
                        var item = kv.Value.Item;
                        mailItemall.Add(item);
                        // Names follow the mail id, so id 42 gives "item42", the same as in
                        // InitializeItemShow.
                        item.Name = "item" + kv.Key;
                    }
                    MailLoadGrid.InitializeItems(mailItemall);
                }
                else
                {
                    leftRoot.SetActive(false);
                    rightRoot.SetActive(false);
                    NoMailsImg.SetActive(true);
                }
                up.SetActive(false);
                down.SetActive(false);
            }
           



        }



        /// <summary>
        /// 邮件数据实时更新
        /// </summary>
        public void IntiShowMail()
        {
            if (leftRoot != null)
            {
                if (GameMain.Character.Mails.Count > 0)
                {
                    leftRoot.SetActive(true);
                    rightRoot.SetActive(true);
                    NoMailsImg.SetActive(false);

                    InitializeItemShow(GameMain.Character.Mails);
                }
                else
                {
                    // Clearing here keeps mailDictionary matching an empty mailbox.
                    mailDictionary.Clear();
                    leftRoot.SetActive(false);
                    rightRoot.SetActive(false);
                    NoMailsImg.SetActive(true);
                }


            }

        }


        /// <summary>
        /// 提取附件的按钮点击事件
        /// </summary>
        private void ExtractAccessory()
        {

            IDMessage iDMessage = new IDMessage();

            iDMessage.Id = currentMaildata.Id;
            CommandHandle.Send(ServiceMethod.GetMailAward, iDMessage);
            Debug.Log("请求获取奖励" + iDMessage.Id);
        }


        /// <summary>
        /// 响应获取奖励的回调
        /// </summary>
        /// <param name="md">响应的数据</param>
        public void ResponseGetMailAward(MailData md)
        {
            if (mailDictionary.ContainsKey(md.Id))
            {
                mailDictionary[md.Id].Data.Award.Clear();
                mailDictionary[md.Id].clipImg.SetActive(false);

            }

            PrefabRoot.DeleteAllChildren();
            arrow.SetActive(false);

            ReceivedText.SetActive(true);
            ExtractBtMask.SetActive(true);
            ExtractBt.interactable = false;

        }


        /// <summary>
        /// Opening the panel reuses the cached MailItems instead of rebuilding from the character
        /// data, and it always reports success.
        /// </summary>
        public override bool Show()
        {
            base.Show();

            InitFromCache();
            return true;
        }
        /// <summary>
        /// 初始化显示邮件的实时响应
        /// </summary>
        /// <param name="itemObjects">响应回来的邮件信息</param>
        private void InitializeItemShow(Dictionary<long, MailData> itemObjects)
        {
            mailDictionary.Clear();
            List<DelayLoadGrid.GridItem> mailItemall = new List<DelayLoadGrid.GridItem>();
            foreach (var kv in itemObjects)
            {
               

                DelayLoadGrid.GridItem Item = new DelayLoadGrid.GridItem();
                mailItemall.Add(Item);
                Item.Name = "item" + kv.Key;
                MailItem mailitem = new MailItem(Item, kv.Value);
                mailDictionary[kv.Key] = mailitem;

            }

            MailLoadGrid.InitializeItems(mailItemall);
        }




        /// <summary>
        /// Set by ShowMailContext and read by ExtractAccessory.
        /// </summary>
        public MailData currentMaildata = null;
        public List<AwardItem> awards = new List<AwardItem>();



        /// <summary>
        /// Maps a mail id to its MailItem; the key always equals the Data.Id of the MailItem it
        /// holds.
        /// </summary>
        public Dictionary<long, MailItem> mailDictionary = new Dictionary<long, MailItem>();

        /// <summary>
        /// 请求删除全部邮件
        /// </summary>
        public void DeleteNoAccessory(int t)
        {
            CommandHandle.Send(ServiceMethod.DeleteAllMail, null);
        }

        /// <summary>
        /// 删除空的附件邮件
        /// </summary>
        public void DeleteNoAccessory()
        {
            Debug.Log(mailDictionary.Count + "<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<!!!!!!!!!!!!!!!!!!");
            int count = 0;
            foreach (var mailData in mailDictionary)
            {
                if (mailData.Value.Data.Award.Count == 0)
                {

                    DeleteMailById(mailData.Value.Data.Id);
                    count++;
                }
            }
            Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<!!!!!一共 发送删除 数量!!!!!!!!!!" + count);

        }


        /// <summary>
        /// 对邮件进行删除操作
        /// </summary>
        /// <param name="Id">邮件的ID</param>
        public void DeleteMailById(long Id)
        {
           
            IDMessage idMessage = new IDMessage();
            idMessage.Id = Id;
            CommandHandle.Send(ServiceMethod.DeleteMail, idMessage);
        }

        /// <summary>
        /// Counts delete events received; it is used only in the log line.
        /// </summary>
        int y = 0;
        /// <summary>
        /// Removes the grid row before the dictionary entry, because the row is reached through
        /// that entry, then lays the grid out again. An unknown id throws KeyNotFoundException.
        /// </summary>
        private void Character_OnDeleteMail(MailData obj)
        {
            y++;
            Debug.Log(">>>>>>>>>>>>接受删除ID  （） ：" + y + " @" + obj.Id);
            MailLoadGrid.RemoveItem(mailDictionary[obj.Id].Item);
            mailDictionary.Remove(obj.Id);
            MailLoadGrid.InitializeItems();


        }

        /// <summary>
        /// The grid makes the GridItem itself, and the new MailItem replaces any entry with the
        /// same id before the grid is laid out again.
        /// </summary>
        private void Character_OnNewMail(MailData obj)
        {
            Debug.Log(">>>>>>初始收到的附件个数 " + obj.Award.Count);

            var item = MailLoadGrid.AddItem();
            MailItem mailitem = new MailItem(item, obj);
            mailDictionary[obj.Id] = mailitem;
            MailLoadGrid.InitializeItems();

        }

        /// <summary>
        /// Fills the detail fields of one mail, removes the previous mail's award slots and records
        /// the mail for the extract button. The date is built as Year.Month.Day with no zero
        /// padding on month or day.
        /// </summary>
        public void ShowMailContext(long id)
        {
            MailData maildata = mailDictionary[id].Data;

            SenderText.text = "[ " + maildata.SenderName + "邮件 ]";
            TitleText.text = maildata.Title;
            Context.text = maildata.Content;
            // The resize coroutine runs on GameApplication.Instance, not on this panel.
            GameApplication.Instance.StartCoroutine(GetPreferHight(Context));
            DateTime dateTime = maildata.SendTime.ConvertFromTimestamp();
            DateTimeText.text = dateTime.Year + "." + dateTime.Month + "." + dateTime.Day;

            PrefabRoot.gameObject.DeleteAllChildren(); 
            currentMaildata = maildata;
        }
        /// <summary>
        /// Waits until the end of the frame so the new text has been laid out. It then sets the
        /// height to preferredHeight and keeps the old width.
        /// </summary>
        System.Collections.IEnumerator GetPreferHight(TextMeshProUGUI tt)
        {
            yield return new WaitForEndOfFrame();
            Vector2 old = tt.GetComponent<RectTransform>().sizeDelta;
            float h = tt.preferredHeight;
            tt.GetComponent<RectTransform>().sizeDelta = new Vector2(old.x, h);
        }
        /// <summary>
        /// 初始化附件信息
        /// </summary>
        /// <param name="asd">附件信息</param>
        public void InitAccsessory(List<AwardSpecData> asd)
        {

            Vector3 pos = DateTimeText.GetComponent<RectTransform>().localPosition;
            if (asd.Count > 0)
            {
                arrow.SetActive(true);
                pos.y = 91;
                DateTimeText.GetComponent<RectTransform>().localPosition = pos;
                ContextMask.GetComponent<RectTransform>().sizeDelta = new Vector2(504, 189);
                AccessoryRoot.SetActive(true);
                ReceivedText.SetActive(false);
                ExtractBt.gameObject.SetActive(true);
                ExtractBt.interactable = true;
                ExtractBtMask.SetActive(false);
                foreach (var item in asd)
                {
                    // Each award gets a copy of the slot template under PrefabRoot. The AwardItem
                    // is not kept; its constructor fills the slot once.
                    GameObject nn = UnityEngine.Object.Instantiate(AccessoryPrefab);
                    nn.transform.SetParent(PrefabRoot.transform);
                    AwardItem aw = new AwardItem(nn, item);
                }
            }
            else
            {
                AccessoryRoot.SetActive(false);
                ExtractBt.gameObject.SetActive(false);
                pos.y = -108f;
                ContextMask.GetComponent<RectTransform>().sizeDelta = new Vector2(504, 378);
                DateTimeText.GetComponent<RectTransform>().localPosition = pos;
            }


        }
    }


    /// <summary>
    /// 邮件信息类
    /// 
    /// </summary>
    public class MailItem
    {
        public DelayLoadGrid.GridItem Item { get; private set; }
        public MailData Data { get; private set; }

        public GameObject root;
        public Image MailImage;
        public Image MailImageOpened;
        public TextMeshProUGUI MailSender;
        public TextMeshProUGUI MailTitle;
        public TextMeshProUGUI MailTime;
        public GameObject clipImg;
        public Toggle toggle;
        public bool IsOpened = false;

        /// <summary>
        /// Hooks this object's callbacks into the grid item, so the grid can build and fill the row
        /// later.
        /// </summary>
        public MailItem(DelayLoadGrid.GridItem _Item, MailData _Data)
        {
            Item = _Item;
            this.Data = _Data;
            Item.OnShow = Show;
            Item.OnCreateInstance = CreateInstance;
        }
        /// <summary>
        /// Takes a pooled "MailPrefab" object when one is available and otherwise copies the prefab
        /// the grid passes in.
        /// </summary>
        private GameObject CreateInstance(GameObject prefab)
        {
            var go = PanelManager.GetItemFromPool("MailPrefab");
            if (go == null)
            {
                go = GameObject.Instantiate(prefab);
            }
            return go;
        }
        /// <summary>
        /// Runs each time the grid shows the row, possibly on a pooled object. Listeners are
        /// removed first so a reused object does not still answer for an earlier mail. Updata then
        /// fills the row.
        /// </summary>
        void Show(GameObject go)
        {


            root = go;
            MailImage = go.FindChildByName("MailImage").GetComponent<Image>();
            MailImageOpened = go.FindChildByName("MailImageOpened").GetComponent<Image>();
            MailSender = go.FindChildByName("MailSender").GetComponent<TextMeshProUGUI>();
            MailTitle = go.FindChildByName("MailTitle").GetComponent<TextMeshProUGUI>();
            MailTime = go.FindChildByName("MailTime").GetComponent<TextMeshProUGUI>();
            clipImg = go.FindChildByName("clipImg");
            toggle = go.GetComponent<Toggle>();


            toggle.onValueChanged.RemoveAllListeners();
            toggle.onValueChanged.AddListener(ReadMail);

            Updata(Data);

        }
        /// <summary>
        /// 进行已读响应
        /// </summary>
        /// <param name="arg0">是否已打开</param>
        public void ReadMail(bool arg0)
        {
            if (arg0)
            {
                if (!IsOpened)
                {
                    IDMessage iDMessage = new IDMessage();
                    iDMessage.Id = this.Data.Id;
                    CommandHandle.Send(ServiceMethod.ReadMail, iDMessage);
                }
               
            }
            if(IsOpened)
            {
                PanelManager.MailPanel.Character_OnReadmail(Data);
            }

        }

        /// <summary>
        /// 更新邮件信息
        /// </summary>
        /// <param name="data">邮件数据</param>
        void Updata(MailData data)
        {
            this.Data = data;
            IsOpened = data.Status == MailStatus.READ;
            DateTime now = this.Data.SendTime.ConvertFromTimestamp();
            //加15天
            now = now.AddDays(15);
            DateTime now2 = DateTime.Now;
            //计算时间差
            var totalSeconds = (int)(now - now2).TotalSeconds;

            //把时间差的总秒数转化为时间函数返回的TimeSpan类型 DateTime TimeSpan
            TimeSpan ts1 = new TimeSpan(0, 0, totalSeconds);

            #region 剩余时间范围作演示
            // Example: 277200 seconds left gives TotalDays 3.2, shown as 3, and TotalHours 77, and
            // 77 % 24 is 5, so the text is "3天5小时".
            MailTime.text = (int)ts1.TotalDays  + "天" +(int)ts1.TotalHours % 24 + "小时";
            #endregion

            MailSender.text = "[ " + this.Data.SenderName + "邮件 ]";
            MailTitle.text = this.Data.Title;
            if (IsOpened)
            {
                MailImage.gameObject.SetActive(false);
                MailImageOpened.gameObject.SetActive(true);
            }
            else
            {
                MailImage.gameObject.SetActive(true);
                MailImageOpened.gameObject.SetActive(false);
            }
            // The clip icon marks mails that still have attachments to collect.
            if (Data.Award.Count > 0)
            {
                clipImg.SetActive(true);
            }
            else
            {
                clipImg.SetActive(false);
            }
        }

    }

    /// <summary>
    /// 附件信息类
    /// 
    /// </summary>
    public class AwardItem
    {


        GameObject root;
        public Image Icon;
        public TextMeshProUGUI Name;
        public TextMeshProUGUI Value;
        public long Type;

        public string bundleName;
        public string iconName;
        public AwardItem(GameObject go, AwardSpecData asd)
        {
            root = go;
            Icon = go.FindChildByName("AccessoryImage").GetComponent<Image>();

            Value = go.FindChildByName("countText").GetComponent<TextMeshProUGUI>();
            Name = go.FindChildByName("AccessoryName").GetComponent<TextMeshProUGUI>();

            Value.text = asd.Value.ToString();
            Name.text = asd.Name;
            // Resets the scale to 1, because SetParent in InitAccsessory keeps world position and
            // can change local scale.
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            Debug.Log(">>>>AwardSpecData 接受的type" + asd.Type);
           
            var equ = DataManager.FindEquipType(asd.Type);
            if (equ == null)
            {
                var item = DataManager.FindItemType(asd.Type);
                if(item == null)
                {
                    var shopItem = DataManager.FindShopItemType(asd.Type);
                    if(shopItem == null)
                    {
                        var sceneObjItem = DataManager.FindSceneObjectType(asd.Type);
                        if(sceneObjItem == null)
                        {
                            // When no table knows the type, only the names Coin, Dollar and
                            // Diamond get an icon, taken from the panel's currency images. Any
                            // other name keeps the slot's existing sprite.
                            if(asd.Name == "Coin")
                            {
                                Icon.sprite = PanelManager.MailPanel.coin.sprite;
                            }
                            else if(asd.Name == "Dollar")
                            {
                                Icon.sprite = PanelManager.MailPanel.dollar.sprite;
                            }
                            else if(asd.Name == "Diamond")
                            {
                                Icon.sprite = PanelManager.MailPanel.diamond.sprite;
                            }
                        }
                        else
                        {
                            bundleName = sceneObjItem.IconBundle;
                            iconName = sceneObjItem.Icon;
                        }
                    }
                    else
                    {
                        bundleName = shopItem.IconBundle;
                        iconName = shopItem.Icon;
                    }
                }
                else
                {
                    bundleName = item.IconBundle;
                    iconName = item.Icon;
                }
            }
            else
            {
                bundleName = equ.IconBundle;
                // Equipment icons use the name with "_AC" added, unlike the other tables.
                iconName = equ.Icon + "_AC";
            }
            // Loads the sprite asynchronously only when both the bundle and the icon name are set.
            // It assigns and shows the icon only if loading returned a sprite.
            if (!string.IsNullOrEmpty(bundleName) && !string.IsNullOrEmpty(iconName))
            {
                ResourceLoader.Instance.LoadAssetAsyn<Sprite>(
                       bundleName, iconName, (o) =>
                       {
                           if (o != null)
                           {
                               Icon.sprite = o;
                               Icon.gameObject.SetActive(true);
                           }
                       }, 0);
            }
        }

    }

}
