/*
 * Item function that reads an optional 64-bit Type from its JSON after the base show name is read;
 * ItemTypeData builds it for CreateScene and SelectEquipColor entries.
 */
using GameModel;
using GameModel.Control;
using Proto.GameModel;
using System;
using System.Json;
using UnityEngine;

namespace Proto.GameModel
{
    public class CreateScene : ItemFunction
    {
        public long Type { get; set; }

        public override void DeserializeObject(JsonObject jo)
        {
            base.DeserializeObject(jo);
            if (jo.ContainsKey("Type"))
            {
                Type = ((JsonPrimitive)jo["Type"]).ToInt64();
            }
        }
    }
}
