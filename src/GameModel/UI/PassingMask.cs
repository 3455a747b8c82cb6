/*
 * Shows a full-screen overlay with a tip text, driven through static Open and Close calls on one
 * shared instance. Initialize must run first: it builds a stretched container under
 * GameMain.UI2DRoot, registers the instance with BehaviourManager and loads the prefab. Before
 * that, Open and Close do nothing. Show and Hide only record the wanted state and text, and Update
 * applies them to the prefab, so a change appears on the next update.
 */
using UnityEngine;
using TMPro;
using GameModel.Control;

namespace GameModel.UI
{
    public class PassingMask : BehaviourBase
    {
        #region 静态方法

        private static PassingMask _instance;

        public static void Open(string m)
        {
            if (_instance != null)
                _instance.Show(m);
        }

        public static void Close()
        {
            if (_instance != null)
                _instance.Hide(); 
        }

        public static void Initialize()
        {
            GameObject go = new GameObject("PassingMask");
            RectTransform rt = go.AddComponent<RectTransform>();
            _instance = new PassingMask();
            BehaviourManager.AddGameCompoent(go, _instance);
            // Anchors spanning 0 to 1 with a zero sizeDelta make the container fill its parent
            // exactly.
            rt.anchorMin = new Vector2(0, 0);
            rt.anchorMax = new Vector2(1, 1);
            rt.sizeDelta = Vector2.zero;
            rt.SetParent(GameMain.UI2DRoot.transform, false);
            _instance.Load(rt);
        }
        #endregion

        #region
        //文本
        private TextMeshProUGUI tipText;
        private RectTransform transform;
        private GameObject contentRoot;
        private bool show = false;
        private string thisText = "";

        public void Load(RectTransform rt)
        {
            transform = rt;
            contentRoot = ResourceLoader.Instance.LoadClone("ui/passingmask", "PassingMask",UnloadLevel.Never);
            // Starts hidden; Update activates it once show becomes true.
            contentRoot.SetActive(false);
            contentRoot.transform.SetParent(transform, false);
            tipText = Extentions.FindChildByName(contentRoot, "TipsText").GetComponent<TextMeshProUGUI>();
           
        }

        public void Show(string text)
        {
            show = true;
            thisText = text;
        }

        public void Hide()
        {
            show = false;
        }

        public override void Update()
        {
            base.Update();
            if (contentRoot != null)
            {
                // Each branch handles one transition. If several Open calls land before an update,
                // only the last text is shown: Open("A") then Open("B") displays B.
                if (contentRoot.activeSelf && !show)
                {
                    contentRoot.SetActive(false);
                }
                else if (!contentRoot.activeSelf && show)
                {
                    contentRoot.SetActive(true);
                    if(tipText != null)
                    {
                        tipText.text = thisText;
                    }
                }
                else if (show && tipText != null && tipText.text != thisText)
                {
                    tipText.text = thisText;
                }
            }
        }

        #endregion
    }
}
