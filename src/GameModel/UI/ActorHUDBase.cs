/*
 * Shows an actor's name, its active effects and, for the local character only, a queue of floating
 * prompt messages above the actor. After the prefab loads, Initialize finds the child widgets and,
 * when the actor is the local character, loads an inactive template and the Content parent.
 * AddPrompMessage only queues an Information, and Update spawns at most one item at a time: IsAdd
 * stays false until the live item's speed falls below 50, and then the item sets IsAdd on the
 * current player's hud. Effects are keyed by BehaviourID. AddEffect adds each one when its async
 * load finishes, Update ticks every holder, and RemoveEffect destroys one.
 */
using GameModel.Control;
using Proto.GameModel;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GameModel.UI
{
    /// <summary>
    /// 挂接于角色身上的HUD组件
    /// </summary>
    public abstract class ActorHUDBase : HUDBase
    {

        /// <summary>
        /// A queued prompt: its text plus the colour looked up from its quality when it is built. A
        /// Quality outside the six keys makes the constructor throw KeyNotFoundException.
        /// </summary>
        private class Information
        {
            public string message;
            public Quality quality;
            public Color color;
            /// <summary>
            /// Each instance builds its own copy of this table.
            /// </summary>
            private Dictionary<Quality, Color> colorList = new Dictionary<Quality, Color>
        {
            {  Quality.一星  ,new Color32(255,255,255,255) },
            {  Quality.二星  ,new Color32(11,206,255,255) },
            {  Quality.三星  ,new Color32(243,115,255,255) },
            {  Quality.四星  ,new Color32(255,158,4,255) },
            {  Quality.五星  ,new Color32(47 ,230,10,255) },
            {  Quality.六星  ,new Color32(255, 240, 0, 255) },
        };
            public Information(string _message, Quality _quality)
            {
                message = _message;
                quality = _quality;
                color = colorList[quality];
            }
        }
        /// <summary>
        /// One live floating prompt. It is built from a clone of the template, moves on a timer,
        /// and destroys its clone when the timer ends.
        /// </summary>
        private class PrompMessageItem
        {
            public GameObject Root { get; set; }
            public Information Information { get; set; }

            public GameObject PrompMessageRoot;
            public GameObject PrompMessage;
            public TextMeshProUGUI changeMoney;
            private TimerBehaviour timer;

            /// <summary>
            /// Length in seconds of the first animation clip on PrompMessageRoot. It is used both
            /// as the timer length and to scale the speed decrease, so every prompt travels the
            /// same distance whatever the clip length.
            /// </summary>
            float tt = 0f;
            float speed = 100;

            bool islock = true;
            public PrompMessageItem(GameObject go, Information information)
            {
                Root = go;
                // The clone comes from a template that was deactivated, so it has to be turned
                // back on.
                Root.SetActive(true);
                PrompMessageRoot = Root.FindChildByName("PrompMessageRoot");
                float time = PrompMessageRoot.GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length;
                tt = time;
                PrompMessage = Root.FindChildByName("PrompMessage");
                changeMoney = PrompMessageRoot.FindChildByName("ChangeMoney").GetComponent<TextMeshProUGUI>();
                setdata(information);
            }

            private void setdata(Information information)
            {
                this.Information = information;
                changeMoney.text = this.Information.message;
                changeMoney.color = this.Information.color;
                // The coroutine runs on GameApplication.Instance because this nested class is not
                // itself a behaviour.
                GameApplication.Instance.StartCoroutine(ChangePrompMessage());
            }

            public IEnumerator ChangePrompMessage()
            {
                // preferredWidth is only valid after UGUI has laid out the new text.
                yield return new WaitForEndOfFrame(); //必须等到UGUI的Text计算完尺寸

                // The background gets 25 units of padding on each side of the text and a fixed
                // height of 50. For example, text 120 wide gives a 170×50 root.
                float length = changeMoney.preferredWidth + 50;
                PrompMessageRoot.GetComponent<RectTransform>().sizeDelta = new Vector2(length, 50);
                Root.transform.localPosition = new Vector3(0, 100, 0);

                // The timer gets update as its per-tick callback, 0 and tt as its numeric
                // arguments, and Disposed as its completion callback.
                TimerBehaviour time = TimerBehaviour.AddBehaviour((f) =>
                {
                    update();
                }, 0, tt, Disposed);

                // The handle is kept so that Disposed can dispose it.
                timer = time;
            }

            public float Speed
            {
                get
                {
                    return speed;
                }

                // Clamps at -50, which is where update drives the speed after tt seconds: 100 −
                // 150 = −50.
                set
                {
                    speed = value;
                    if (value < -50)
                    {
                        speed = -50;
                    }

                }
            }

            private void update()
            {

                // The speed falls by 150 over tt seconds. With tt = 2 it loses 75 per second, so
                // the item rises from y = -100 to y = +50.
                Speed -= Time.deltaTime * (150 / tt);

                Root.transform.localPosition = new Vector3(0, -Speed, 0);
                // Speed drops below 50 after tt/3 seconds (50 of the 150 drop). At that point the
                // next queued prompt is released, once per item because islock is then cleared.
                if (Speed < 50 && islock)
                {
                    SceneManager.CurrentScene.CurrentPlayer.hud.IsAdd = true;
                    islock = false;
                }
            }

            private void Disposed()
            {
                GameObject.Destroy(Root);
                if (timer != null)
                {
                    timer.Dispose();
                }
            }
        }
        /// <summary>
        /// IsChangeMoney and time are not read in the code shown here.
        /// </summary>
        bool IsChangeMoney = false;
        float time = 0f;
        private GameModel.Control.ActorBase _actor;
        public ActorBase Actor
        {
            get
            {
                return _actor;
            }

            set
            {
                _actor = value;
            }
        }

        public TextMeshProUGUI name;
        public GameObject effectRoot;
        public GameObject prompMessageItem;

        List<Information> prompmessagelist = new List<Information>();
        /// <summary>
        /// Starts true so that the first queued prompt spawns on the next Update.
        /// </summary>
        bool IsAdd = true;
        public GameObject Content;
        public GameObject nameRoot;

        /// <summary>
        /// Maps an effect's BehaviourID to the holder for its on-screen icon and countdown text.
        /// </summary>
        Dictionary<long, EffectHolder> effects = new Dictionary<long, EffectHolder>();

        public override void Initialize()
        {
            nameRoot = GameObject.FindChildByName("nameRoot", true);
            name = nameRoot.FindChildByName("name", true).GetComponent<TextMeshProUGUI>();
            effectRoot = GameObject.FindChildByName("effectRoot", true);
            name.text = Actor.Data.Name ?? "";

            // Only the local character's HUD gets the prompt template and Content. For other
            // actors Content stays null, so Update skips the prompt branch.
            if (Actor.Data.Id == GameMain.Character.Data.Id)
            {
                prompMessageItem = ResourceLoader.Instance.LoadClone("ui/prompmessageitem", "PrompMessageItem", UnloadLevel.NoUnload);
                prompMessageItem.SetActive(false);
                Content = GameObject.FindChildByName("Content", true);
            }
            // Resizes the name label once its text has been laid out.
            GameApplication.Instance.StartCoroutine(this.SetPreWidth(name));
            // Reparents under the shared 3D UI root, keeping local values (worldPositionStays
            // false).
            Transform.SetParent(GameMain.UI3DRoot.transform, false);
            name.color = Actor.HUDNameColor;
        }
        public void AddPrompMessage(string message, Quality quality)
        {
            Information i = new Information(message, quality);
            prompmessagelist.Add(i);
        }
        public override void Update()
        {
            base.Update();
            #region 场景人物飘字
            if (Actor.Data.Id == GameMain.Character.Data.Id && Content != null)
            {

                // Dequeues from the front, so prompts appear in the order they were added. The
                // next one waits until IsAdd is set again by the live item.
                if (prompmessagelist.Count > 0 && IsAdd == true)
                {
                    IsAdd = false;
                    var PromMessageItem = GameObject.Instantiate(prompMessageItem);
                    PrompMessageItem p = new PrompMessageItem(PromMessageItem, prompmessagelist[0]);
                    prompmessagelist.Remove(prompmessagelist[0]);
                    PromMessageItem.transform.SetParent(Content.transform, false);
                }
            }
            #endregion
            // Disposes the HUD as soon as its own transform or the actor's transform is gone.
            // Effects are not updated after that.
            if (Transform == null || (Actor.Transform == null))
            {
                Dispose();
                return;
            }
            // In VR mode the name plate faces the current player.
            if (nameRoot != null && GameApplication.Instance.VRModel)
            {
                nameRoot.transform.LookAt(SceneManager.CurrentScene.CurrentPlayer.Transform);
            }
            UpdateEffect();
        }

        public virtual void AddEffect(ActorEffectBase ef, string icon)
        {
            ResourceLoader.Instance.LoadCloneAsyn("ui/commonpanel", "HUDEffectItemPrefab", (go) =>
             {
                 // If the HUD was disposed before the clone finished loading, the clone is
                 // destroyed instead of attached.
                 if (Transform != null)
                 {
                     go.SetActive(true);
                     TextMeshProUGUI leftSeconds = go.FindChildByName("leftSeconds", true).GetComponent<TextMeshProUGUI>();
                     go.transform.SetParent(effectRoot.transform, false);
                     // Dictionary.Add throws if an effect with the same BehaviourID is already
                     // shown.
                     effects.Add(ef.BehaviourID, new EffectHolder() { effect = ef, gameobject = go, leftSeconds = leftSeconds });
                     Image back = go.GetComponent<Image>();
                     // The icon loads separately. The null check covers the Image being gone by
                     // the time the sprite arrives.
                     ResourceLoader.Instance.LoadAssetAsyn<Sprite>("itemicon", icon, (o) => { if (back != null) { back.sprite = o; } }, priority: 0, level: UnloadLevel.NoUnload, keep: true);
                 }
                 else
                 {
                     GameObject.Destroy(go);
                 }
             }, priority: 1, level: UnloadLevel.Short, keep: true);
        }

        public virtual void RemoveEffect(ActorEffectBase ef)
        {
            if (effects.ContainsKey(ef.BehaviourID))
            {
                EffectHolder h = effects[ef.BehaviourID];
                h.Destroy();
            }
            // Remove does nothing when the key is absent, so removing an unknown effect is
            // harmless.
            effects.Remove(ef.BehaviourID);
        }

        private void UpdateEffect()
        {
            if (effects.Count > 0)
            {
                // A holder's Update must not add or remove entries in effects, because that would
                // break this enumeration.
                foreach (var kv in effects)
                {
                    kv.Value.Update();
                }
            }
        }

        /// <summary>
        /// Speech hook that does nothing at this level. ActorTopHUD overrides it to show speech
        /// bubbles.
        /// </summary>
        public virtual void Speak(SpeakData sd)
        {

        }
        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
