/*
 * Uses a transport object in two ways. Do walks the actor to the position in param, interacts
 * there, and passes the use request as the interaction's callback. OnEnterSceneObject skips the
 * walk: it picks the interaction point nearest param and interacts at once, with the same request
 * as its callback.
 */
using System.Json;

namespace Proto.GameModel
{
    public class Transport : ClientScenePropFunction
    {

        public override void Do(global::GameModel.Control.LocalActor a, global::GameModel.Data.SceneObject host, object param)
        {
            base.Do(a, host, param);
            a.LocalAction.MoveToSceneObject(host, (UnityEngine.Vector3)param, (so, aw) =>
            {
                a.LocalAction.DoInteraction(so, aw, () =>
                {
                    RequestUseFunction(host);

                });
            });
        }

        public override void OnEnterSceneObject(global::GameModel.Control.LocalActor a, global::GameModel.Data.SceneObject host, object param)
        {
            var wrap = host.GetNearestInteractionWrap(a, (UnityEngine.Vector3)param);
            a.LocalAction.DoInteraction(host, wrap, () =>
            {
                RequestUseFunction(host);
            });
        }

    }
}
