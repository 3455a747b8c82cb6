/*
 * Scene prop function with a protection time. ProtectSeconds defaults to 10 and is replaced from
 * its JSON key. BirthTime is parsed only when that key is absent.
 */
using GameModel.Control;
using GameModel.Data;
using System;
using System.Json;
using UnityEngine;

namespace Proto.GameModel
{
    public class PickUp: ClientScenePropFunction
    {

        public DateTime BirthTime { get; set; }
        public int ProtectSeconds { get; set; } = 10;//保护时间，默认10秒

        public override void DeserializeObject(JsonObject jo)
        {
            base.DeserializeObject(jo);

            if (jo.ContainsKey("ProtectSeconds"))
            {
                ProtectSeconds = ((JsonPrimitive)jo["ProtectSeconds"]).ToInt32();
            }
            //兼容服务器解析出现问题
            //移动生成会把ProtectSeconds读取为BirthTime
            else if(jo.ContainsKey("BirthTime"))
            {
                // DateTime.Parse uses the current culture and throws on a string it cannot parse.
                BirthTime = DateTime.Parse((string)((JsonPrimitive)jo["BirthTime"]));
            }
        }
    }
}
