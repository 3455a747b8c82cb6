/*
 * Monster HUD whose HP bar stays hidden until the monster takes a hit. Initialize subscribes to
 * OnHPChanged, fills the slider and hides the whole HUD. Each HP change refreshes the slider,
 * shows the HUD, and restarts a timer whose completion hides it again, so the bar stays visible
 * for a while after the latest change. Dispose unsubscribes before the base cleanup.
 */
using GameModel.Control;
using Proto.GameModel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GameModel.UI
{
    public class MonsterFightTopHUD : MonsterTopHUD
    {
        TimerBehaviour timer = null;

        public GameObject hpRoot;
        public Slider hpProgress;

        public override string PrefabName
        {
            get
            {
                return "MonsterFightTopHUD";
            }
        }

        public MonsterFightTopHUD()
        {

        }
        public override void Initialize()
        {
            base.Initialize();
            hpRoot = GameObject.FindChildByName("hpRoot", true);
            hpProgress = hpRoot.FindChildByName("hpProgress", true).GetComponent<Slider>();

            Actor.OnHPChanged += ShowHPChange;

            UpdateProgress();

            // Hidden until the first HP change.
            GameObject.SetActive(false);
        }

        public void ShowHPChange(int damage)
        {
            UpdateProgress();
            // Disposes the previous hit's timer, so that only the newest timer can hide the HUD.
            if (timer != null)
            {
                timer.Dispose();
                GameObject.SetActive(false);
            }
            GameObject.SetActive(true);
            // The timer gets no tick callback and 2 and 2 as its numeric arguments. Its completion
            // callback hides the HUD and disposes the timer.
            timer = TimerBehaviour.AddBehaviour(null, 2, 2, () =>
             {
                 GameObject.SetActive(false);
                 timer.Dispose();
             });

            // Once HP reaches 0, the bar itself is hidden.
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
        public void UpdateProgress()
        {
            // Guards against dividing by zero. For example, HP 30 of MaxHP 120 gives 0.25, and
            // MaxHP 0 gives an empty bar.
            if (Actor.Data.MaxHP > 0)
            {
                hpProgress.value = (float)Actor.Data.HP / (float)Actor.Data.MaxHP;
            }
            else
            {
                hpProgress.value = 0;
            }
        }

        public override void Dispose()
        {
            Actor.OnHPChanged -= ShowHPChange;
            base.Dispose();
        }
    }
}
