/*
 * Abstract base for item functions. ItemTypeData sets Owner and ClassName, then calls
 * DeserializeObject, which subclasses extend after this class reads the shared ShowName. Use sends
 * a use request for one unit of an item, naming this function by ClassName.
 */
using GameModel;
using GameModel.Control;
using System.Json;
using Proto.GameModel;
using UnityEngine;

namespace Proto.GameModel
{
    public abstract class ItemFunction
    {
        public ItemTypeData Owner { get; set; }

        public string ClassName { get; set; }

        /// <summary>
        /// Stays the empty string when the JSON has no ShowName key.
        /// </summary>
        protected string _showName = "";

        public string ShowName
        {
            get
            {
                return _showName;
            }
        }

        public virtual void DeserializeObject(JsonObject jo)
        {
            if (jo.ContainsKey("ShowName"))
            {
                _showName = (string)jo["ShowName"];
            }
        }

        public virtual void Use(ItemData item, object param)
        {
            UseFunctionRequestData req = new UseFunctionRequestData();
            req.Id = item.Id;
            req.Name = this.ClassName;
            req.Count = 1;
            CommandHandle.Send(ServiceMethod.UseItemFunction, req);
        }
    }
}
