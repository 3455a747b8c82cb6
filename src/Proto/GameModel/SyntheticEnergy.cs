/*
 * Item function that reads optional integers Min and Max after the base show name, each staying 0
 * when its key is absent.
 */
using GameModel.Data;
using System.Json;
using GameModel;
using GameModel.Control;
using UnityEngine;
using Proto.GameModel;

namespace Proto.GameModel
{
    public class SyntheticEnergy : ItemFunction
    {
        public int Min { get; set; }
        public int Max { get; set; }

        public override void DeserializeObject(System.Json.JsonObject jo)
        {
            base.DeserializeObject(jo);
            if (jo.ContainsKey("Min"))
            {
                Min = ((JsonPrimitive)jo["Min"]).ToInt32();
            }
            if (jo.ContainsKey("Max"))
            {
                Max = ((JsonPrimitive)jo["Max"]).ToInt32();
            }
        }
    }
}
