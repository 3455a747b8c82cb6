/*
 * Abstract behaviour base whose Update only calls the base Update.
 */
using GameModel.Control;
using UnityEngine;

namespace GameModel.UI
{
    public abstract class UIItem : BehaviourBase
    {
        public override void Update()
        {
            base.Update();
        }
    }
}
