/*
 * Adds a player sign line that scrolls like a marquee when it is wider than its parent. Initialize
 * finds the sign widgets and applies the actor's sign. SetSignText hides the line when the sign is
 * empty, or shows it and starts MoveTextHorse. MoveTextHorse measures the text after layout: short
 * text is centred, long text scrolls left on a timer that restarts the coroutine when it ends. The
 * loop runs until SetSignText or Dispose disposes signTimer.
 */
using GameModel.Control;
using Proto.GameModel;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameModel.UI
{
    public abstract class PlayerTopHUD : ActorTopHUD
    {
        private TextMeshProUGUI signText;

        private Image vipIcon;

        public Transform signRoot;


        /// <summary>
        /// Scroll speed in local units per second.
        /// </summary>
        float speed = 68;
        float X_offset;
        private float time;
        TimerBehaviour signTimer;

        public PlayerTopHUD()
        {
        }
        public override void Initialize()
        {
            base.Initialize();
            signText = GameObject.FindChildByName("signText", true).GetComponent<TextMeshProUGUI>();
            vipIcon = GameObject.FindChildByName("vipIcon", true).GetComponent<Image>();
            signRoot = GameObject.FindChildByName("signRoot", true).transform;
            SetSignText(Actor.Data.Sign);
        }



        public void SetSignText(string st)
        {
            // Stops any running scroll so that two loops never move the same text.
            if (signTimer != null)
            {
                signTimer.Dispose();
            }
            if (string.IsNullOrEmpty(st))
            {
                if (signRoot.gameObject.activeSelf)
                {
                    signRoot.gameObject.SetActive(false);
                    signText.text = "";
                    Vector3 position = vipIcon.transform.localPosition;
                }
            }
            else
            {
                // IsActive is false while signRoot is hidden, so the root is switched back on
                // before the new text is shown.
                if (!signText.IsActive())
                {
                    signRoot.gameObject.SetActive(true);
                }
                signText.text = st;
                GameApplication.Instance.StartCoroutine(MoveTextHorse(signText));
            }

        }
        IEnumerator MoveTextHorse(TextMeshProUGUI TopPlateText)
        {

            yield return new WaitForEndOfFrame();//必须等到UGUI的Text计算完尺寸

            // The parent's width is the visible area the text must fit in.
            float textMeshProSizeX = TopPlateText.gameObject.transform.parent.GetComponent<RectTransform>().rect.width; //取得Text所在parant的矩形的大小;
            TopPlateText.rectTransform.sizeDelta = new Vector2(TopPlateText.preferredWidth, TopPlateText.preferredHeight);
            // Text that fits is centred and not scrolled.
            if (TopPlateText.preferredWidth < textMeshProSizeX) {
                TopPlateText.GetComponent<Transform>().localPosition = new Vector3(0,0, 0);
                yield break;
            } //小于不需要相应的计算        

            // Starts 50 units beyond the point where the text's left edge lines up with the
            // parent's centre.
            Vector3 originPosition = new Vector3(TopPlateText.preferredWidth / 2 + 50, 0, 0); //目标文本的初始坐标;

            Vector3 v3 = originPosition;
            TopPlateText.GetComponent<Transform>().localPosition = originPosition;
            // The scroll runs long enough to cover the text width plus 150. For example, width 254
            // starts at x = 177 and runs 404/68 ≈ 5.94 seconds, ending near x = -227.
            time = (TopPlateText.preferredWidth + 150) / speed;
            signTimer = TimerBehaviour.AddBehaviour((f) =>
            {

                // Stops moving the text once the TextMeshProUGUI has been destroyed.
                if (TopPlateText == null) {
                    return; }

                originPosition.x -= speed * Time.deltaTime;
                TopPlateText.GetComponent<Transform>().localPosition = originPosition;

            }, 0, time, () =>
             {
                 // Puts the text back at its start and restarts the coroutine, which measures
                 // again and creates a new signTimer for the next pass.
                 TopPlateText.GetComponent<Transform>().localPosition = v3;
                 GameApplication.Instance.StartCoroutine(MoveTextHorse(TopPlateText));
             });

        }

        public override void Dispose()
        {
            base.Dispose();
            if (signTimer != null)
            {
                signTimer.Dispose();
            }
        }
    }
}
