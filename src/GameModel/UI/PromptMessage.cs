/*
 * Shows a short stack of messages, each with an icon, in a panel that does not mask the scene.
 * InitializeAddCombinePorp clones the template row found in Initialize, wraps it in a
 * PromptMessageItem and keeps at most three in PromptMessageList. Each item starts a timer whose
 * completion callback hides it. Hide destroys the row, removes it from
 * PanelManager.PromptMessage's list and disposes the timer.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GameModel.UI
{
    public class PromptMessage : PanelBase
    {
        public override string AssetName => "PromptMessage";
        public override string BundleName => "ui/promptmessage";

        public override bool MaskScene => false;

        public List<PromptMessageItem> PromptMessageList;
        private GameObject ItemRoot;
        private GameObject Item;

        protected override void Initialize(GameObject go)
        {
            ItemRoot = Extentions.FindChildByName(go, "ItemRoot");
            

            Item = Extentions.FindChildByName(go, "PromptMessageItem");


        }

       public void InitializeAddCombinePorp(string message,string icon,string iconBundle)
        {
            if (PromptMessageList == null)
            {
                PromptMessageList = new List<PromptMessageItem>();
            }
            // Requires Initialize to have run, so that Item and ItemRoot are set.
            GameObject item = GameObject.Instantiate(Item);
            PromptMessageItem it = new PromptMessageItem(item, message, icon, iconBundle);

            PromptMessageList.Add(it);
            item.transform.SetParent(ItemRoot.transform, false);


            // Evicts the oldest entry once a fourth arrives: with A, B and C present, adding D
            // hides A and leaves B, C, D. Hide already removes the item from
            // PanelManager.PromptMessage's list, and a Remove of an absent item just returns
            // false.
            if (PromptMessageList.Count>3)
            {
                PromptMessageItem oldest = PromptMessageList[0];
                oldest.Hide();
                PromptMessageList.Remove(oldest);
            }
           
        }

        public override bool Show()
        {
            base.Show();
            return true;
        }

        public class PromptMessageItem
        {

            public GameObject Root { get; set; }
            public string Message { get; set; }
            private TextMeshProUGUI message;
            private Image Icon;
            public PromptMessageItem(GameObject go, string _message, string icon, string iconBundle)
            {
                Root = go;
                Message = _message;
                message = Extentions.FindChildByName(go, "Name").GetComponent<TextMeshProUGUI>();
                Icon = Extentions.FindChildByName(go, "Icon").GetComponent<Image>();

                setdata(icon, iconBundle);

            }
            private TimerBehaviour timer;
            private void setdata(string icon, string iconBundle)
            {
                
                
                    // The sprite is loaded synchronously, before the row's text and timer are set.
                    Sprite s = ResourceLoader.Instance.LoadAsset<Sprite>(iconBundle, icon, UnloadLevel.AsScene);
                    Icon.sprite = s;

                message.text = Message;
                // The per-tick callback is empty; only the completion callback, which hides the
                // row, has an effect.
                TimerBehaviour theTimer = TimerBehaviour.AddBehaviour((float f) =>
                {
                    
                }, 0.5f, 3f,()=> {
                    Hide();
                } );
                 timer = theTimer;
            }

           public void Hide()
            {
                message.text = "";

                GameObject.Destroy(Root);
                PanelManager.PromptMessage.PromptMessageList.Remove(this);

                timer.Dispose();
            }
        }
    }



}
