/*
 * Scene prop function that walks the actor to the host at the point given in param. On arrival it
 * starts the interaction and passes it a callback that requests the function.
 */
using GameModel.Control;
using GameModel.Data;
using GameModel;
using System.Json;
using UnityEngine;

namespace Proto.GameModel
{
    /// <summary>
    /// 每次点击随机一次状态
    /// </summary>
    public class RandomStatus : ClientScenePropFunction
    {
        public override void Do(LocalActor a, SceneObject host, object param)
        {
            base.Do(a, host, param);

            a.LocalAction.MoveToSceneObject(host,(Vector3)param,
               (so,aw) =>
               {                            
                    a.LocalAction.DoInteraction(so, aw, ()=>RequestUseFunction(host));
               });
        }

        private void DoAction()
        {
            
        }
    }
}
