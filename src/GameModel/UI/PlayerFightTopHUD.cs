/*
 * Player HUD with an HP bar. Initialize subscribes to OnHPChanged and fills the bar. Each change
 * refreshes the bar and hides hpRoot once HP reaches 0. For the current player, UpdateProgress
 * also copies the ratio into the context panel's head display. Dispose unsubscribes before the
 * base cleanup.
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
    public class PlayerFightTopHUD : PlayerTopHUD
    {
        public override string PrefabName
        {
            get
            {
                return "PlayerFightTopHUD";
            }
        }

        public GameObject hpRoot;
        public Slider hpProgress;

        public PlayerFightTopHUD()
        {
        }
        public override void Initialize()
        {
            base.Initialize();
            hpRoot = GameObject.FindChildByName("hpRoot", true);
            hpProgress = hpRoot.FindChildByName("hpProgress", true).GetComponent<Slider>();

            Actor.OnHPChanged += ShowHPChange;

            UpdateProgress();
        }

        public void ShowHPChange(int damage)
        {
            UpdateProgress();
            // The bar is shown while HP is above 0 and hidden at 0 or below.
            if (Actor.Data.HP > 0)
            {
                if (!hpRoot.activeSelf)
                {
                    hpRoot.SetActive(true);
                }
            }
            else
            {
                if (hpRoot.activeSelf)
                {
                    hpRoot.SetActive(false);
                }
            }
        }

        public override void Dispose()
        {
            Actor.OnHPChanged -= ShowHPChange;
            base.Dispose();
        }

        public void UpdateProgress()
        {
            if (Actor.Data.MaxHP > 0)
            {
                // For example, HP 45 of MaxHP 60 sets both the slider and, for the current player,
                // the head display fill to 0.75.
                hpProgress.value = (float)Actor.Data.HP / (float)Actor.Data.MaxHP;
                // The head display is updated only for the current player's own HUD, and only
                // while a context panel exists.
                if(Actor.ID == SceneManager.CurrentScene.CurrentPlayer.ID && PanelManager.ContextPanel != null)
                {
                    PanelManager.ContextPanel.headrootDisplay.Hp.fillAmount = (float)Actor.Data.HP / (float)Actor.Data.MaxHP;
                }
            }
            else
            {
                // A MaxHP of 0 empties both bars instead of dividing by zero.
                hpProgress.value = 0;
                if (Actor.ID == SceneManager.CurrentScene.CurrentPlayer.ID && PanelManager.ContextPanel != null)
                {
                    PanelManager.ContextPanel.headrootDisplay.Hp.fillAmount = 0;
                }
            }
        }
    }
}
