/*
 * Shows a visual effect on the actor for Time seconds. The bundle and prefab come from this
 * class's own properties instead of the fixed effects bundle that the other timed functions use.
 */
using System.Json;

namespace Proto.GameModel
{
    public class ShowEffect : TimeScenePropFunction
    {
        public string PrefabBundle { get; set; }
        public string Prefab { get; set; }


        public override void Do(global::GameModel.Control.LocalActor a, global::GameModel.Data.SceneObject host, object param)
        {
            base.Do(a, host, param);
            a.AddVisibleEffect(new EffectStatusData()
            {
                Seconds = Time,
                PrefabBundle = PrefabBundle,
                Prefab = Prefab,
                Icon = Icon
            });
        }
    }
}
