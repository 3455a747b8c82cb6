/*
 * Item function that reads an optional 64-bit ID after the base show name, leaving it 0 when the
 * key is absent.
 */
using GameModel.Data;
using System.Json;
using GameModel;
using GameModel.Control;
using UnityEngine;
using Proto.GameModel;

namespace Proto.GameModel
{
    public class SyntheticMap : ItemFunction
    {
        public long ID { get; set; }

        public override void DeserializeObject(System.Json.JsonObject jo)
        {
            base.DeserializeObject(jo);
            if (jo.ContainsKey("ID"))
            {
                ID = ((JsonPrimitive)jo["ID"]).ToInt64();
            }
        }
    }
}
