/*
 * Pickup HUD that shows the owner's name with a countdown while the pickup is protected.
 */
using GameModel.Control;
using GameModel.Data;
using Proto.GameModel;
using TMPro;
using UnityEngine;

namespace GameModel.UI
{
    public class PickUpObjectTopHUD : ObjectTopHUD
    {
        public PickUpRecord Record
        {
            get;
            set;
        }

        public PickUpObjectTopHUD()
        {
        }

        public override void Update()
        {
            base.Update();

            // Overwrites the name every frame while a record is set. The format "0" rounds the
            // seconds: 12.4 shows 12 and 12.6 shows 13. Once protection reaches 0, the label is
            // emptied.
            if (name != null && Record != null)
            {
                if (Record.LeftProtectSeconds > 0)
                {
                    name.text = Record.OwnerActorName + "(" + Record.LeftProtectSeconds.ToString("0") + ")";

                }
                else
                {
                    name.text = "";

                }
            }
        }
    }
}
