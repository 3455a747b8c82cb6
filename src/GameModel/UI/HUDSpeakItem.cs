/*
 * Runs one speech bubble over an actor, created and tracked by ActorTopHUD. Initialize finds the
 * icon, the text and the background, then places the bubble at the actor's collider height.
 * SetData writes the message, and after layout the background is sized to the text. Each frame the
 * bubble rises while following the actor horizontally. When its lifetime runs out, it asks its hud
 * to drop it and returns its GameObject to the "HUDSpeakItem" pool, which ActorTopHUD.Speak draws
 * from.
 */
using GameModel.Control;
using Proto.GameModel;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace GameModel.UI
{
    public class HUDSpeakItem : BehaviourBase
    {
        public SpeakData Data { get; private set; }

        public ActorTopHUD hud;
        /// <summary>
        /// The initializer value is replaced by 5 in SetData, so each bubble lasts 5 seconds from
        /// its data being set.
        /// </summary>
        private float lifeTime = 4;
        private float tml;
        private TMP_FontAsset m_fontAsset;
        GameObject message2;
        public void Initialize(ActorTopHUD _hud, SpeakData sd)
        {
            hud = _hud;
            Initialize(sd);
        }

        Image icon;
        TextMeshProUGUI proText;
        private void Initialize(SpeakData sd)
        {
            // Stores the data and the font, finds the children, and places the bubble before the
            // text is sized.
            this.Data = sd;

            m_fontAsset = PanelManager.Font;

            icon = GameObject.FindChildByName("icon", true).GetComponent<Image>();
            proText = GameObject.FindChildByName("proText2", true).GetComponent<TextMeshProUGUI>();
            message2 = GameObject.FindChildByName("message2", true);
            GameObject.transform.rotation = hud.Actor.HUDRotation;
            GameObject.transform.position = hud.Actor.Transform.position + new Vector3(0, hud.Actor.Collider.height, 0);

            SetData(sd);
        }

        public void SetData(SpeakData sd)
        {
            lifeTime = 5;
            string m1 = sd.Message;
            proText.text = sd.Message;
            // Keeps the message on one line so that preferredWidth gives its full length for
            // sizing the background.
            proText.enableWordWrapping = false;
            proText.OverflowMode = TextOverflowModes.Overflow;
            GameApplication.Instance.StartCoroutine(GetPreferLength(sd));

        }

        public IEnumerator GetPreferLength(SpeakData sd)
        {
            yield return new WaitForEndOfFrame();//必须等到UGUI的Text计算完尺寸
            // The background is the text width plus 30, at a fixed height of 35.5. For example,
            // text 170 wide gives a 200-wide bubble.
            tml = proText.preferredWidth + 30;
            message2.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(tml, 35.5f);
            GameObject.transform.position = hud.Actor.Transform.position + new Vector3(0, hud.Actor.Collider.height, 0);
            // The shared panel font is applied only after sizing.
            proText.font = m_fontAsset;
        }

        Vector3 v1;

        public override void Update()
        {
            base.Update();
            if (GameObject != null)
            {
                lifeTime -= Time.deltaTime;
                v1 = hud.Actor.Transform.position;
                // The bubble rises by 0.5 per second and then copies the actor's x and z. Its y
                // keeps adding up from its starting height, so after 2 seconds it is 1 unit higher
                // whatever the actor does vertically.
                GameObject.transform.position += new Vector3(0, 0.5f * Time.deltaTime, 0);
                GameObject.transform.position = new Vector3(v1.x, GameObject.transform.position.y, v1.z);
                GameObject.transform.rotation = hud.Actor.HUDRotation;
                if (GameApplication.Instance.VRModel)
                {
                    GameObject.transform.LookAt(SceneManager.CurrentScene.CurrentPlayer.Transform);
                }
                // Unregisters from the hud before disposing, so that the hud does not dispose it a
                // second time later.
                if (lifeTime < 0)
                {
                    if (hud != null)
                    {
                        hud.RemoveHUDItem(BehaviourID);
                    }
                    Dispose();
                }
            }
        }

        public override void Dispose()
        {
            if (GameObject != null)
            {
                // The GameObject goes back to the pool and under pool3DRoot rather than being
                // destroyed, so it can be reused.
                PanelManager.CacheItemToPool("HUDSpeakItem", GameObject);
                GameObject.transform.SetParent(PanelManager.pool3DRoot);
            }
            base.Dispose();
        }
    }
}
