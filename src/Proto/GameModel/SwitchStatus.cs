/*
 * Scene prop function for an object with several states. DeserializeObject loads a map from status
 * value to SceneObjectFunctionStatus. GetShowName and GetIcon pick the entry for the host's
 * current status, then fall back to status 0, then to the base values. Do walks the actor to the
 * host and, on arrival, sends the use request before starting the interaction.
 */
using GameModel.Control;
using GameModel.Data;
using System.Collections.Generic;
using System.Json;
using UnityEngine;

namespace Proto.GameModel
{
    /// <summary>
    /// 开关状态
    /// </summary>
    public class SwitchStatus : ClientScenePropFunction
    {
        public override void Do(LocalActor a, SceneObject host, object param)
        {
            base.Do(a, host, param);

            // The request is sent before DoInteraction starts, whereas RandomStatus sends it from
            // the interaction's callback.
            a.LocalAction.MoveToSceneObject(host, (Vector3)param,
               (so,aw) =>
               {
                   RequestUseFunction(host);
                   a.LocalAction.DoInteraction(so, aw);
               });
        }

        /// <summary>
        /// 可开关的状态列表
        /// </summary>
        Dictionary<int, SceneObjectFunctionStatus> statuses = new Dictionary<int, SceneObjectFunctionStatus>();

        /// <summary>
        /// Lookup example with entries for statuses 0 and 1. Host status 1 gives entry 1's name,
        /// while status 2 or null StatusData gives entry 0's. Without an entry 0, the base name is
        /// used.
        /// </summary>
        public override string GetShowName(SceneObject host)
        {
            if (host.Data.StatusData != null && statuses.ContainsKey(host.Data.StatusData.Status))
            {
                return statuses[host.Data.StatusData.Status].ShowName;
            }
            else if (statuses.ContainsKey(0))
            {
                // Status 0 is read by key only when present; otherwise the base name is used.
                return statuses[0].ShowName;
            }
            return base.GetShowName(host);
        }
        /// <summary>
        /// Uses the same fallback order as GetShowName, applied to the icon.
        /// </summary>
        public override string GetIcon(SceneObject host)
        {
            if (host.Data.StatusData != null && statuses.ContainsKey(host.Data.StatusData.Status))
            {
                return statuses[host.Data.StatusData.Status].Icon;
            }
            else if (statuses.ContainsKey(0))
            {
                return statuses[0].Icon;
            }
            return base.GetIcon(host);
        }

        /// <summary>
        /// Adds to the existing map without clearing it, so a second load keeps statuses the new
        /// JSON lacks.
        /// </summary>
        public override void DeserializeObject(JsonObject jo)
        {
            base.DeserializeObject(jo);

            if (jo.ContainsKey("Statuses"))
            {
                var jArray = (JsonArray)jo["Statuses"];
                foreach(JsonValue jValue in jArray)
                {
                    SceneObjectFunctionStatus ss = new SceneObjectFunctionStatus();

                    ss.DeserializeObject((JsonObject)jValue);

                    // Entries are keyed by their Status, so a later entry with the same value
                    // replaces an earlier one. An entry without a Status key lands at 0.
                    statuses[ss.Status] = ss;
                }
            }
        }
    }

    /// <summary>
    /// One state of a switchable object, filled from a JSON object. A key that is absent leaves its
    /// property at the default, 0 or null.
    /// </summary>
    public class SceneObjectFunctionStatus
    {
        /// <summary>
        /// 状态值
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// 状态对应动作
        /// </summary>
        public string Animation { get; set; }
        /// <summary>
        /// 状态对应的功能名称
        /// </summary>
        public string ShowName { get; set; }
        /// <summary>
        /// 状态对应的Icon
        /// </summary>
        public string Icon {get;set;}

        public void DeserializeObject(JsonObject jo)
        {
            if (jo.ContainsKey("Status"))
            {
                // Value is an object, so this cast is an unbox. It succeeds only when the stored
                // number is a boxed int.
                Status = (int)((JsonPrimitive)jo["Status"]).Value;
            }
            if (jo.ContainsKey("Animation"))
            {
                Animation = (string)((JsonPrimitive)jo["Animation"]).Value;
            }
            if (jo.ContainsKey("Icon"))
            {
                Icon = (string)((JsonPrimitive)jo["Icon"]).Value;
            }
            if (jo.ContainsKey("ShowName"))
            {
                ShowName = (string)((JsonPrimitive)jo["ShowName"]).Value;
            }
        }
    }
}
