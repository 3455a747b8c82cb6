/*
 * Adds an effect duration in seconds, read from the optional JSON key Time after the base keys. It
 * stays 0 when the key is absent.
 */
using System.Json;

namespace Proto.GameModel
{
    public abstract class TimeScenePropFunction : SceneObjectFunction
    {
        /// <summary>
        /// 效果持续时间
        /// </summary>
        public float Time { get; set; }

        public override void DeserializeObject(JsonObject jo)
        {
            base.DeserializeObject(jo);
            if (jo.ContainsKey("Time"))
            {
                Time = (float)(jo["Time"] as JsonPrimitive);
            }
        }
    }

}
