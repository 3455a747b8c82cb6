using UnityEngine;
using Proto.GameModel;
namespace GameModel.Control.Effects
{
    /// <summary>
    /// 有效时间特效
    /// </summary>
    public class TimeEffect : ActorEffectBase
    {

    }
}
