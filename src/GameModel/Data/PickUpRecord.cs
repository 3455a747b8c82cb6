/*
 * Pickup record that shows a HUD over the object and checks on each tick whether the current
 * player is close enough to pick it up, honouring a protection time for non-owners. Once the
 * pickup request is sent or the object is gone, its timer is disposed so the check stops.
 */
using System;
using UnityEngine;
using System.Json;
using GameModel.UI;
using GameModel.Control;
using GameModel;

namespace GameModel.Data
{
    public class PickUpRecord:FunctionRecord
    {
        public string OwnerActorName { get; set; }

        public float LeftProtectSeconds { get; set; }

        public override string FunctionName
        {
            get
            {
                return "PickUp";
            }
        }

        public override void DeserializeObject(JsonObject jo)
        {
            base.DeserializeObject(jo);
            if(jo.ContainsKey("OwnerActorName"))
                OwnerActorName = (string)(jo["OwnerActorName"] as JsonPrimitive);
            if (jo.ContainsKey("LeftProtectSeconds"))
                LeftProtectSeconds = (jo["LeftProtectSeconds"] as JsonPrimitive).ToSingle();
        }

        public override void Initialize()
        {
            base.Initialize();
            tb = TimerBehaviour.AddBehaviour(TimeChecked);
            HUD = new PickUpObjectTopHUD();
            HUD.Object = Owner;
            HUD.Record=this;
            // Each HUD lives on its own GameObject, named with the owner's ID.
            GameObject go = new GameObject("PickUpRecord"+Owner.ID);
            BehaviourManager.AddGameCompoent(go, HUD);
            HUD.Load();
        }

        private PickUpObjectTopHUD HUD { get; set; }
        private TimerBehaviour tb;
        private void TimeChecked(float f)
        {
            //保护时间
            if (LeftProtectSeconds > 0)
            {
                LeftProtectSeconds -= Time.deltaTime;
            }

            //-检查距离, 产生拾取
            if (Owner.Root == null)
            {
                tb.Dispose();
                tb = null;
            }
            else
            {
                float distance = Vector3.Distance(Owner.Root.transform.position, SceneManager.CurrentScene.CurrentPlayer.Transform.position);//判断保护时间
                // Pickup fires within 1 unit when the object belongs to the player, or else when
                // the object's own ID differs from the player's and protection has run out. For
                // example, with LeftProtectSeconds 3, another player standing next to it triggers
                // pickup after about 3 seconds.
                if (distance < 1.0f && (Owner.Data.OwnerID == SceneManager.CurrentScene.CurrentPlayer.ID || (Owner.ID != SceneManager.CurrentScene.CurrentPlayer.ID && this.LeftProtectSeconds <= 0)))
                {
                    this.RequestUseFunction(Owner);
                    tb.Dispose();
                    tb = null;
                }
            }
        }
    }
}
