/*
 * Scene prop function that calls ShowActionProgress with 5 when the actor is near the host, and
 * requests the function from its completion action.
 */
using GameModel;
using GameModel.Control;
using GameModel.Data;
using System;
using System.Json;
using UnityEngine;

namespace Proto.GameModel
{
    /// <summary>
    /// 成长果
    /// </summary>
    public class GrowthAward: ClientScenePropFunction
    {
        public override void Do(LocalActor actor, SceneObject host, object param)
        {
            base.Do(actor, host, param);
            // The check is strict: at exactly 3 units nothing happens, and nothing is shown when
            // the actor is farther away.
            if(Vector3.Distance(actor.Transform.position,host.Collider.transform.position) < 3)
            {
                PanelManager.ContextPanel.ShowActionProgress(5,new Action(()=>RequestUseFunction(host)));
            }
        }
    }
}
