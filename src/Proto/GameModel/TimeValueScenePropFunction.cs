/*
 * Adds a numeric Value on top of the duration, read from the optional JSON key Value. It stays 0
 * when the key is absent.
 */
using System.Json;

namespace Proto.GameModel
{
    public abstract class TimeValueScenePropFunction : TimeScenePropFunction
    {
        public float Value { get; set; }

        public override void DeserializeObject(JsonObject jo)
        {
            base.DeserializeObject(jo);
            if (jo.ContainsKey("Value"))
            {
                Value = (float)(jo["Value"] as JsonPrimitive);
            }
        }
    }

}
