/*
 * Knocks the actor down for Time seconds, shown with the KnockDown effect prefab. Only a first
 * callback is passed, and it switches the move status to Down for that same duration. No second
 * callback is given here to undo it.
 */
using System.Json;

namespace Proto.GameModel
{
    public class KnockDown : TimeScenePropFunction
    {

        public override void Do(global::GameModel.Control.LocalActor actor, global::GameModel.Data.SceneObject host, object param)
        {
            base.Do(actor, host, param);
            actor.AddEffect(new global::GameModel.Control.Effects.TimeEffect(),
                new EffectStatusData() { Seconds = this.Time, PrefabBundle = "effects/baseeffects", Prefab = "KnockDown", Icon = Icon },
                () =>
                {
                    if (null != actor && null != actor.LocalMove)
                        actor.LocalMove.ChangeMoveStatus(MoveStatus.Down, this.Time);
                }, null);
        }


    }
}
