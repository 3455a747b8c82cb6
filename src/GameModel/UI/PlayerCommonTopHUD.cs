/*
 * Player top HUD for the ordinary state, built from the "PlayerCommonTopHUD" prefab and otherwise
 * the same as PlayerTopHUD.
 */
using GameModel.Control;
using Proto.GameModel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GameModel.UI
{
    /// <summary>
    /// 玩家顶部平常状态HUD
    /// </summary>
    public class PlayerCommonTopHUD : PlayerTopHUD
    {

        public override string PrefabName
        {
            get
            {
                return "PlayerCommonTopHUD";
            }
        }

        public PlayerCommonTopHUD()
        {
        }
    }
}
