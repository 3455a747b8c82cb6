/*
 * Lets the actor move through obstacles for Time seconds, shown with the IgnoreObstacle effect
 * prefab. The first callback turns the flag on. The second turns it off again, after checking that
 * the actor and its local move still exist.
 */
using System.Json;

namespace Proto.GameModel
{
    public class IgnoreObstacle : TimeScenePropFunction
    {

        public override void Do(global::GameModel.Control.LocalActor actor, global::GameModel.Data.SceneObject host, object param)
        {
            base.Do(actor, host, param);

            actor.AddEffect(new global::GameModel.Control.Effects.TimeEffect(),
                new EffectStatusData() { Seconds = this.Time, PrefabBundle = "effects/baseeffects", Prefab = "IgnoreObstacle", Icon = Icon },
                () =>
                {
                    actor.LocalMove.IsIgnoreObstacle = true;
                },
                () =>
                {
                    if (null != actor && null != actor.LocalMove)
                        actor.LocalMove.IsIgnoreObstacle = false;
                });
        }

    }
}
