/*
 * Gives the actor extra movement speed equal to Value for Time seconds, shown with the ExtraSpeed
 * effect prefab. The first callback applies the speed. The second sets it back to 0, after
 * checking that the actor and its move control still exist.
 */
using System.Json;

namespace Proto.GameModel
{
    public class ExtraSpeed : TimeValueScenePropFunction
    {

        public override void Do(global::GameModel.Control.LocalActor a, global::GameModel.Data.SceneObject host, object param)
        {
            base.Do(a, host, param);
            a.AddEffect(new global::GameModel.Control.Effects.TimeEffect(),
                new EffectStatusData() { Seconds = this.Time, PrefabBundle = "effects/baseeffects", Prefab = "ExtraSpeed", Icon = Icon },
                () =>
                {
                    a.MoveControl.extraSpeed = Value;
                },
                () =>
                {
                    if (null != a && null != a.MoveControl)
                        a.MoveControl.extraSpeed = 0;
                });
        }


    }
}
