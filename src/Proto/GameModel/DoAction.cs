/*
 * Makes the actor interact with the host object, walking to it first by default. When MoveTo is
 * true, param must hold a Vector3 target, and the interaction then runs on the object and
 * interaction point the walk reaches. When MoveTo is false, the actor interacts in place.
 */
using System.Json;

namespace Proto.GameModel
{
    public class DoAction : ClientScenePropFunction
    {
        public bool MoveTo { get; set; } = true;

        public override void Do(global::GameModel.Control.LocalActor a, global::GameModel.Data.SceneObject host, object param)
        {
            base.Do(a, host, param);
            if (MoveTo)
            {
                a.LocalAction.MoveToSceneObject(host, (UnityEngine.Vector3)param, (so, aw) =>
                {
                    a.LocalAction.DoInteraction(so, aw, null);
                });
            }
            else
            {
                a.LocalAction.DoInteraction(host);
            }
        }

        public override void DeserializeObject(JsonObject jo)
        {
            base.DeserializeObject(jo);
            if (jo.ContainsKey("MoveTo"))
            {
                // The optional JSON key MoveTo replaces the default of true.
                MoveTo = (jo["MoveTo"] as JsonPrimitive).ToBoolean(null);
            }
        }
    }
}
