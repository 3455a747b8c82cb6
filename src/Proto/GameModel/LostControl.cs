/*
 * Takes movement control away from the actor for Time seconds, shown with the LostControl effect
 * prefab. The first callback sets the lost-control flag. The second clears it, after checking that
 * the actor and its local move still exist.
 */
using System.Json;

namespace Proto.GameModel
{
    public class LostControl : TimeScenePropFunction
    {

        public override void Do(global::GameModel.Control.LocalActor actor, global::GameModel.Data.SceneObject host, object param)
        {
            base.Do(actor, host, param);
            actor.AddEffect(new global::GameModel.Control.Effects.TimeEffect(),
                new EffectStatusData() { Seconds = this.Time, PrefabBundle = "effects/baseeffects", Prefab = "LostControl", Icon = Icon },
                () =>
                {
                    actor.LocalMove.IsLostControl = true;
                },
                ()=>
                {
                    if (null != actor && null != actor.LocalMove)
                        actor.LocalMove.IsLostControl = false;
                });
        }
    }
}
