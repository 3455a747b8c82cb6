/*
 * Base for scene-object functions configured from JSON. DeserializeObject fills Icon, ShowName and
 * Trigger from optional keys, and subclasses call it before reading their own keys. Do and
 * OnEnterSceneObject do nothing here. The getters return the configured text whatever the host, so
 * any per-host behaviour belongs in overrides.
 */
using System.Json;

namespace Proto.GameModel
{
    public abstract class SceneObjectFunction
    {
        public SceneObjectTypeData Owner { get; set; }

        public string ClassName { get; set; }

        /// <summary>
        /// 触发机关牵扯的选项
        /// 此枚举只用于分配机关的功能调用位置
        /// 机关如何使用需要定制逻辑
        /// </summary>
        public SceneObjectFunctionTrigger Trigger { get; set; } = SceneObjectFunctionTrigger.点击按钮;

        /// <summary>
        /// The default is an empty string, so a function without these JSON keys has an empty name
        /// and icon instead of null.
        /// </summary>
        protected string _showName = "";
        public string ShowName
        {
            get { return _showName; }
        }

        protected string _icon = "";
        public string Icon
        {
            get { return _icon; }
        }

        public virtual void Do(global::GameModel.Control.LocalActor actor, global::GameModel.Data.SceneObject host, object param)
        {
        }

        public virtual void DeserializeObject(JsonObject jo)
        {
            if (jo.ContainsKey("Icon"))
            {
                // Non-string values are turned into text, so any JSON type is accepted.
                _icon = jo["Icon"].JsonType == JsonType.String ? (string)jo["Icon"] : jo["Icon"].ToString();
            }
            if (jo.ContainsKey("ShowName"))
            {
                _showName = jo["ShowName"].JsonType == JsonType.String ? (string)jo["ShowName"] : jo["ShowName"].ToString();
            }
            if (jo.ContainsKey("Trigger"))
            {
                // The number is cast straight to the enum, so a value with no matching member is
                // kept as it is. When the key is absent, the default trigger stays.
                Trigger = (SceneObjectFunctionTrigger)((JsonPrimitive)jo["Trigger"]).ToInt32(null);
            }
        }

        public virtual string GetShowName(global::GameModel.Data.SceneObject host)
        {
            return ShowName;
        }

        public virtual string GetIcon(global::GameModel.Data.SceneObject host)
        {
            return Icon;
        }
        /// <summary>
        /// 进入事件
        /// </summary>
        public virtual void OnEnterSceneObject(global::GameModel.Control.LocalActor a, global::GameModel.Data.SceneObject host, object param)
        {

        }
    }

}
