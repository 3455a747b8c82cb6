/*
 * Positions an actor's HUD above the actor every frame and shows speech bubbles for it. Speak
 * ignores the world and general channels. It takes a HUDSpeakItem object from the panel pool, or
 * loads the prefab asynchronously when the pool gives none. CreateHUDSpeakItem then attaches the
 * HUDSpeakItem behaviour, parents it and records it by BehaviourID. When a bubble's lifetime ends,
 * the bubble calls RemoveHUDItem, and Dispose disposes every recorded bubble.
 */
using GameModel.Control;
using Proto.GameModel;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GameModel.UI
{

    public abstract class ActorTopHUD : ActorHUDBase
    {

        /// <summary>
        /// Maps each bubble's BehaviourID to the bubble.
        /// </summary>
        public Dictionary<long, HUDSpeakItem> hudSpeakItems = new Dictionary<long, HUDSpeakItem>();

        public ActorTopHUD()
        {
        }
        public override void Speak(SpeakData sd)
        {
            if (sd.Type != SpeakType.世界 && sd.Type != SpeakType.综合)
            {
                GameObject oldGo = PanelManager.GetItemFromPool("HUDSpeakItem");

                if (oldGo == null)
                {
                    ResourceLoader.Instance.LoadCloneAsyn("ui/commonpanel", "HUDSpeakItemPrefab", (go) =>
                    {
                        // Skips the bubble and destroys the loaded clone if the HUD was disposed
                        // while the load was pending.
                        if (Transform != null)
                        {
                            oldGo = go;
                            CreateHUDSpeakItem(oldGo, sd);
                        }
                        else
                        {
                            GameObject.Destroy(go);
                        }
                    }, level: UnloadLevel.NoUnload, keep: true);
                }
                else
                {
                    CreateHUDSpeakItem(oldGo, sd);
                }
            }
        }
        private void CreateHUDSpeakItem(GameObject go, SpeakData sd)
        {
            HUDSpeakItem hSpeakItem = (HUDSpeakItem)BehaviourManager.AddGameCompoent(go, new HUDSpeakItem());
            // Parents the bubble under this HUD's GameObject, keeping local values.
            go.transform.SetParent(GameObject.transform, false);
            hSpeakItem.Initialize(this, sd);
            hudSpeakItems.Add(hSpeakItem.BehaviourID, hSpeakItem);
        }
        public void RemoveHUDItem(long id)
        {
            // Disposes the bubble but leaves its entry in hudSpeakItems. The map is only cleared
            // in Dispose.
            if (hudSpeakItems.ContainsKey(id))
            {
                HUDSpeakItem hud = hudSpeakItems[id];
                hud.Dispose();
            }
        }
        public override void Dispose()
        {
            // The base dispose runs first, then each recorded bubble is disposed and the map is
            // cleared.
            base.Dispose();
            foreach (var kv in hudSpeakItems)
            {
                kv.Value.Dispose();
            }
            hudSpeakItems.Clear();
        }

        public override void Update()
        {
            base.Update();
            // A dead actor's HUD drops to 0.1 above the actor's position. A living actor's HUD
            // sits at collider height, plus 0.3 when flying. For example, a height of 1.8 gives
            // 1.8 standing and 2.1 flying.
            if (this.Actor.Data.HP <= 0)
            {
                Transform.position = Actor.Transform.position + new Vector3(0, 0.1f, 0);
            }
            else
            {
                if (this.Actor.ActionStatus == ActionStatus.Fly)
                {
                    Transform.position = Actor.Transform.position + new Vector3(0, Actor.Collider.height + 0.3f, 0);
                }
                else
                {
                    Transform.position = Actor.Transform.position + new Vector3(0, Actor.Collider.height, 0);
                }
            }
            // Every actor HUD copies the current player's HUDRotation so that all plates face the
            // same way.
            Transform.rotation = SceneManager.CurrentScene.CurrentPlayer.HUDRotation;
        }
    }
}
