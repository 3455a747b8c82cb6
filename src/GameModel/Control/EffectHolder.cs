/*
 * Pairs an effect's spawned GameObject with the effect and an optional text label. Update
 * refreshes the label with the remaining seconds, to one decimal place.
 */
using UnityEngine;
using UnityEngine.Rendering;
using TMPro;

namespace GameModel.Control
{
    public class EffectHolder
    {
        public GameObject gameobject;
        public ActorEffectBase effect;
        public TMPro.TextMeshProUGUI leftSeconds;

        public void Destroy() {
            GameObject.Destroy(gameobject);
            effect = null;
            gameobject = null;
        }

        public void Update()
        {
            if(leftSeconds != null && effect != null)
            { 
                // For example, 2.36 seconds shows as "2.4".
                leftSeconds.text = effect.Seconds.ToString("0.0");
            }
        }
    }
}
